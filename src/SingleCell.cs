/*
 * Drives one purchasable row with twin "affordable" and "unaffordable" layouts. SetupCell fills
 * both label sets, picks an icon and a price prefix by the item's runtime type, and adds a
 * milestone bar for investments. Every frame, Update swaps the layouts by comparing cost with soft
 * or hard currency, and while the button is held it keeps buying the investment at shorter and
 * shorter intervals. Each purchase goes through the matching GameController sub-controller, takes
 * the currency and refreshes the parent slideout. forceStopRackup halts held buying until the
 * button is released.
 */
using UnityEngine ;

public class SingleCell : MonoBehaviour
{
	[SerializeField]
	private UIWidget mainContainer = null ;

	[SerializeField]
	private GameObject canAffordGO = null ;

	[SerializeField]
	private GameObject cannotAffordGO = null ;

	[SerializeField]
	private UISprite investmentIcon = null ;

	[SerializeField]
	private UISprite upgradeIcon = null ;

	[SerializeField]
	private UISprite managerIcon = null ;

	[SerializeField]
	private UILabel upgradeTypeBuyButton = null ;
	
	[SerializeField]
	private UILabel upgradeCostBuyButton = null ;
	
	[SerializeField]
	private UILabel nameLabel = null ;
	
	[SerializeField]
	private UILabel levelLabel = null ;
	
	[SerializeField]
	private UILabel benefitLabel = null ;

		[SerializeField]
	private UILabel cant_upgradeTypeBuyButton = null ;
	
	[SerializeField]
	private UILabel cant_upgradeCostBuyButton = null ;
	
	[SerializeField]
	private UILabel cant_nameLabel = null ;
	
	[SerializeField]
	private UILabel cant_levelLabel = null ;
	
	[SerializeField]
	private UILabel cant_benefitLabel = null ;

	[SerializeField]
	private UILabel milestoneNameLabel = null ;
	
	[SerializeField]
	private UILabel milestoneLevelLabel = null ;

	[SerializeField]
	private UIDragScrollView dragSV = null ;
	
	[SerializeField]
	private UIProgressBar progressBar = null ;

	[SerializeField]
	private UILabel progressLevelLabel = null ;
	
	[SerializeField]
	private UIProgressBar cant_progressBar = null ;
	
	[SerializeField]
	private UILabel cant_progressLevelLabel = null ;

	[SerializeField]
	private ButtonHeldHelper heldHelper = null ;

	[SerializeField]
	private UISprite hcIconAvailable = null ;

	[SerializeField]
	private UISprite hcIconNotAvailable = null ;

	[SerializeField]
	private MilestoneReachedAnimationHelper milestoneAnimationObject = null ;

	[SerializeField]
	private UITexture boostStoreColourBackground = null ;

	/// <summary>
	/// Price of one purchase. It is compared with the soft or hard balance, and cast to int when
	/// charged for boosts.
	/// </summary>
	private double cost = 0 ;

	private bool isSoftCurrency = true ;

	private CurrencyController myCurrencyCont = null ;

	private PurchasableItem purchasableItem = null ;

	private GameController gameController = null ;

	private BaseSlideout parentSlideout = null ;

	/// <summary>
	/// Held-buy delays: the first buy comes after 0.25 s of holding, the second 0.1 s after that,
	/// then one every 0.05 s.
	/// </summary>
	private float timeTillFirstTick = 0.25f ;
	private float timeTillSecondTick = 0.1f ;
	private float timeTillThirdTick = 0.05f ;

	/// <summary>
	/// True only for owned upgrades. It forces the unaffordable layout whatever the balance.
	/// </summary>
	private bool overrideCanAfford = false ;

	private float heldTime = 0 ;

	/// <summary>
	/// Stage of held buying, from 0 to 2, that picks which delay applies.
	/// </summary>
	private int whichState = 0 ;

	/// <summary>
	/// Set when money runs out or a milestone completes. Update clears it only on release.
	/// </summary>
	private bool forceStopRackup = false ;

	/// <summary>
	/// Empty for boosts and "$" for everything else.
	/// </summary>
	private string costPrefix = string.Empty ;

	/// <summary>
	/// Spacing of the note effect while a purchase is held down.
	/// </summary>
	private float timeBetweenEffectSpawns = 0.25f ;
	private float currentTimeBetweenEffectSpawns = 0.25f ;

