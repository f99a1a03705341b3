/*
 * Runs a staged in-game tutorial as a state machine keyed by an integer stage. Each stage changes
 * which EventManager events are listened to, switches pointer arrows and a presenter figure on or
 * off, and shows localised text. The event handlers only call SetTutorialProgress with the next
 * stage, so control moves from an event, to a handler, through the switch, and out to a new set of
 * listeners. Stages 1 to 7 run in a line. Stage 8 is a hub with optional branches that return to
 * it, and once none are left the tutorial runs stage 19 and then stage 20. Every stage change
 * broadcasts TutorialStageStarted and saves through the save/load controller.
 */
using UnityEngine;
using System.Collections;

public class TutorialController : MonoBehaviour
{
	/// <summary>
	/// Raised at the end of every SetTutorialProgress call with an EventArgsTutorialStageStarted
	/// that carries the new stage number.
	/// </summary>
	public const string tutorialStageStartedEventName = "TutorialStageStarted";

	[SerializeField] private GameController gameController;

	[SerializeField] private UILabel tutorialText;
	[SerializeField] private TypewriterEffect typeWriter;

	// arrows for tutorial points
	[SerializeField] private GameObject normalArrow;
	[SerializeField] private GameObject tabArrow;
	[SerializeField] private GameObject closeArrow;
	[SerializeField] private GameObject closeArrowProfile;
	[SerializeField] private GameObject investmentArrow;
	[SerializeField] private GameObject profileArrow;
	[SerializeField] private GameObject pointToClubBadgeArrow;
	[SerializeField] private GameObject nameChangeArrow;
	/// <summary>
	/// Its StartAllListeners is called at the start of every stage change.
	/// </summary>
	[SerializeField] private HackyRubbishTutorialMegaExtreme hackyTutorialBlocker;

	/// <summary>
	/// All of these objects are shown or hidden together by TurnTutorialWomanOnOff.
	/// </summary>
	[SerializeField] private GameObject[] tutorialWoman;

	// anchors
	[SerializeField] private Transform HCShopTransform;
	/// <summary>
	/// HCMenuPressed anchors this object's UIWidget to HCStoreAnchor, and ClosePressed3 anchors it
	/// back to normalAnchor, both with zero offsets.
	/// </summary>
	[SerializeField] private GameObject HCStoreAnchor;
	[SerializeField] private GameObject normalAnchor;

	/// <summary>
	/// Its collider is enabled in stages 15, 17 and 18 and disabled on entering stage 8; its
	/// "tutorialDismisser" event is routed to UpgradeDismissed, which returns to the hub.
	/// </summary>
	[SerializeField] private DismissTutorial tutorialDismisser;

	/// <summary>
	/// The stage to resume from, read through GetSafeTutorialProgress; several stages store an
	/// earlier one, e.g. 6 and 7 store 5, 11 and 12 store 10, and 9, 10 and 15 to 18 store 8.
	/// </summary>
	private int safeTutorialRestart = 1;

	// these are also set with a restore call from save and load controller
	public bool hasSeenNoTapMessage;
	public bool hasSeenGoodTapMessage;
	public bool hasSeenUpgradeMessage;
	public bool hasSeenBoostsMessage;
	public bool hasSeenHCMenuMessage;

	/// <summary>
	/// Shared by the tap handlers and reset only in stages 8 and 9, so stages 1 to 3 keep one
	/// running count: starting from 0, one tap ends stage 1, stage 2 ends at 11 (10 more) and stage
	/// 3 at 16 (5 more).
	/// </summary>
	private int currentTapsOnScreen;
	private int tutorialProgress;
	/// <summary>
	/// Added to by Update while at stage 8 with hasSeenNoTapMessage false, and set back to 0 by
	/// each tap TappedScreenPart4 counts; entering stage 8 does not reset it.
	/// </summary>
	private float timeDelayIfNotTapping;

