/*
 * Shows fever mode and TV deal state in the UI each frame. Update polls the game controller's
 * fever and TV deal controllers and toggles the timer labels, star burst, combo bars and sprite
 * animations to match. The click handlers ask the advert controller to play an advert and switch
 * an animation to active straight away, but the next Update resets it to whatever the controllers
 * report.
 */
using UnityEngine;

public class AdvertPopulator : MonoBehaviour
{

	[SerializeField]
	private SpriteAnimationManager tvDeal;

	[SerializeField]
	private SpriteAnimationManager fever;

	[SerializeField]
	private GameController gC;

	[SerializeField]
	private UILabel activeTimer;

	[SerializeField]
	private UILabel passiveTimer;

	[SerializeField]
	private GameObject starBurst;

	[SerializeField]
	private GameObject comboModeComboBar;

	[SerializeField]
	private GameObject feverModeComboBar;


	private void Start()
	{ 
		// Start runs before the first Update, which makes this passive again unless fever mode is
		// already active.
		fever.MakeActive();
	}
	public void ClickTV()
	{
		gC.advertController.WatchAdvert(AdvertController.AdvertType.PassiveAdvert);
		// This active look lasts only if the TV deal controller reports the deal active, because
		// Update sets the animation every frame.
		tvDeal.MakeActive();
	}

	public void ClickFeverMode()
	{
		gC.advertController.WatchAdvert(AdvertController.AdvertType.ActiveAdvert);
		fever.MakeActive();

	}

	public void DisableFeverMode()
	{
		fever.MakePassive();
	}

	public void DisableTVMode()
	{
		tvDeal.MakePassive();
	}

	void Update()
	{

		// FEVER MODE UPDATE 
		if (gC.feverModeController.IsFeverModeActive())
		{
			activeTimer.gameObject.SetActive(true);
			fever.MakeActive();
			// The fever timer is shown as the raw value from ToString, with no time formatting
			// like the TV deal timer.
			activeTimer.text = gC.feverModeController.GetActiveTimeRemaining().ToString();
			starBurst.SetActive(true);
			comboModeComboBar.SetActive(false);
			feverModeComboBar.SetActive(true);
		}
		else
		{
			activeTimer.gameObject.SetActive(false);
			DisableFeverMode();
			starBurst.SetActive(false);
			comboModeComboBar.SetActive(true);
			feverModeComboBar.SetActive(false);

		}


		// TV DEAL UPDATE 
		if (gC.tVDealModeController.IsTVDealModeActive())
		{
			passiveTimer.gameObject.SetActive(true);

			tvDeal.MakeActive();
			// The remaining seconds become hours and minutes, and seconds are dropped: 5400 gives
			// 1h 30m, shown as "01:30", and 45 shows as "00:00".
			System.TimeSpan t = System.TimeSpan.FromSeconds(gC.tVDealModeController.GetActiveTimeRemaining());
			string answer = string.Format("{0:D2}:{1:D2}",
						t.Hours,
						t.Minutes);

			passiveTimer.text = answer;

		}
		else
		{
			passiveTimer.gameObject.SetActive(false);
			DisableTVMode();
		}

	}

}
