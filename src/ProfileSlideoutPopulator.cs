/*
 * Shows a profile panel that fills the club and stadium name labels and input defaults from the
 * game controller when enabled, raises a dismissal event when disabled, and refreshes investor
 * figures every frame. The claimable investor amount is cached, so its label and the buy button's
 * state are touched only when that amount changes.
 */
using System;
using UnityEngine;

public class ProfileSlideoutPopulator : BaseSlideout
{
	[SerializeField]
	private UILabel clubNameLabel;

	[SerializeField]
	private UILabel stadiumNameLabel;

	[SerializeField]
	private UIInput clubNameLabelInput;

	[SerializeField]
	private UIInput stadiumNameLabelInput;

	[SerializeField]
	private GameController gameController;

	[SerializeField]
	private UILabel claimInvestorsAmountLabel;

	[SerializeField]
	private UILabel currentInvestorsAmountLabel;

	[SerializeField]
	private UILabel perInvestorLabel;

	[SerializeField]
	private ProfileSlideoutController slideoutController;

	[SerializeField]
	private UIButton buyButtonCollider;

	/// <summary>
	/// Starts at 0, so a first reading of 0 leaves the label and button as set in the scene.
	/// </summary>
	private double previousInvestorAmount;

	private void OnEnable()
	{
		clubNameLabel.text = gameController.GetClubName();
		clubNameLabelInput.defaultText = clubNameLabel.text;
		stadiumNameLabel.text = gameController.GetStadiumName();
		stadiumNameLabelInput.defaultText = stadiumNameLabel.text;
	}

	private void OnDisable()
	{
		EventManager.TriggerEvent("profileScreenDismissed", null);
	}

	private void Update()
	{
		if (previousInvestorAmount != gameController.investorController.GetAmountOfInvestorsForReset())
		{
			previousInvestorAmount = gameController.investorController.GetAmountOfInvestorsForReset();
			claimInvestorsAmountLabel.text = DoubleFormatter.Format(previousInvestorAmount);
			// Amounts are rounded first: 0.6 rounds to 1 and enables buying, while 0.4 rounds to 0
			// and disables it.
			if (Math.Round(previousInvestorAmount) < 1.0)
			{
				buyButtonCollider.SetState(UIButtonColor.State.Disabled, true);
				// The collider is switched off as well, so clicks stop reaching the disabled
				// button.
				buyButtonCollider.GetComponent<BoxCollider>().enabled = false;
			}
			else
			{
				buyButtonCollider.SetState(UIButtonColor.State.Normal, true);
				buyButtonCollider.GetComponent<BoxCollider>().enabled = true;
			}
		}
		currentInvestorsAmountLabel.text = DoubleFormatter.Format(gameController.investorController.GetAllInvestors());
		perInvestorLabel.text = LocalisationController.GetFormattedString("menus_profile_perInvestorBonus", gameController.investorController.GetInvestorMultiplierData());
	}

	public void ClaimInvestors()
	{
		slideoutController.CloseSlideout();
		gameController.popupController.OpenPopup("ClaimInvestorPopup");
	}

	public void SubmitClubName()
	{
		// The name is taken from the label's text, not the input's.
		gameController.SetClubName(clubNameLabel.text);
	}

	public void SubmitStadiumName()
	{
		gameController.SetStadiumName(stadiumNameLabel.text);
	}
}
