/*
 * Plays a celebration when the slideout closes after a stadium upgrade. Setup registers for
 * "stadiumUpgraded" and "closePressed" and rewinds both tweens. An upgrade event arms
 * shouldRunLogic, and the next close event then plays the confetti, fireworks and slide-in tween
 * unless the upgrade controller says to ignore the upgrade. TweenPosFinished and AlphaOutFinished
 * form the fade-and-hide end of the sequence.
 */
using UnityEngine ;

public class NewStadiumPopupHandler : MonoBehaviour
{
	[SerializeField]
	private TweenPosition mainTweenPos = null ;

	[SerializeField]
	private TweenAlpha alphaOut = null ;

	[SerializeField]
	private GameObject particleEffectsGO = null ;

	[SerializeField]
	private ParticleSystem confetti = null ;

	[SerializeField]
	private ParticleSystem confetti1 = null ;

	[SerializeField]
	private ParticleSystem confetti2 = null ;

	[SerializeField]
	private ParticleSystem confetti3 = null ;

	[SerializeField]
	private ParticleSystem fireworks = null ;

	[SerializeField]
	private GameController gameController ;

	public void Setup ()
	{
		EventManager.StartListening("closePressed", ClosePressed) ;
		EventManager.StartListening("stadiumUpgraded", StadiumUpgraded) ;

		mainTweenPos.ResetToBeginning() ;
		alphaOut.ResetToBeginning() ;

		shouldRunLogic = false ;
	}

	private bool shouldRunLogic ;
	public void StadiumUpgraded (EventManager.BaseEventArgs baseEventArgs)
	{
		shouldRunLogic = true ;
	}

	public void ClosePressed (EventManager.BaseEventArgs baseEventArgs)
	{
		// A close with no upgrade before it does nothing and keeps both listeners in place.
		if (shouldRunLogic == true)
		{
			if (gameController.upgradeController.ignoreStadiumUpgrade == false)
			{
				// Staggers the three extra confetti bursts 0.2 s apart after the first one.
				confetti1.startDelay = 0.2f ;
				confetti2.startDelay = 0.4f ;
				confetti3.startDelay = 0.6f ;
				particleEffectsGO.SetActive(true) ;
				confetti.Play(true) ;
				confetti1.Play(true) ;
				confetti2.Play(true) ;
				confetti3.Play(true) ;
				fireworks.Play(true) ;
				mainTweenPos.PlayForward() ;
			}
			// Both listeners are removed even when the effects were skipped, so Setup must run
			// again before a later upgrade can trigger anything.
			EventManager.StopListening("stadiumUpgraded", StadiumUpgraded) ;
			EventManager.StopListening("closePressed", ClosePressed) ;
		}
	}

	public void TweenPosFinished ()
	{
		alphaOut.PlayForward() ;
	}

	public void AlphaOutFinished ()
	{
		confetti.Stop(true) ;
		confetti1.Stop(true) ;
		confetti2.Stop(true) ;
		confetti3.Stop(true) ;
		fireworks.Stop(true) ;

		gameObject.SetActive(false) ;
	}
}