	/// <summary>
	/// The single transition point: it finishes any typing, runs the chosen stage's setup,
	/// broadcasts the stage, replays the typewriter if the text changed, then saves. Handlers call
	/// it from inside event dispatch, and values outside 1 to 20 still get stored, broadcast and
	/// saved.
	/// </summary>
	public void SetTutorialProgress(int toWhere)
	{
		hackyTutorialBlocker.StartAllListeners();
		typeWriter.Finish(); // if there's text writing itself out, just instantly show it
		
		tutorialProgress = toWhere;
		// Taken before the switch so that the check after it can tell whether this stage replaced
		// the text.
		string previousTutorialText = tutorialText.text;

		switch(tutorialProgress)
		{
			case 1:
				// OnEnable adds the same handler, which ignores every stage but 1.
				EventManager.StartListening("tappedScreen", TappedScreen);
				tutorialText.text = LocalisationController.GetString("Tutorial_1");
				safeTutorialRestart = 1;
				break;
			case 2:
				// Each linear stage removes the previous stage's handler before adding its own, so
				// the earlier threshold no longer fires on later taps.
				EventManager.StopListening("tappedScreen", TappedScreen);
				EventManager.StartListening("tappedScreen", TappedScreenPart2);
				tutorialText.text = LocalisationController.GetString("Tutorial_2");
				normalArrow.SetActive(true);

				safeTutorialRestart = 2;
				break;
			case 3:
				EventManager.StopListening("tappedScreen", TappedScreenPart2);
				EventManager.StartListening("tappedScreen", TappedScreenPart3);
				tutorialText.text = LocalisationController.GetString("Tutorial_3");

				safeTutorialRestart = 3;
				break;
			case 4:
				EventManager.StopListening("tappedScreen", TappedScreenPart3);
				EventManager.StartListening("level2Combo", ComboLevel2);
				tutorialText.text = LocalisationController.GetString("Tutorial_4");

				safeTutorialRestart = 4;
				break;
			case 5:
				normalArrow.SetActive(false);
				tabArrow.SetActive(true);

				EventManager.StopListening("level2Combo", ComboLevel2);
				EventManager.StartListening("tabPressed", TabPressed);
				tutorialText.text = LocalisationController.GetString("Tutorial_5");

				safeTutorialRestart = 5;
				break;
			case 6:
				tabArrow.SetActive(false);
				investmentArrow.SetActive(true);

				EventManager.StopListening("tabPressed", TabPressed);
				EventManager.StartListening("purchasePressed", PurchasePressed);
				tutorialText.text = LocalisationController.GetString("Tutorial_6");

				// Stages 6 and 7 both resume from stage 5, the tab step.
				safeTutorialRestart = 5;
				break;
			case 7:
				investmentArrow.SetActive(false);
				closeArrow.SetActive(true);

				EventManager.StopListening("purchasePressed", PurchasePressed);
				EventManager.StartListening("closePressed", ClosePressed);
				tutorialText.text = LocalisationController.GetString("Tutorial_7");

				safeTutorialRestart = 5;
				break;
			case 8:
				EventManager.StopListening("closePressed", ClosePressed);
				// Stage 8 is the hub that stages 7, 9, 10 to 12 and 14 to 18 return to, so it
				// removes all of their listeners and can be re-entered from any of them.
				EventManager.StopListening("tappedScreen", TappedScreenPart5);
				EventManager.StopListening("tappedScreen", TappedScreenPart6);
				EventManager.StopListening("profilePressed", ProfileButtonPressed);
				EventManager.StopListening("profileScreenDismissed", ProfileDismissed);
				EventManager.StopListening("clubBadgeChanged", ClubBadgeChanged);
				EventManager.StopListening("nameChanged", NameChanged);
				EventManager.StopListening("tappedScreen", TappedScreenPart7);
				EventManager.StopListening("closePressed", ClosePressed3);
				EventManager.StopListening("upgradeScreenDismissed", UpgradeDismissed);
				EventManager.StopListening("tutorialDismisser", UpgradeDismissed);
				EventManager.StopListening("boostScreenDismissed", ClosePressed3);
				tutorialDismisser.DisableCollider();

				// Counts the optional branches still unseen, each adding its own listener; e.g. if
				// only hasSeenBoostsMessage is false the count is 1 and only "boostsPressed" is
				// listened for.
				int numOfActiveListeners = 0;

				if (!hasSeenGoodTapMessage)
				{
					// The counter is zeroed here so that TappedScreenPart4 needs 30 fresh taps.
					EventManager.StartListening("tappedScreen", TappedScreenPart4);
					currentTapsOnScreen = 0;
					safeTutorialRestart = 8;
					numOfActiveListeners++;
				}

				if (!hasSeenUpgradeMessage)
				{
					EventManager.StartListening("upgradePressed", UpgradePressed);
					numOfActiveListeners++;
				}

				if (!hasSeenBoostsMessage)
				{
					EventManager.StartListening("boostsPressed", BoostsPressed);
					numOfActiveListeners++;
				}

				if (!hasSeenHCMenuMessage)
				{
					EventManager.StartListening("hcMenuPressed", HCMenuPressed);
					numOfActiveListeners++;
				}

				if (numOfActiveListeners == 0)
				{
					// Stage 19 shows, broadcasts and saves itself; the rest of this case would hide
					// its text again.
					SetTutorialProgress(19);
					return;
				}
				else
				{
					safeTutorialRestart = 8;
				}

				// The hub hides the figure and the close arrow but leaves the label text as it
				// was.
				TurnTutorialWomanOnOff(false);
				closeArrow.SetActive(false);
				break;
			case 9:
				// Entered from Update after 10 idle seconds at the hub; setting the flag stops
				// that timer, and TappedScreenPart5 returns to the hub once the text has finished
				// typing.
				hasSeenNoTapMessage = true;

				EventManager.StopListening("tappedScreen", TappedScreenPart4);
				EventManager.StartListening("tappedScreen", TappedScreenPart5);
				
				currentTapsOnScreen = 0;
				safeTutorialRestart = 8;

				TurnTutorialWomanOnOff(true);
				tutorialText.text = LocalisationController.GetString("Tutorial_8");
				break;
			case 10:
				// Reached after 30 counted taps or through DisplayGoodTapTutorial.
				// TappedScreenPart6 only finishes typing, so this stage is left by pressing
				// profile (to 11) or dismissing the profile screen (to 8).
				hasSeenNoTapMessage = true;
				hasSeenGoodTapMessage = true;

				EventManager.StopListening("tappedScreen", TappedScreenPart4);
				EventManager.StopListening("tappedScreen", TappedScreenPart5);

				EventManager.StartListening("tappedScreen", TappedScreenPart6);
				EventManager.StartListening("profilePressed", ProfileButtonPressed);
				EventManager.StartListening("profileScreenDismissed", ProfileDismissed);

				safeTutorialRestart = 8;

				TurnTutorialWomanOnOff(true);
				profileArrow.SetActive(true);
				tutorialText.text = LocalisationController.GetString("Tutorial_9");
				break;
			case 11:
				EventManager.StopListening("tappedScreen", TappedScreenPart6);
				EventManager.StopListening("profilePressed", ProfileButtonPressed);
				// No new text is set here, so the previous message stays and the typewriter does
				// not replay.
				EventManager.StartListening("clubBadgeChanged", ClubBadgeChanged);

				safeTutorialRestart = 10;

				TurnTutorialWomanOnOff(false);
				profileArrow.SetActive(false);
				pointToClubBadgeArrow.SetActive(true);
				break;
			case 12:
				EventManager.StopListening("clubBadgeChanged", ClubBadgeChanged);
				EventManager.StartListening("nameChanged", NameChanged);

				safeTutorialRestart = 10;

				pointToClubBadgeArrow.SetActive(false);
				TurnTutorialWomanOnOff(true);
				nameChangeArrow.SetActive(true);
				tutorialText.text = LocalisationController.GetString("Tutorial_10");
				break;
			case 13:
				EventManager.StopListening("nameChanged", NameChanged);
				// Removing ProfileDismissed stops a profile close from jumping to the hub; instead
				// "closePressed" goes through ClosePressed2 to stage 14.
				EventManager.StopListening("profileScreenDismissed", ProfileDismissed);
				EventManager.StopListening("profileScreenDismissed", ClosePressed2);
				EventManager.StartListening("closePressed", ClosePressed2);

				safeTutorialRestart = 14;

				TurnTutorialWomanOnOff(true);
				nameChangeArrow.SetActive(false);
				closeArrowProfile.SetActive(true);
				tutorialText.text = LocalisationController.GetString("Tutorial_11");
				break;
			case 14:
				EventManager.StopListening("closePressed", ClosePressed2);
				EventManager.StartListening("tappedScreen", TappedScreenPart7);

				safeTutorialRestart = 14;

				TurnTutorialWomanOnOff(true);
				closeArrowProfile.SetActive(false);
				tutorialText.text = LocalisationController.GetString("Tutorial_12");
				break;
			case 15:
				// Entered from the hub's UpgradePressed. It drops the hub's tap counter and
				// upgrade listener, then waits for either a purchase (to 16) or a dismissal of the
				// upgrade screen or dismisser (to 8).
				EventManager.StopListening("tappedScreen", TappedScreenPart4);
				EventManager.StopListening("upgradePressed", UpgradePressed);
				EventManager.StopListening("tappedScreen", TappedScreenPart7);
				EventManager.StartListening("upgradeBought", UpgradeBought);
				EventManager.StartListening("upgradeScreenDismissed", UpgradeDismissed);
				EventManager.StartListening("tutorialDismisser", UpgradeDismissed);

				safeTutorialRestart = 8;

				TurnTutorialWomanOnOff(true);
				hasSeenUpgradeMessage = true;
				tutorialText.text = LocalisationController.GetString("Tutorial_13");
				tutorialDismisser.EnableCollider();
				break;
			case 16:
				EventManager.StopListening("upgradeBought", UpgradeBought);
				// The dismissal listeners added in stage 15 stay active here until stage 8 removes
				// them.
				EventManager.StartListening("closePressed", ClosePressed3);

				safeTutorialRestart = 8;

				TurnTutorialWomanOnOff(true);
				tutorialText.text = LocalisationController.GetString("Tutorial_14");
				break;
			case 17:
				// Both closing and dismissing the boost screen route to ClosePressed3, which
				// returns to the hub and restores the normal anchor.
				EventManager.StopListening("boostsPressed", BoostsPressed);
				EventManager.StartListening("closePressed", ClosePressed3);
				EventManager.StartListening("boostScreenDismissed", ClosePressed3);

				hasSeenBoostsMessage = true;
				safeTutorialRestart = 8;

				TurnTutorialWomanOnOff(true);
				tutorialText.text = LocalisationController.GetString("Tutorial_17");
				EventManager.StartListening("tutorialDismisser", UpgradeDismissed);
				tutorialDismisser.EnableCollider();
				break;
			case 18:
				// HCMenuPressed has already anchored the widget to HCStoreAnchor before this runs;
				// closing goes back through ClosePressed3.
				EventManager.StopListening("hcMenuPressed", HCMenuPressed);
				EventManager.StartListening("closePressed", ClosePressed3);

				hasSeenHCMenuMessage = true;
				safeTutorialRestart = 8;

				TurnTutorialWomanOnOff(true);
				tutorialText.text = LocalisationController.GetString("Tutorial_18");
				EventManager.StartListening("tutorialDismisser", UpgradeDismissed);
				tutorialDismisser.EnableCollider();
				break;
			case 19:
				// Reached when the hub finds no unseen branches; once typing is done, a tap moves
				// to stage 20.
				EventManager.StartListening("tappedScreen", TappedScreenPart8);

				hasSeenHCMenuMessage = true;
				safeTutorialRestart = 20;

				TurnTutorialWomanOnOff(true);
				tutorialText.text = LocalisationController.GetString("Tutorial_20");
				break;
			case 20:
				// Deactivating the object also runs OnDisable, which removes the stage 1 tap
				// handler.
				EventManager.StopListening("tappedScreen", TappedScreenPart8);
				safeTutorialRestart = 20;

				TurnTutorialWomanOnOff(false);
				gameObject.SetActive(false);
				break;
			default:
				// nothing
				break;
		}
		
		EventArgsTutorialStageStarted newArgs = new EventArgsTutorialStageStarted(tutorialProgress);
		EventManager.TriggerEvent(tutorialStageStartedEventName, newArgs);

		// if the text has changed, then start the typewriter - but not always!
		if (previousTutorialText != tutorialText.text && previousTutorialText != "tutorial text here")
		{
			// Stages that keep the same text, such as 11, do not replay, and neither does a change
			// away from the literal "tutorial text here".
			typeWriter.ResetToBeginning();
		}

		// Saved last so that the flags and restart stage set in this call's case are included.
		gameController.saveLoadController.SaveTutorialStatus(); // save tutorial stuff!
	}


