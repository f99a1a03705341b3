using UnityEngine;
using System;
using DallaVo.Adverts;
using System.Collections.Generic;

public class AdvertController : MonoBehaviour
{
	#region Public properties

	public enum AdvertType { PassiveAdvert, ActiveAdvert };
	public const string videoAdInteractionEventKey = "VideoAdInteractionEventKey";
	#endregion

	#region Private properties

	AdvertManagerInterface adManager;

	public List<AdvertData> advertData;
	GameController gameController;

	/// <summary>
	/// Used to calculate if we should be displaying an interstitial ad after an advert
	/// </summary>
	InterstitialFrequencyCalculator feverInterstitialFrequencyCalculator;
	#endregion

	#region MonoBehaviour functions

	void Awake()
	{
		// Initialise the ad manager
		adManager = new FyberManager();

		string appId = string.Empty;

		string securityToken = string.Empty;

		appId = "YOUR_FYBER_APP_ID";
		securityToken = "YOUR_FYBER_SECURITY_TOKEN";

		adManager.Initialise(appId, securityToken);

		// Create an interstitial frequency calculator with a defined interstitial frequency
		feverInterstitialFrequencyCalculator = new InterstitialFrequencyCalculator(6);

		EventManager.StartListening("PopupDismissedWithDisplayAd", PopupDismissedWithDisplayAdListener);
	}

	#endregion

	#region Public functions

	public void SetData(List<AdvertData> _advertData, GameController _gC)
	{
		gameController = _gC;
		advertData = _advertData;
	}

	public void WatchAdvert(AdvertType theType)
	{
		System.Action OnSuccess;
		OnSuccess = () =>
		{
			// Tell the analytics service the user successfully viewed a video ad
			EventArgsVideoAdInteraction viewCompleteEventArgs = new EventArgsVideoAdInteraction(EventArgsVideoAdInteraction.InteractionType.ViewComplete, theType);
			EventManager.TriggerEvent(videoAdInteractionEventKey, viewCompleteEventArgs);

			switch (theType)
			{
				case AdvertType.ActiveAdvert:

					ShowFeverAccept();

				break;
				case AdvertType.PassiveAdvert:

					ShowTVAccept();

				break;
			}

			SoundManager.RestoreMuteAudioState();
		};
		
		System.Action<string> OnFail;
		OnFail = (reason) =>
		{
			// Tell the analytics service the request to view a video ad failed
			EventArgsVideoAdInteraction failedToViewEventArgs = new EventArgsVideoAdInteraction(EventArgsVideoAdInteraction.InteractionType.FailedToView, theType);
			EventManager.TriggerEvent(videoAdInteractionEventKey, failedToViewEventArgs);

			gameController.popupController.OpenPopup("NoAdsPopup");
			SoundManager.RestoreMuteAudioState();
		};

		// Tell the analytics service we are attempting to view a video ad
		EventArgsVideoAdInteraction requestEventArgs = new EventArgsVideoAdInteraction(EventArgsVideoAdInteraction.InteractionType.Request, theType);
		EventManager.TriggerEvent(videoAdInteractionEventKey, requestEventArgs);

		/**
		 * Prepare an ad and see if we should be playing an interstitial instead of
		 * a reward video ad.
		 * Only for active ads
		 */ 
		AdType adType = AdType.VideoReward;
		if(theType == AdvertType.ActiveAdvert)
		{
			if(feverInterstitialFrequencyCalculator.ShouldShowInterstitial)
			{
				adType = AdType.Interstitial;
			}	
			feverInterstitialFrequencyCalculator.IncrementCurrentAdvert();
		}

		SoundManager.OverrideMuteAudio();
		// Request and display the ad
		adManager.RequestAndDisplayAd(adType, OnSuccess, OnFail);
	}

	/// <summary>
	/// We want to show an interstitial upon player pressing
	/// No Thanks in the "FeverModePopup"
	/// We're decoupling this UI component from the AdvertController, we shouldn't
	/// instance the popup here.
	/// </summary>
	/// 
	/// EDIT: - We're not decoupling it enough.
	///       - Refactored into an event
	/// 
	private void PopupDismissedWithDisplayAdListener(EventManager.BaseEventArgs baseEventArgs)
	{
		System.Action OnSuccess = () =>
		{
		};
		
		System.Action<string> OnFail = (reason) =>
		{
		};

		adManager.RequestAndDisplayAd(AdType.Interstitial, OnSuccess, OnFail);
	}

	#region Showing Popup functions
	void ShowFeverAccept()
	{
		gameController.popupController.OpenPopup("PostFeverPopup");
	}

	void ShowTVAccept()
	{
		gameController.popupController.OpenPopup("PostTVPopup");
	}
	#endregion

	#region Setting boost modes

	public void SetFeverModeActive()
	{
		gameController.feverModeController.SetFeverModeActive(advertData[0].ActiveAdTimer, (float)advertData[0].ActiveAdMultiplier);
	}

	public void SetTVDealModeActive()
	{
		gameController.tVDealModeController.SetTVDealModeActive(advertData[0].PassiveAdTimer, (float)advertData[0].PassiveAdMultiplier);
	}

	public float GetTVDealModeMultiplier()
	{
		return (float)advertData[0].PassiveAdMultiplier;
	}
	#endregion
	#endregion


	#region Private classes

	/// <summary>
	/// A class that helps us to determine if we should display an interstitial ad
	/// </summary>
	class InterstitialFrequencyCalculator
	{
		#region Private properties

		/// <summary>
		/// Determines how often (After X ad views) we show an interstitial, can be 1 - X
		/// </summary>
		/// <value>The show interstitial every.</value>
		int ShowInterstitialEvery { get; set; }

		/// <summary>
		/// Increments for each ad request we have
		/// </summary>
		/// <value>The current ad.</value>
		int CurrentAdvertIncrement { get; set; }

		#endregion

		#region Public properties

		/// <summary>
		/// Should we show an interstitial on the next advert request?
		/// </summary>
		/// <value><c>true</c> if should show interstitial; otherwise, <c>false</c>.</value>
		public bool ShouldShowInterstitial
		{
			get
			{
				return CurrentAdvertIncrement == ShowInterstitialEvery - 1;
			}
		}

		#endregion

		#region Constructors

		public InterstitialFrequencyCalculator(int showInterstitialEvery)
		{
			ShowInterstitialEvery = showInterstitialEvery;
			CurrentAdvertIncrement = 0;
		}

		#endregion

		#region Public functions

		/// <summary>
		/// Increments the current ad, once we get to our ShowInterstitialEvery
		/// parameter, the current ad will go back to 0, enabling a continous increase
		/// until we're told to show an interstitial.
		/// </summary>
		public void IncrementCurrentAdvert()
		{
			CurrentAdvertIncrement++;

			if(CurrentAdvertIncrement >= ShowInterstitialEvery)
			{	
				CurrentAdvertIncrement = 0;
			}
		}

		#endregion
	}

	#endregion
}
