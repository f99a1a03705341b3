/*
 * Drives the profile, settings, about page and tutorial through the test host. Helpers read the
 * tutorial stage, tap the play area, capture what the host prints to the console (blocked taps and
 * opened links) and pull the started stages out of the analytics log. The tests check renaming,
 * badge wrapping, sound settings, the reset, the tutorial path from stage 1 to 20, the stage each
 * restart resumes at, which buttons each stage leaves tappable, and the welcome-back text.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Fabric.Answers;
using UnityEngine;
using Xunit;

public class ProfileAndTutorialTests
{
    static int Stage(Play p) { return p.Game.tutorialController.GetTutorialProgress(); }

    static void Tap(Play p, int times)
    {
        for (int i = 0; i < times; i++) p.Run("click TapAreaContainer");
    }

    // What the console shows while the lines run.
    static string Printed(Play p, params string[] lines)
    {
        // Console output goes to a StringWriter and is put back in the finally, so a failing click
        // still restores it.
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { p.Run(lines); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    // The tutorial stages started since the log had that many lines (analytics logs each stage).
    static int[] StagesLogged(int from)
    {
        // Other log lines are skipped, and a stage started twice appears twice, which makes the
        // returns to stage 8 visible.
        return Answers.Logged.Skip(from).Select(line => Regex.Match(line, @"^TutorialStage_(\d+)Started")).Where(m => m.Success).Select(m => int.Parse(m.Groups[1].Value)).ToArray();
    }

    [Fact]
    public void ProfileRenamesTheClubAndStadiumAndChangesTheBadge()
    {
        using var p = new Play();
        p.Game.tutorialController.SetTutorialProgress(8);
        // At stage 8 the first tap on the profile button doesn't open the page; the tutorial asks
        // for it instead, and the next tap opens it.
        p.Run("click ProfileButton", "wait 3");
        Assert.DoesNotContain("ProfilePage", p.Show());
        Assert.Contains("Great tapping! Now open your club profile.", p.Show("Tutorial"));

        p.Run("click ProfileButton", "wait 0.5");
        Assert.Contains("ClubName: Stadium FC", p.Show("ProfilePage"));
        // Typing nothing for the stadium falls back to The Stadium, which is also the input's
        // default text, and BadgeLeft wraps badge 1 round to 15.
        p.Run("type ClubNameInput Rovers", "type StadiumNameInput", "click BadgeLeft");
        string profile = p.Show("ProfilePage");
        Assert.Contains("ClubName: Rovers", profile);
        Assert.Contains("StadiumName: The Stadium", profile);
        Assert.Equal("The Stadium", p.Host.Find("StadiumNameInput").GetComponent<UIInput>().defaultText);
        Assert.Contains("ClubIcon: <badge_crest_15>", profile);
        Assert.Contains("ClubIconTopLeft: <badge_crest_15>", p.Show("TopBar"));

        // The names and the badge are saved and shown again after a restart.
        p.Restart();
        p.Run("wait 1");
        Assert.Equal("Rovers", p.Game.GetClubName());
        Assert.Equal("The Stadium", p.Game.GetStadiumName());
        Assert.Contains("ClubIconTopLeft: <badge_crest_15>", p.Show("TopBar"));
    }

    [Fact]
    public void SettingsMuteTheSoundOpenTheSocialPagesAndResetTheGame()
    {
        using var p = new Play();
        p.SkipTutorial();
        // Muting is saved: after a restart both toggles read off and the sound stays muted, and
        // tapping the toggles again unmutes it.
        p.Run("click ProfileButton", "click SettingsTab", "wait 0.5", "click SoundToggle", "click MusicToggle");
        Assert.True(SoundManager.theSource.mute);
        p.Restart();
        p.Run("wait 1", "click ProfileButton", "click SettingsTab", "wait 0.5");
        Assert.Contains("[SoundToggle]: off", p.Show("SettingsPage"));
        Assert.Contains("[MusicToggle]: off\n    MusicToggleLabel: Music", p.Show("SettingsPage"));
        Assert.Contains("SoundToggleLabel: Sound", p.Show("SettingsPage"));
        Assert.Contains("ResetButtonLabel: Reset", p.Show("SettingsPage"));
        Assert.True(SoundManager.theSource.mute);
        Assert.Equal(0, SoundManager.GetIsMusicMuted());
        p.Run("click SoundToggle", "click MusicToggle");
        Assert.False(SoundManager.theSource.mute);
        Assert.Equal(1, SoundManager.GetIsMusicMuted());

        // The player comes back from the browser (pause, resume) before the second button.
        string opened = Printed(p, "click FacebookButton", "wait 1.5", "pause", "resume", "click TwitterButton", "wait 1.5");
        // Each social button opens its app link first and then its web page.
        Assert.Equal(new[] { "fb://profile/100000000000000", "https://www.facebook.com/examplegames", "twitter:///user?screen_name=ExampleGame", "http://www.twitter.com/ExampleGame" },
            Regex.Matches(opened, @"\[open url\] (\S+)").Select(m => m.Groups[1].Value));

        p.Game.currencyController.AddCurrency(1e6);
        // Spending the 1e6 on an investment, a manager and an upgrade gives the reset something to
        // undo.
        p.Run("click ProfileCloseButton", "click InvestButton", "wait 0.5", "click BuyButton#2", "click StaffButton", "click BuyButton",
            "click UpgradesButton", "click BuyButton#5", "click CloseButton", "wait 3");
        Assert.Contains("lvl2_stadium", p.Show("Stadium"));
        Assert.Equal(1, p.Game.investmentController.GetAllInvestments()[1].level);
        Assert.Contains(p.Game.managerController.GetAllManagers(), m => m.IsOwned);
        p.Run("click ProfileButton", "click SettingsTab", "wait 0.5", "click ResetButton", "wait 1");
        Assert.Contains("AreYouSureText: Are you sure?", p.Show("Popups"));
        Assert.Contains("YesResetLabel: Yes", p.Show("Popups"));
        Assert.Contains("NoResetLabel: No", p.Show("Popups"));
        // The away time saved is an hour old: of the claim's two loads, the second pays none of it again.
        PlayerPrefs.SetString("sysString", DateTime.Now.AddHours(-1).ToBinary().ToString());
        // Confirming the reset leaves the first investment at level 1 and the rest at 0, with no
        // managers or upgrades, the first stadium and $10 to $15.
        p.Run("click YesReset", "wait 1");
        Assert.Equal(new[] { 1 }.Concat(Enumerable.Repeat(0, 6)), p.Game.investmentController.GetAllInvestments().Select(i => i.level));
        Assert.DoesNotContain(p.Game.managerController.GetAllManagers(), m => m.IsOwned);
        Assert.DoesNotContain(p.Game.upgradeController.GetAllUpgrades(), u => u.IsOwned);
        Assert.Contains("lvl1_stadium", p.Show("Stadium"));
        Assert.InRange(p.Game.currencyController.GetCurrentSoftCurrency(), 10, 15);

        // Space, the developers' key, starts a new game: the investors go and the tutorial begins.
        p.Run("key space", "wait 1");
        Assert.Equal(0, p.Game.investorController.GetAllInvestors());
        Assert.Equal(1, Stage(p));
    }

    [Fact]
    public void AboutShowsTheVersionAndOpensThePrivacyPage()
    {
        using var p = new Play();
        p.SkipTutorial();
        p.Run("click ProfileButton", "click AboutTab", "wait 0.5");
        Assert.Contains("Version: Version 1.3", p.Show("AboutPage"));
        Assert.Contains("[LegalButton]\n      LegalButtonLabel: Terms and Privacy", p.Show("ProfileSlideout"));
        Assert.Contains("ProfileTabLabel: Profile", p.Show("ProfileTabBar"));
        Assert.Contains("SettingsTabLabel: Settings", p.Show("ProfileTabBar"));
        Assert.Contains("AboutTabLabel: About", p.Show("ProfileTabBar"));
        Assert.Contains("[open url] http://www.gamestudio.example/privacy-policy.html", Printed(p, "click LegalButton"));
    }

    [Fact]
    public void ANewGameRunsTheTutorialFromStage1To20()
    {
        int from = Answers.Logged.Count;
        using var p = new Play();
        // At stage 1 only the play area responds, and the host prints a line for the blocked tap.
        Assert.Contains("! ProfileButton can't be tapped now", Printed(p, "click ProfileButton", "click TapAreaContainer"));
        string typed = p.Host.Find("TutorialText").GetComponent<UILabel>().text;
        // The tutorial text is typed out over time: right after the tap only its first 1 to 10
        // characters show, and after 3 seconds all of it shows.
        Assert.InRange(typed.Length, 1, 10);
        Assert.StartsWith(typed, "Keep tapping! Each tap fills the combo bar.");
        p.Run("wait 3");
        Assert.Contains("TutorialText: Keep tapping! Each tap fills the combo bar.", p.Show("Tutorial"));
        // The stage counts come from the taps: 9 taps reach stage 2, one more reaches stage 3,
        // five more reach stage 4, and then taps continue until the combo reaches x2.
        Tap(p, 9);
        Assert.Equal(2, Stage(p));
        Tap(p, 1);
        Assert.Equal(3, Stage(p));
        Tap(p, 5);
        Assert.Equal(4, Stage(p));
        Assert.Contains("ComboLevel: x1", p.Show("ComboBar"));
        while (Stage(p) == 4) Tap(p, 1);
        Assert.Contains("ComboLevel: x2", p.Show("ComboBar"));
        p.Run("wait 3");
        Assert.Contains("TutorialText: Great! Now open the Invest tab.", p.Show("Tutorial"));
        // During the invest lesson the play area is blocked.
        Assert.Contains("! TapAreaContainer can't be tapped now", Printed(p, "click TapAreaContainer"));
        // After 11 seconds without tapping, the tutorial shows its reminder.
        p.Run("click InvestButton", "wait 0.5", "click BuyButton", "click CloseButton", "wait 11");
        Assert.Contains("TutorialText: Don't stop tapping!", p.Show("Tutorial"));
        Tap(p, 2 + 30); // the reminder's text finished, then back to stage 8 and the 30-tap lesson
        p.Run("click ProfileButton", "wait 0.5", "click BadgeRight", "type ClubNameInput Rovers");
        // The profile lesson ends at stage 13 after a badge change and a rename.
        Assert.Equal(13, Stage(p));

        p.Restart();
        p.Run("wait 0.5");
        // Restarting at stage 13 resumes at 14, as in the safe-restart table below.
        Assert.Equal(14, Stage(p));
        Tap(p, 1);
        p.Game.currencyController.AddCurrency(1000);
        p.Run("click UpgradesButton", "wait 0.5", "click BuyButton", "click CloseButton");
        p.Run("click BoostsButton", "wait 0.5", "click TutorialDismisser", "click CloseButton");
        p.Run("click StoreButton", "wait 0.5", "click StoreCloseButton", "wait 5");
        Assert.Contains("TutorialText: That's the basics. Now build the biggest club in the world!", p.Show("Tutorial"));
        Tap(p, 1);
        // Stage 8 comes back between lessons, and the sequence ends at 20.
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 8, 10, 11, 12, 13, 14, 8, 15, 16, 8, 17, 8, 18, 19, 20 }, StagesLogged(from));

        p.Restart();
        p.Run("wait 0.5");
        // A finished tutorial is hidden on the next start.
        Assert.False(p.Game.tutorialController.gameObject.activeSelf);
    }

    [Fact]
    public void EachTutorialListenerActsOnlyInItsStages()
    {
        using var p = new Play();
        p.Game.tutorialController.SetTutorialProgress(8);
        p.Restart();
        p.Run("wait 0.5");
        // At stage 8 the 30th tap moves on, here to stage 10.
        Tap(p, 29);
        Assert.Equal(8, Stage(p));
        Tap(p, 1);
        Assert.Equal(10, Stage(p));

        // Leaving the profile in stage 11 goes back to stage 8, and the profile lesson ends there.
        p.Run("click ProfileButton", "wait 0.5", "click ProfileCloseButton", "wait 0.5");
        Assert.Equal(8, Stage(p));
        p.Run("click ProfileButton", "wait 0.5", "click BadgeRight", "type ClubNameInput Rovers", "click ProfileCloseButton");
        // Both the stage and the safe stage stay at 8 when the profile lesson ends.
        Assert.Equal(new[] { 8, 8 }, new[] { Stage(p), p.Game.tutorialController.GetSafeTutorialProgress() });
    }

    [Theory]
    [InlineData(15, true, 1)]
    [InlineData(1, false, 15)]
    [InlineData(14, true, 15)]
    [InlineData(7, false, 6)]
    public void TheClubBadgeWrapsBetween1And15(int badge, bool right, int expected)
    {
        using var p = new Play();
        p.Game.SetClubIcon(badge);
        // Badges wrap: right from 15 gives 1, and left from 1 gives 15.
        p.Game.ChangeClubIcon(right);
        Assert.Equal(expected, p.Game.GetClubIcon());
    }

    [Theory]
    [InlineData(1, 1)]
    [InlineData(2, 2)]
    [InlineData(3, 3)]
    [InlineData(4, 4)]
    [InlineData(5, 5)]
    [InlineData(6, 5)]
    [InlineData(7, 5)]
    [InlineData(8, 8)]
    [InlineData(9, 8)]
    [InlineData(10, 8)]
    [InlineData(11, 10)]
    [InlineData(12, 10)]
    [InlineData(13, 14)]
    [InlineData(14, 14)]
    [InlineData(15, 8)]
    [InlineData(16, 8)]
    [InlineData(17, 8)]
    [InlineData(18, 8)]
    [InlineData(19, 20)]
    [InlineData(20, 20)]
    public void ARestartResumesTheTutorialAtTheStagesSafeRestart(int stage, int resumed)
    {
        using var p = new Play();
        p.Game.tutorialController.SetTutorialProgress(stage);
        // A restart resumes at the listed stage; for example 6 and 7 resume at 5, 13 resumes at
        // 14, and 15 to 18 resume at 8.
        p.Restart();
        p.Run("wait 0.5");
        Assert.Equal(resumed, Stage(p));
    }

    /// <summary>
    /// The buttons a tutorial stage can switch off; the test reads which of them still have their
    /// collider enabled.
    /// </summary>
    static readonly string[] Blockable = { "TapAreaContainer", "InvestButton", "StaffButton", "UpgradesButton", "BoostsButton", "MilestonesButton", "ProfileButton", "StoreButton", "CloseButton" };

    [Theory]
    [InlineData("1", "TapAreaContainer")]
    [InlineData("2", "TapAreaContainer")]
    [InlineData("3", "TapAreaContainer")]
    [InlineData("4", "TapAreaContainer")]
    [InlineData("5", "InvestButton")]
    [InlineData("6", "")]
    [InlineData("7", "CloseButton")]
    [InlineData("8", "TapAreaContainer InvestButton StaffButton UpgradesButton BoostsButton MilestonesButton ProfileButton StoreButton CloseButton")]
    [InlineData("5 10 15 20", "InvestButton")]
    public void EachTutorialStageLeavesItsCollidersOn(string stages, string on)
    {
        using var p = new Play();
        // Setting 5, 10, 15 and 20 in turn still leaves only InvestButton on, as stage 5 alone
        // does.
        foreach (string stage in stages.Split(' ')) p.Game.tutorialController.SetTutorialProgress(int.Parse(stage));
        Assert.Equal(on, string.Join(" ", Blockable.Where(name => p.Host.Find(name).GetComponent<BoxCollider>().enabled)));
    }

    [Theory]
    [InlineData(0.5, "")]
    [InlineData(59.9, "You were away for 59 minutes and earned:")]
    [InlineData(60, "You were away for 60 minutes and earned:")]
    [InlineData(90, "You were away for 1 hours and earned:")]
    [InlineData(1440, "You were away for 24 hours and earned:")]
    [InlineData(2700, "You were away for 1 days and earned:")]
    [InlineData(10080, "You were away for 7 days and earned:")]
    public void WelcomeBackTellsHowLongThePlayerWasAway(double minutes, string text)
    {
        using var p = new Play();
        p.Game.tutorialController.SetTutorialProgress(8);
        p.Game.SetAmountSinceAway(100, TimeSpan.FromMinutes(minutes));
        p.Run("wait 0.5");
        // Under a minute shows nothing. Longer times are cut to whole units: 59.9 minutes reads 59
        // minutes, 90 minutes reads 1 hours up to 24 hours, and 2700 minutes (45 hours) reads 1
        // days.
        Assert.Equal(text, p.Host.Find("WelcomeBackAway").GetComponent<UILabel>().text);
    }
}