	/// <summary>
	/// The stage and flags are set at once, so GetTutorialProgress and IsTutorialFinished report
	/// them during the delay. The object is activated so that it can run the coroutine, and the
	/// stage's listeners and text are set up only when the delay ends.
	/// </summary>
	public void SetTutorialProgressThenDelayDisplay(int toWhere, bool seenTap, bool seenGoodTap, bool seenUpgrade, bool seenBoosts, bool seenHC, float delay)
	{
		tutorialProgress = toWhere;
		hasSeenNoTapMessage = seenTap;
		hasSeenGoodTapMessage = seenGoodTap;
		hasSeenUpgradeMessage = seenUpgrade;
		hasSeenBoostsMessage = seenBoosts;
		hasSeenHCMenuMessage = seenHC;

		gameObject.SetActive(true);
		StartCoroutine(DisplayTutorialDelay(toWhere, delay));
	}


	IEnumerator DisplayTutorialDelay(int tutorialStep, float delay)
	{
		yield return new WaitForSeconds(delay);
		SetTutorialProgress(tutorialStep);
	}


	private void TurnTutorialWomanOnOff(bool onOrOff)
	{
		// An empty array leaves nothing to change.
		foreach(GameObject obj in tutorialWoman)
		{
			obj.SetActive(onOrOff);
		}
	}


