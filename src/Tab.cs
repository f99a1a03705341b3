/*
 * Controls one tab button: it shows the tab's selected look and its slideout, and it shows a
 * notification badge. SetMinUpgradeCost arms the badge with a cost. Update shows the badge while
 * soft currency covers that cost and hides it when currency falls below. Pressing the tab marks
 * the badge as seen.
 */
using UnityEngine;

public class Tab : MonoBehaviour {
	[SerializeField]
	private GameObject tabSelectedObject;
	[SerializeField]
	private GameObject associatedSlideoutObject;
	[SerializeField]
	private GameController gameController;
	[SerializeField]
	private GameObject notificationSymbol;

	private double minimumNewUpgradeCost;
	private bool hasNotificationBeenSeen = true;

	public void PressTab(){
		if (notificationSymbol != null) {
			notificationSymbol.SetActive (false);
		}
		hasNotificationBeenSeen = true;
		// The "tabPressed" event is raised only for the tab whose selected object is named
		// "InvestSelected".
		if (tabSelectedObject.name == "InvestSelected") {
			EventManager.TriggerEvent("tabPressed", null);
		}
		tabSelectedObject.SetActive (true);
		associatedSlideoutObject.SetActive (true);
        SoundManager.PlayButtonYesSound();
	}

	public void DeselectTab(){
		tabSelectedObject.SetActive (false);
		associatedSlideoutObject.SetActive (false);
	}

	public void SetMinUpgradeCost(double cost){
		minimumNewUpgradeCost = cost;
		hasNotificationBeenSeen = false;
	}

	void Update(){
		// Example: with a cost of 500, the badge appears once currency reaches 500. It goes away
		// when currency drops to 400 or the tab is pressed. A cost of 0 never shows the badge.
		if (!hasNotificationBeenSeen && minimumNewUpgradeCost != 0 && gameController.currencyController.GetCurrentSoftCurrency () >= minimumNewUpgradeCost) {
			if (notificationSymbol != null) {
				notificationSymbol.SetActive (true);
			}
		}
		if (notificationSymbol != null && notificationSymbol.activeSelf && gameController.currencyController.GetCurrentSoftCurrency () < minimumNewUpgradeCost) {
			notificationSymbol.SetActive (false);
		}

	}
}
