/*
 * Adds a tutorial gate and a tab-bar swap to the base slideout. Opening is blocked until the tap
 * tutorial has been seen. Clearing currentTab means the next press of that tab tries to open again
 * instead of closing.
 */
using UnityEngine ;

public class ProfileSlideoutController : SlideoutController
{
	[SerializeField]
	private GameObject otherTabsWidget = null ;

	[SerializeField]
	private GameObject profileTabsWidget = null ;

	[SerializeField]
	private TutorialController tutorialController = null ;

	public override void CloseSlideout()
	{
		base.CloseSlideout() ;

		otherTabsWidget.SetActive(true) ;
		profileTabsWidget.SetActive(false) ;
	}

	public override void OpenSlideout()
	{
		if (tutorialController.hasSeenGoodTapMessage == false)
		{
			tutorialController.DisplayGoodTapTutorial() ;
			
			currentTab = null ;
			
			return ;
		}

		base.OpenSlideout() ;

		otherTabsWidget.SetActive(false) ;
		profileTabsWidget.SetActive(true) ;

		EventManager.TriggerEvent("profilePressed", null) ;
	}
}