	public int GetTutorialProgress()
	{
		return tutorialProgress;
	}


	/// <summary>
	/// True from stage 8 upward, so the hub branches, stages 19 and 20 and any larger value count
	/// as finished; stage 0 does not.
	/// </summary>
	public bool IsTutorialFinished()
	{
		if(tutorialProgress < 8)
			return false;
		else
			return true;
	}

	public int GetSafeTutorialProgress()
	{
		return safeTutorialRestart;
	}


	private void OnEnable()
	{
		// Ties this listener to the object's active state; it is removed again by OnDisable,
		// including when stage 20 deactivates the object.
		EventManager.StartListening("tappedScreen", TappedScreen);
	}


	private void OnDisable()
	{
		EventManager.StopListening("tappedScreen", TappedScreen);
	}


	private void TappedScreen(EventManager.BaseEventArgs baseEventArgs)
	{
		// Added again by OnEnable, so it counts only in stage 1.
		if(tutorialProgress == 1)
			currentTapsOnScreen++;
		// With the >= 1 threshold, the first tap counted in stage 1 moves on to stage 2.
		if(currentTapsOnScreen >= 1 && tutorialProgress == 1)
			SetTutorialProgress(2);
	}


	private void TappedScreenPart2(EventManager.BaseEventArgs baseEventArgs)
	{
		currentTapsOnScreen++;
		// The count goes on from stage 1, so 11 is reached after 10 more taps.
		if(currentTapsOnScreen >= 11)
			SetTutorialProgress(3);
	}