	public void SetupCell (BaseSlideout _parentSlideout, GameController _gameController, PurchasableItem _purchasableItem, string _iconName, string _upgradeType, double _upgradeCost, string _name, string _level, string _benefit, CurrencyController currencyCont, UIScrollView svToScroll, bool _isSoftCurrency = true)
	{
		isSoftCurrency = _isSoftCurrency ;

		SetSprite(_iconName, _purchasableItem) ;

		upgradeTypeBuyButton.text = cant_upgradeTypeBuyButton.text = _upgradeType ;

		nameLabel.text = milestoneNameLabel.text = cant_nameLabel.text = LocalisationController.GetString(_name) ;

		// An empty level hides both level labels. Managers treat the level as a localisation key,
		// and other items format it into "investments_level".
		if (string.IsNullOrEmpty(_level) == false)
		{
			ManagerData managerDataCheck = _purchasableItem as ManagerData ;
			
			if (managerDataCheck != null)
			{
				levelLabel.text = milestoneLevelLabel.text = cant_levelLabel.text = LocalisationController.GetString(_level) ;
			}
			else
			{
				levelLabel.text = milestoneLevelLabel.text = cant_levelLabel.text = LocalisationController.GetFormattedString("investments_level", _level) ;
			}
		}
		else
		{
			levelLabel.gameObject.SetActive(false) ;
			cant_levelLabel.gameObject.SetActive(false) ;
		}

		benefitLabel.text = cant_benefitLabel.text = _benefit ;

		myCurrencyCont = currencyCont ;

		purchasableItem = _purchasableItem ;

		cost = _upgradeCost ;

		gameController = _gameController ;
		// Items and controllers must be stored before the calls below, which read purchasableItem.
		parentSlideout = _parentSlideout ;

		dragSV.scrollView = svToScroll ;

		// Runs after the level labels are set because, for upgrades, it overwrites them with owned
		// or unowned text.
		overrideCanAfford = CheckIfOverrideAllowed() ;

		progressBar.gameObject.SetActive(DoWeNeedAProgressBar());
		cant_progressBar.gameObject.SetActive(progressBar.gameObject.activeSelf);
		if (progressBar.gameObject.activeSelf == true) 
		{
			// The progress label shows the raw level string, not the localised one.
			progressLevelLabel.text = _level;
			cant_progressLevelLabel.text = _level;
			SetProgressBarAmount();
		}

		// Boosts show the hard-currency icons and no "$" prefix.
		BoostsData boostDataCheck = purchasableItem as BoostsData ;
		if (boostDataCheck != null)
		{
			hcIconAvailable.gameObject.SetActive(true) ;
			hcIconNotAvailable.gameObject.SetActive(true) ;
		}
		else
		{
			costPrefix = "$" ;
		}

		upgradeCostBuyButton.text = cant_upgradeCostBuyButton.text = costPrefix + DoubleFormatter.Format(_upgradeCost) ;
	}

	/// <summary>
	/// Picks one of three icon widgets. A null item uses upgradeIcon. For other items, the later
	/// type checks override earlier ones. Boosts also get a coloured backdrop: green for the two
	/// earnings sprites, light blue for the three multiplier sprites, and purple for any other.
	/// </summary>
	private void SetSprite (string spriteName, PurchasableItem pI)
	{
		UISprite spriteToUse = investmentIcon ;

		if (pI != null)
		{
			BoostsData boostDataCheck = pI as BoostsData ;
			if (boostDataCheck != null)
			{
				spriteToUse = upgradeIcon ;

				boostStoreColourBackground.gameObject.SetActive(true) ;
				if (boostDataCheck.SpriteName == "icon_1days_earnings@2x" || boostDataCheck.SpriteName == "icon_3days_earnings@2x")
				{
					boostStoreColourBackground.color = new Color(132f/255f, 212f/255f, 80f/255f) ;
				}
				else if (boostDataCheck.SpriteName == "icon_pernament_multiplier_x3@2x" || boostDataCheck.SpriteName == "icon_pernament_multiplier_x6@2x" || boostDataCheck.SpriteName == "icon_pernament_multiplier_x12@2x")
				{
					boostStoreColourBackground.color = new Color(69f/255f, 212f/255f, 1f) ;
				}
				else
				{
					boostStoreColourBackground.color = new Color(184f/255f, 54f/255f, 178f/255f) ;
				}
			}

			InvestmentData investmentDataCheck = pI as InvestmentData ;
			if (investmentDataCheck != null)
			{
				spriteToUse = investmentIcon ;
			}

			ManagerData managerDataCheck = pI as ManagerData ;
			if (managerDataCheck != null)
			{
				spriteToUse = managerIcon ;
			}

			UpgradeData upgradeDataCheck = pI as UpgradeData ;
			if (upgradeDataCheck != null)
			{
				spriteToUse = upgradeIcon ;
			}
		}
		else
		{
			spriteToUse = upgradeIcon ;
		}

		spriteToUse.gameObject.SetActive(true) ;

		// Keeps the slot's size. It records the size, applies the sprite's native size, then locks
		// aspect to the longer side and restores that side. Example: a 100×100 slot with a 200×100
		// sprite takes BasedOnWidth, width returns to 100, and height follows the aspect to 50.
		int currentWidth = spriteToUse.width ;
		int currentHeight = spriteToUse.height ;
		spriteToUse.spriteName = spriteName ;
		spriteToUse.keepAspectRatio = UIWidget.AspectRatioSource.Free ;
		spriteToUse.MakePixelPerfect() ;
		if (spriteToUse.width >= spriteToUse.height)
		{
			spriteToUse.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth ;
			spriteToUse.width = currentWidth ;
		}
		else
		{
			spriteToUse.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight ;
			spriteToUse.height = currentHeight ;
		}
	}

