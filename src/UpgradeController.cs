/*
 * Tracks which upgrades in a shared list are owned and answers queries over that list by type.
 * AssignAllUpgrades must run first to supply the list and the GameController. Purchases and loads
 * then mark items as owned and keep three derived states in step: a cached list of owned Tap
 * upgrades, a pool of owned Investment upgrades, and the current stadium prefab path with its
 * ignore flag. GetNextLevelOfUpgrade and GetTopXUnboughtUpgrades depend on the order of the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UpgradeController : MonoBehaviour
{
    /// <summary>
    /// ResetStadiumUpgrade restores this path, which follows the same "lvl" + level + "_stadium"
    /// pattern as SetCurrentStadiumPrefab(int).
    /// </summary>
    private string defaultStadiumPath = "Assets/Prefabs/Stadiums/lvl1_stadium";

    /// <summary>
    /// The list passed to AssignAllUpgrades is stored as is, so setting IsOwned here changes the
    /// same UpgradeData objects the caller holds.
    /// </summary>
    private List<UpgradeData> allUpgrades;
    /// <summary>
    /// Cache of owned Tap upgrades; it stays null until first requested, then is rebuilt whenever a
    /// Tap upgrade is purchased or loaded.
    /// </summary>
    private List<UpgradeData> passiveTapUpgrades;
    /// <summary>
    /// Owned Investment upgrades, in the order they were purchased or loaded.
    /// </summary>
    private List<UpgradeData> purchasedInvestmentUpgrades;

    private string stadiumPrefabPath;

    private GameController gameController;

    /// <summary>
    /// True after a reset or after a stadium upgrade is loaded, and false after one is purchased;
    /// the controller itself never reads it.
    /// </summary>
    public bool ignoreStadiumUpgrade;

    #region Setup & Collection
    /// <summary>
    /// Must run before the query and purchase methods, which read allUpgrades and, for purchases
    /// and loads, gameController.
    /// </summary>
    public void AssignAllUpgrades(List<UpgradeData> _data, GameController _gC)
    {
        allUpgrades = _data;
        purchasedInvestmentUpgrades = new List<UpgradeData>();
        gameController = _gC;
        // Every new assignment starts from the default stadium path with the ignore flag set.
        ResetStadiumUpgrade();
    }

    /// <summary>
    /// Rebuilds the cache from scratch by scanning the whole list for owned upgrades whose Type
    /// maps to Tap.
    /// </summary>
    private void SetPassiveUpgradeList()
    {
        passiveTapUpgrades = new List<UpgradeData>();
        foreach (UpgradeData upg in allUpgrades)
        {
            if (upg.GetUpgradeType() == UpgradeData.UpgradeType.Tap && upg.IsOwned) passiveTapUpgrades.Add(upg);
        }
    }

    public List<UpgradeData> GetPassiveTapUpgrades()
    {
        // The cache is built lazily here; after Reset it is an empty list rather than null, so it
        // is not rebuilt until a Tap purchase or load.
        if (passiveTapUpgrades == null) SetPassiveUpgradeList();
        return passiveTapUpgrades;
    }

    public List<UpgradeData> GetActiveTapUpgrades()
    {
        return null;
    }
    public List<UpgradeData> GetActiveTapUpgradesForSingleManager(string who)
    {
        return null;
    }

    /// <summary>
    /// When wantOwnedOnesOnly is false, every Stadium upgrade is returned in list order, owned or
    /// not.
    /// </summary>
    public List<UpgradeData> GetStadiumUpgrades(bool wantOwnedOnesOnly)
    {
        List<UpgradeData> toReturn = new List<UpgradeData>();

        foreach (UpgradeData upg in allUpgrades)
        {
            if (upg.GetUpgradeType() == UpgradeData.UpgradeType.Stadium)
            {
                if (wantOwnedOnesOnly)
                {
                    if (upg.IsOwned)
                    {
                        toReturn.Add(upg);
                    }
                }
                else
                {
                    toReturn.Add(upg);
                }
            }
        }

        return toReturn;
    }
    /// <summary>
    /// Multiplies the UpgradeMultiplier of every owned stadium upgrade; owned multipliers 2 and 1.5
    /// give 3, and no owned stadiums give 1.
    /// </summary>
    public double GetStadiumUpgradeMultiplier()
    {
        double toReturn = 1;

        foreach (UpgradeData upg in GetStadiumUpgrades(true))
        {
            toReturn *= upg.UpgradeMultiplier;
        }

        return toReturn;
    }

    /// <summary>
    /// Same filter as GetStadiumUpgrades, applied to upgrades whose Type maps to Investment.
    /// </summary>
    public List<UpgradeData> GetAllInvestmentUpgrades(bool wantOwnedOnesOnly)
    {
        List<UpgradeData> toReturn = new List<UpgradeData>();

        foreach (UpgradeData upg in allUpgrades)
        {
            if (upg.GetUpgradeType() == UpgradeData.UpgradeType.Investment)
            {
                if (wantOwnedOnesOnly)
                {
                    if (upg.IsOwned)
                    {
                        toReturn.Add(upg);
                    }
                }
                else

                {
                    toReturn.Add(upg);
                }
            }
        }
        return toReturn;
    }

    /// <summary>
    /// Matches on Name with an exact string compare and ignores ownership, so an unknown name
    /// yields an empty list.
    /// </summary>
    public List<UpgradeData> GetSingleInvestmentUpgrades(string whichOne)
    {
        List<UpgradeData> toReturn = new List<UpgradeData>();

        foreach (UpgradeData upg in allUpgrades)
        {
            if (upg.GetUpgradeType() == UpgradeData.UpgradeType.Investment && upg.Name == whichOne)
            {
                toReturn.Add(upg);
            }
        }

        return toReturn;
    }


    /// <summary>
    /// Items are matched by reference, so an UpgradeData that is not in allUpgrades is ignored and
    /// nothing is saved.
    /// </summary>
    public void PurchaseAnUpgrade(UpgradeData which)
    {
        foreach (UpgradeData upg in allUpgrades)
        {
            if (upg == which)
            {
                upg.IsOwned = true;
                // Rebuilding the cache right away lets GetPassiveTapUpgrades include the new
                // purchase.
                if (upg.GetUpgradeType() == UpgradeData.UpgradeType.Tap) SetPassiveUpgradeList();
                // A purchase goes through the overload that clears ignoreStadiumUpgrade.
                if (upg.GetUpgradeType() == UpgradeData.UpgradeType.Stadium) SetCurrentStadiumPrefab(upg);
                if (upg.GetUpgradeType() == UpgradeData.UpgradeType.Investment)
                {
                    // Buying the same Investment upgrade again adds it to the pool a second time.
                    AddPurchasedInvestmentToPool(upg);
                    // The investment controller is notified after the pool is updated, so it can
                    // see the new upgrade.
                    gameController.investmentController.SetInvestmentsToReworkTotals();
                }

                // The save runs only after the derived state is updated, so it captures the new
                // ownership.
                gameController.saveLoadController.SaveData();
            }
        }
    }

    /// <summary>
    /// Repeats the purchase bookkeeping for an upgrade restored from saved data, but does not save
    /// and flags a stadium load as ignored.
    /// </summary>
    public void LoadAnUpgrade(UpgradeData which)
    {
        foreach (UpgradeData upg in allUpgrades)
        {
            if (upg == which)
            {
                upg.IsOwned = true;
                if (upg.GetUpgradeType() == UpgradeData.UpgradeType.Tap) SetPassiveUpgradeList();
                if (upg.GetUpgradeType() == UpgradeData.UpgradeType.Stadium) SetCurrentStadiumPrefabIgnored(upg);
                if (upg.GetUpgradeType() == UpgradeData.UpgradeType.Investment)
                {
                    AddPurchasedInvestmentToPool(upg);
                    gameController.investmentController.SetInvestmentsToReworkTotals();
                }
            }
        }
    }

    private void AddPurchasedInvestmentToPool(UpgradeData _data)
    {
        purchasedInvestmentUpgrades.Add(_data);
    }

    public List<UpgradeData> GetPurchasedInvestmentUpgrades()
    {
        return purchasedInvestmentUpgrades;
    }


    /// <summary>
    /// Any stadium upgrade reports progress 100 for achievement 1; a prefab name containing "11",
    /// such as "lvl11_stadium", also reports it for achievement 2.
    /// </summary>
    private void SetCurrentStadiumPrefab(UpgradeData data)
    {
        gameController.socialController.SetAchievementProgress(1, 100);
        if (data.StadiumPrefab.Contains("11")) gameController.socialController.SetAchievementProgress(2, 100);
        // StadiumPrefab is appended to the folder path, so "lvl2_stadium" becomes
        // "Assets/Prefabs/Stadiums/lvl2_stadium".
        stadiumPrefabPath = "Assets/Prefabs/Stadiums/" + data.StadiumPrefab;
        ignoreStadiumUpgrade = false;
    }

    /// <summary>
    /// Identical to the purchase overload except that it leaves ignoreStadiumUpgrade set to true.
    /// </summary>
    private void SetCurrentStadiumPrefabIgnored(UpgradeData data)
    {
        gameController.socialController.SetAchievementProgress(1, 100);
        if (data.StadiumPrefab.Contains("11")) gameController.socialController.SetAchievementProgress(2, 100);
        stadiumPrefabPath = "Assets/Prefabs/Stadiums/" + data.StadiumPrefab;
        ignoreStadiumUpgrade = true;
    }

    /// <summary>
    /// Only the path changes: level 3 gives "Assets/Prefabs/Stadiums/lvl3_stadium", and neither the
    /// ignore flag nor any achievement is touched.
    /// </summary>
    public void SetCurrentStadiumPrefab(int level)
    {
        stadiumPrefabPath = "Assets/Prefabs/Stadiums/lvl" + level + "_stadium";
    }

    /// <summary>
    /// Clears the derived state but leaves IsOwned unchanged on the upgrades themselves.
    /// </summary>
    public void Reset()
    {
        purchasedInvestmentUpgrades = new List<UpgradeData>();
        passiveTapUpgrades = new List<UpgradeData>();
        ResetStadiumUpgrade();
    }

    public void ResetStadiumUpgrade()
    {
        stadiumPrefabPath = defaultStadiumPath;
        ignoreStadiumUpgrade = true;
    }

    public string GetStadiumPrefabPath()
    {
        return stadiumPrefabPath;
    }
    #endregion

    #region Public Methods

    public List<UpgradeData> GetAllUpgrades()
    {
        return allUpgrades;
    }

    /// <summary>
    /// Assumes that successive levels of one upgrade sit next to each other in allUpgrades. Returns
    /// null when data is not in the list, is the last entry, or is followed by a different upgrade.
    /// </summary>
    public UpgradeData GetNextLevelOfUpgrade(UpgradeData data)
    {
        for (int i = 0; i < allUpgrades.Count; i++)
        {
            if (allUpgrades[i].Type == data.Type && allUpgrades[i] == data)
            {
                if (i + 1 < allUpgrades.Count)
                {
                    // For a stadium, the next entry only needs the Stadium type: in [StadiumA,
                    // StadiumB, TapX], StadiumA gives StadiumB and StadiumB gives null.
                    if (data.Type == "Stadium")
                    {
                        if (allUpgrades[i + 1].Type == data.Type)
                        {
                            return allUpgrades[i + 1];
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        // For the other types, the next entry must carry the same Name to count as
                        // the next level.
                        if (allUpgrades[i + 1].Name == data.Name)
                        {
                            return allUpgrades[i + 1];
                        }
                        else
                        {
                            return null;
                        }
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Walks the list in order and takes the first unowned upgrade of each non-Investment type,
    /// plus the first unowned upgrade for each NameOfInvestment, until howMany are taken. A howMany
    /// of zero or less returns an empty list.
    /// </summary>
    public List<UpgradeData> GetTopXUnboughtUpgrades(int howMany)
    {
        List<UpgradeData> toReturn = new List<UpgradeData>();
        List<string> typeStore = new List<string>();
        List<string> nameStore = new List<string>();

        for (int i = 0; i < allUpgrades.Count; i++)
        {

            if (howMany > 0)
            {
                // A type is only recorded once one of its upgrades is taken, so owned entries do
                // not block later unowned ones. For [Tap1 owned, Tap2, InvA1, InvA2, InvB1] with
                // howMany 3, the result is Tap2, InvA1, InvB1.
                if (!typeStore.Contains(allUpgrades[i].Type) || allUpgrades[i].Type == "Investment")
                {
                    if (!allUpgrades[i].IsOwned)
                    {
                        if (allUpgrades[i].Type == "Investment")
                        {
                            // Investment upgrades are limited per investment rather than per type,
                            // so InvA2 is skipped once InvA1 is taken.
                            if (!nameStore.Contains(allUpgrades[i].NameOfInvestment))
                            {
                                toReturn.Add(allUpgrades[i]);
                                typeStore.Add(allUpgrades[i].Type);
                                nameStore.Add(allUpgrades[i].NameOfInvestment);
                                howMany--;
                            }
                        }
                        else
                        {
                            toReturn.Add(allUpgrades[i]);
                            typeStore.Add(allUpgrades[i].Type);
                            howMany--;
                        }
                    }
                }
            }
            else
            {
                // The loop stops as soon as the quota is used up, without scanning the rest of the
                // list.
                break;
            }
        }
        return toReturn;
    }
    #endregion

}
