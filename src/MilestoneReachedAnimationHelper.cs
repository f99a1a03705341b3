/*
 * Plays a milestone animation in stages: StartAnimations restarts the scale and fade-in tweens,
 * StartAnimationsFinished restarts the fade-out, and TurnOff deactivates the object.
 */
using UnityEngine;

public class MilestoneReachedAnimationHelper : MonoBehaviour {
    
    [SerializeField]
    private TweenScale tweenScale;
    [SerializeField]
    private TweenAlpha tweenAlphaUp;
    [SerializeField]
    private TweenAlpha tweenAlphaDown;

    public void StartAnimations() {
        // Resetting before PlayForward makes each call replay from the start, even after an
        // earlier run has finished.
        tweenScale.ResetToBeginning();
        tweenScale.PlayForward();

        tweenAlphaUp.ResetToBeginning();
        tweenAlphaUp.PlayForward();
    }

    public void StartAnimationsFinished() {
        tweenAlphaDown.ResetToBeginning();
        tweenAlphaDown.PlayForward();
    }

    public void TurnOff() {
        gameObject.SetActive(false);
    }
}