	/// <summary>
	/// Changes layouts only when the visible one is wrong, so steady frames make no SetActive
	/// calls. A balance equal to cost counts as affordable. Becoming unaffordable sets
	/// forceStopRackup, which ends a held run.
	/// </summary>
	private void CheckCanAfford ()
	{
		if (overrideCanAfford == false)
		{
			if (isSoftCurrency == true)
			{
				if (myCurrencyCont.GetCurrentSoftCurrency() >= cost)
				{
					if (canAffordGO.activeSelf == false)
					{
						canAffordGO.SetActive(true) ;
						cannotAffordGO.SetActive(false) ;
					}
				}
				else
				{
					if (cannotAffordGO.activeSelf == false)
					{
						canAffordGO.SetActive(false) ;
						cannotAffordGO.SetActive(true) ;

						forceStopRackup = true ;
					}
				}
			}
			else
			{
				if (myCurrencyCont.GetHardCurrency() >= cost)
				{
					if (canAffordGO.activeSelf == false)
					{
						canAffordGO.SetActive(true) ;
						cannotAffordGO.SetActive(false) ;
					}
				}
				else
				{
					if (cannotAffordGO.activeSelf == false)
					{
						canAffordGO.SetActive(false) ;
						cannotAffordGO.SetActive(true) ;

						forceStopRackup = true ;
					}
				}
			}
		}
		else
		{
			canAffordGO.SetActive(false) ;
			cannotAffordGO.SetActive(true) ;

			forceStopRackup = true ;
		}
	}

	void Update ()
	{
		// Skipped until SetupCell has given the cell an item.
		if (purchasableItem != null)
		{
			CheckCanAfford() ;
		}

		if (heldHelper != null)
		{
			if (heldHelper.Pressed == true)
			{
				PurchaseThisOverTime() ;
			}
			else
			{
				// Release resets timer, stage and stop flag, so the next hold waits the full 0.25
				// s again.
				heldTime = 0 ;
				whichState = 0 ;
				forceStopRackup = false ;
			}
		}
	}

	/// <summary>
	/// Boosts are paid in hard currency, truncated to int, and everything else in soft currency.
	/// Every type check that matches calls its controller. ResetScaleCounter means a single tap
	/// always plays the first note of the scale. After that the parent slideout is rebuilt around
	/// this item and the game is saved.
	/// </summary>
	public void PurchaseThis ()
	{
		BoostsData boostDataCheck = purchasableItem as BoostsData ;
		if (boostDataCheck != null)
		{
			gameController.boostsController.PurchaseBoost(boostDataCheck) ;
			myCurrencyCont.RemoveHardCurrency((int)cost) ;
			gameController.PlayCoinsEffectAtLocation(gameObject) ;
		}
		else
		{
			InvestmentData investmentDataCheck = purchasableItem as InvestmentData ;
			if (investmentDataCheck != null)
			{
				gameController.investmentController.PurchaseInvestment(investmentDataCheck, 1) ;
				EventManager.TriggerEvent("purchasePressed", null) ;
			}
			
			ManagerData managerDataCheck = purchasableItem as ManagerData ;
			if (managerDataCheck != null)
			{
				gameController.managerController.PurchaseManager(managerDataCheck) ;
			}
			
			UpgradeData upgradeDataCheck = purchasableItem as UpgradeData ;
			if (upgradeDataCheck != null)
			{
				gameController.upgradeController.PurchaseAnUpgrade(upgradeDataCheck) ;

				EventManager.TriggerEvent("upgradeBought", null) ;
			}

			myCurrencyCont.RemoveCurrency(cost) ;

			gameController.PlayNotesEffectAtLocation(gameObject) ;
		}

		SoundManager.ResetScaleCounter() ;
		SoundManager.PlayNextInScale() ;

		parentSlideout.Repopulate(purchasableItem) ;

		gameController.saveLoadController.SaveData() ;
	}

