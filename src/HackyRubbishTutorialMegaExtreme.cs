/*
 * Limits which box colliders take input at each tutorial stage. Start subscribes once to the
 * "TutorialStageStarted" event. The handler maps the stage number to a method that enables
 * colliders by GameObject name and disables the rest. The four tap stages allow only
 * "TapAreaContainer", invest allows only "InvestButton", other blocks everything, and
 * highlightDone allows only "CloseButton". Complete re-enables every collider and resets any
 * UIButton on it to Normal.
 */
using UnityEngine;

/// <summary>
/// Hack to bypass colliders while tutorial is active, used to not allow player do anything but click red areas
/// </summary>
public class HackyRubbishTutorialMegaExtreme : MonoBehaviour
{
	[SerializeField]
	private BoxCollider[] allBoxColliders;

	/// <summary>
	/// This guard makes repeated StartAllListeners calls register the handler only once, so other
	/// code can call it before Start does.
	/// </summary>
	private bool listenersStarted = false;

	private void Start()
	{
		StartAllListeners();
	}

	public void StartAllListeners()
	{
		if (listenersStarted == false)
		{
			listenersStarted = true;

			EventManager.StartListening("TutorialStageStarted", TutorialStageStarted);
		}
	}

	private void TutorialStageStarted(EventManager.BaseEventArgs baseEventArgs)
	{
		// The args must be EventArgsTutorialStageStarted, or the cast gives null and reading Stage
		// throws.
		EventArgsTutorialStageStarted typedEventArgs = baseEventArgs as EventArgsTutorialStageStarted;

		int tutorialStage = typedEventArgs.Stage;

		// The stage is compared with TutorialState values cast to int, and a number not listed
		// leaves every collider as it is.
		switch (tutorialStage)
		{
			case (int)TutorialState.tapNumbers:
				{
					Tutorial1Status();
					break;
				}
			case (int)TutorialState.buyTwo:
				{
					Tutorial2Status();
					break;
				}
			case (int)TutorialState.buyThree:
				{
					Tutorial3Status();
					break;
				}
			case (int)TutorialState.tapAgain:
				{
					Tutorial4Status();
					break;
				}
			case (int)TutorialState.invest:
				{
					Tutorial5Status();
					break;
				}
			case (int)TutorialState.other:
				{
					Tutorial6Status();
					break;
				}
			case (int)TutorialState.highlightDone:
				{
					Tutorial7Status();
					break;
				}
			case (int)TutorialState.complete:
				{
					Tutorial8Status();
					break;
				}
		}
	}

	private void Tutorial1Status()
	{
		foreach (var boxCollider in allBoxColliders)
		{
			// The name match is exact and case-sensitive, so every collider on an object named
			// "TapAreaContainer" stays enabled.
			if (boxCollider.gameObject.name != "TapAreaContainer")
			{
				boxCollider.enabled = false;
			}
			else
			{
				boxCollider.enabled = true;
			}
		}
	}

	private void Tutorial2Status()
	{
		foreach (var boxCollider in allBoxColliders)
		{
			if (boxCollider.gameObject.name != "TapAreaContainer")
			{
				boxCollider.enabled = false;
			}
			else
			{
				boxCollider.enabled = true;
			}
		}
	}

	private void Tutorial3Status()
	{
		foreach (var boxCollider in allBoxColliders)
		{
			if (boxCollider.gameObject.name != "TapAreaContainer")
			{
				boxCollider.enabled = false;
			}
			else
			{
				boxCollider.enabled = true;
			}
		}
	}

	private void Tutorial4Status()
	{
		foreach (var boxCollider in allBoxColliders)
		{
			if (boxCollider.gameObject.name != "TapAreaContainer")
			{
				boxCollider.enabled = false;
			}
			else
			{
				boxCollider.enabled = true;
			}
		}
	}

	private void Tutorial5Status()
	{
		foreach (var boxCollider in allBoxColliders)
		{
			if (boxCollider.gameObject.name != "InvestButton")
			{
				boxCollider.enabled = false;
			}
			else
			{
				boxCollider.enabled = true;
			}
		}
	}

	private void Tutorial6Status()
	{
		foreach (var boxCollider in allBoxColliders)
		{
			// Every collider is disabled at this stage, including the tap area, so nothing can be
			// clicked.
			boxCollider.enabled = false;
		}
	}

	private void Tutorial7Status()
	{
		foreach (var boxCollider in allBoxColliders)
		{
			if (boxCollider.gameObject.name != "CloseButton")
			{
				boxCollider.enabled = false;
			}
			else
			{
				boxCollider.enabled = true;
				boxCollider.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, false); // make it normal colour. Also stops it doing the press state again if it's already been activated in tutorial
				
			}
		}
	}

	private void Tutorial8Status()
	{
		foreach (var boxCollider in allBoxColliders)
		{
			boxCollider.enabled = true;
			// Not every collider's object has a UIButton, so this checks for one before resetting
			// it to Normal.
			if (boxCollider.gameObject.GetComponent<UIButton>() != null)
			{
				boxCollider.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, false);
			}
		}
	}
}
