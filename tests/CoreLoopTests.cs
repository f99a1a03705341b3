/*
 * xUnit tests drive whole game sessions through a Play object, which takes text commands such as
 * clicks, holds and waits, returns named parts of the screen as text, and also exposes the game's
 * controllers for direct calls. Most facts first bring a new player past the tutorial with
 * PastTutorial, then check the combo bar, the invest, milestones, staff and upgrades tabs, and the
 * wallet against prices and percentages worked out here. The theories pin down the rules behind
 * them: cost growth, milestone goals and bonuses, the order of upgrades and stadium multipliers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class CoreLoopTests
{
    // Plays the tutorial's first part as a new player does: taps to combo x2, opens the invest tab,
    // levels the hot dog stand up to 2 and closes the menu. Stage 8 gives every HUD button back.
    // A pause then drops the combo, x2 by then, back to x1.
    static void PastTutorial(Play p)
    {
        while (p.Game.tutorialController.GetTutorialProgress() < 5) p.Run("click TapAreaContainer");
        p.Run("click InvestButton", "click BuyButton", "click CloseButton", "pause", "resume");
        // Fails the calling test here if the sequence no longer finishes the tutorial, rather than
        // later on a button that is missing.
        Assert.True(p.Game.tutorialController.IsTutorialFinished());
    }

    // What the wallet has paid out: all money earned less what is left.
    static double Spent(Play p)
    {
        return p.Game.currencyController.GetTotalSoftCurrencyEver() - p.Game.currencyController.GetCurrentSoftCurrency();
    }

    /// <summary>
    /// Base $4 rising 15% a level, as in the cost theory's row (4, 1.15, 1, 4.6): level 2 gives 4 ×
    /// 1.15² = 5.29, the cost the invest cell shows.
    /// </summary>
    static double HotDogPrice(int level) { return 4 * Math.Pow(1.15, level); }

    static void Tap(Play p, int times)
    {
        for (int i = 0; i < times; i++) p.Run("click TapAreaContainer");
    }

    static int ComboPercent(Play p)
    {
        string line = p.Show("ComboBar").Split('\n').First(l => l.Contains("ComboProgress"));
        // Takes what follows the colon and drops the percent sign, so "ComboProgress: 27%" gives
        // 27; a figure with decimals would make int.Parse throw.
        return int.Parse(line.Substring(line.IndexOf(':') + 1).Trim().TrimEnd('%'));
    }

    [Fact]
    public void TapsFillTheComboBarWhoseLevelMultipliesIncomeAndDecaysBack()
    {
        using var p = new Play();
        PastTutorial(p);
        p.Run("wait 10");   // the hot dog stand earns $2 a second at x1
        Assert.Contains("ComboLevel: x1", p.Show("ComboBar"));
        Assert.Equal(0, ComboPercent(p));

        UpgradeController upgrades = p.Game.upgradeController;
        upgrades.PurchaseAnUpgrade(upgrades.GetAllUpgrades().First(u => u.UniqueName == "upgrade_tap_1"));
        Tap(p, 3);   // three taps of 2 towards the 20 of level 1, less the decay
        // 6 of 20 is 30%; the floor of 25 allows for decay between taps.
        Assert.InRange(ComboPercent(p), 25, 30);
        Tap(p, 9);
        // Nine more taps add 18, and 6 + 18 = 24 passes the 20 even after some decay.
        Assert.Contains("ComboLevel: x2", p.Show("ComboBar"));

        Tap(p, 5);
        p.Run("wait 1");
        // The five taps keep the combo at x2 through the one-second wait, so the stand's $2 for
        // that second is expected to arrive as $4.
        Assert.EndsWith("MadeMoney: $4", p.Show("MoneySpawn").Trim());
        p.Run("wait 10");
        Assert.Contains("ComboLevel: x1", p.Show("ComboBar"));
    }

    [Fact]
    public void InvestTabBuysByTapAndHoldWhileMoneyLastsThenNoticesAndCelebratesAMilestone()
    {
        using var p = new Play();
        PastTutorial(p);
        p.Game.currencyController.AddCurrency(10);
        p.Run("click InvestButton", "wait 0.5");
        string cell = p.Show("SingleCell");
        Assert.Contains("Level: Level 2", cell);
        // HotDogPrice(2) = 5.29, the price of going from level 2 to 3.
        Assert.Contains("Cost: $5.29", cell);
        Assert.Contains("Benefit: Earns $2/sec", cell);

        double spent = Spent(p);
        p.Run("click BuyButton");
        Assert.Contains("Level: Level 3", p.Show("SingleCell"));
        Assert.Equal(HotDogPrice(2), Spent(p) - spent, 6);

        InvestmentData hotDogs = p.Game.investmentController.GetOneInvestmentByName("investments_hotdogs");
        spent = Spent(p);
        p.Run("hold BuyButton 2");
        Assert.InRange(hotDogs.level, 5, 9);
        // Range(3, level − 3) lists the levels bought from, 3 up to level − 1; at level 7 that is
        // the prices at 3, 4, 5 and 6.
        Assert.Equal(Enumerable.Range(3, hotDogs.level - 3).Sum(HotDogPrice), Spent(p) - spent, 6);
        // The hold stopped because money ran short: what remains is below the next level's price,
        // and the cell then shows no buy button.
        Assert.True(p.Game.currencyController.GetCurrentSoftCurrency() < hotDogs.GetCost());
        Assert.DoesNotContain("[BuyButton]", p.Show("SingleCell"));
        Assert.Contains("Level: Level " + hotDogs.level, p.Show("SingleCell"));

        p.Run("click CloseButton");
        Assert.DoesNotContain("InvestNotice", p.Show("InvestButton"));
        p.Game.currencyController.AddCurrency(100);
        p.Run("wait 0.1");
        // Within a tenth of a second of enough money arriving, the closed invest button shows its
        // notice.
        Assert.Contains("InvestNotice", p.Show("InvestButton"));

        p.Run("click InvestButton", "hold BuyButton 1");
        Assert.DoesNotContain("InvestNotice", p.Show("InvestButton"));
        cell = p.Show("SingleCell");
        Assert.Contains("MilestoneReached", cell);
        Assert.Contains("Level: Level 11", cell);
        // Level 11 crosses the goal at 10; progress now counts toward 25, and 1 of 15 levels is
        // 6.7%, shown as 6%.
        Assert.Contains("Progress: 6%", cell);
    }

    [Fact]
    public void MilestonesTabShowsEachInvestmentsNextGoalWithProgressAndBonus()
    {
        using var p = new Play();
        PastTutorial(p);
        p.Run("click MilestonesButton", "wait 0.5");
        string page = p.Show("MilestonesPage");
        Assert.Equal(7, page.Split('\n').Count(l => l.Contains("MilestoneCell")));
        // Level 2 of the first goal, 10, gives 20%.
        Assert.Contains("Name: Hot Dog Stand\n    Goal: Reach level 10\n    Bonus: x2\n    Progress: 20%", page);
        Assert.Contains("Name: Scarf Stall\n    Goal: Reach level 10\n    Bonus: x2\n    Progress: 0%", page);

        p.Game.investmentController.PurchaseInvestment(p.Game.investmentController.GetOneInvestmentByName("investments_hotdogs"), 10);
        p.Run("click MilestonesButton", "click MilestonesButton", "wait 0.5");
        // The ten levels bought take the stand from 2 to 12: (12 − 10) / (25 − 10) = 2/15 = 13.3%,
        // shown as 13%.
        Assert.Contains("Name: Hot Dog Stand\n    Goal: Reach level 25\n    Bonus: x2\n    Progress: 13%", p.Show("MilestonesPage"));

        // Closed by ToggleSlideout, it opens again from the same tab.
        p.Game.mainSlideoutController.ToggleSlideout();
        p.Run("wait 0.5", "click MilestonesButton");
        Assert.Equal(SlideoutController.SlideoutState.Open, p.Game.mainSlideoutController.currentState);
    }

    [Fact]
    public void HiringStaffTakesTheCostRaisesTheComboFloorAndOffersTheNextOfItsType()
    {
        using var p = new Play();
        PastTutorial(p);
        p.Game.currencyController.AddCurrency(100);
        p.Run("click StaffButton", "wait 0.5");
        string page = p.Show("StaffPage");
        Assert.Equal(new[] { "Youth Coach", "Local Scout", "Physio" }, page.Split('\n').Where(l => l.Contains("Name:")).Select(l => l.Split(": ")[1]));
        Assert.Contains("Cost: $100", p.Show("SingleCell"));

        double spent = Spent(p);
        p.Run("click BuyButton");
        Assert.Equal(100, Spent(p) - spent);
        string cell = p.Show("SingleCell");
        // The hired cell is expected to offer the next of its kind in place of the one bought.
        Assert.Contains("Name: First Team Coach", cell);
        Assert.Contains("Cost: $25,000", cell);
        p.Run("click CloseButton", "wait 10");
        // After ten idle seconds the bar is empty yet stays at x2: the hire's combo bonus of 1
        // raises the floor above x1.
        Assert.Contains("ComboLevel: x2", p.Show("ComboBar"));
        Assert.Equal(0, ComboPercent(p));
    }

    [Fact]
    public void UpgradesTabSellsTapInvestmentAndStadiumUpgradesAndCelebratesTheNewStadium()
    {
        using var p = new Play();
        PastTutorial(p);
        UpgradeController upgrades = p.Game.upgradeController;
        InvestmentController investments = p.Game.investmentController;
        InvestmentData hotDogs = investments.GetOneInvestmentByName("investments_hotdogs");
        p.Game.currencyController.AddCurrency(1000);
        p.Run("click UpgradesButton", "wait 0.5");
        // The first upgrade of each line is on offer: the tap line, one per investment shown, and
        // the stadium.
        Assert.Equal(new[] { "Loud Fans", "Better Buns", "Woolly Scarves", "Glossy Programmes", "New Stand" },
            p.Show("UpgradesPage").Split('\n').Where(l => l.Contains("Name:")).Select(l => l.Split(": ")[1]));

        double spent = Spent(p);
        p.Run("click BuyButton");
        Assert.Equal(500, Spent(p) - spent);
        Assert.Contains("Cost: $25,000\n    Name: Loud Fans", p.Show("UpgradesPage"));

        double income = investments.GetIncomeOfOneInvestment(hotDogs);
        p.Run("click BuyButton");
        Assert.Equal(750, Spent(p) - spent);
        // The second buy costs 750 − 500 = $250, doubles the stand's income and is followed by the
        // next Better Buns at x3.
        Assert.Equal(2 * income, investments.GetIncomeOfOneInvestment(hotDogs));
        Assert.Contains("Cost: $12,000\n    Name: Better Buns\n    Benefit: x3 income from Hot Dog Stand", p.Show("UpgradesPage"));

        p.Run("click BuyButton", "wait 1");
        // The third buy costs 850 − 750 = $100 and is expected to set the stadium multiplier to
        // 1.5, switch the art to lvl2 and offer Floodlights next.
        Assert.Equal(850, Spent(p) - spent);
        Assert.Equal(1.5, upgrades.GetStadiumUpgradeMultiplier());
        Assert.Contains("Cost: $1,500\n    Name: Floodlights", p.Show("UpgradesPage"));
        Assert.Contains("lvl2_stadium", p.Show("Stadium"));
        Assert.DoesNotContain("lvl1_stadium", p.Show("Stadium"));
        Assert.DoesNotContain("NewStadiumPopup", p.Show());
        Assert.Equal(100, p.Game.socialController.GetAchievementProgress(1));
        // Achievement 1 is complete at 100; achievement 2 is not reported yet.
        Assert.DoesNotContain(2, p.Game.socialController.GetAchievements());

        p.Run("click CloseButton", "wait 0.5");
        // The celebration is expected only once the menu has closed.
        Assert.Contains("NewStadiumPopup\n  NewStadiumText: New stadium!", p.Show());
        float before = p.Game.comboController.currentProgressThroughLevel;
        p.Run("click TapAreaContainer");
        // With the tap upgrade bought, one tap adds 2 less any decay.
        Assert.InRange(p.Game.comboController.currentProgressThroughLevel - before, 1.8f, 2f);
    }

    [Fact]
    public void ComboLevelsUpPastItsTapsAndDecaysBackALevelAtATime()
    {
        using var p = new Play();
        ComboController combo = p.Game.comboController;
        for (int i = 0; i < 20; i++) combo.TapScreen();
        // Twenty taps of 1 fill the 20 that level 1 needs without yet moving up.
        Assert.Equal((20, 20f), (combo.GetTapsForLevel(), combo.currentProgressThroughLevel));
        combo.TapScreen();
        Assert.Equal((40, 1f), (combo.GetTapsForLevel(), combo.currentProgressThroughLevel));
        // Each level doubles the taps it needs, 20, 40, 80, 160, 320; setting the bar full by hand
        // before a tap steps up quickly.
        combo.currentProgressThroughLevel = 40;
        combo.TapScreen();
        Assert.Equal((80, 4f), (combo.GetTapsForLevel(), combo.currentProgressThroughLevel));
        combo.currentProgressThroughLevel = 80;
        combo.TapScreen();
        combo.currentProgressThroughLevel = 160;
        combo.TapScreen();
        Assert.Equal((320, 16f), (combo.GetTapsForLevel(), combo.currentProgressThroughLevel));
        Assert.Equal(32f, combo.GetDecayRate());

        p.Run("wait 0.05");
        // After 0.05 s: 16 − 32 × 0.05 = 14.4.
        Assert.Equal(16f - 32f * 0.05f, combo.currentProgressThroughLevel, 4);
        combo.currentProgressThroughLevel = 0;
        p.Run("wait 0.05");
        // An empty bar drops one level, to the one needing 160, and the bar there starts near
        // full, not at 0.
        Assert.Equal((160, 152f), (combo.GetTapsForLevel(), combo.currentProgressThroughLevel));
        combo.currentProgressThroughLevel = 0;
        p.Run("wait 0.05");
        Assert.Equal((80, 79f), (combo.GetTapsForLevel(), combo.currentProgressThroughLevel));
        // From the level needing 80, two empty bars drop to levels 2 and 1; the third finds level
        // 1 as the floor, with progress held at 0.
        for (int level = 2; level >= 0; level--)
        {
            combo.currentProgressThroughLevel = 0;
            p.Run("wait 0.05");
        }
        Assert.Equal((20, 0f), (combo.GetTapsForLevel(), combo.currentProgressThroughLevel));
        Assert.Equal(1, combo.totalComboLevel);
    }

    [Theory]
    [InlineData(100, 1.07, 2, 114.49)]
    [InlineData(4, 1.15, 0, 4)]
    [InlineData(4, 1.15, 1, 4.6)]
    [InlineData(50, 1.15, 10, 202.2779)]
    public void InvestmentCostGrowsByItsMultiplierEachLevel(double baseCost, double multiplier, int level, double cost)
    {
        var investment = new InvestmentData { BaseCost = baseCost, Multiplier = multiplier, level = level };
        // Cost is base × multiplier^level: 100 × 1.07² = 114.49 and 50 × 1.15¹⁰ ≈ 202.2779.
        Assert.Equal(cost, investment.GetCost(), 4);
    }

    // Every investment at a level, then one of them a level behind.
    [Theory]
    [InlineData(0, 1, 0, 1, 1)]
    [InlineData(9, 1, 0.9, 1, 1)]
    [InlineData(10, 2, 0, 2, 1)]
    [InlineData(17, 2, 7 / 15.0, 2, 2)]
    [InlineData(25, 4, 0, 4, 2)]
    [InlineData(49, 4, 24 / 25.0, 4, 4)]
    public void MilestonesDoubleAnInvestmentAtEachGoalAndAllOfThemTogether(int level, int bonus, double progress, int allBonus, int allBonusOneBehind)
    {
        using var p = new Play();
        InvestmentController investments = p.Game.investmentController;
        foreach (InvestmentData investment in investments.GetAllInvestments()) investment.level = level;
        InvestmentData scarves = investments.GetOneInvestmentByName("investments_scarves");
        // Goals sit at levels 10, 25 and 50, each doubling the bonus; level 17 is (17 − 10)/(25 −
        // 10) = 7/15 of the way to 25, and 49 is 24/25 of the way to 50.
        Assert.Equal(bonus, investments.GetMilestoneBonusAmount(scarves));
        Assert.Equal(progress, investments.GetMilestoneProgressOfInvestment(scarves), 5);
        Assert.Equal(allBonus, investments.GetMilestoneBonusAmountForAllInvestmentsBeingAtCertainLevel());
        scarves.level = level - 1;
        // With the scarves one level behind, the shared bonus is expected to follow them: at 9
        // against 10 it falls back to 1, while 16 and 24 still give 2.
        Assert.Equal(allBonusOneBehind, investments.GetMilestoneBonusAmountForAllInvestmentsBeingAtCertainLevel());
    }

    [Fact]
    public void ManagersComboAmountSumsTheBonusesOfThoseHired()
    {
        using var p = new Play();
        ManagerController managers = p.Game.managerController;
        Assert.Equal(0, managers.GetManagerComboAmount());
        managers.PurchaseManager(managers.GetSingleManagerByName("manager_coach_1"));
        Assert.Equal(1, managers.GetManagerComboAmount());
        managers.PurchaseManager(managers.GetSingleManagerByName("manager_scout_1"));
        managers.PurchaseManager(managers.GetSingleManagerByName("manager_coach_2"));
        Assert.Equal(3, managers.GetManagerComboAmount());
        p.Run("wait 0.05");
        // After a frame the combo level is the floor of 1 plus the managers' 3.
        Assert.Equal(4, p.Game.comboController.totalComboLevel);
    }

    [Theory]
    [InlineData("", 11, "upgrade_tap_1 upgrade_hotdogs_1 upgrade_scarves_1 upgrade_programmes_1 upgrade_stadium_2")]
    [InlineData("", 2, "upgrade_tap_1 upgrade_hotdogs_1")]
    [InlineData("", 0, "")]
    [InlineData("upgrade_tap_1 upgrade_hotdogs_1 upgrade_hotdogs_2 upgrade_stadium_2", 11, "upgrade_tap_2 upgrade_scarves_1 upgrade_programmes_1 upgrade_stadium_3")]
    public void TopUnboughtUpgradesAreTheFirstOfEachTypeAndOfEachInvestment(string owned, int howMany, string expected)
    {
        using var p = new Play();
        UpgradeController upgrades = p.Game.upgradeController;
        // An empty owned string splits into one empty name that matches no upgrade, so nothing is
        // owned.
        foreach (UpgradeData upgrade in upgrades.GetAllUpgrades()) upgrade.IsOwned = owned.Split(' ').Contains(upgrade.UniqueName);
        // At most one upgrade per line, so 11 asked for yields five; the stadium line starts at
        // upgrade_stadium_2, and owning an upgrade moves its line on to the next row.
        Assert.Equal(expected, string.Join(" ", upgrades.GetTopXUnboughtUpgrades(howMany).Select(u => u.UniqueName)));
    }

    [Theory]
    [InlineData("upgrade_tap_1", "upgrade_tap_2")]
    [InlineData("upgrade_tap_3", null)]
    [InlineData("upgrade_hotdogs_1", "upgrade_hotdogs_2")]
    [InlineData("upgrade_programmes_2", null)]
    [InlineData("upgrade_stadium_2", "upgrade_stadium_3")]
    [InlineData("upgrade_stadium_11", null)]
    public void NextLevelOfAnUpgradeIsTheNextRowOfTheSameUpgrade(string upgrade, string next)
    {
        using var p = new Play();
        UpgradeController upgrades = p.Game.upgradeController;
        // The last row of a line gives null: tap ends at 3, programmes at 2, stadium at 11.
        Assert.Equal(next, upgrades.GetNextLevelOfUpgrade(upgrades.GetAllUpgrades().First(u => u.UniqueName == upgrade))?.UniqueName);
    }

    [Fact]
    public void OwnedStadiumsMultiplyIncomeTogetherAndTheEleventhReportsItsAchievement()
    {
        using var p = new Play();
        UpgradeController upgrades = p.Game.upgradeController;
        Assert.Equal(1, upgrades.GetStadiumUpgradeMultiplier());
        List<UpgradeData> stadiums = upgrades.GetStadiumUpgrades(false);
        upgrades.PurchaseAnUpgrade(stadiums[0]);
        upgrades.PurchaseAnUpgrade(stadiums[1]);
        upgrades.PurchaseAnUpgrade(stadiums[2]);
        // Owned stadium multipliers multiply: the first three give 1.5 × 1.5 × 2 = 4.5.
        Assert.Equal(1.5 * 1.5 * 2, upgrades.GetStadiumUpgradeMultiplier());
        foreach (UpgradeData stadium in stadiums.Take(9)) upgrades.PurchaseAnUpgrade(stadium);
        Assert.Equal(100, p.Game.socialController.GetAchievementProgress(1));
        Assert.DoesNotContain(2, p.Game.socialController.GetAchievements());
        upgrades.PurchaseAnUpgrade(stadiums[9]);
        // stadiums[9], the eleventh stadium, brings the product to 243 and completes achievement
        // 2.
        Assert.Equal(243, upgrades.GetStadiumUpgradeMultiplier());
        Assert.Equal(100, p.Game.socialController.GetAchievementProgress(2));
    }

    [Theory]
    [InlineData(2, "FirstStadiumUpgradeEvent", 0)]
    [InlineData(3, StadiumPopulator.StadiumUpgradeEventKey, 3)]
    [InlineData(11, StadiumPopulator.StadiumUpgradeEventKey, 11)]
    public void StadiumPopulatorReadsTheStadiumNumberFromThePrefabPath(int stadium, string eventKey, int level)
    {
        using var p = new Play();
        var heard = new List<string>();
        EventManager.StartListening("FirstStadiumUpgradeEvent", a => heard.Add("FirstStadiumUpgradeEvent 0"));
        EventManager.StartListening(StadiumPopulator.StadiumUpgradeEventKey, a => heard.Add(StadiumPopulator.StadiumUpgradeEventKey + " " + ((EventArgsStadiumUpgrade)a).Level));
        p.Game.upgradeController.SetCurrentStadiumPrefab(stadium);
        p.Run("wait 1");
        // Stadium 2 raises only FirstStadiumUpgradeEvent; later stadiums raise only the shared
        // event, carrying their own number as the level.
        Assert.Equal(new[] { eventKey + " " + level }, heard);
        Assert.Contains("lvl" + stadium + "_stadium", p.Show("Stadium"));
    }

    [Fact]
    public void RemovingCurrencyTakesTheAmountAwayAndSoftCurrencyStopsAtZero()
    {
        using var p = new Play();
        CurrencyController wallet = p.Game.currencyController;
        wallet.SetCurrentSoftCurrency(100);
        wallet.SetCurrentHardCurrency(20);
        wallet.RemoveCurrency(30);
        wallet.RemoveCurrency(20.5);
        wallet.RemoveHardCurrency(5);
        // 100 − 30 − 20.5 = 49.5 soft and 20 − 5 = 15 hard.
        Assert.Equal((49.5, 15), (wallet.GetCurrentSoftCurrency(), wallet.GetHardCurrency()));
        wallet.RemoveCurrency(60.0);
        // Taking 60 from 49.5 stops at 0 instead of going to −10.5.
        Assert.Equal(0, wallet.GetCurrentSoftCurrency());
    }
}
