/*
 * Popup for an investor reset, paid either not at all or with hard currency. Each time it is
 * enabled it shows the investors to gain and the cost. When the cost exceeds the balance it
 * disables both the paid button's collider and its visual state.
 */
using UnityEngine;

public class ClaimInvestorPopup : GenericPopup
{
	[SerializeField]
	private GameController gameController;
	
	[SerializeField]
	private UILabel amountOfInvestorsToGain;
	
	[SerializeField]
	private UILabel costOfHCReset;
	
	[SerializeField]
	private BoxCollider hCBuyButtonBC;
		
	[SerializeField]
	private UIButton hcBuyButton;

	int hCCost;

	void Start()
	{
		identifier = "ClaimInvestorPopup";
	}
	
	void OnEnable()
	{
		amountOfInvestorsToGain.text = DoubleFormatter.Format(gameController.investorController.GetAmountOfInvestorsForReset());
		hCCost = gameController.boostsController.GetResetCost();
		if(hCCost > gameController.currencyController.GetHardCurrency())
		{
			hCBuyButtonBC.enabled = false;
			hcBuyButton.SetState(UIButtonColor.State.Disabled, true);
		}else{
			hCBuyButtonBC.enabled = true;
			hcBuyButton.SetState(UIButtonColor.State.Normal, true);
		}
		costOfHCReset.text = hCCost.ToString();
	}

	public void ResetNormally()
	{
		gameController.ResetForInvestors(false);
		gameController.popupController.ClosePopup();
	}

	public void ResetWithHardCurrency()
	{
		// Checks again against the current balance, since the balance may change after OnEnable
		// cached hCCost. When the player is short, nothing happens and the popup stays open.
		if(hCCost <= gameController.currencyController.GetHardCurrency())
		{
			gameController.currencyController.RemoveHardCurrency(hCCost);
			gameController.ResetForInvestors(true);
			gameController.popupController.ClosePopup();
		}else{

		}
	}
}
