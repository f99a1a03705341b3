/*
 * Checks what survives a quit and restart, and what the game does with time away. This covers the
 * saved game, offline income and the welcome-back popup, achievements under each Android store's
 * ids, the analytics events and their experiment tag, local notifications on pause, the language
 * chosen from the system culture, and the reading of older saved values. Tests change saved values
 * through PlayerPrefs between a quit and a start, and Away moves the saved last-seen time back by
 * the time passed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DallaVo.Adverts;
using Fabric.Answers;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class PersistenceTests
{
    // The save says the game was last seen that long ago.
    static void Away(TimeSpan time)
    {
        // Stored as DateTime.ToBinary text under sysString, the value the tests move back to make
        // the game count time away.
        PlayerPrefs.SetString("sysString", DateTime.Now.Subtract(time).ToBinary().ToString());
        PlayerPrefs.Save();
    }

    static double Money(Play p) { return p.Game.currencyController.GetCurrentSoftCurrency(); }

    /// <summary>
    /// Joins the saved parts of the game into one line, so a single comparison shows whether a
    /// restart lost anything. Money is rounded to millions because income keeps adding to it while
    /// the test runs.
    /// </summary>
    static string Saved(Play p)
    {
        GameController g = p.Game;
        return string.Join(" | ", Math.Round(Money(p) / 1e6), g.currencyController.GetHardCurrency(),
            string.Join(",", g.investmentController.GetAllInvestments().Select(i => i.level)),
            string.Join(",", g.managerController.GetAllManagers().Select(m => m.IsOwned)),
            string.Join(",", g.upgradeController.GetAllUpgrades().Select(u => u.IsOwned)), g.upgradeController.GetStadiumPrefabPath(),
            g.investorController.GetAllInvestors(), g.boostsController.GetTotalBoostMultiplier(), g.GetClubName(), g.GetStadiumName(), g.GetClubIcon(),
            SoundManager.theSource.mute, g.tutorialController.GetTutorialProgress(), g.socialController.GetAchievementProgress(1),
            g.comboController.GetTotalTapsEver(), g.investorController.GetTotalInvestorsEver());
    }

    [Fact]
    public void StartingAgainRestoresTheSavedGame()
    {
        using var p = new Play();
        p.SkipTutorial();
        p.Game.currencyController.AddCurrency(1e8);
        // Claiming with 1e8 earned gives 316.2 investors, which appear twice in the saved line:
        // once as held and once as total ever.
        p.Run("click ProfileButton", "click ClaimInvestorsButton", "click ClaimNormally");
        p.Game.currencyController.AddCurrency(5e8);
        p.Game.currencyController.AddHardCurrency(100);
        // Boost 3 costs 50, so the hard currency ends at 20 + 100 − 50 = 70. The badge moves right
        // from 1 to 2, and the sound is muted.
        p.Run("click InvestButton", "click BuyButton", "click StaffButton", "click BuyButton", "click UpgradesButton", "click BuyButton#5",
            "click BoostsButton", "click BuyButton#3", "click CloseButton", "click ProfileButton", "type ClubNameInput Rovers",
            "type StadiumNameInput The Den", "click BadgeRight", "click SettingsTab", "wait 0.5", "click SoundToggle", "click ProfileCloseButton",
            "click TapAreaContainer", "wait 11");
        string saved = Saved(p);
        // One investment buy takes the first investment from level 1 to 2, and one manager is
        // owned.
        Assert.Contains("| 70 | 2,0,0,0,0,0,0 | True,False", saved);
        Assert.Contains("lvl2_stadium | 316.2", saved);
        // The line reads: boost multiplier 3, the two names, badge 2, muted, tutorial at 20,
        // achievement 1 at 100, one tap ever and 316.2 investors ever.
        Assert.Contains("| 3 | Rovers | The Den | 2 | True | 20 | 100 | 1 | 316.2", saved);

        p.Restart();
        p.Run("wait 1");
        Assert.Equal(saved, Saved(p));
        Assert.Contains("lvl2_stadium", p.Show("Stadium"));
        // A single tap unmuting shows the toggle came back in its muted state.
        p.Run("click ProfileButton", "click SettingsTab", "wait 0.5", "click SoundToggle");
        Assert.False(SoundManager.theSource.mute);
    }

    [Fact]
    public void AGameQuitInItsFirstTenSecondsStartsAgain()
    {
        using var p = new Play();
        // After one tap and a quit within the first seconds, the restarted game is at stage 2 and
        // shows money in the top bar.
        p.Run("click TapAreaContainer", "wait 1");
        p.Restart();
        p.Run("wait 1");
        Assert.Equal(2, p.Game.tutorialController.GetTutorialProgress());
        Assert.Contains("Money: $", p.Show("TopBar"));
    }

    [Theory]
    [InlineData(10, "10 minutes")]
    [InlineData(180, "3 hours")]
    [InlineData(2880, "2 days")]
    public void TimeAwayEarnsItsIncomeAndTheWelcomeBackTellsIt(int minutes, string away)
    {
        using var p = new Play();
        p.Run("wait 1", "pause");
        // Time away pays $1 a second, so N minutes pays N × 60, give or take a second, but no
        // welcome-back popup appears while the tutorial runs.
        Away(TimeSpan.FromMinutes(minutes));
        double money = Money(p);
        p.Run("resume");
        Assert.InRange(Money(p) - money, minutes * 60, minutes * 60 + 1);
        Assert.DoesNotContain("WelcomeBack", p.Show());

        p.SkipTutorial();
        p.Run("quit");
        // A cold start after the same time away shows the popup with the formatted earnings and
        // the time in the largest whole unit.
        Away(TimeSpan.FromMinutes(minutes));
        p.Start();
        p.Run("wait 0.5");
        string shown = p.Show("WelcomeBackPopup");
        Assert.Contains("WelcomeBackEarned: $" + DoubleFormatter.Format(minutes * 60), shown);
        Assert.Contains("WelcomeBackAway: You were away for " + away, shown);
        p.Run("pause");
        // A pause and resume while the popup is open updates its text to the new time away.
        Away(TimeSpan.FromHours(5));
        p.Run("resume");
        Assert.Contains("WelcomeBackAway: You were away for 5 hours", p.Show("WelcomeBackPopup"));

        // A quit within 20 s of that start keeps what the time away paid.
        money = Money(p);
        p.Restart();
        p.Run("wait 0.5", "pause");
        Assert.InRange(Money(p), money, money + 2);
        // A minute and a half away is too short for the popup.
        Away(TimeSpan.FromMinutes(1.5));
        p.Run("resume");
        Assert.DoesNotContain("WelcomeBack", p.Show());
        p.Run("pause");
        // Twice the time away pays, and shows, twice the earnings.
        Away(TimeSpan.FromMinutes(2 * minutes));
        p.Run("resume");
        Assert.Contains("WelcomeBackEarned: $" + DoubleFormatter.Format(2 * minutes * 60), p.Show("WelcomeBackPopup"));
    }

    [Theory]
    [InlineData("GooglePlay", "ACHIEVEMENT_ID_")]
    [InlineData("AmazonAppStore", "")]
    public void AchievementsAreKeptUnderTheActiveStoresIdsSavedAndRestored(string store, string prefix)
    {
        string resources = Resources.Root;
        // Each store gets its own copy of the resources folder, so BillingMode.json can be
        // rewritten without touching the shared files.
        string copy = Path.Combine(Path.GetTempPath(), "stadium-tests", "resources-" + store);
        foreach (string file in Directory.GetFiles(resources, "*", SearchOption.AllDirectories))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file.Replace(resources, copy)));
            File.Copy(file, file.Replace(resources, copy), true);
        }
        File.WriteAllText(Path.Combine(copy, "BillingMode.json"), "{\"androidStore\":\"" + store + "\"}");
        // Resources.Root points at the copy only inside the try; the finally puts it back and
        // deletes the copy even if an assertion fails.
        Resources.Root = copy;
        try
        {
            using var p = new Play();
            p.SkipTutorial();
            p.Run("wait 0.5");
            // Google Play uses Play Games and the other store uses GameCircle. Achievement ids
            // carry ACHIEVEMENT_ID_ only on Google Play.
            Assert.Same(store == "GooglePlay" ? PlayGamesPlatform.Instance : GameCircleSocial.Instance, Social.Active);
            Assert.True(Social.localUser.authenticated);
            p.Game.currencyController.AddCurrency(1e8);
            p.Run("click ProfileButton", "click ClaimInvestorsButton", "click ClaimNormally");
            // Every investment is bought up to level 10 and an upgrade is bought, which moves
            // achievements 1, 6, 7 and 8.
            foreach (InvestmentData investment in p.Game.investmentController.GetAllInvestments())
                p.Game.investmentController.PurchaseInvestment(investment, 10 - investment.level);
            p.Game.currencyController.AddCurrency(123456);
            p.Run("click UpgradesButton", "click BuyButton#5", "click CloseButton", "wait 1.5");
            var held = new Dictionary<string, double>();
            Social.LoadAchievements(list => { foreach (var a in list) held[a.id] = a.percentCompleted; });
            Assert.Equal(new double[] { 100, 100, 10, 1 }, new[] { 1, 6, 7, 8 }.Select(id => held[prefix + id]));
            // Achievement 5 reports the money divided by 1e10, checked to 15 decimals.
            Assert.Equal(Money(p) / 1e10, held[prefix + 5], 15);

            p.Restart();
            // After a restart the controller reads the same progress back from the save.
            Assert.Equal(new double[] { 100, 100, 10, 1 }, new[] { 1, 6, 7, 8 }.Select(id => p.Game.socialController.GetAchievementProgress(id)));
        }
        finally
        {
            Resources.Root = resources;
            Directory.Delete(copy, true);
        }
    }

    [Fact]
    public void EachAnalyticsEventIsLoggedWithTheGroupWhereItIsAdded()
    {
        // Only lines added from here on are compared, since the analytics log is shared across
        // tests.
        int from = Answers.Logged.Count;
        using var p = new Play();
        // Every event carries the experiment group tag except Prestige; where an event has its own
        // fields, the tag comes after them.
        string ab = "Hard_Currency_Experiment_Group=" + ExperimentsController.CurrentHardCurrencyExperimentData.Group, group = " {" + ab + "}";
        p.Run("click TapAreaContainer");
        p.SkipTutorial();
        p.Game.currencyController.AddCurrency(1e6);
        // Read before the claim so the Prestige event's InvestorsAdded can be matched in
        // invariant-culture form.
        double investors = p.Game.investorController.GetAmountOfInvestorsForReset();
        p.Run("click ProfileButton", "click ClaimInvestorsButton", "click ClaimNormally");
        p.Game.currencyController.AddCurrency(1e6);
        p.Game.currencyController.AddHardCurrency(100);
        p.Run("click InvestButton", "click BuyButton", "click BuyButton", "click UpgradesButton", "click BuyButton#5", "click BuyButton#5",
            "click BoostsButton", "click BuyButton#3", "click CloseButton");
        p.Game.popupController.OpenPreFever();
        p.Run("wait 0.5", "click WatchFeverAd", "wait 0.5", "click AcceptFever");
        // Making the ad provider unavailable turns the passive TV ad into a failed view; the
        // finally restores it for later tests.
        FyberManager.Available = false;
        try
        {
            p.Game.popupController.OpenPreTV();
            p.Run("wait 0.5", "click WatchTVAd", "wait 0.5", "click CloseNoAds");
        }
        finally { FyberManager.Available = true; }
        p.Run("click StoreButton", "wait 0.5", "click BuyHCButton", "click StoreCloseButton");
        Product product = p.Game.iapController.GetAvailableInAppPurchases()[0];
        // The first bundle fails through the store button and then succeeds when processed
        // directly, which gives both purchase events.
        p.Game.iapController.ProcessPurchase(new PurchaseEventArgs(product));

        string id = product.definition.id;
        var expected = new[]
        {
            "TutorialStage_1Started" + group, "SessionStarted" + group, "TutorialStage_2Started" + group,
            "TutorialStage_8Started" + group, "TutorialStage_18Started" + group, "TutorialStage_19Started" + group, "TutorialStage_20Started" + group,
            "Prestige {InvestorsPrior=0, InvestorsAdded=" + investors.ToString(CultureInfo.InvariantCulture) + "}",
            "FirstUpgradePostTut" + group, "FirstStadiumUpgrade" + group, "StadiumUpgrade_3" + group,
            "HardCurrencySpent {WalletSize=70, Cost=50, " + ab + "}",
            "RequestActiveAdvertVideo" + group, "ViewCompleteActiveAdvertVideo" + group, "RequestPassiveAdvertVideo" + group, "FailedToViewPassiveAdvertVideo" + group,
            "Failed Purchase" + id + " {Error=PurchasingUnavailable, " + ab + "}",
            "Purchased" + id + group
        };
        Assert.Equal(expected, Answers.Logged.Skip(from));
    }

    [Fact]
    public void PausingSchedulesTheRemindersAndTheTVDealsEndAndComingBackCancelsThem()
    {
        using var p = new Play();
        p.Game.advertController.SetTVDealModeActive();
        // Two seconds in TV deal mode before the pause is why the TV-ended notice is due 2 to 3
        // seconds before the passive ad timer.
        p.Run("wait 2", "pause");
        var scheduled = UTNotifications.Manager.Instance.Scheduled.ToList();
        // Seven notices are scheduled: one for the TV deal's end and six reminders.
        Assert.Equal(7, scheduled.Count);
        string[] tvEnded = { LocalisationController.GetString("notification_14"), LocalisationController.GetString("notification_15") };
        var tv = scheduled.Single(n => tvEnded.Contains(n.title));
        int timer = (int)p.Game.advertController.advertData[0].PassiveAdTimer;
        Assert.InRange(tv.seconds, timer - 3, timer - 2);
        var reminders = scheduled.Where(n => n != tv).OrderBy(n => n.seconds).ToList();
        // The first reminder falls between an hour and a day away, and the others come 1 to 5 days
        // out, each with one of the 13 reminder texts.
        Assert.InRange(reminders[0].seconds, 3600, 24 * 3600);
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }.Select(days => days * 86400), reminders.Skip(1).Select(n => n.seconds));
        var texts = Enumerable.Range(1, 13).Select(i => LocalisationController.GetString("notification_" + i)).ToList();
        Assert.All(reminders, n => Assert.Contains(n.title, texts));

        p.Run("resume");
        // Resuming cancels every scheduled notice.
        Assert.Empty(UTNotifications.Manager.Instance.Scheduled);
    }

    // Runs the check with the system language of that culture and the texts given, then puts both back.
    static void InLanguage(string culture, List<LocalisationData> texts, Action check)
    {
        CultureInfo before = CultureInfo.CurrentUICulture;
        List<LocalisationData> data = LocalisationController.localisationData;
        try
        {
            // English first: a language with no texts keeps the language chosen before.
            CultureInfo.CurrentUICulture = new CultureInfo("en-GB");
            // A null texts argument means the texts already loaded are used.
            LocalisationController.Setup(texts ?? data);
            CultureInfo.CurrentUICulture = new CultureInfo(culture);
            LocalisationController.Setup(texts ?? data);
            check();
        }
        finally
        {
            CultureInfo.CurrentUICulture = before;
            LocalisationController.Setup(data);
        }
    }

    [Fact]
    public void TheTextsFollowTheSystemLanguage()
    {
        InLanguage("it-IT", null, () =>
        {
            using var p = new Play();
            // Setting up under it-IT makes GetLanguageStringForKey pick the It field, and the
            // screens use the Italian texts.
            Assert.Equal("it", LocalisationController.GetLanguageStringForKey(new LocalisationData { En = "en", It = "it" }));
            string Italian(string key) => LocalisationController.localisationData.First(d => d.Key == key).It;
            Assert.Contains("TutorialText: " + Italian("Tutorial_1"), p.Show("Tutorial"));
            Assert.Contains("InvestLabel: " + Italian("menus_invest"), p.Show("TabBar"));
        });
    }

    [Theory]
    [InlineData("fr-FR", "Fr")]
    [InlineData("de-DE", "Ger")]
    [InlineData("ja-JP", "Ja")]
    [InlineData("zh-CN", "zhHans")]
    [InlineData("zh-TW", "zhHant")]
    [InlineData("nl-NL", "En")] // a language with no texts keeps English
    public void LocalisationChoosesTheSystemLanguagesText(string culture, string field)
    {
        var data = new LocalisationData { Key = "k" };
        // Each language field holds its own name, so GetString returns the name of the field
        // chosen for the culture. The two Chinese cultures get separate fields.
        foreach (var f in typeof(LocalisationData).GetFields().Where(f => f.Name != "Key")) f.SetValue(data, f.Name);
        InLanguage(culture, new List<LocalisationData> { data }, () => Assert.Equal(field, LocalisationController.GetString("k")));
    }

    [Fact]
    public void LocalisationFormatsItsStrings()
    {
        var texts = new List<LocalisationData>
        {
            new LocalisationData { Key = "one", En = "{0} fans", Fr = "{0} supporters" },
            new LocalisationData { Key = "two", En = "{0} and {1}" }
        };
        InLanguage("en-US", texts, () =>
        {
            // Numbers are formatted as given (2.5), strings are passed through, and the
            // special-double form goes through DoubleFormatter.
            Assert.Equal("2.5 fans", LocalisationController.GetFormattedString("one", 2.5));
            Assert.Equal("ten fans", LocalisationController.GetFormattedString("one", "ten"));
            Assert.Equal("1.50 Million fans", LocalisationController.GetFormattedStringSpecialDouble("one", 1500000));
            Assert.Equal("home and away", LocalisationController.GetFormattedString("two", "home", "away"));
            // A missing key returns "Key not found!" for both plain and formatted lookups.
            Assert.Equal("Key not found!", LocalisationController.GetString("three"));
            Assert.Equal("Key not found!", LocalisationController.GetFormattedString("three", 1.0));
        });
        // Under fr-FR the Fr text is used.
        InLanguage("fr-FR", texts, () => Assert.Equal("3 supporters", LocalisationController.GetFormattedString("one", "3")));
    }

    [Fact]
    public void VariantIntegerReadsTheNumberAfterTheFirstHyphen()
    {
        // The number after the first hyphen is read, or the whole string when there is no hyphen;
        // a second hyphen makes the parse fail.
        Assert.Equal(2, new ExperimentData { Variant = "HCBundles-2" }.VariantInteger);
        Assert.Equal(4, new ExperimentData { Variant = "4" }.VariantInteger);
        Assert.Throws<FormatException>(() => new ExperimentData { Variant = "HC-Bundles-2" }.VariantInteger);
    }

    [Theory]
    [InlineData(6, 6)]
    [InlineData(1, 1)]
    public void AnOldIntBoostMultiplierIsConvertedOnLoad(int old, double expected)
    {
        using var p = new Play();
        p.Run("quit");
        // An old integer key wins over the double one whenever it is present, even at 1. Loading
        // deletes it and writes its value as the double's text.
        PlayerPrefs.SetInt("BoostMultiplier", old);
        PlayerPrefs.SetString("BoostMultiplierDouble", "3");
        PlayerPrefs.Save();
        p.Start();
        Assert.Equal(expected, p.Game.boostsController.GetTotalBoostMultiplier());
        Assert.False(PlayerPrefs.HasKey("BoostMultiplier"));
        Assert.Equal(expected.ToString(), PlayerPrefs.GetString("BoostMultiplierDouble"));
    }

    [Fact]
    public void TheAchievementsSavedListIsReadBackAndWrittenAgain()
    {
        using var p = new Play();
        p.Run("quit");
        // The saved list has an empty id and a non-numeric id; only 1 and 6 load, with their float
        // progress.
        PlayerPrefs.SetString("Achievement", "1,,x,6");
        PlayerPrefs.SetFloat("Achievement:1", 40);
        PlayerPrefs.SetFloat("Achievement:6", 55.5f);
        PlayerPrefs.Save();
        p.Start();
        Assert.Equal(40, p.Game.socialController.GetAchievementProgress(1));
        Assert.Equal(55.5, p.Game.socialController.GetAchievementProgress(6));

        // After 21 seconds of play the list is saved again: it holds 1, 3 and 6, drops x, and
        // keeps the saved progress values.
        p.Run("wait 21");
        string[] ids = PlayerPrefs.GetString("Achievement").Split(',');
        Assert.Superset(new HashSet<string> { "1", "3", "6" }, new HashSet<string>(ids));
        Assert.DoesNotContain("x", ids);
        Assert.Equal(55.5f, PlayerPrefs.GetFloat("Achievement:6"));
        Assert.Equal((float)p.Game.socialController.GetAchievementProgress(3), PlayerPrefs.GetFloat("Achievement:3"), 3);
    }
}
