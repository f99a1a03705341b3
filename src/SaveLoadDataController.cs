/*
 * Persists the game's progress in PlayerPrefs and restores it into the GameController's
 * sub-controllers. Setup is the entry point. On a first run it builds default data and saves it;
 * otherwise it loads the saved keys, pays income for the time the app was closed and resumes any
 * running TV deal. Saving happens every 20 seconds from Update, when focus is lost and on quit.
 * The last two also stamp the time-away clock ("sysString") and the TV deal end time, which the
 * focus-regained path reads back. Fractional numbers are stored as strings so doubles fit, while
 * ownership and mute flags are stored as 0/1 ints.
 */
using UnityEngine;
using System;

public class SaveLoadDataController : MonoBehaviour {
    
    /// <summary>
    /// Key whose presence alone tells Setup a save exists; Reset deletes it to force the new-game
    /// branch.
    /// </summary>
    private string hasPlayedBeforeName = "HasPlayedBefore";
    private int hasPlayedBefore; 
    
    /// <summary>
    /// Seconds between autosaves. Update counts currentTime down from this and SaveData sets it
    /// back, so any save, manual or automatic, restarts the countdown.
    /// </summary>
    float timeBetweenSaves = 20.0f;
    private float currentTime;
    
    private GameController gameController;
    
    /// <summary>
    /// These fields hold key names, not values. Soft-currency and boost values are written as
    /// strings because PlayerPrefs stores only int, float and string, and a string keeps the
    /// double.
    /// </summary>
    private string softCurrency = "softCurrency";
  	private string softCurrencyEver = "softCurrencyEver";
    private string softCurrencyThisSession = "softCurrencyThisSession";
    private string hardCurrency = "hardCurrency";
    private string clubName = "ClubName";
    private string stadiumName = "StadiumName";
    private string clubIconName = "ClubIcon";
    private string totalInvestorsName = "TotalInvestors";
    /// <summary>
    /// Older key that held the boost as an int; LoadData moves its value to boostMultiplierDouble
    /// and deletes it.
    /// </summary>
    private string boostMultiplier = "BoostMultiplier";
    private string boostMultiplierDouble = "BoostMultiplierDouble";
    private string tutorialProgress = "TutorialProgress";
    /// <summary>
    /// The bare prefix holds the comma-joined list of achievement ids, and "prefix:id" holds each
    /// achievement's progress.
    /// </summary>
    private string achievementPrefix = "Achievement";
    private string sfxMuteStatus = "SFXStatus";
    private string musicMuteStatus = "MusicStatus";
    /// <summary>
    /// Holds an end time, not a duration: quit and focus loss store now plus the TV deal's
    /// remaining seconds.
    /// </summary>
    private string tvDealtimer = "TVDealTimer";

    private string lifeTimeTaps = "lifeTimeTaps";
    private string lifeTimeResets = "lifeResets";
    private string lifeTimeFans = "lifeTimeFans";
    private string lifeTimeInvestors = "lifeTimeInvestors";
    private string peakWalletSize = "peakWalletSize";
   
    
    private DateTime currentDate;
    private DateTime oldDate;
    /// <summary>
    /// Returned as the version label and also used as a key name that Reset deletes.
    /// </summary>
    private string newVersion = "Version 1.3";
    
    public string GetVersionNumber() {
        return newVersion;
    }
    
    void Start() {
    }
    
    #region Save and Load
    
    /// <summary>
    /// Both branches write into gameController's sub-controllers, so they must exist first.
    /// LoadData runs before the time-away payout so the payout is added to, and compared against,
    /// the loaded soft currency rather than being overwritten by it.
    /// </summary>
    public void Setup(GameController myParentController) {
        gameController = myParentController;

        if (!PlayerPrefs.HasKey(hasPlayedBeforeName)) {
            // Set the default values
            PlayerPrefs.SetInt(hasPlayedBeforeName, 1);
            CompleteResetOfData();
        } else {
        	// Load the previously saved data
            LoadData();
            GetMoneyBasedOnTimeAway();
            TVDealLoading();
        }

        // Starts the first autosave countdown; on the first-run branch SaveData has already set it
        // as well.
        currentTime = timeBetweenSaves;
    }

