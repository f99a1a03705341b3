/*
 * Exercises the rewarded-video flows for fever mode and the TV deal. It also covers how often
 * interstitials appear, the TV timer's format, timers running out, and restoring a saved deal.
 * Tests start from PastTheTutorial so the HUD buttons respond, then drive the game with clicks and
 * waits. They check popups, HUD text, the Answers log and what the program prints. Private fields
 * are read by reflection, and Printed swaps the console writer to capture ad output.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DallaVo.Adverts;
using Fabric.Answers;
using UnityEngine;
using Xunit;

public class VideoAdTests
{
    [Fact]
    public void FeverModeIsWatchedAcceptedPlayedOutAndRewarded()
    {
        using Play p = PastTheTutorial();
        // Only log lines written after this point are compared at the end.
        int logged = Answers.Logged.Count;
        p.Run("click FeverButton");
        Assert.Contains("PreFeverPopup", p.Show("Popups"));
        Assert.Contains("WatchFeverAdLabel: Watch", p.Show("Popups"));
        p.Run("click WatchFeverAd");
        Assert.Contains("PostFeverText: Fever Mode! Each tap counts double for 30 seconds!", p.Show("Popups"));
        Assert.Contains("AcceptFeverLabel: Accept", p.Show("Popups"));
        // After accepting, one tap shows 9% fever progress, and the timer has ticked from 30 to
        // 29.
        p.Run("click AcceptFever", "click TapAreaContainer");
        Assert.True(FeverEffects(p).activeSelf);
        Assert.Equal("feverModeFx", FeverMusic().clip.name);
        Assert.Contains("FeverProgress: 9%", p.Show("ComboBar"));
        Assert.Contains("FeverTimer: 29", p.Show("Adverts"));

        p.Run("wait 31");
        Assert.Null(FeverMusic().clip);
        Assert.Contains("ComboProgress", p.Show("ComboBar"));
        Assert.Matches(@"FeverEarnings: Fever Mode earned you \$[1-9]", p.Show("Popups"));
        Assert.Contains("CloseRewardsLabel: Close", p.Show("Popups"));
        p.Run("click CloseRewards");
        // Closing the rewards popup resets the fever earnings to 0.
        Assert.Equal(0, p.Game.feverModeCurrencyAmount);

        // FyberManager.Available is static, so the finally block restores it even if a run throws.
        FyberManager.Available = false;
        try { p.Run("wait 1", "click FeverButton", "click WatchFeverAd"); }
        finally { FyberManager.Available = true; }
        Assert.Contains("NoAdsPopup", p.Show("Popups"));
        // The first word of each new Answers line gives the event order: one watched active video,
        // then one request that failed.
        Assert.Equal(new[] { "RequestActiveAdvertVideo", "ViewCompleteActiveAdvertVideo", "RequestActiveAdvertVideo", "FailedToViewActiveAdvertVideo" },
            Answers.Logged.Skip(logged).Select(line => line.Split(' ')[0]));
    }

    [Fact]
    public void ATVDealMultipliesIncomeSurvivesARestartAndIsNotifiedOnPause()
    {
        using Play p = PastTheTutorial();
        p.Run("click TVButton");
        Assert.Contains("PreTVPopup", p.Show("Popups"));
        p.Run("click WatchTVAd", "click AcceptTV");
        // The timer shows hours and minutes, so 03:59 means just under four hours remain, which
        // matches the later check of more than 14000 seconds.
        Assert.Contains("TVTimer: 03:59", p.Show("Adverts"));
        p.Run("wait 1");
        // One second of income under the deal shows as $2.
        Assert.Contains("MadeMoney: $2", p.Show());
        Assert.Contains("ViewCompletePassiveAdvertVideo {Hard_Currency_Experiment_Group", Answers.Logged.Last());

        // After a restart the same timer is shown. Pausing then schedules a notification for
        // exactly the seconds left.
        p.Restart();
        p.Run("wait 1");
        Assert.Contains("TVTimer: 03:59", p.Show("Adverts"));
        p.Run("pause");
        int left = p.Game.tVDealModeController.GetActiveTimeRemaining();
        Assert.Contains(UTNotifications.Manager.Instance.Scheduled, n => n.seconds == left && n.seconds > 14000);
    }

    [Fact]
    public void ClosingTheWelcomeBackPopupShowsAnInterstitial()
    {
        using Play p = PastTheTutorial();
        p.Run("pause");
        // An hour-old time is stored as a DateTime binary under "sysString" before resuming, and
        // the welcome-back popup follows.
        PlayerPrefs.SetString("sysString", DateTime.Now.AddHours(-1).ToBinary().ToString());
        p.Run("resume");
        Assert.Contains("WelcomeBackPopup", p.Show("Popups"));
        Assert.Equal("[ad] showing Interstitial", Printed(() => p.Run("click CloseWelcomeBack")).Trim());
    }

    [Fact]
    public void EverySixthFeverRequestShowsAnInterstitialInsteadOfTheRewardVideo()
    {
        using Play p = PastTheTutorial();
        string shown = Printed(() =>
        {
            for (int i = 0; i < 12; i++) p.Game.advertController.WatchAdvert(AdvertController.AdvertType.ActiveAdvert);
            p.Game.advertController.WatchAdvert(AdvertController.AdvertType.PassiveAdvert);
        });
        // Each printed "[ad]" line has the ad type as its third word.
        string[] types = shown.Split('\n', StringSplitOptions.RemoveEmptyEntries).Where(l => l.StartsWith("[ad]")).Select(l => l.Split(' ')[2]).ToArray();
        Assert.Equal(13, types.Length);
        // Active requests 6 and 12, at indexes 5 and 11, become interstitials; the passive request
        // at index 12 is not one.
        Assert.Equal(new[] { 5, 11 }, Enumerable.Range(0, 13).Where(i => types[i] == "Interstitial"));
    }

    [Theory]
    [InlineData(5430, "01:30")]
    [InlineData(3659, "01:00")]
    [InlineData(90030, "01:00")]
    [InlineData(36030, "10:00")]
    public void TheTVTimerShowsHoursAndMinutes(int seconds, string shown)
    {
        using Play p = PastTheTutorial();
        // Traced: 5430 s is 1 h 30 min 30 s and shows 01:30. 3659 s is 1 h 0 min 59 s and shows
        // 01:00, with the seconds dropped. 90030 s is 25 h 0 min 30 s and shows 01:00, so whole
        // days are left out. 36030 s shows 10:00.
        p.Game.tVDealModeController.SetTVDealModeActive(seconds, 2);
        p.Run("wait 0.05");
        Assert.Contains("TVTimer: " + shown, p.Show("Adverts"));
    }

    [Fact]
    public void TheFeverAndTVTimersRunOut()
    {
        using Play p = PastTheTutorial();
        p.Game.advertController.SetFeverModeActive();
        p.Game.tVDealModeController.SetTVDealModeActive(30, 2);
        // At 29.9 s both 30-second timers are still running, with fever and the deal at 2. Another
        // 0.2 s ends both, the multipliers return to 1 and the rewards popup appears.
        p.Run("wait 29.9");
        Assert.Equal((2f, 2), (p.Game.feverModeController.GetFeverModeMultiplier(), p.Game.tVDealModeController.GetTVDealModeMultiplier()));
        Assert.Contains("FeverTimer: 0", p.Show("Adverts"));
        Assert.Contains("TVTimer: 00:00", p.Show("Adverts"));

        p.Run("wait 0.2");
        Assert.Equal((1f, 1), (p.Game.feverModeController.GetFeverModeMultiplier(), p.Game.tVDealModeController.GetTVDealModeMultiplier()));
        Assert.DoesNotContain("Timer", p.Show("Adverts"));
        Assert.False(FeverEffects(p).activeSelf);
        Assert.Contains("PostFeverModeRewards", p.Show("Popups"));
    }

    [Theory]
    [InlineData(7200, "01:59")]
    [InlineData(5, null)]
    [InlineData(-600, null)]
    public void TheTVDealIsRestoredFromItsSavedEnd(int endsInSeconds, string shown)
    {
        using Play p = PastTheTutorial();
        p.Run("quit");
        // The saved end is a DateTime binary. An end 7200 s ahead shows 01:59, while an end 5 s
        // ahead, like one 10 minutes past, leaves the deal inactive.
        PlayerPrefs.SetString("TVDealTimer", DateTime.Now.AddSeconds(endsInSeconds).ToBinary().ToString());
        PlayerPrefs.Save();
        p.Start();
        p.Run("wait 0.05");
        Assert.Equal(shown != null, p.Game.tVDealModeController.IsTVDealModeActive());
        if (shown != null) Assert.Contains("TVTimer: " + shown, p.Show("Adverts"));
    }

    // A new game with the tutorial done, so the HUD's buttons can be tapped.
    static Play PastTheTutorial()
    {
        var p = new Play();
        p.SkipTutorial();
        p.Run("wait 1");
        return p;
    }

    // The fever mode's effects and music, as the scene and the sound manager hold them.
    static GameObject FeverEffects(Play p) { return (GameObject)Private(typeof(FeverModeController), "feverModeEffectsGO", p.Game.feverModeController); }
    static AudioSource FeverMusic() { return (AudioSource)Private(typeof(SoundManager), "feverSource", null); }

    static object Private(Type type, string field, object owner)
    {
        // Both static and instance flags are set so that one lookup serves FeverEffects' field and
        // FeverMusic's static field, for which owner is null.
        return type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance).GetValue(owner);
    }

    // What the program prints while doing something.
    static string Printed(Action act)
    {
        TextWriter was = Console.Out;
        var printed = new StringWriter();
        // Debug.Quiet is lifted only while act runs. The finally block restores the console writer
        // and Quiet even if act throws.
        Console.SetOut(printed);
        UnityEngine.Debug.Quiet = false;
        try { act(); }
        finally { Console.SetOut(was); UnityEngine.Debug.Quiet = true; }
        return printed.ToString();
    }
}