	private void TappedScreenPart3(EventManager.BaseEventArgs baseEventArgs)
	{
		currentTapsOnScreen++;
		// The count goes on from stage 2, so 16 is reached after 5 more taps.
		if(currentTapsOnScreen >= 16)
			SetTutorialProgress(4);
	}


	private void ComboLevel2(EventManager.BaseEventArgs baseEventArgs)
	{
		SetTutorialProgress(5);
	}


	private void TabPressed(EventManager.BaseEventArgs baseEventArgs)
	{
		SetTutorialProgress(6);
	}


	private void PurchasePressed(EventManager.BaseEventArgs baseEventArgs)
	{
		SetTutorialProgress(7);
	}


	private void ClosePressed(EventManager.BaseEventArgs baseEventArgs)
	{
		SetTutorialProgress(8);
	}


	private void ConfirmFinished(EventManager.BaseEventArgs baseEventArgs)
	{
		SetTutorialProgress(9);
	}


	private void TappedScreenPart4(EventManager.BaseEventArgs baseEventArgs)
	{
		// Once stage 10 sets the flag, any call here does nothing.
		if(!hasSeenGoodTapMessage)
		{
			currentTapsOnScreen++;
			// Each counted tap restarts the idle countdown that Update uses to reach stage 9.
			timeDelayIfNotTapping = 0f;

			if(currentTapsOnScreen >= 30)
				SetTutorialProgress(10);
		}
	}