    /// <summary>
    /// Resumes a TV deal that was running when the app was left. Example: the app quits with 100
    /// seconds left, so the stored end is quit time plus 100. Reopened 30 seconds later, the
    /// difference is -70 seconds, which is negated to 70 and passed on as the remaining time. A
    /// missing key yields now, a difference near zero, and no activation.
    /// </summary>
    void TVDealLoading() {
        currentDate = System.DateTime.Now;

        long savedDateBinary = 0;
        if (PlayerPrefs.HasKey(tvDealtimer)) {
            savedDateBinary = Convert.ToInt64(PlayerPrefs.GetString(tvDealtimer));
        } else {
            savedDateBinary = System.DateTime.Now.ToBinary();
        }
        
        DateTime oldDate = System.DateTime.FromBinary(savedDateBinary);
        TimeSpan difference = currentDate.Subtract(oldDate);


        // Only remaining times above 10 seconds restart the mode; an expired deal gives a positive
        // difference and fails this test.
        if (difference.TotalSeconds*-1 > 10) {
            gameController.tVDealModeController.SetTVDealModeActive((int)(difference.TotalSeconds*-1),gameController.advertController.GetTVDealModeMultiplier());
        }
    }

    /// <summary>
    /// Pays passive income for the time since the stamp written on quit or focus loss. A missing
    /// stamp falls back to now, so the span is about zero.
    /// </summary>
    void GetMoneyBasedOnTimeAway() {
    	// The data is saved in UTC.
        currentDate = System.DateTime.Now;

        long savedDateBinary = 0;
        if (PlayerPrefs.HasKey("sysString")) {
            savedDateBinary = Convert.ToInt64(PlayerPrefs.GetString("sysString"));
        } else {
            savedDateBinary = System.DateTime.Now.ToBinary();
        }
        
        DateTime oldDate = System.DateTime.FromBinary(savedDateBinary);
        TimeSpan difference = currentDate.Subtract(oldDate);
        // That absence is paid once; the next one counts from now.
        PlayerPrefs.SetString("sysString", currentDate.ToBinary().ToString());

        // Soft currency before the payout, so the gain can be measured afterwards.
        double oldSC = gameController.currencyController.GetCurrentSoftCurrency();

        gameController.investmentController.MakeMoneyFromTimeSpan(difference);

        // The gain is reported only if there was one and the absence exceeded 120 seconds. For
        // example, 90 seconds away still pays but shows nothing, while 10 minutes away passes the
        // earned amount and the span on.
        if (oldSC < gameController.currencyController.GetCurrentSoftCurrency() && difference.TotalSeconds > 120) {
            gameController.SetAmountSinceAway(gameController.currencyController.GetCurrentSoftCurrency() - oldSC, difference);
        }

    }
    
    /// <summary>
    /// Grants income as if the given number of whole days had passed, using the same routine as
    /// time away; days = 2 pays for a 48-hour span. Nothing is saved here.
    /// </summary>
    public void GetMoneyFromHCPurchase(int days) {
        // The data is saved in UTC.
        TimeSpan difference = new TimeSpan(days,0,0,0);
         
        gameController.investmentController.MakeMoneyFromTimeSpan(difference);
    }
    
    // Reset all saved data... this has all gameplay components being re-created from clean and saved, as a new game.
    public void Reset() {
        // Without this key, Setup takes the first-run branch, whose CompleteResetOfData rewrites
        // the gameplay keys through SaveData; keys SaveData does not write keep their values.
        PlayerPrefs.DeleteKey(hasPlayedBeforeName);
        PlayerPrefs.DeleteKey(newVersion);
        Setup(gameController);
    }
    
