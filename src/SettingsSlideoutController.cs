/*
 * Syncs the two sound toggles with SoundManager's mute flags on every enable. It forwards the
 * panel's buttons to GameController: SFX, music, the social pages, and reset, which closes the
 * profile slideout and then opens the "AreYouSure" popup.
 */
using UnityEngine ;

public class SettingsSlideoutController : MonoBehaviour
{
	[SerializeField]
	private GameController gameController ;

	[SerializeField]
	private UIToggle sfxToggle ;

	[SerializeField]
	private UIToggle musicToggle ;

	[SerializeField]
	private ProfileSlideoutController slideoutContainer ;

	void OnEnable ()
	{
		// A result of zero shows the toggle as off, and any other value shows it as on. Both value
		// and startsActive are set so the two stay in agreement.
		if (SoundManager.GetIsSFXMuted() == 0)
		{
			sfxToggle.value = false ;
			sfxToggle.startsActive = false ;
		}
		else
		{
			sfxToggle.value = true ;
			sfxToggle.startsActive = true ;
		}

		if (SoundManager.GetIsMusicMuted() == 0)
		{
			musicToggle.value = false ;
			musicToggle.startsActive = false ;
		}
		else
		{
			musicToggle.value = true ;
			musicToggle.startsActive = true ;
		}
	}

	public void ToggleSFX ()
	{
		gameController.SetSFX(sfxToggle.value) ;
	}

	public void ToggleMusic ()
	{
		gameController.SetMusic(musicToggle.value) ;
	}

	public void PressFacebook ()
	{
		gameController.SocialPageGoTo.OpenFacebook() ;
	}

	public void PressTwitter ()
	{
		gameController.SocialPageGoTo.OpenTwitter() ;
	}

	public void PressReset ()
	{
	
		slideoutContainer.CloseSlideout() ;
		gameController.popupController.OpenPopup("AreYouSure") ;
	}
}
