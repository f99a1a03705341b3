/*
 * Fills the hard currency store with one cell per purchasable bundle. Each cell pairs an available
 * IAP product with the currency bundle that has the same product ID. Start and Repopulate both run
 * the base Repopulate, build the cells and lay out the table, and Repopulate lays it out again one
 * frame later. OnEnable rebuilds the list if the base class flag asks for it, and it always fires
 * "hcMenuPressed".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Instantiantes and adds the different Hard Currency purchases that the player can buy.
/// </summary>

public class HardCurrencyStorePopulator : BaseSlideout
{
    #region Variables
    [SerializeField] private GameController gameController;
    [SerializeField] private GameObject singleCell;
    [SerializeField] private UIScrollView scrollView;
    [SerializeField] private UITable table;
    [SerializeField] private UILabel title;
    #endregion

    private void Start()
    {
        // Start calls the base Repopulate directly, so there is no next-frame reposition here, but
        // the scroll view is reset to its start.
        base.Repopulate();
        CreateCells();
        table.Reposition();
        scrollView.ResetPosition();
    }

    private void OnEnable()
    {
        if(repopulateOnNextEnable)
        {
            Repopulate();
        }

        // This event is fired on every enable, whether or not the list was rebuilt.
        EventManager.TriggerEvent("hcMenuPressed", null);
    }
    /// <summary>
    /// Information obtained from the IAP controller that contains available IAP's at the time.
    /// Populate downloaded information with local list of HC purchases.
    /// </summary>
    private void CreateCells()
    {
        // allCells is replaced with a new list, so it only holds cells made in this pass.
        allCells = new List<GameObject>();
        // Two cells go in each row: the first and second cells get row 1, the third gets row 2,
        // because the row advances after every second cell.
        int rowCount = 1;
        int cellNumber = 0;

        // If the IAP controller is not initialized, no cells are made and allCells stays empty.
        if (gameController.iapController.IsInitialized())
        {
            foreach (UnityEngine.Purchasing.Product item in gameController.iapController.GetAvailableInAppPurchases())
            {
                List<HCBundle> hcBundles = gameController.currencyController.GetHCBundles();

                for (int i = 0; i < hcBundles.Count; i++)
                {
                    // Products with no matching bundle get no cell, and the break makes at most
                    // one cell per product even if bundle IDs repeat.
                    if (hcBundles[i].ProductID == item.definition.id)
                    {
                        GameObject newCell = NGUITools.AddChild(table.gameObject, singleCell);
                        // The price comes from the store's localized metadata, and the amount
                        // comes from the bundle's Value.
                        newCell.GetComponent<SingleHCCell>().Setup(gameController, item, hcBundles[i].Icon, item.metadata.localizedPriceString, hcBundles[i].Value.ToString(), scrollView, rowCount, hcBundles[i].NeedsBadge());
                        allCells.Add(newCell);

                        cellNumber += 1;

                        if (cellNumber > 1)
                        {
                            cellNumber = 0;
                            rowCount += 1;
                        }
                        break;
                    }
                }
            }
        }
    }

    public override void Repopulate()
    {
        base.Repopulate();
        CreateCells();
        table.Reposition();
        StartCoroutine(RepositionNextFrame());
    }

    private IEnumerator RepositionNextFrame()
    {
        // Yielding 0 waits one frame before the table is laid out a second time.
        yield return 0;
        table.Reposition();
    }
}