    // Fake Reset the gameplay data... this just resets the gameplay data. It doesn't re-create the gameplay, so the UI, etc keep their values which will be set back in the next gameplay tick.
    public void FakeReset() {
    	// Save structure
    	PlayerPrefs.SetInt(hasPlayedBeforeName, 1);
      	// Written and flushed first so the Setup call below finds the key and takes the load
      	// branch.
      	PlayerPrefs.Save();

        gameController.investmentController.SetInvestmentsToReworkTotals();

        // ResetDataForInvestors resets investment levels, managers, upgrades and soft currency and
        // saves them. Hard currency, investors, the boost multiplier and lifetime soft currency
        // are outside its defaults, so they survive this reset.
        gameController.saveLoadController.ResetDataForInvestors();
      
        gameController.mainSlideoutController.RepopulateSlideouts();

        gameController.upgradeController.ResetStadiumUpgrade();
        gameController.upgradeController.Reset();

        gameController.managerController.SetManagersToRework();

        gameController.comboController.SetComboBarLevelTo1();

        // Loads back what was just saved through LoadData, then runs the time-away payout and TV
        // deal check again before the controller restarts.
        Setup(gameController);

        gameController.RerunStart();
    }

    // Debug: holding down the spacebar calls Reset()
	void Update() {
        // When the countdown reaches zero the save runs and SaveData refills the timer; without
        // that refill it would save on every frame.
        currentTime -= Time.deltaTime;
        
        if (currentTime <= 0) {
            SaveData();
        }
        
        
        // Input.GetKey is true on every frame the key is held, so Reset runs once per such frame.
        if (Input.GetKey(KeyCode.Space)) {
            Reset();
        }
    }
    
    /// <summary>
    /// Test function
    /// Makes everything the max level. Etc for testing/demo stuff
    /// </summary>
    public void TestData() {
         // Assign all the investments
        foreach (InvestmentData invData in gameController.investmentController.GetAllInvestments()) { // Load the levels for the Item investments
           // Only PlayerPrefs are written here, not the live data objects, so these values take
           // effect at the next LoadData; a save before then overwrites them with the in-memory
           // state.
           PlayerPrefs.SetInt(invData.Name, 2);
        }
        
        // Get/Save all the Managers
        foreach (ManagerData manData in gameController.managerController.GetAllManagers()) {
                PlayerPrefs.SetInt(manData.Name, 1);
        }
        
        // Get/save all the upgrades
        foreach (UpgradeData upgradeData in gameController.upgradeController.GetAllUpgrades()) {
            PlayerPrefs.SetInt(upgradeData.UniqueName, 1);
        }

        PlayerPrefs.SetString(softCurrency, 1111111.ToString());
        PlayerPrefs.SetString(totalInvestorsName, gameController.investorController.GetAllInvestors().ToString());
        PlayerPrefs.SetInt(hardCurrency, 22222);

        Debug.Log("Saved");
        // Save all the prefer stuff
      PlayerPrefs.Save();
    }

    /// <summary>
    /// Full new-game reset: the shared defaults plus starting hard currency, totals and boost,
    /// localized default names, icon 1 and the tutorial from step 1. It ends with SaveData so the
    /// defaults are on disk before anything loads them.
    /// </summary>
    public void CompleteResetOfData() {
        SharedDefaultData();

        // Set the default financed balances
        gameController.currencyController.SetCurrentHardCurrency(20);
        gameController.currencyController.SetTotalSoftCurrencyEver(10.0f);
        gameController.currencyController.SetTotalSCThisSession(10.0f);
        gameController.boostsController.SetTotalBoostMultiplier(1.0f);
        gameController.investorController.SetTotalInvestors(0.0f);

        // set the default name
        gameController.SetClubName(LocalisationController.GetString("clubName"));
        gameController.SetStadiumName(LocalisationController.GetString("stadiumName"));
        gameController.SetClubIcon(1);

        // Start the tutorial
        gameController.tutorialController.gameObject.SetActive(true);
        gameController.tutorialController.SetTutorialProgress(1);
        gameController.tutorialController.hasSeenBoostsMessage = false;
        gameController.tutorialController.hasSeenGoodTapMessage = false;
        gameController.tutorialController.hasSeenHCMenuMessage = false;
        gameController.tutorialController.hasSeenNoTapMessage = false;
        gameController.tutorialController.hasSeenUpgradeMessage = false;
        
        // Zeroes the statistics in the controller and then persists them.
        gameController.LoadStatistics(0.0f, 0, 0.0f, 0.0f);
        gameController.SaveStatistics();

        SaveData();
    }