	private void TappedScreenPart5(EventManager.BaseEventArgs baseEventArgs)
	{
		// The first tap while text is typing shows it in full, and the next tap advances;
		// TappedScreenPart7 and TappedScreenPart8 work the same way.
		if(typeWriter.isActive)
			typeWriter.Finish();
		else
			SetTutorialProgress(8);
	}


	private void TappedScreenPart6(EventManager.BaseEventArgs baseEventArgs)
	{
		// It never advances the stage, so stage 10 depends on the profile events.
		if(typeWriter.isActive)
			typeWriter.Finish();
	}


	private void TappedScreenPart7(EventManager.BaseEventArgs baseEventArgs)
	{
		if(typeWriter.isActive)
			typeWriter.Finish();
		else
			SetTutorialProgress(8);
	}


	private void TappedScreenPart8(EventManager.BaseEventArgs baseEventArgs)
	{
		if(typeWriter.isActive)
			typeWriter.Finish();
		else
			SetTutorialProgress(20);
	}


	// profile stuff
	private void ProfileButtonPressed(EventManager.BaseEventArgs baseEventArgs)
	{
		SetTutorialProgress(11);
	}


	private void ClubBadgeChanged(EventManager.BaseEventArgs baseEventArgs)
	{
		SetTutorialProgress(12);
	}

	private void NameChanged(EventManager.BaseEventArgs baseEventArgs)
	{
		SetTutorialProgress(13);
	}


	private void ClosePressed2(EventManager.BaseEventArgs baseEventArgs)
	{
		SetTutorialProgress(14);
	}


	private void UpgradePressed(EventManager.BaseEventArgs baseEventArgs)
	{
		SetTutorialProgress(15);
	}


	private void UpgradeBought(EventManager.BaseEventArgs baseEventArgs)
	{
		SetTutorialProgress(16);
	}


	private void ClosePressed3(EventManager.BaseEventArgs baseEventArgs)
	{
		SetTutorialProgress(8);
		// The widget is re-anchored after the hub is set up, with zero offsets.
		gameObject.GetComponent<UIWidget>().SetAnchor(normalAnchor, 0, 0, 0, 0);
	}


	private void BoostsPressed(EventManager.BaseEventArgs baseEventArgs)
	{
		SetTutorialProgress(17);
	}


	private void HCMenuPressed(EventManager.BaseEventArgs baseEventArgs)
	{
		SetTutorialProgress(18);
		// The widget is moved to the HC store position for stage 18 and moved back by
		// ClosePressed3.
		gameObject.GetComponent<UIWidget>().SetAnchor(HCStoreAnchor, 0, 0, 0, 0);
	}

	private void UpgradeDismissed(EventManager.BaseEventArgs baseEventArgs)
	{
		SetTutorialProgress(8);
	}

	private void ProfileDismissed(EventManager.BaseEventArgs baseEventArgs)
	{
		SetTutorialProgress(8);

		// Stage 8 itself hides only the close arrow, so leaving the profile screen early turns off
		// all eight arrows here.
		normalArrow.SetActive(false);
		tabArrow.SetActive(false);
		closeArrow.SetActive(false);
		closeArrowProfile.SetActive(false);
		investmentArrow.SetActive(false);
		profileArrow.SetActive(false);
		pointToClubBadgeArrow.SetActive(false);
		nameChangeArrow.SetActive(false);
	}


	void Update()
	{
		// The idle timer runs only at the hub before the no-tap message is seen, so at most one
		// jump to stage 9 happens.
		if(tutorialProgress == 8 && !hasSeenNoTapMessage)
		{
			timeDelayIfNotTapping += Time.deltaTime;
			if(timeDelayIfNotTapping > 10f)
			{
				SetTutorialProgress(9);
			}
		}

		if(tutorialProgress == 9 || tutorialProgress == 10)
		{
			// At stages 9 and 10 the figure's visibility is checked every frame against whether
			// the game controller reports a slideout open.
			if(gameController.IsThereASlideoutOpen())
			{
				TurnTutorialWomanOnOff(false);
			}
			else
			{
				TurnTutorialWomanOnOff(true);
			}
		}
	}


	public void DisplayGoodTapTutorial()
	{
		// An outside way to jump to stage 10, ignored once that message has been seen.
		if(!hasSeenGoodTapMessage)
			SetTutorialProgress(10);
	}
}