	/// <summary>
	/// Called each frame while held, and acts only on investments. Each tick buys one unit and
	/// resets heldTime, so any overshoot is lost. Example of holding: first buy at 0.25 s (stage
	/// 0→1), second 0.1 s later (1→2), then one every 0.05 s with the stage staying 2. Only the
	/// first tick resets the scale counter, so later notes climb. Held buys do not save.
	/// </summary>
	public void PurchaseThisOverTime ()
	{
		if (forceStopRackup == false)
		{
			InvestmentData investmentDataCheck = purchasableItem as InvestmentData ;
			if (investmentDataCheck != null)
			{
				heldTime += Time.deltaTime ;
				currentTimeBetweenEffectSpawns -= Time.deltaTime ;
				
				if (whichState == 0)
				{
					if (heldTime >= timeTillFirstTick)
					{
						gameController.investmentController.PurchaseInvestment(investmentDataCheck, 1) ;
						
						myCurrencyCont.RemoveCurrency(cost) ;
						
						parentSlideout.Repopulate(purchasableItem) ;
						
						heldTime = 0 ;
						whichState += 1 ;

						SoundManager.ResetScaleCounter() ;
						SoundManager.PlayNextInScale() ;
					}
				}
				else if (whichState == 1)
				{
					if (heldTime >= timeTillSecondTick)
					{
						gameController.investmentController.PurchaseInvestment(investmentDataCheck, 1) ;
						
						myCurrencyCont.RemoveCurrency(cost) ;
						
						parentSlideout.Repopulate(purchasableItem) ;
						
						heldTime = 0 ;
						whichState += 1 ;

						SoundManager.PlayNextInScale() ;
					}
				}
				else if (whichState == 2)
				{
					if (heldTime >= timeTillThirdTick)
					{
						gameController.investmentController.PurchaseInvestment(investmentDataCheck, 1) ;
						
						myCurrencyCont.RemoveCurrency(cost) ;
						
						parentSlideout.Repopulate(purchasableItem) ;

						heldTime = 0 ;

						SoundManager.PlayNextInScale() ;
					}
				}

				// This timer is not reset on release, so its countdown carries over between holds.
				if (currentTimeBetweenEffectSpawns <= 0)
				{
					currentTimeBetweenEffectSpawns = timeBetweenEffectSpawns ;
					
					gameController.PlayNotesEffectAtLocation(gameObject) ;
				}
			}
		}
	}

	/// <summary>
	/// For upgrades it rewrites the level labels to unowned or owned, and returns true only when
	/// the upgrade is owned. Every other type returns false.
	/// </summary>
	private bool CheckIfOverrideAllowed ()
	{
		UpgradeData ud = purchasableItem as UpgradeData ;

		if (ud != null)
		{
			levelLabel.text = cant_levelLabel.text = LocalisationController.GetString("menus_unowned") ;

			if (ud.IsOwned == true)
			{
				levelLabel.text = cant_levelLabel.text = LocalisationController.GetString("menus_owned") ;
				return true ;
			}
		}

		return false ;
	}

	public PurchasableItem GetPurchasableItem ()
	{
		return purchasableItem ;
	}

	/// <summary>
	/// A drop below the previous value is treated as passing a milestone, for example 0.9 to 0.1.
	/// That plays the milestone animation and tick sound and stops held buying.
	/// </summary>
	public void SetProgressBarAmount ()
	{
		InvestmentData investmentDataCheck = purchasableItem as InvestmentData ;
		
		if (investmentDataCheck != null) 
		{
			float previousProgress = progressBar.value ;
			progressBar.value = gameController.investmentController.GetMilestoneProgressOfInvestment(investmentDataCheck);
			cant_progressBar.value = progressBar.value ;
			if (previousProgress > progressBar.value)
			{
				forceStopRackup = true ;
				milestoneAnimationObject.gameObject.SetActive(true) ;
				milestoneAnimationObject.StartAnimations() ;

				SoundManager.PlayTickOverSound() ;
			}
		}
	}

	/// <summary>
	/// True only for investments.
	/// </summary>
	public bool DoWeNeedAProgressBar ()
	{
		InvestmentData investmentDataCheck = purchasableItem as InvestmentData ;
		
		if (investmentDataCheck != null)
			return true ;

		return false ;
	}
}