    /// <summary>
    /// Defaults shared by the full reset and the investor reset. Levels and ownership are cleared
    /// before BuyVeryFirstInvestment so the first purchase starts from an empty state.
    /// </summary>
    private void SharedDefaultData() {
        // Reset all investments
        foreach (InvestmentData investData in gameController.investmentController.GetAllInvestments()) {
            investData.level = 0;
        }
        
        // Reset all the managers
        foreach (ManagerData managerData in gameController.managerController.GetAllManagers()) {
            managerData.IsOwned = false;
        }
        
        // Reset All the Boosts
        foreach (UpgradeData upgradeData in gameController.upgradeController.GetAllUpgrades()) {
            upgradeData.IsOwned = false;
        }
        
        // Buy the first investment which will also set the cps to the minimum level
        gameController.investmentController.BuyVeryFirstInvestment();
        
        // Both the current and the this-session soft currency restart at 10.
        gameController.currencyController.SetCurrentSoftCurrency(10.0f);
        gameController.currencyController.SetTotalSCThisSession(10.0f);
    }

    /// <summary>
    /// Only the shared defaults change, so currencies outside them carry over, and the result is
    /// saved at once.
    /// </summary>
    public void ResetDataForInvestors() {
        SharedDefaultData();
        
        SaveData();
    }

    /// <summary>
    /// Doubles are written as strings because PlayerPrefs has no double setter; the reset count is
    /// the only value kept as an int.
    /// </summary>
    public void SaveStatistics(double ltTaps, int ltResets, double ltFans, double ltInvestors, double peakWallet) {
        PlayerPrefs.SetString(lifeTimeTaps, ltTaps.ToString());
        PlayerPrefs.SetInt(lifeTimeResets, ltResets);
        PlayerPrefs.SetString(lifeTimeFans, ltFans.ToString());
        PlayerPrefs.SetString(lifeTimeInvestors, ltInvestors.ToString());
        PlayerPrefs.SetString(peakWalletSize, peakWallet.ToString());
    }

    public void LoadStatistics() {
        gameController.LoadStatistics(Convert.ToDouble(PlayerPrefs.GetString(lifeTimeTaps)), PlayerPrefs.GetInt(lifeTimeResets), Convert.ToDouble(PlayerPrefs.GetString(lifeTimeFans)), Convert.ToDouble(PlayerPrefs.GetString(lifeTimeInvestors)));
    }

