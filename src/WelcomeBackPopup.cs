/*
 * Shows the returning player how much money was earned while away and for how long, polling the
 * game controller every frame and rebuilding the away text only when the absence changes.
 */
using System;
using UnityEngine;

public class WelcomeBackPopup : GenericPopup
{
	// Datamembers
	[SerializeField] GameController gameController;
	[SerializeField] UILabel moneyGainedLabel;
	[SerializeField] UILabel youBeenGoneForLabel;

	/// <summary>
	/// Absence last written to the away label; the compare skips rebuilding text for an unchanged
	/// span.
	/// </summary>
	private TimeSpan timeShown;

	// Methods
	void Start()
	{
        identifier = "WelcomeBackPopup";
	}

	void Update()
	{
		moneyGainedLabel.text = LocalisationController.GetFormattedStringSpecialDouble("welcomeBack_earned", gameController.GetAmountEarnedSinceAway());
		
		if (timeShown != gameController.GetTimeSinceAway())
		{
			TimeSpan timeSinceLeft = gameController.GetTimeSinceAway();
			// Each test needs more than one unit, so exactly 24 hours shows as 24 hours, 30 hours
			// shows as 1 day, and a minute or less leaves the label unchanged.
			if (timeSinceLeft.TotalDays > 1)	// Days
			{
				youBeenGoneForLabel.text = LocalisationController.GetFormattedString("welcomeBack_desc_3", ((int)timeSinceLeft.TotalDays).ToString());
			}
			else if (timeSinceLeft.TotalHours > 1)	// Hours
			{
				youBeenGoneForLabel.text = LocalisationController.GetFormattedString("welcomeBack_desc_2", ((int)timeSinceLeft.TotalHours).ToString());
			}
			else if (timeSinceLeft.TotalMinutes > 1)	// Mins
			{
				youBeenGoneForLabel.text = LocalisationController.GetFormattedString("welcomeBack_desc", ((int)timeSinceLeft.TotalMinutes).ToString());
			}

			// Set again when a new absence is told, while the money label refreshes every frame.
			timeShown = timeSinceLeft;
		}
	}
}
