/*
 * Plays the game through the test host to check the hard-currency side: buying boosts, claiming
 * investors with hard currency or by a reset, the store's bundles and their in-app purchases, and
 * the experiment group that picks which bundle list the store sells. Most tests skip the tutorial
 * first so every button can be tapped. They then drive the game with clicks and waits, and read
 * the results from the controllers, the shown screen text and the analytics log.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Fabric.Answers;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class HardCurrencyTests
{
    [Fact]
    public void BoostsTabSellsEachBoostForHardCurrency()
    {
        using var p = new Play();
        p.SkipTutorial();
        CurrencyController wallet = p.Game.currencyController;
        // A new game holds 20 hard currency, so after the first boost costs 10 the wallet reads 20
        // + 375 − 10 = 385.
        wallet.AddHardCurrency(375);
        Answers.Logged.Clear();
        p.Run("click BoostsButton", "wait 1");
        double money = wallet.GetCurrentSoftCurrency();
        p.Run("click BuyButton#1");
        Assert.InRange(wallet.GetCurrentSoftCurrency() - money, 86400, 86401); // a day at $1 a second
        Assert.Equal(385, wallet.GetHardCurrency());
        // The spend event logs the wallet after the cost has been taken off.
        Assert.StartsWith("HardCurrencySpent {WalletSize=385, Cost=10,", Answers.Logged.Last());
        money = wallet.GetCurrentSoftCurrency();
        p.Run("click BuyButton#2");
        Assert.InRange(wallet.GetCurrentSoftCurrency() - money, 3 * 86400, 3 * 86400 + 1);
        money = wallet.GetCurrentSoftCurrency();

        // Boost 6 grants 18.59 investors and no instant money. Boosts 2 and 6 together cost 35,
        // which takes the wallet from 385 to 350.
        p.Run("click BuyButton#6");
        Assert.Equal(350, wallet.GetHardCurrency());
        Assert.Equal(18.59, p.Game.investorController.GetAllInvestors(), 2);
        Assert.Equal(1, p.Game.investmentController.GetAllInvestments()[0].level);
        Assert.InRange(wallet.GetCurrentSoftCurrency() - money, 0, 1);

        // These three boosts spend exactly the remaining 350, and the boosts page then shows no
        // [BuyButton] entry.
        p.Run("click BuyButton#3", "click BuyButton#4", "click BuyButton#5");
        Assert.Equal(0, wallet.GetHardCurrency());
        Assert.DoesNotContain("[BuyButton]", p.Show("BoostsPage"));
        p.Run("click CloseButton", "wait 1");
        Assert.Contains("MadeMoney: $296.31", p.Show()); // $1 x 3 x 6 x 12 x (1 + 18.59 investors x 2%)
        p.Restart();
        // The multiplier 3 × 6 × 12 = 216, the same factors as the income above, is saved and
        // survives a restart.
        Assert.Equal(216, p.Game.boostsController.GetTotalBoostMultiplier());
    }

    [Fact]
    public void ProfileClaimsInvestorsWithHardCurrencyOrByStartingAgain()
    {
        using var p = new Play();
        p.SkipTutorial();
        GameController g = p.Game;
        p.Run("click ProfileButton", "wait 1");
        // With nothing earned this session there are no investors to claim, so the claim button is
        // off.
        Assert.Contains("[ClaimInvestorsButton]: (off)", p.Show("ProfilePage"));
        g.currencyController.AddCurrency(1e6);
        g.investmentController.PurchaseInvestment(g.investmentController.GetAllInvestments()[0], 9);
        g.managerController.PurchaseManager(g.managerController.GetAllManagers()[0]);
        g.upgradeController.PurchaseAnUpgrade(g.upgradeController.GetStadiumUpgrades(false)[0]);
        // These purchases give a normal claim something to undo, and the three boosts bought must
        // survive it.
        g.boostsController.AddToTotalBoostsPurchased(3);
        p.Run("wait 1");
        // Adding 1e6 counts as this session's earnings and gives 31.63 investors to claim, while
        // the held investors are still 0.
        Assert.Contains("[ClaimInvestorsButton]\n  InvestorsToClaim: 31.63\n  InvestorsHeld: 0\n  PerInvestorBonus: +2% income per investor", p.Show("ProfilePage"));

        // Claiming with hard currency costs 15, the reset cost, so 20 becomes 5. It adds the
        // investors but keeps the investment levels (1 + 9 = 10) and the stadium upgrade.
        p.Run("click ClaimInvestorsButton", "wait 1", "click ClaimWithHC", "wait 1");
        Assert.Equal(5, g.currencyController.GetHardCurrency());
        Assert.Equal(31.6, g.investorController.GetAllInvestors(), 1);
        Assert.Equal(10, g.investmentController.GetAllInvestments()[0].level);
        Assert.Contains("lvl2_stadium", p.Show("Stadium"));

        g.currencyController.AddCurrency(1e6);
        p.Run("click ProfileButton", "wait 1", "click ClaimInvestorsButton", "wait 1");
        // With only 5 left, below the cost of 15, the hard-currency claim is off.
        Assert.Contains("[ClaimWithHC]: (off)", p.Show("ClaimInvestorPopup"));
        // A normal claim adds about 31.6 more investors (63.3 in all). It resets investments,
        // managers, upgrades, stadium and combo, but keeps the hard currency and the boost
        // multiplier of 3.
        p.Run("click ClaimNormally", "wait 2");
        Assert.Equal(63.3, g.investorController.GetAllInvestors(), 1);
        Assert.Equal(5, g.currencyController.GetHardCurrency());
        Assert.Equal(3, g.boostsController.GetTotalBoostMultiplier());
        Assert.Equal(1, g.investmentController.GetAllInvestments()[0].level);
        Assert.DoesNotContain(g.managerController.GetAllManagers(), m => m.IsOwned);
        Assert.DoesNotContain(g.upgradeController.GetAllUpgrades(), u => u.IsOwned);
        string screen = p.Show();
        Assert.Contains("lvl1_stadium", screen);
        Assert.Contains("ComboLevel: x1", screen);
        Assert.Contains("MadeMoney: $6.8", screen); // $1 x 3 boost x (1 + 63.3 investors x 2%)
    }

    [Fact]
    public void StoreSellsTheGroupsBundlesThroughTheStore()
    {
        using var p = new Play();
        p.SkipTutorial();
        // Each store cell must match its bundle in order: the price in invariant two-decimal form,
        // the amount, and a best-buy badge exactly when NeedsBadge is true.
        List<HCBundle> bundles = p.Game.currencyController.GetHCBundles();
        p.Run("click StoreButton", "wait 1");
        for (int i = 0; i < bundles.Count; i++)
        {
            string cell = p.Show("HCCell#" + (i + 1));
            Assert.Contains("Price: $" + bundles[i].Price.ToString("0.00", CultureInfo.InvariantCulture), cell);
            Assert.Contains("Amount: " + bundles[i].Value, cell);
            Assert.Equal(bundles[i].NeedsBadge(), cell.Contains("BestBuy: <badge_best_buy>"));
        }

        Answers.Logged.Clear();
        // The host's store can't buy, so the purchase fails with PurchasingUnavailable. It is
        // logged with the product id and leaves the 20 hard currency unchanged.
        p.Run("click BuyHCButton#3");
        Assert.Equal(20, p.Game.currencyController.GetHardCurrency());
        Assert.StartsWith("Failed Purchase" + bundles[2].ProductID + " {Error=PurchasingUnavailable", Answers.Logged.Last());
        Product product = p.Game.iapController.GetAvailableInAppPurchases()[2];
        // Processing a purchase directly credits the bundle's value, and the restart shows the
        // credit was saved.
        p.Game.iapController.ProcessPurchase(new PurchaseEventArgs(product));
        p.Restart();
        Assert.Equal(20 + bundles[2].Value, p.Game.currencyController.GetHardCurrency());

        // The test purchase button tries the first bundle, and that attempt is also logged as a
        // failure.
        p.Run("wait 1", "click TestPurchaseButton");
        Assert.StartsWith("Failed Purchase" + bundles[0].ProductID + " {", Answers.Logged.Last());
        // Once the IAP controller is destroyed, opening the store shows the no-IAP message
        // instead.
        Object.Destroy(p.Game.iapController);
        p.Run("wait 0.1", "click StoreButton", "wait 1");
        Assert.Contains("NoIAPText", p.Show("Popups"));
    }

    [Fact]
    public void BoostsMultiplyTogetherAndTheResetCostIsTheBuyBacksPrice()
    {
        using var p = new Play();
        BoostsController boosts = p.Game.boostsController;
        // Each hat-trick boost multiplies by 3, and an unknown boost name changes nothing, so two
        // hat tricks give 9.
        boosts.PurchaseBoost(new BoostsData { BoostName = "boosts_hatTrickName" });
        Assert.Equal(3, boosts.GetTotalBoostMultiplier());
        boosts.PurchaseBoost(new BoostsData { BoostName = "boosts_hatTrickName" });
        boosts.PurchaseBoost(new BoostsData { BoostName = "no such boost" });
        Assert.Equal(9, boosts.GetTotalBoostMultiplier());

        // The reset cost is the buy-back boost's price, 15; with that boost removed from the data
        // it falls back to 999999999.
        Assert.Equal(15, boosts.GetResetCost());
        boosts.SetData(boosts.boostsData.Where(b => b.BoostName != "boosts_stockBuyBackName").ToList(), p.Game);
        Assert.Equal(999999999, boosts.GetResetCost());
    }

    [Fact]
    public void InvestorsToClaimGrowWithTheRootOfTheSessionsEarningsAndEachAddsTwoPercent()
    {
        using var p = new Play();
        InvestorController investors = p.Game.investorController;
        p.Game.currencyController.SetTotalSCThisSession(4000);
        // Earning 4000 this session gives 2 investors, and earning 0 gives none.
        Assert.Equal(2, investors.GetAmountOfInvestorsForReset());
        p.Game.currencyController.SetTotalSCThisSession(0);
        Assert.Equal(0, investors.GetAmountOfInvestorsForReset());
        // Each investor adds 2% to income, so none gives ×1 and 50 give 1 + 50 × 0.02 = 2.
        Assert.Equal(1, investors.GetInvestorBoost());
        investors.SetTotalInvestors(50);
        Assert.Equal(2, investors.GetInvestorBoost());
    }

    [Theory]
    [InlineData(null, false)]
    [InlineData("", false)]
    [InlineData("0", false)]
    [InlineData("1", true)]
    [InlineData("best", true)]
    public void ABundleNeedsABadgeUnlessItsBadgeIsEmptyOrZero(string badge, bool needed)
    {
        // Only null, empty and "0" mean no badge; any other text, not only "1", asks for one.
        Assert.Equal(needed, new HCBundle { Badge = badge }.NeedsBadge());
    }

    [Fact]
    public void TheChosenBundleListIsACopyAndAnUnknownIdKeepsTheChoice()
    {
        // Bundle lists are read per group number, and none is selected until SetHardCurrencyBundle
        // picks one.
        var holder = JsonConvert.DeserializeObject<MetadataHolder>("{\"HCBundles2\":[{\"Value\":25}],\"HCBundles5\":[{\"Value\":30}]}");
        Assert.Null(holder.SelectedHCBundles);
        holder.SetHardCurrencyBundle(5);
        Assert.Equal(30, holder.SelectedHCBundles.Single().Value);
        // The selected list is a copy, so changing it leaves HCBundles5 as it was.
        holder.SelectedHCBundles[0].Value = 99;
        Assert.Equal(30, holder.HCBundles5[0].Value);
        holder.SetHardCurrencyBundle(2);
        Assert.Equal(25, holder.SelectedHCBundles.Single().Value);
        // Group 6 has no list, so the earlier choice of group 2 stays.
        holder.SetHardCurrencyBundle(6);
        Assert.Equal(25, holder.SelectedHCBundles.Single().Value);
    }

    [Fact]
    public void APlayerIsGivenAWeightedGroupAndKeepsIt()
    {
        using var p = new Play();
        PlayerPrefs.DeleteKey("HCGroup");
        // Only HCBundles entries count, and HC1 has weight 0, so HC3 is the only possible pick;
        // the choice is stored under HCGroup.
        ExperimentsController.InitialiseExperiments(new List<ExperimentData>
        {
            new ExperimentData { Area = "HCBundles", Group = "HC1", Weighting = 0 },
            new ExperimentData { Area = "Other", Group = "HC2", Weighting = 5 },
            new ExperimentData { Area = "HCBundles", Group = "HC3", Weighting = 2 },
        });
        Assert.Equal((int)ExperimentsController.HardCurrencyGroup.HC3, PlayerPrefs.GetInt("HCGroup"));
        // With a group already stored, a new experiment list doesn't reassign it.
        ExperimentsController.InitialiseExperiments(new List<ExperimentData> { new ExperimentData { Area = "HCBundles", Group = "HC1", Weighting = 1 } });
        Assert.Equal((int)ExperimentsController.HardCurrencyGroup.HC3, PlayerPrefs.GetInt("HCGroup"));
    }

    [Fact]
    public void StoreCellsGoTwoToARowShadedByRow()
    {
        using var p = new Play();
        p.SkipTutorial();
        p.Run("click StoreButton", "wait 1");
        // Cells 1 and 2 share a row and a shade, and cells 3 and 4 share the next row and a
        // different shade.
        var cells = Enumerable.Range(1, 4).Select(i => p.Host.Find("HCCell#" + i)).ToList();
        var shades = Enumerable.Range(1, 4).Select(i => p.Host.Find("Background#" + i).GetComponent<UISprite>().color).ToList();
        Assert.Equal(shades[0], shades[1]);
        Assert.Equal(shades[2], shades[3]);
        Assert.NotEqual(shades[0], shades[2]);
        Assert.Equal(cells[0].transform.localPosition.y, cells[1].transform.localPosition.y);
        Assert.NotEqual(cells[1].transform.localPosition.y, cells[2].transform.localPosition.y);
    }
}