    /// <summary>
    /// Writes the whole in-memory state. Managers and upgrades become 1 when owned and 0 otherwise,
    /// the exact form LoadData checks.
    /// </summary>
    public void SaveData() {
        // Get/Save all the Investments
        foreach (InvestmentData invData in gameController.investmentController.GetAllInvestments()) {
            PlayerPrefs.SetInt(invData.Name, invData.level);
        }
        
        // Get/Save all the Managers
        foreach (ManagerData manData in gameController.managerController.GetAllManagers()) {
            if (manData.IsOwned) {
                PlayerPrefs.SetInt(manData.Name, 1);
            } else {
                PlayerPrefs.SetInt(manData.Name, 0);
            }
        }
        
        // Get/save all the upgrades
        foreach (UpgradeData upgradeData in gameController.upgradeController.GetAllUpgrades()) {
            if (upgradeData.IsOwned) {
                PlayerPrefs.SetInt(upgradeData.UniqueName, 1);
            } else {
                PlayerPrefs.SetInt(upgradeData.UniqueName, 0);
            }
        }
        
        PlayerPrefs.SetString(softCurrency, gameController.currencyController.GetCurrentSoftCurrency().ToString());
        PlayerPrefs.SetString(softCurrencyThisSession, gameController.currencyController.GetTotalSoftCurrencyThisSession().ToString());
        PlayerPrefs.SetString(totalInvestorsName, gameController.investorController.GetAllInvestors().ToString());
        PlayerPrefs.SetString(softCurrencyEver, gameController.currencyController.GetTotalSoftCurrencyEver().ToString());
        PlayerPrefs.SetString(boostMultiplierDouble, gameController.boostsController.GetTotalBoostMultiplier().ToString());
        PlayerPrefs.SetInt(hardCurrency, gameController.currencyController.GetHardCurrency());

        PlayerPrefs.SetString(clubName, gameController.GetClubName());
        PlayerPrefs.SetInt(clubIconName, gameController.GetClubIcon());
        
        PlayerPrefs.SetString(stadiumName, gameController.GetStadiumName());

        // SaveTutorialStatus flushes on its own. The final Save below covers everything else,
        // including the achievement keys, which SaveAchievements does not flush.
        SaveTutorialStatus();
        
        // Mute flags are stored as 1 for audible and 0 for muted, as SoundManager returns them.
        PlayerPrefs.SetInt(sfxMuteStatus, SoundManager.GetIsSFXMuted());
        PlayerPrefs.SetInt(musicMuteStatus, SoundManager.GetIsMusicMuted());

        SaveAchievements();
        
        PlayerPrefs.Save();
        
        currentTime = timeBetweenSaves;
    }
    
    public void SaveTutorialStatus() {
        // Save the Tutorial Progress
        PlayerPrefs.SetInt(tutorialProgress, gameController.tutorialController.GetSafeTutorialProgress());
        // Booleans are stored as 1 or 0, and LoadData turns them back with Convert.ToBoolean.
        PlayerPrefs.SetInt("hasSeenBoosts", Convert.ToInt32(gameController.tutorialController.hasSeenBoostsMessage));
        PlayerPrefs.SetInt("hasSeenGoodTap", Convert.ToInt32(gameController.tutorialController.hasSeenGoodTapMessage));
        PlayerPrefs.SetInt("hasSeenHCMenu", Convert.ToInt32(gameController.tutorialController.hasSeenHCMenuMessage));
        PlayerPrefs.SetInt("hasSeenNoTapMessage", Convert.ToInt32(gameController.tutorialController.hasSeenNoTapMessage));
        PlayerPrefs.SetInt("hasSeenUpgradeMessage", Convert.ToInt32(gameController.tutorialController.hasSeenUpgradeMessage));

        PlayerPrefs.Save();
    }

