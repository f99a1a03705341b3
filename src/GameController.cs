/*
 * Awake merges the metadata JSON, sets up experiments, localisation and analytics. Start then adds
 * each feature controller as a component on this same object and gives each its slice of metadata
 * plus a reference to this class, which is how the controllers reach one another through the
 * public fields. Order in Start matters: the currency controller exists before the purchase
 * handler is wired to it, and saving is set up after the controllers it is handed. Each frame,
 * Update keeps one one-second income coroutine running, watches for fever mode ending and saves
 * statistics every ten seconds. The class also owns the club name, stadium name, badge, slideout
 * access and the welcome-back summary.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

public class GameController : MonoBehaviour 
{
    /// <summary>
    /// Merged metadata built in Awake; Start and RerunStart hand its lists to the controllers.
    /// </summary>
    private MetadataHolder metaHolder;
    private LocalisationHolder locHolder;
    public InvestmentController investmentController;
    public ManagerController managerController;
    public UpgradeController upgradeController;
    public CurrencyController currencyController;
    public ComboController comboController;
    public AdvertController advertController;
    public FeverModeController feverModeController;
    public TVDealModeController tVDealModeController;
    public SaveLoadDataController saveLoadController;
    public InvestorController investorController;
    public FanController fanController;
    public BoostsController boostsController;
    public IAPController iapController;
    public SocialController socialController;
    public LocalNotificationsController notificationController;
    /// <summary>
    /// Event key fired once at the end of Start, after every controller has been added.
    /// </summary>
    public static string sessionStartedEventKey = "SessionStartedEventKey";

    [SerializeField] private GameObject madeMoneyTemplate;
    [SerializeField] private GameObject moneySpawnLocation;
    [SerializeField] public SlideoutController mainSlideoutController;
    [SerializeField] private SlideoutController profileSlideoutController;
    [SerializeField] private SlideoutController hcSlideoutController;
    [SerializeField] private UISprite clubIconTopLeft;
    [SerializeField] private UISprite clubIcon;
    [SerializeField] public PopupController popupController;
    [SerializeField] public TutorialController tutorialController;
    [SerializeField] private ParticleSystem coinsEffect;
    [SerializeField] private ParticleSystem notesEffect;

    /// <summary>
    /// True while a SpawnMoney coroutine is waiting or running; Update starts a new one only when
    /// this is false, so at most one income tick is pending at a time.
    /// </summary>
    private bool isWaitingForMoney;

    public string clubName;
    public string stadiumName;

    /// <summary>
    /// Badge index; ChangeClubIcon keeps it within 1 to 15 by wrapping.
    /// </summary>
    private int currentClubIconNumber = 1;
    public string clubIconName;

    private double amountEarnedSinceAway;
    private System.TimeSpan timeSinceAway;

    /// <summary>
    /// Set by the first SetAmountSinceAway call, so the away summary is taken only once while this
    /// object lives.
    /// </summary>
    public bool hasSeenAmountEarned = false;
    /// <summary>
    /// Running total of income credited by SpawnMoney while fever mode is active; this class only
    /// adds to it.
    /// </summary>
    public double feverModeCurrencyAmount = 0;

    /// <summary>
    /// Fever state seen on the previous Update, compared with the current state to catch the frame
    /// fever mode ends.
    /// </summary>
    private bool previousFeverModeState;

    public double lifetimeTaps = 0;
    private int lifetimeResets = 0;
    public double lifeTimeFans = 0;
    public double lifeTimeInvestors = 0;
    public double peakWalletSize = 0;
    /// <summary>
    /// Seconds between automatic statistics saves; currentTimeBetweenSaves counts down from this
    /// value.
    /// </summary>
    private float timeBetweenSaves = 10f;
    private float currentTimeBetweenSaves = 10f;

    public GoToSocialPage SocialPageGoTo { get; private set; }

    void Awake ()
    {
		// Metadata must exist before experiments run, because the chosen hard-currency bundle
		// variant is applied to it, and Start later reads SelectedHCBundles from it.
		metaHolder = DeserialiseDataIntoMetadataHolder();
		ExperimentsController.InitialiseExperiments(metaHolder.Experiments);
		metaHolder.SetHardCurrencyBundle(ExperimentsController.CurrentHardCurrencyExperimentData.VariantInteger);
		
		TextAsset locText = Resources.Load("LocalisationData") as TextAsset;

        locHolder = JsonConvert.DeserializeObject<LocalisationHolder>(locText.text);
		
        LocalisationController.Setup(locHolder.Localisation);
		
		var analyticsGO = new GameObject("AnalyticsController");
        analyticsGO.AddComponent<AnalyticsController>();
    }

    private void Start ()
    {
        notificationController = gameObject.AddComponent<LocalNotificationsController>();
		
        SoundManager.Setup();
        // Each controller is added at runtime and given its metadata and this object, which lets
        // it reach other controllers through the public fields, as InvestmentController does.
        investmentController = gameObject.AddComponent<InvestmentController>();
        investmentController.AssignAllInvestments(metaHolder.Investment, metaHolder.Milestones, this);
        managerController = gameObject.AddComponent<ManagerController>();
        managerController.AssignAllManagers(metaHolder.Manager, this);
        upgradeController = gameObject.AddComponent<UpgradeController>();
        upgradeController.AssignAllUpgrades(metaHolder.Upgrade, this);
        investorController = gameObject.AddComponent<InvestorController>();
        investorController.SetData(metaHolder.Investors, this);
        currencyController = gameObject.AddComponent<CurrencyController>();
        currencyController.SetData(this, metaHolder.SelectedHCBundles);
        comboController = gameObject.AddComponent<ComboController>();
        comboController.AssignData(metaHolder.Tap, this);
        advertController = gameObject.AddComponent<AdvertController>();
        advertController.SetData(metaHolder.Advert, this);
        tVDealModeController = gameObject.AddComponent<TVDealModeController>();
        tVDealModeController.SetData(this);
        boostsController = gameObject.AddComponent<BoostsController>();
        boostsController.SetData(metaHolder.Boosts, this);
        socialController = gameObject.AddComponent<SocialController>();
        // Achievement numbers are mapped right after the social controller is added, before any
        // Update tick reports progress against them.
        SetupAchievements();

        fanController = gameObject.AddComponent<FanController>();
        fanController.SetData(metaHolder.FanSpawner, this);

        iapController = gameObject.AddComponent<IAPController>();
        // The currency handler is subscribed before the store starts initialising, so purchases
        // delivered during or right after initialisation already credit currency.
        iapController.OnPurchaseSucceeded += currencyController.AddPurchasedProduct;
        iapController.InitializeManually(metaHolder.SelectedHCBundles);

        isWaitingForMoney = false;

        saveLoadController = gameObject.AddComponent<SaveLoadDataController>();
        // Save and load is set up after the controllers it can reach through this object have been
        // added and given their data.
        saveLoadController.Setup(this);

        SocialPageGoTo = gameObject.AddComponent<GoToSocialPage>();

        EventManager.TriggerEvent(sessionStartedEventKey, null);
    }

    /// <summary>
    /// Hands the same metadata to the existing controllers again without adding new components; the
    /// notification, social, purchase and social-page components are left as they are.
    /// </summary>
    public void RerunStart()
    {
        investmentController.AssignAllInvestments(metaHolder.Investment, metaHolder.Milestones, this);
        managerController.AssignAllManagers(metaHolder.Manager, this);
        upgradeController.AssignAllUpgrades(metaHolder.Upgrade, this);
        investorController.SetData(metaHolder.Investors, this);
        currencyController.SetData(this, metaHolder.SelectedHCBundles);
        comboController.AssignData(metaHolder.Tap, this);
        advertController.SetData(metaHolder.Advert, this);
        tVDealModeController.SetData(this);
        boostsController.SetData(metaHolder.Boosts, this);
        fanController.SetData(metaHolder.FanSpawner, this);
        saveLoadController.Setup(this);
    }

    /// <summary>
    /// Maps eight achievement numbers to platform ids; these numbers match the ones passed to
    /// SetAchievementProgress elsewhere, such as 6 in InvestorController and 7 and 8 in
    /// InvestmentController.
    /// </summary>
    private void SetupAchievements()
    {
        socialController.SetAchievementMapping(1, 
            "ACHIEVEMENT_ID_1"
        );

        socialController.SetAchievementMapping(2, 
            "ACHIEVEMENT_ID_2"
        );

        socialController.SetAchievementMapping(3, 
            "ACHIEVEMENT_ID_3"
        );

        socialController.SetAchievementMapping(4, 
            "ACHIEVEMENT_ID_4"
        );
        
        socialController.SetAchievementMapping(5, 
            "ACHIEVEMENT_ID_5"
        );

        socialController.SetAchievementMapping(6, 
            "ACHIEVEMENT_ID_6"
        );

        socialController.SetAchievementMapping(7, 
            "ACHIEVEMENT_ID_7"
        );

        socialController.SetAchievementMapping(8, 
            "ACHIEVEMENT_ID_8"
        );
    }

    /// <summary>
    /// Update calls this every ten seconds; each counter is read from the controller that owns it,
    /// and the last argument is always 0.
    /// </summary>
    public void SaveStatistics()
    {
        saveLoadController.SaveStatistics(comboController.GetTotalTapsEver(), lifetimeResets, fanController.GetTotalFansSpawned(), investorController.GetTotalInvestorsEver(), 0);
    }

    /// <summary>
    /// Inverse of SaveStatistics: puts each loaded counter back into the controller that owns it.
    /// </summary>
    public void LoadStatistics(double totalTapsEver, int totesResets, double totesSpawned, double totesInvests)
    {
        comboController.SetTotalTapsEver(totalTapsEver);
        lifetimeResets = totesResets;
        fanController.SetTotalFansSpawned(totesSpawned);
        investorController.SetTotalInvestorsEver(totesInvests);
    }

    /// <summary>
    /// Prestige reset. Both paths first let the investor controller turn this session's soft
    /// currency into new investors, then flag investment income for recalculation. Without hard
    /// currency, saved progress, slideouts, upgrades, managers and the combo bar are reset as well.
    /// With hard currency, only the session soft-currency counter is zeroed. Every call adds one to
    /// lifetimeResets.
    /// </summary>
    public void ResetForInvestors(bool spendHardCurrency)
    {
        bool didReset = false;
        if(!spendHardCurrency)
        {
            investorController.Reset();
            investmentController.SetInvestmentsToReworkTotals();
            saveLoadController.ResetDataForInvestors();
            mainSlideoutController.RepopulateSlideouts();
            upgradeController.Reset();
            managerController.SetManagersToRework();
            comboController.SetComboBarLevelTo1();
            didReset = true;
        }
        else
        {
            investorController.Reset();
            investmentController.SetInvestmentsToReworkTotals();
            // Must come after investorController.Reset, which computes the new investors from this
            // session total.
            currencyController.SetTotalSCThisSession(0);
            didReset = true;
        }

        if(didReset)
        {
            lifetimeResets++;
        }
    }

    void Update()
    {
        if(!isWaitingForMoney)
            StartCoroutine(SpawnMoney());

        if(previousFeverModeState  && !feverModeController.IsFeverModeActive())
        {
            //we were in fever mode last time we checked, but we aren't now     
            //just turned off fever mode, so show the summary
            popupController.OpenPopup("PostFeverModeRewards");
        }

        previousFeverModeState = feverModeController.IsFeverModeActive();

        // On reaching zero the countdown restarts from the full interval rather than carrying over
        // the excess, so saves come at least ten seconds apart.
        currentTimeBetweenSaves -= Time.deltaTime;

        if(currentTimeBetweenSaves <= 0)
        {
            currentTimeBetweenSaves = timeBetweenSaves;
            SaveStatistics();
        }
    }

    /// <summary>
    /// Waits one second, then credits one tick of income: the cached investment income times the
    /// all-investments milestone bonus, investor boost, TV deal multiplier, combo level and stadium
    /// multiplier. For example, income 100 with investor boost 1.5 and every other factor 1 gives
    /// 150. It spawns a floating label with the formatted amount, clears the flag so Update can
    /// start the next tick, and adds the amount to the fever total while fever mode is active.
    /// </summary>
    private IEnumerator SpawnMoney()
    {
        isWaitingForMoney = true;
        yield return new WaitForSeconds(1.0f);

        double amount 
            = investmentController.GetIncomeOfAllInvestments()
            * investmentController.GetMilestoneBonusAmountForAllInvestmentsBeingAtCertainLevel()
            * investorController.GetInvestorBoost()
            * tVDealModeController.GetTVDealModeMultiplier()
            * comboController.totalComboLevel
            * upgradeController.GetStadiumUpgradeMultiplier()
            ;

        currencyController.AddCurrency(amount);
        GameObject temp = NGUITools.AddChild(moneySpawnLocation, madeMoneyTemplate);

        temp.transform.localPosition = moneySpawnLocation.transform.localPosition;
        temp.GetComponent<MakeMoneyController>().SetDetails(DoubleFormatter.Format(amount));
        isWaitingForMoney = false;

        if(feverModeController.IsFeverModeActive())
        {
            feverModeCurrencyAmount += amount;
        }
    }

    /// <summary>
    /// Converts the last UI event position into UIRoot units and subtracts half the scaled screen
    /// size, so the result is relative to the screen centre. With a pixel adjustment of 1 on a 1080
    /// by 1920 screen, a tap at (540, 960) gives (0, 0). fromHere only selects the UIRoot scale.
    /// </summary>
    public void PlayCoinsEffectAtLocation(GameObject fromHere)
    {
        Vector2 contSize = NGUITools.screenSize * UIRoot.GetPixelSizeAdjustment(fromHere) / 2.0f;
        Vector2 particlePos = UICamera.lastEventPosition * UIRoot.GetPixelSizeAdjustment(fromHere) - contSize;

        coinsEffect.transform.localPosition = particlePos;
        coinsEffect.Play();
    }

    /// <summary>
    /// Same placement as PlayCoinsEffectAtLocation, applied to the notes particles.
    /// </summary>
    public void PlayNotesEffectAtLocation(GameObject fromHere)
    {
        Vector2 contSize = NGUITools.screenSize * UIRoot.GetPixelSizeAdjustment(fromHere) / 2.0f;
        Vector2 particlePos = UICamera.lastEventPosition * UIRoot.GetPixelSizeAdjustment(fromHere) - contSize;

        notesEffect.transform.localPosition = particlePos;
        notesEffect.Play();
    }

    /// <summary>
    /// Stores the name, saves it and then fires nameChanged so listeners read the new value;
    /// SetStadiumName follows the same order.
    /// </summary>
    public void SetClubName(string newName)
    {
        clubName = newName;
        saveLoadController.SaveClubName();
        EventManager.TriggerEvent("nameChanged", null);
    }

    public void SetStadiumName(string newName)
    {
        stadiumName = newName;
        saveLoadController.SaveStadiumName();
        EventManager.TriggerEvent("nameChanged", null);
    }

    public string GetClubName()
    {
        return clubName;
    }

    public string GetStadiumName()
    {
        return stadiumName;
    }

    public void ChangeClubIconRight()
    {
        ChangeClubIcon(true);
    }

    public void ChangeClubIconLeft()
    {
        ChangeClubIcon(false);
    }

    /// <summary>
    /// Steps the badge through 1 to 15 with wrap-around: 15 going right becomes 1, and 1 going left
    /// becomes 15. It then applies and saves the badge, plays the confirm sound and fires
    /// clubBadgeChanged.
    /// </summary>
    public void ChangeClubIcon(bool right)
    {
        if(right)
        {
            currentClubIconNumber++;
            if(currentClubIconNumber > 15)
            {
                currentClubIconNumber = 1;
            }
        }
        else
        {
            currentClubIconNumber--;
            if(currentClubIconNumber < 1)
            {
                currentClubIconNumber = 15;
            }
        }

        SetClubIcon(currentClubIconNumber);

        SoundManager.PlayButtonYesSound();
        EventManager.TriggerEvent("clubBadgeChanged", null);
    }

    /// <summary>
    /// Sets both badge sprites from a two-digit padded name, so 7 becomes badge_crest_07, then
    /// saves. Unlike ChangeClubIcon, this does not wrap the value it is given.
    /// </summary>
    public void SetClubIcon(int whichOne)
    {
        currentClubIconNumber = whichOne;
        clubIcon.spriteName = "badge_crest_" + currentClubIconNumber.ToString("D2");
        clubIconTopLeft.spriteName = clubIcon.spriteName;
        saveLoadController.SaveClubIcon(); 
    }

    public int GetClubIcon()
    {
        return currentClubIconNumber;
    }

    /// <summary>
    /// Logs the fields of each entry in the investment, manager, upgrade, advert, fan spawn and tap
    /// metadata lists, with divider lines between the lists.
    /// </summary>
    private void DebugAllData()
    {
        foreach(InvestmentData investment in metaHolder.Investment)
        {
            Debug.Log("Name: " + investment.Name);
            Debug.Log("SpriteName: " + investment.SpriteName);
            Debug.Log("Cost: " + investment.GetCost());
            Debug.Log("Income: " + investment.BaseIncome);
            Debug.Log("Multiplier: " + investment.Multiplier);
            Debug.Log("Level: " + investment.level);
        }

        Debug.Log("////////////////////////");

        foreach(ManagerData manager in metaHolder.Manager)
        {
            Debug.Log("Name: " + manager.Name);
            Debug.Log("SpriteName: " + manager.SpriteName);
            Debug.Log("Cost: " + manager.GetCost());
            Debug.Log("Taps Per Sec: " + manager.TapSpeed);
            Debug.Log("Is Owned: " + manager.IsOwned);
        }
        Debug.Log("////////////////////////");

        foreach(UpgradeData upgrade in metaHolder.Upgrade)
        {
            Debug.Log("Name: " + upgrade.Name);
            Debug.Log("SpriteName: " + upgrade.SpriteName);
            Debug.Log("Cost: " + upgrade.GetCost());
            Debug.Log("Stadium Prefab: " + upgrade.StadiumPrefab);
            Debug.Log("Upgrade Mulitplier: " + upgrade.UpgradeMultiplier);
            Debug.Log("Name Of Investment: " + upgrade.NameOfInvestment);
            Debug.Log("Type: " + upgrade.Type);
            Debug.Log("Is Owned: " + upgrade.IsOwned);
        }

        Debug.Log("////////////////////////");

        foreach(AdvertData ad in metaHolder.Advert)
        {
            Debug.Log("Active Ad Timer: " + ad.ActiveAdTimer);
            Debug.Log("Active Ad Mult: " + ad.ActiveAdMultiplier);
            Debug.Log("Passive Ad Timer: " + ad.PassiveAdTimer);
            Debug.Log("Passive Ad Mult: " + ad.PassiveAdMultiplier);
        }

        Debug.Log("////////////////////////");

        foreach(FanSpawnData fs in metaHolder.FanSpawner)
        {
            Debug.Log("Base Spawn Rate: " + fs.BaseSpawnRate);
            Debug.Log("Spawn Rate Multiplier: " + fs.SpawnRateMultiplier);
        }

        Debug.Log("////////////////////////");

        foreach(TapData td in metaHolder.Tap)
        {
            Debug.Log("Base taps for next level: " + td.BaseTapsForNextLevel);
            Debug.Log("Tap for next level multiplier: " + td.TapsForNextLevelMultiplier);
        }
    }
 
    /// <summary>
    /// Resets saved data and flags investment income for recalculation before the next income tick
    /// reads it.
    /// </summary>
    public void ResetGame()
    {
        saveLoadController.Reset();
        investmentController.SetInvestmentsToReworkTotals();
        
        if(isWaitingForMoney)
            StopCoroutine(SpawnMoney());
    }

    /// <summary>
    /// Delegates to the save controller's FakeReset; unlike ResetGame, it does not flag investment
    /// income for recalculation.
    /// </summary>
    public void FakeReset()
    {
        saveLoadController.FakeReset();

        if(isWaitingForMoney)
            StopCoroutine(SpawnMoney());     
    }

    /// <summary>
    /// Mutes the effects source when turnOn is false and saves the sound settings; SetMusic does
    /// the same for the fever audio source.
    /// </summary>
    public void SetSFX(bool turnOn)
    {
        SoundManager.ToggleMuteTheAudioSource(!turnOn);
        saveLoadController.SaveSoundStatus();
    }

    public void SetMusic(bool turnOn)
    {
        SoundManager.ToggleMuteFeverAudioSource(!turnOn);
        saveLoadController.SaveSoundStatus();
    }

    /// <summary>
    /// Builds one JSON object from every text asset under Resources/Metadata. The first and last
    /// characters of each file, its outer braces, are cut off, the bodies are joined with commas,
    /// and the trailing comma is replaced by a closing brace. For example, {"A":[1]} and {"B":[2]}
    /// become {"A":[1],"B":[2]}, so each file must be a single object and its keys must differ from
    /// those in other files.
    /// </summary>
    private MetadataHolder DeserialiseDataIntoMetadataHolder()
    {
        TextAsset[] jsonObjects = Resources.LoadAll<TextAsset>("Metadata");

        string jsonComplete = "{";
        int counter = 0;

        foreach(TextAsset jsonO in jsonObjects)
        {
            string temp = jsonO.text;

            temp = temp.Substring(1, temp.Length - 2);
            counter++;

            jsonComplete += temp;
            jsonComplete += ",";
        }

        jsonComplete = jsonComplete.Remove(jsonComplete.Length - 1);
        jsonComplete += "}";

        return JsonConvert.DeserializeObject<MetadataHolder>(jsonComplete);
    }

    /// <summary>
    /// Only the first call takes effect: it records the offline earnings and time away and, if the
    /// tutorial is finished, closes other UI and shows the welcome-back popup. Later calls are
    /// ignored even when the popup was not shown.
    /// </summary>
    public void SetAmountSinceAway(double howMuch, System.TimeSpan diff)
    {
        if(!hasSeenAmountEarned)
        {
            hasSeenAmountEarned = true;
            amountEarnedSinceAway = howMuch;
            timeSinceAway = diff;

            if(tutorialController.IsTutorialFinished())
            {
                CloseAllSlideoutsAndPopups();
                popupController.OpenPopup("WelcomeBackPopup");
            }
        }
    }

    public double GetAmountEarnedSinceAway()
    {
        return amountEarnedSinceAway;
    }

    public System.TimeSpan GetTimeSinceAway()
    {
        return timeSinceAway;
    }

    public void PlayButtonYesSound()
    {
        SoundManager.PlayButtonYesSound();
    }

	/// <summary>
	/// True if any of the three slideouts is in the Open state; every other state counts as not
	/// open.
	/// </summary>
	public bool IsThereASlideoutOpen()
	{
		if(mainSlideoutController.currentState == SlideoutController.SlideoutState.Open
		|| profileSlideoutController.currentState == SlideoutController.SlideoutState.Open
		|| hcSlideoutController.currentState == SlideoutController.SlideoutState.Open
		)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Closes all three slideouts and the current popup, for example before the welcome-back popup
	/// is shown.
	/// </summary>
	public void CloseAllSlideoutsAndPopups()
	{
		mainSlideoutController.CloseSlideout();
		profileSlideoutController.CloseSlideout();
		hcSlideoutController.CloseSlideout();
		popupController.ClosePopup();
	}
}
