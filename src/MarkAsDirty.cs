/*
 * For two seconds after its object becomes active, calls SetDirty on a label every frame, then
 * leaves it alone until the next activation.
 */
using UnityEngine;

public class MarkAsDirty : MonoBehaviour {
    [SerializeField]
    private UILabel labelToMark;
    private float waitForTime = 2.0f;
    private float currentTime = 0.0f;

    private bool wasActive = false;
    private bool setToRunLogic = false;

	void Update () {
	
        if (gameObject.activeSelf == true && wasActive == false) {
            setToRunLogic = true;
        }

        if (setToRunLogic == true) {
            // The timer only resets when the window completes, so after a disable partway through,
            // the next activation continues from the elapsed time instead of a fresh two seconds.
            currentTime += Time.deltaTime;

            if (currentTime < waitForTime) {
                labelToMark.SetDirty();
            }
            else {
                currentTime = 0.0f;
                setToRunLogic = false;
            }
        }

        wasActive = gameObject.activeSelf;
    }

    // Update doesn't run while inactive, so the next activation is seen through this.
    void OnDisable() {
        wasActive = false;
    }
}