    public void SaveSoundStatus() {
        PlayerPrefs.SetInt(sfxMuteStatus, SoundManager.GetIsSFXMuted());
        PlayerPrefs.SetInt(musicMuteStatus, SoundManager.GetIsMusicMuted());

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Order matters: investment totals are reworked only after every level is set, and the old
    /// boost key is migrated before the multiplier is read. Missing int keys read as 0 in
    /// PlayerPrefs.
    /// </summary>
    public void LoadData() {

        // Load all the Investments
        foreach (InvestmentData invData in gameController.investmentController.GetAllInvestments()) { // Load the levels for the Item investments
            invData.level = PlayerPrefs.GetInt(invData.Name);
        }

        gameController.investmentController.SetInvestmentsToReworkTotals();

        // Get/Save all the Managers
        foreach (ManagerData manData in gameController.managerController.GetAllManagers()) {
            // Only a stored 1 counts as owned; a missing key reads as 0.
            if (PlayerPrefs.GetInt(manData.Name) == 1) {
                manData.IsOwned = true;
            } else {
                manData.IsOwned = false;
            }
        }
        
        // Get/save all the upgrades
        foreach (UpgradeData upgradeData in gameController.upgradeController.GetAllUpgrades()) {
            if (PlayerPrefs.GetInt(upgradeData.UniqueName) == 1) {
                // Owned upgrades go through LoadAnUpgrade instead of only setting the flag.
                gameController.upgradeController.LoadAnUpgrade(upgradeData);
            } else {
                upgradeData.IsOwned = false;
            }
        }
        
        gameController.currencyController.SetCurrentSoftCurrency(Convert.ToDouble(PlayerPrefs.GetString(softCurrency)));

        // Example: the old key holds 3, so 3.0 is copied to the double key, the old key is deleted
        // and the else branch below applies 3.0. With no old key, theOldBoost stays 1.0 and the
        // double key is read. An old value of 1 was just copied there, so reading it also gives 1.
        double theOldBoost = 1.0;
        if (PlayerPrefs.HasKey(boostMultiplier)) {
            theOldBoost = Convert.ToDouble(PlayerPrefs.GetInt(boostMultiplier));

            PlayerPrefs.SetString(boostMultiplierDouble, theOldBoost.ToString());
            PlayerPrefs.DeleteKey(boostMultiplier);
        }

        gameController.investorController.SetTotalInvestors(Convert.ToDouble(PlayerPrefs.GetString(totalInvestorsName)));

        if (theOldBoost == 1.0) {
            gameController.boostsController.SetTotalBoostMultiplier(Convert.ToDouble(PlayerPrefs.GetString(boostMultiplierDouble)));
        } else {
            // convert from the old int to the new double
            gameController.boostsController.SetTotalBoostMultiplier(theOldBoost);
        }

        gameController.currencyController.SetTotalSoftCurrencyEver(Convert.ToDouble(PlayerPrefs.GetString(softCurrencyEver)));
        gameController.currencyController.SetTotalSCThisSession(Convert.ToDouble(PlayerPrefs.GetString(softCurrencyThisSession)));
        gameController.currencyController.SetCurrentHardCurrency(PlayerPrefs.GetInt(hardCurrency));

        gameController.SetClubName(PlayerPrefs.GetString(clubName));
        gameController.SetStadiumName(PlayerPrefs.GetString(stadiumName));
        gameController.SetClubIcon(PlayerPrefs.GetInt(clubIconName));
        
        // The argument order differs from the order SaveTutorialStatus writes the keys: no-tap,
        // good-tap, upgrade, boosts, then HC menu, with a 0.1 delay last.
        gameController.tutorialController.SetTutorialProgressThenDelayDisplay(PlayerPrefs.GetInt(tutorialProgress), Convert.ToBoolean(PlayerPrefs.GetInt("hasSeenNoTapMessage")), Convert.ToBoolean(PlayerPrefs.GetInt("hasSeenGoodTap")), Convert.ToBoolean(PlayerPrefs.GetInt("hasSeenUpgradeMessage")), Convert.ToBoolean(PlayerPrefs.GetInt("hasSeenBoosts")), Convert.ToBoolean(PlayerPrefs.GetInt("hasSeenHCMenu")), 0.1f);

        // A stored 0 mutes and any other value unmutes, matching the encoding SaveData writes.
        SoundManager.ToggleMuteTheAudioSource(PlayerPrefs.GetInt(sfxMuteStatus)); 
        SoundManager.ToggleMuteFeverAudioSource(PlayerPrefs.GetInt(musicMuteStatus));

        // The tutorial object is re-enabled only for progress below 20.
        if (gameController.tutorialController.GetTutorialProgress() < 20) {
            gameController.tutorialController.gameObject.SetActive(true);
        }
        
        LoadAchievements();
        LoadStatistics();
    }
    
    /// <summary>
    /// These single-value saves flush immediately, for changes that should not wait for the
    /// autosave.
    /// </summary>
    public void SaveClubName() {
        PlayerPrefs.SetString(clubName, gameController.GetClubName());
        PlayerPrefs.Save();
    }
    
    public void SaveStadiumName() {
        PlayerPrefs.SetString(stadiumName, gameController.GetStadiumName());
        PlayerPrefs.Save();
    }    
    
    public void SaveClubIcon() {
        PlayerPrefs.SetInt(clubIconName, gameController.GetClubIcon());
        PlayerPrefs.Save();
    }
    
    public void SaveBoostMultiplier() {
        // Writes only the double key, never the old int key that LoadData migrates from.
        PlayerPrefs.SetString(boostMultiplierDouble, gameController.boostsController.GetTotalBoostMultiplier().ToString());
        
        PlayerPrefs.Save();
    }

    public void SaveAchievements()
    {
        // Only ids the social controller holds a progress entry for are saved. Example: ids 0 and
        // 3 give keys "Achievement:0" and "Achievement:3", each holding the progress narrowed to a
        // float, plus "Achievement" holding "0,3". The later Save in SaveData flushes them.
        var achievements = gameController.socialController.GetAchievements();
        foreach (var achievementId in achievements)
        {
            string key = achievementPrefix + ":" + achievementId;
            float progress = (float)gameController.socialController.GetAchievementProgress(achievementId);
            PlayerPrefs.SetFloat(key, progress);
        }

        string concatenatedIds = string.Join(",", achievements.ConvertAll<string>(delegate(int item) { return item.ToString(); } ).ToArray());
        PlayerPrefs.SetString(achievementPrefix, concatenatedIds);
    }

    void LoadAchievements()
    {
        string concatenatedIds = PlayerPrefs.GetString(achievementPrefix);
        // An empty or missing list splits into no ids, so nothing is restored. Ids that fail int
        // parsing are skipped, and a missing progress key reads as 0.
        string[] ids = concatenatedIds.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);
        foreach (var id in ids)
        {
            string key = achievementPrefix + ":" + id;
            float progress = PlayerPrefs.GetFloat(key);
            int identifier;
            if (int.TryParse(id, out identifier))
            {
                gameController.socialController.SetAchievementProgress(identifier, progress);
            }
        }
    }
   
