/*
 * Builds the investments list with one SingleCell per investment, showing level, cost and income
 * per second scaled by the investor boost. After every full build, and whenever the object is
 * disabled, the cheapest investment cost is passed to the related tab. Full rebuilds destroy and
 * recreate every cell, while the item overload reconfigures only the matching cell.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InvestmentSlideoutPopulator : BaseSlideout {

	[ SerializeField ]
	private GameController gameController;
	[ SerializeField ]
	private GameObject singleCell;
	[ SerializeField ]
	private UIScrollView scrollView;
	[SerializeField]
	private UITable table;
	[SerializeField]
	private Tab relatedTab;

	// Use this for initialization
	void Start () {
		// Start does not call base.Repopulate; CreateNewCells destroys any cells already listed
		// itself.
		CreateNewCells();
		table.Reposition();
		scrollView.ResetPosition();
	}

	void OnEnable() {
		if (repopulateOnNextEnable == true) {
			Repopulate();
		}
	}

	void OnDisable() {
		SetMinUpgradeCost();
	}

	public void SetMinUpgradeCost() {
		//sets initial cost
		if (allCells.Count > 0 && allCells[0].GetComponent<SingleCell>() != null) {
			// Seeds the minimum with the first cell's cost and lets any cheaper cell replace it;
			// costs 50, 20 and 80 give 20.
			double minimumPurchaseCost = (allCells[0].GetComponent<SingleCell>().GetPurchasableItem() as InvestmentData).GetCost();

			//stepping through investment costs to find cheapest
			foreach(GameObject go in allCells) {
				// Cells without a SingleCell are skipped.
				if (go.GetComponent<SingleCell>() !=null && (go.GetComponent<SingleCell>().GetPurchasableItem() as InvestmentData).GetCost() < minimumPurchaseCost) {
					minimumPurchaseCost = (go.GetComponent<SingleCell>().GetPurchasableItem() as InvestmentData).GetCost();
				}
			}
			relatedTab.SetMinUpgradeCost(minimumPurchaseCost);
		}
	}

	private void CreateNewCells() {
		// Coming from Repopulate the list is already null, so nothing is destroyed twice; from
		// Start, any listed cells are destroyed here.
		if (allCells != null && allCells.Count > 0) {
			foreach (GameObject go in allCells) {
				Destroy(go);
			}
		}
		//loading new cells in:
		allCells = new List<GameObject>();
		foreach(InvestmentData data in gameController.investmentController.GetAllInvestments()) {
			GameObject o = NGUITools.AddChild( table.gameObject, singleCell);
			// Income shown is one investment's income times the investor boost, e.g. 10 per second
			// with a 1.5 boost shows 15.
			o.GetComponent<SingleCell>().SetupCell(this, gameController, data, data.SpriteName, LocalisationController.GetString("levelUP"), data.GetCost(), data.Name, data.level.ToString(),
                LocalisationController.GetFormattedStringSpecialDouble("earnsPerSecond", gameController.investmentController.GetIncomeOfOneInvestment(data) * gameController.investorController.GetInvestorBoost()), 
                gameController.currencyController, scrollView, true);
			allCells.Add(o);
		}
		// Updates the tab straight after building, so it reflects the new costs.
		SetMinUpgradeCost();
	}

	public override void Repopulate() {
		base.Repopulate();
		CreateNewCells();
		StartCoroutine(RepositionNextFrame());
	}

    public override void Repopulate (PurchasableItem data)
    {
        foreach(GameObject b in allCells)
        {
            if (b.GetComponent<SingleCell>().GetPurchasableItem() == data)
            {
				InvestmentData investmentData = data as InvestmentData;
                // Uses the same arguments as CreateNewCells, so a refreshed cell looks just like a
                // freshly built one.
                b.GetComponent<SingleCell>().SetupCell(this, gameController, investmentData, investmentData.SpriteName, LocalisationController.GetString("levelUP"), investmentData.GetCost(), investmentData.Name, investmentData.level.ToString(), 
                LocalisationController.GetFormattedStringSpecialDouble("earnsPerSecond", gameController.investmentController.GetIncomeOfOneInvestment(investmentData) * gameController.investorController.GetInvestorBoost()), 
                gameController.currencyController, scrollView, true);
            }
        }
    }

	private IEnumerator RepositionNextFrame() {
		yield return 0;
		table.Reposition();
	}
}
