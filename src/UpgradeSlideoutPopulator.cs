/*
 * Fills the upgrade slideout with one cell per upgrade returned by the upgrade controller, each
 * showing a cost and a description of its multiplier. After a purchase, Repopulate(data) moves
 * that cell to the next level or removes it. Whenever the cell list changes, the lowest cost among
 * the cells is passed to the related Tab, which uses it to decide when to show its badge. Table
 * layout is repeated one frame later so that destroyed cells are gone before it runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UpgradeSlideoutPopulator : BaseSlideout 
{
	[SerializeField]
	private GameController gameController;
	[SerializeField]
	private GameObject singleCell;

	[SerializeField]
	private UIScrollView scrollView;
	[SerializeField]
	private UITable table;
	[SerializeField]
	private Tab relatedTab;


	void Start () 
	{
		// The base class resets its state first, then cells are built. After that the table lays
		// them out and the scroll view goes back to the top.
		base.Repopulate();
		CreateNewCells();
		table.Reposition();
		scrollView.ResetPosition();
	}

	void OnEnable(){
		// repopulateOnNextEnable belongs to BaseSlideout. A rebuild waits until the slideout is
		// shown again.
		if (repopulateOnNextEnable)
		{
			Repopulate();
		}
        EventManager.TriggerEvent("upgradePressed", null);
    }

	void OnDisable(){
        // Updates the tab's cost on close so its badge can light up while the slideout is hidden.
        SetMinUpgradeCost();
        EventManager.TriggerEvent("upgradeScreenDismissed", null);
    }

	public void SetMinUpgradeCost(){
		// With no cells, the tab keeps its previous cost. Otherwise the minimum starts from the
		// first cell and is lowered by a scan. Costs 300, 120 and 450 give 120.
		if (allCells.Count > 0 && allCells [0].GetComponent<SingleCell> () != null) {
			double minCost = (allCells [0].GetComponent<SingleCell> ().GetPurchasableItem () as UpgradeData).GetCost ();
			foreach (GameObject currentCell in allCells) {
				if (currentCell.GetComponent<SingleCell> () != null && (currentCell.GetComponent<SingleCell> ().GetPurchasableItem () as UpgradeData).GetCost () < minCost) {
					minCost = (currentCell.GetComponent<SingleCell> ().GetPurchasableItem () as UpgradeData).GetCost ();
				}
			}
			relatedTab.SetMinUpgradeCost (minCost);
		}
	}
	
	private void CreateNewCells()
	{
		// The list is replaced, not cleared, so the cells tracked from now on are only those made
		// here.
		allCells = new List <GameObject>();
		// Asks the controller for unbought upgrades, passing 11.
		List<UpgradeData> top11Upgrades = gameController.upgradeController.GetTopXUnboughtUpgrades (11);
		foreach (UpgradeData currentUpgrade in top11Upgrades) {
			// Each upgrade gets a cell under the table. Only Tap, Stadium and Investment cells are
			// set up and added to allCells. A cell of any other type stays under the table but is
			// not tracked.
			GameObject tempCell = NGUITools.AddChild(table.gameObject, singleCell);
			// The Tap description is built from a fixed English text. Stadium and Investment use
			// localized formats, and Investment also localizes the name of its investment.
			if (currentUpgrade.GetUpgradeType () == UpgradeData.UpgradeType.Tap) {
				tempCell.GetComponent<SingleCell> ().SetupCell (this, gameController, currentUpgrade, currentUpgrade.SpriteName, LocalisationController.GetString("purchase"), currentUpgrade.GetCost (), currentUpgrade.Name, string.Empty, "Get x" + currentUpgrade.UpgradeMultiplier.ToString () + " multiplier to all taps", gameController.currencyController, scrollView, true);
				allCells.Add (tempCell);
			}
			if (currentUpgrade.GetUpgradeType () == UpgradeData.UpgradeType.Stadium) {
				tempCell.GetComponent<SingleCell> ().SetupCell (this, gameController, currentUpgrade, currentUpgrade.SpriteName, LocalisationController.GetString("purchase"), currentUpgrade.GetCost (), currentUpgrade.Name, string.Empty, LocalisationController.GetFormattedString("getMultiplierToAll", currentUpgrade.UpgradeMultiplier.ToString ()), gameController.currencyController, scrollView, true);
				allCells.Add (tempCell);
			}
			if (currentUpgrade.GetUpgradeType () == UpgradeData.UpgradeType.Investment) {
				tempCell.GetComponent<SingleCell> ().SetupCell (this, gameController, currentUpgrade, currentUpgrade.SpriteName, LocalisationController.GetString("purchase"), currentUpgrade.GetCost (), currentUpgrade.Name, string.Empty, LocalisationController.GetFormattedString("getMultiplierToX", currentUpgrade.UpgradeMultiplier.ToString (), LocalisationController.GetString(currentUpgrade.NameOfInvestment)), gameController.currencyController, scrollView, true);
				allCells.Add (tempCell);
			}
		}
        SetMinUpgradeCost();
	}

	public override void Repopulate()
	{
		base.Repopulate();
		CreateNewCells();
		table.Reposition();
		// Lays out the table now and again on the next frame, after objects destroyed this frame
		// have been removed.
		StartCoroutine(RepositionNextFrame());
	}

	public override void Repopulate(PurchasableItem data)
	{
		// Cells are matched by reference to the purchased item. If a next level exists, the cell
		// is set up again in place. If not, the cell is removed and destroyed.
		foreach (GameObject currentCell in allCells) {
			if(currentCell.GetComponent<SingleCell>().GetPurchasableItem() == data)
			{
				UpgradeData nextLevelData = gameController.upgradeController.GetNextLevelOfUpgrade(data as UpgradeData);
				if (nextLevelData != null) {
					if (nextLevelData.GetUpgradeType () == UpgradeData.UpgradeType.Tap) {
						currentCell.GetComponent<SingleCell> ().SetupCell (this, gameController, nextLevelData, nextLevelData.SpriteName, LocalisationController.GetString("purchase"), nextLevelData.GetCost (), nextLevelData.Name, string.Empty, "Get x" + nextLevelData.UpgradeMultiplier.ToString () + " multiplier to all taps", gameController.currencyController, scrollView, true);
						break;
					}
					if (nextLevelData.GetUpgradeType () == UpgradeData.UpgradeType.Stadium) {
						currentCell.GetComponent<SingleCell> ().SetupCell (this, gameController, nextLevelData, nextLevelData.SpriteName, LocalisationController.GetString("purchase"), nextLevelData.GetCost (), nextLevelData.Name, string.Empty, LocalisationController.GetFormattedString("getMultiplierToAll", nextLevelData.UpgradeMultiplier.ToString ()), gameController.currencyController, scrollView, true);
						break;
					}
					if (nextLevelData.GetUpgradeType () == UpgradeData.UpgradeType.Investment) {
						currentCell.GetComponent<SingleCell> ().SetupCell (this, gameController, nextLevelData, nextLevelData.SpriteName, LocalisationController.GetString("purchase"), nextLevelData.GetCost (), nextLevelData.Name, string.Empty, LocalisationController.GetFormattedString("getMultiplierToX", nextLevelData.UpgradeMultiplier.ToString (), LocalisationController.GetString(nextLevelData.NameOfInvestment)), gameController.currencyController, scrollView, true);
						break;
					}
				} else {
					// Destroy takes effect at the end of the frame, so the table is laid out again
					// on the next frame instead of now.
					allCells.Remove (currentCell);
					Destroy (currentCell);
					StartCoroutine (RepositionNextFrame ());
					break;
				}
			}
		}
	}

	IEnumerator RepositionNextFrame()
	{
		// Yielding once pauses the coroutine until the next frame.
		yield return 0;
		table.Reposition();
	}
}
