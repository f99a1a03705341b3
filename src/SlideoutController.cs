/*
 * Controls a panel that slides up from below the screen. currentState tracks it, and the back
 * collider is enabled only while it is open. Start sizes the panel to the screen width and sets
 * the tween to run from off-screen to y 0 in 0.3 s. Pressing a new tab opens the panel, and
 * pressing the current tab closes it. RepopulateSlideouts flags every child slideout to rebuild on
 * its next enable.
 */
using UnityEngine ;

public class SlideoutController : MonoBehaviour
{
	public enum SlideoutState
	{
		Closed,
		Open
	}

	[SerializeField]
	private TweenPosition mainSlideoutTweenPos = null ;
	
	[SerializeField]
	private UIWidget mainSlideoutWidget = null ;

	[SerializeField]
	private BoxCollider backCollider = null ;

	[SerializeField]
	private UIWidget distanceBetween = null ;
	
	[SerializeField]
	private Tab[] tabButtons ;

	[SerializeField]
	private BaseSlideout[] allSlideouts ;

	protected Tab currentTab ;

	public SlideoutState currentState ;

	/// <summary>
	/// Toggles the collider's GameObject, a separate switch from the component's enabled flag used
	/// below.
	/// </summary>
	public void SetBackCollider (bool setActive)
	{
		backCollider.gameObject.SetActive(setActive) ;
	}

	void Start ()
	{
		currentState = SlideoutState.Closed ;

		// Converts screen pixels into UI root units.
		float pixelAdjustment = UIRoot.GetPixelSizeAdjustment(mainSlideoutWidget.gameObject) ;

		mainSlideoutWidget.width = Mathf.CeilToInt(NGUITools.screenSize.x * pixelAdjustment) ;

		// Starts the panel fully below the screen, raised by distanceBetween.height. Example:
		// screen 1136 units, panel 1000 and distanceBetween 100 give a start y of -(1136+1000)+100
		// = -2036.
		mainSlideoutTweenPos.from = new Vector3(mainSlideoutWidget.transform.localPosition.x, -((NGUITools.screenSize.y * pixelAdjustment) + mainSlideoutWidget.height) + distanceBetween.height) ;
		mainSlideoutTweenPos.to = new Vector3(mainSlideoutWidget.transform.localPosition.x, 0) ;
		mainSlideoutTweenPos.duration = 0.3f ;
		mainSlideoutTweenPos.ResetToBeginning() ;
	}

	/// <summary>
	/// Unlike CloseSlideout, this leaves tabs selected and fires no "closePressed" event or sound.
	/// </summary>
	public void ToggleSlideout ()
	{
		if (currentState == SlideoutState.Open)
		{
			currentState = SlideoutState.Closed ;
			mainSlideoutTweenPos.PlayReverse() ;
			backCollider.enabled = false ;
			currentTab = null ;
		}
		else
		{
			currentState = SlideoutState.Open ;
			mainSlideoutTweenPos.PlayForward() ;
			backCollider.enabled = true ;
		}
	}

	public virtual void CloseSlideout ()
	{
		if (currentState == SlideoutState.Open)
		{
			currentState = SlideoutState.Closed ;
			mainSlideoutTweenPos.PlayReverse() ;
			backCollider.enabled = false ;

			// Clears every tab's highlight and fires "closePressed", only when the panel was
			// actually open.
			foreach (Tab t in tabButtons)
			{
				t.DeselectTab() ;
			}

			currentTab = null ;

			EventManager.TriggerEvent("closePressed", null ) ;
			
			SoundManager.PlayButtonNoSound() ;
		}
	}

	public virtual void OpenSlideout ()
	{
		if (currentState == SlideoutState.Closed)
		{
			currentState = SlideoutState.Open ;
			mainSlideoutTweenPos.PlayForward() ;
			backCollider.enabled = true ;
		}
	}

	public void PressTab (Tab whichOne)
	{
		// Tabs are compared by reference. Pressing the selected tab again closes the panel.
		if (currentTab != whichOne)
		{
			whichOne.PressTab() ;

			currentTab = whichOne ;

			OpenSlideout() ;
		}
		else
		{
			CloseSlideout() ;
		}

		// Other tabs are deselected only while open; a close has already deselected all of them.
		if (currentState != SlideoutState.Closed)
		{
			foreach (Tab t in tabButtons)
			{
				if (t != whichOne)
				{
					t.DeselectTab() ;
				}
			}
		}
	}

	public void RepopulateSlideouts ()
	{
		foreach (BaseSlideout bs in allSlideouts)
		{
			bs.RepopulateOnNextEnable() ;
		}
	}
}
