/*
 * On each enable, copies the dominant tween's progress factor to the reliant tween, so both resume
 * from the same point.
 */
using UnityEngine;

public class TieTweensTogether : MonoBehaviour {
    [SerializeField]
    private UITweener tweenDominant;
    [SerializeField]
    private UITweener tweenReliant;

    void OnEnable() {
        tweenReliant.tweenFactor = tweenDominant.tweenFactor;
    }

	// Update is called once per frame
	void Update () {
	}
}
