using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///     This is the staff needed for your stadium. Populates the content for the table (a UITable object) which will hold it
/// </summary>
public class StaffSlideoutPopulator : BaseSlideout
{
    [SerializeField]
    private GameController gameController;
    [SerializeField]
    GameObject singleCell;
    [SerializeField]
    UIScrollView scrollView;
    [SerializeField]
    UITable table;

    [SerializeField]
    Tab relatedTab;

    // Use this for initialization
    void Start()
    {
        // Calls the base version directly and repositions at once, without the next-frame
        // coroutine that the override starts.
        base.Repopulate();
        CreateCells();
        table.Reposition();
        scrollView.ResetPosition();
    }

    void OnEnable()
    {
        // A rebuild requested while the slideout was hidden runs here, on the next enable.
        if (repopulateOnNextEnable)
        {
            Repopulate();
        }
    }

    private void OnDisable()
    {
        // The tab shows the cheapest hire while the slideout is closed.
        SetMinUpgradeCost();
    }

    public void SetMinUpgradeCost()
    {
        // The first cell's cost seeds the minimum. With no cells, the tab's cost is left as it
        // was.
        if (allCells.Count > 0 && allCells[0].GetComponent<SingleCell>() != null)
        {
            Double min = (allCells[0].GetComponent<SingleCell>().GetPurchasableItem() as ManagerData).GetCost();
            foreach (GameObject cell in allCells)
            {
                // Cells without a SingleCell are skipped.
                if (cell.GetComponent<SingleCell>() != null && (cell.GetComponent<SingleCell>().GetPurchasableItem() as ManagerData).GetCost() < min)
                {
                    min = (cell.GetComponent<SingleCell>().GetPurchasableItem() as ManagerData).GetCost();
                }
            }
            relatedTab.SetMinUpgradeCost(min);
        }
    }

    private void CreateCells()
    {
        allCells = new List<GameObject>();
        List<ManagerData> managersOfEachType = new List<ManagerData>();
        managersOfEachType = gameController.managerController.GetFirstOfEachUnownedManagerType();

        if (managersOfEachType.Count != 0)
        {
            foreach (ManagerData manager in managersOfEachType)
            {
                GameObject cell = NGUITools.AddChild(this.table.gameObject, singleCell);
                //got to tell the cell which controller it belongs to in case it needs to collapse itself, which it can't do (literally, it won't let you call the method)
                cell.GetComponent<SingleCell>().SetupCell(this, gameController, manager, manager.SpriteName, LocalisationController.GetString("hire"), manager.GetCost(), manager.Name, manager.Type + "_title", LocalisationController.GetFormattedString("increaseMinCombo", "1"), gameController.currencyController, scrollView, true);

                allCells.Add(cell);
            }


        }

        // The tab's cost is refreshed after every rebuild.
        SetMinUpgradeCost();
    }

    public override void Repopulate()
    {
        base.Repopulate();
        CreateCells();
        table.Reposition();

        StartCoroutine(RepositionNextFrame());
    }

    public override void Repopulate(PurchasableItem data)
    //this overload only ever gets called for a single cell, after an upgrade to match the caret multiplier on the front
    {
        foreach (GameObject cell in allCells)
        {
            // This is a reference comparison, which finds the cell showing the exact item just
            // bought.
            if (cell.GetComponent<SingleCell>().GetPurchasableItem() == data)
            {
                ManagerData manager = data as ManagerData;
                // The bought manager is replaced by the next unowned one of the same type.
                manager = gameController.managerController.GetNextUnownedManagerOfType(manager.Type);
                if (manager != null)
                {
                    cell.GetComponent<SingleCell>().SetupCell(this, gameController, manager, manager.SpriteName, LocalisationController.GetString("hire"), manager.GetCost(), manager.Name, manager.Type + "_title", LocalisationController.GetFormattedString("increaseMinCombo", "1"), gameController.currencyController, scrollView, true);
                }
                else
                {
                    Repopulate();//we don't have anymore managers to prompt for. Redraw, since we needed to. We might also have lost a manager, though, so just redraw the lot. It's cheaper
                }
            }
        }
    }

    /// <summary>
    /// Lays out again one frame later, once NGUI has sized the new cells.
    /// </summary>
    IEnumerator RepositionNextFrame()
    {
        yield return 0;
        table.Reposition();
        scrollView.ResetPosition();
    }
}
