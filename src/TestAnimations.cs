/*
 * Test helpers: one toggles the TV animation between its two states, and the others add soft
 * currency from input.
 */
using UnityEngine;

public class TestAnimations : MonoBehaviour {

	[SerializeField]
	private SpriteAnimationManager tvDeal;
	[SerializeField]
	private SpriteAnimationManager fever;
	[SerializeField]
	private GameController gC;

	void Start () {
	}

	public void ClickTV(){
		if (tvDeal.currentState == SpriteAnimationManager.State.Passive) {
			tvDeal.MakeActive();
		} else {
			tvDeal.MakePassive();
		}
	}

	void Update(){
		// Each Space key press and each left mouse click adds 10000 currency.
		if (Input.GetKeyDown (KeyCode.Space)) {
			gC.currencyController.AddCurrency (10000);
		}
		if (Input.GetMouseButtonDown (0)) {
			gC.currencyController.AddCurrency (10000);
		}
	}
}
