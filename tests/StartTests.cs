/*
 * Checks a freshly started game's defaults, and one second of income under investors and a TV
 * deal, reading values through GameController's controllers and the TopBar text.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void ANewGameStartsWithTheDefaults()
    {
        using var p = new Play();
        GameController game = p.Game;
        Assert.Equal(10, game.currencyController.GetCurrentSoftCurrency());
        Assert.Equal(20, game.currencyController.GetHardCurrency());
        Assert.Equal(new[] { 1, 0 }, game.investmentController.GetAllInvestments().Take(2).Select(i => i.level));
        Assert.Equal(LocalisationController.GetString("clubName"), game.GetClubName());
        Assert.Equal(LocalisationController.GetString("stadiumName"), game.GetStadiumName());
        Assert.Equal(1, game.GetClubIcon());
        Assert.Equal(1, game.tutorialController.GetTutorialProgress());
        var storeIds = game.iapController.GetAvailableInAppPurchases().Select(product => product.definition.id);
        // The store must offer exactly the distinct product IDs of the hard-currency bundles, in
        // bundle order.
        Assert.Equal(game.currencyController.GetHCBundles().Select(b => b.ProductID).Distinct(), storeIds);
        Assert.Contains("Money: $10", p.Show("TopBar"));
    }

    [Fact]
    public void EachSecondTheWalletGrowsByTheIncomeAndAMoneyLabelRisesAndGoes()
    {
        using var p = new Play();
        GameController game = p.Game;
        game.investorController.SetTotalInvestors(50);
        game.tVDealModeController.SetTVDealModeActive(100, 2);
        // Waiting 1.05 s passes the first payout, so a money label already exists and the next
        // payout falls inside the later one-second wait.
        p.Run("wait 1.05");
        double before = game.currencyController.GetCurrentSoftCurrency();
        GameObject label = Object.FindObjectOfType<MakeMoneyController>().gameObject;
        float startY = label.transform.localPosition.y;
        p.Run("wait 0.5");
        Assert.True(label.transform.localPosition.y > startY);
        // Fifty investors at 0.02 each give a factor of 1 + 1 = 2, and the deal's multiplier
        // doubles it, so one second should add 1 × 2 × 2 = 4.
        double income = 1 * (1 + 50 * 0.02) * 2;
        p.Run("wait 1");
        Assert.Equal(before + income, game.currencyController.GetCurrentSoftCurrency(), 6);
        // Unity's overloaded equality reports a destroyed object as null, so the label must be
        // gone by now.
        Assert.True(label == null);
        Assert.Contains("Money: $" + DoubleFormatter.Format(before + income), p.Show("TopBar"));
    }
}
