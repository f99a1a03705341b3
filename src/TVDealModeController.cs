/*
 * Times a TV deal mode with a multiplier: SetTVDealModeActive starts it, Update counts it down
 * each frame and switches it off, and pausing schedules a notification for the whole seconds left.
 */
using System;
using UnityEngine;


    public class TVDealModeController : MonoBehaviour {

        private bool isTVDealModeActive;

        private float TVDealModeTimer;
    	private GameController gameController;

        private float multiplier = 1;

		public TVDealModeController() : base()
		{}

    	

        public void SetData(GameController controller)
        {
            gameController = controller;
        }

        // Actions

        public bool IsTVDealModeActive()
        {
            return isTVDealModeActive;
        }

        public void SetTVDealModeActive(int forHowLong,float _multiplier)
        {
            isTVDealModeActive = true;
            TVDealModeTimer = forHowLong;
            multiplier = _multiplier;

            KickOffTVDealMode();
        }

		void KickOffTVDealMode()
		{

		}

		void CancelTVDealMode()
		{

		}

        public int GetTVDealModeMultiplier()
        {
            if (IsTVDealModeActive() == true)
            {
                // The float is truncated toward zero, so a multiplier of 2.5 returns 2.
                return (int)multiplier;
            }
            else
            {
                return 1;
            }
        }


		void Update()
		{
			// The mode switches off on the first frame after the timer goes below zero.
			if(TVDealModeTimer >= 0.0f && isTVDealModeActive == true)
			{
				TVDealModeTimer -= Time.deltaTime;
			} else if (isTVDealModeActive == true) {
				isTVDealModeActive = false;
				CancelTVDealMode();
			}
		}

        public int GetActiveTimeRemaining()
        {
            // Truncates toward zero, so 3.9 seconds reports 3 and a slightly negative timer
            // reports 0.
            return (int)TVDealModeTimer;
        }

        void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                int secondsRemaining = GetActiveTimeRemaining();
                // Needs SetData to have run first; integer Random.Range excludes its upper bound,
                // so the key ends in 14 or 15.
                if(secondsRemaining > 0)
                    gameController.notificationController.ScheduleNotification(secondsRemaining, LocalisationController.GetString("notification_" + UnityEngine.Random.Range(14, 16) )   );
            }
        }

    }
