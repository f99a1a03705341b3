/*
 * Drives the combo UI: taps are forwarded to the combo controller and shown as a ring particle at
 * the touch point, while every frame the progress through the current combo level fills all
 * progress bars and the multiplier label. A sharp drop in progress marks a new level and plays the
 * fireworks and scale tween.
 */
using UnityEngine;

public class ComboBarController : MonoBehaviour {

    [SerializeField]
    private UIProgressBar[] progressBars;
    [SerializeField]
    private GameController gameController;
    [SerializeField]
    private UILabel comboLabel;
    [SerializeField]
    private ParticleSystem[] tapRings;
    [SerializeField]
    private TweenScale tweenScale;
    [SerializeField]
    private ParticleSystem fireworks;
    
    private float previousValue;

	void Start () {
	
	}

    public void TapScreen() {
        gameController.comboController.TapScreen();
        //play tap effect in column
        Vector2 vectorCalculation = NGUITools.screenSize * UIRoot.GetPixelSizeAdjustment(this.gameObject) / 2;
        vectorCalculation = UICamera.lastEventPosition * UIRoot.GetPixelSizeAdjustment(this.gameObject) - vectorCalculation;
        PlayTapEffect(vectorCalculation);
    }

    public void PlayTapEffect(Vector2 tapPosition) {
        bool spawned = false;
        // Uses the first stopped ring; if every ring is playing, ring 0 is restarted at the new
        // position instead.
        foreach (ParticleSystem ps in tapRings) {
            if (ps.isStopped) {
                ps.gameObject.transform.localPosition = tapPosition;
                ps.Play();
                spawned = true;
                break;
            }
        }
        if (!spawned) {
            tapRings[0].gameObject.transform.localPosition = tapPosition;
            tapRings[0].Play();
        }
    }

	// Update is called once per frame
	void Update () {
        float curFloatValue = gameController.comboController.currentProgressThroughLevel / gameController.comboController.GetTapsForLevel();
        // A fall of more than 0.9 in one frame, e.g. from 0.95 to 0.02, means progress wrapped
        // into the next level.
        if (curFloatValue - previousValue < -0.9f && tweenScale != null) {
            if (fireworks != null) {
                fireworks.Play();
            }
            tweenScale.ResetToBeginning();
            tweenScale.PlayForward();
        }
        foreach (UIProgressBar ui in progressBars) {
            ui.value = curFloatValue;
        }
        comboLabel.text = "x" + gameController.comboController.totalComboLevel;
        previousValue = curFloatValue;
	}
}
