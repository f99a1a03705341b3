/*
 * Builds the boosts store list with one SingleCell per entry in the boosts controller's data, each
 * showing localized buy text, cost, name and effect inside an NGUI table and scroll view. Start
 * and Repopulate destroy and rebuild every cell, while the item overload reconfigures only the
 * cell holding that item. Enabling and disabling the object raise the boostsPressed and
 * boostScreenDismissed events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BoostsSlideoutPopulator : BaseSlideout {

	[ SerializeField ]
	private GameController gameController;
	[ SerializeField ]
	private GameObject singleCell;
	[ SerializeField ]
	private UIScrollView scrollView;
	[SerializeField]
	private UITable table;
	// Use this for initialization
	void Start () {
		// Destroys any cells already listed before CreateCells allocates a fresh list.
		base.Repopulate();
		CreateCells();
		table.Reposition();
		scrollView.ResetPosition();
	}

	void OnEnable() {
		// A full rebuild happens here only after RepopulateOnNextEnable has set the flag.
		if (repopulateOnNextEnable == true) {
			Repopulate();
		}
		EventManager.TriggerEvent("boostsPressed", null);
	}

	private void OnDisable() {
		EventManager.TriggerEvent("boostScreenDismissed", null);
	}

	private void CreateCells() {
		allCells = new List<GameObject>();
		int rank = 0;
		foreach (BoostsData b in gameController.boostsController.boostsData) {
			rank++;
			GameObject o = NGUITools.AddChild( table.gameObject, singleCell);
			o.GetComponent<SingleCell>().SetupCell(this, gameController, b, b.SpriteName, LocalisationController.GetString("buy"), b.BaseCost, b.BoostName, string.Empty, LocalisationController.GetString(b.BoostEffect), gameController.currencyController, scrollView, false);
			allCells.Add(o);
		}

	}

	public override void Repopulate() {
		base.Repopulate();
		CreateCells();
		table.Reposition();
		// The table is laid out now and again one frame later, once the new children have been
		// through a frame.
		StartCoroutine(RepositionNextFrame());
	}

    public override void Repopulate (PurchasableItem data)
    {
        foreach (GameObject b in allCells)
        {
            // Compares the cell's stored item with data using ==, so only the cell built from that
            // item is set up again with current values.
            if (b.GetComponent<SingleCell>().GetPurchasableItem() == data)
            {
				BoostsData boostData = data as BoostsData;
				b.GetComponent<SingleCell>().SetupCell(this, gameController, boostData, boostData.SpriteName, LocalisationController.GetString("buy"), boostData.BaseCost, boostData.BoostName, string.Empty, LocalisationController.GetString(boostData.BoostEffect), gameController.currencyController, scrollView, false);
            }
        }
    }

	private IEnumerator RepositionNextFrame() {
		yield return 0;
		table.Reposition();
	}
}