    #endregion
    
    void OnApplicationQuit() {
        // SaveData flushes first, so the two stamps set after it need the explicit Save at the
        // end.
        SaveData();
        // Quit time, read by the time-away payout on the next launch.
        PlayerPrefs.SetString("sysString", System.DateTime.Now.ToBinary().ToString()); 
        // End time of the TV deal (now plus its remaining seconds), read back by TVDealLoading.
        PlayerPrefs.SetString(tvDealtimer, System.DateTime.Now.AddSeconds(gameController.tVDealModeController.GetActiveTimeRemaining()).ToBinary().ToString()); 
        PlayerPrefs.Save();
    }

    void OnApplicationFocus(bool focusStatus) {
        // Losing focus saves like quitting. Regaining focus clears hasSeenAmountEarned and then
        // runs the payout and the TV deal resume.
        if (!focusStatus) {
            SaveData();
            PlayerPrefs.SetString(tvDealtimer, System.DateTime.Now.AddSeconds(gameController.tVDealModeController.GetActiveTimeRemaining()).ToBinary().ToString()); 
            PlayerPrefs.SetString("sysString", System.DateTime.Now.ToBinary().ToString()); 
            PlayerPrefs.Save();
        } else {
            gameController.hasSeenAmountEarned = false;
            GetMoneyBasedOnTimeAway();
            TVDealLoading();
        }
    }
}
