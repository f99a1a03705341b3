/*
 * Switches one SpriteAnimator between two preset animations, an active one and a passive one, each
 * with its own sprite name, starting frame, speed and pause between loops. MakeActive and
 * MakePassive both go through ChangeState, which reruns the animator's Setup with the chosen
 * preset. The component starts in the passive preset.
 */
using UnityEngine;

public class SpriteAnimationManager : MonoBehaviour {
		
	[SerializeField]
	private SpriteAnimator spriteAnim;
	[SerializeField]
	private UISprite spriteToAnimate;
	
	[SerializeField]
	private string passiveBaseSpriteName;
	[SerializeField]
	private float passiveSpeed = 1f;
	[SerializeField]
	private float passiveWaitBetweenLoops = 5f;
	[SerializeField]
	private int passiveStartingNumber;
	
	[SerializeField]
	private string activeBaseSpriteName;
	[SerializeField]
	private float activeSpeed = 1f;
	[SerializeField]
	private float activeWaitBetweenLoops = 5f;
	[SerializeField]
	private int activeStartingNumber;
	
	public State currentState;

	public enum State {
		Active,
		Passive
	}

	void Start(){
		ChangeState (State.Passive);
	}

	public void MakeActive(){
		ChangeState (State.Active);
	}

	public void MakePassive(){
		ChangeState (State.Passive);
	}

	/// <summary>
	/// Only acts when the requested state differs from currentState, so asking for the current
	/// state again leaves the running animation alone. Otherwise it enables the animator and
	/// restarts it through Setup.
	/// </summary>
	private void ChangeState(State toChangeTo){
		if (currentState != toChangeTo) {
			currentState = toChangeTo;
			
			if(currentState == State.Active){
				spriteAnim.enabled = true;
				spriteAnim.Setup(spriteToAnimate, activeBaseSpriteName, activeStartingNumber, activeSpeed, activeWaitBetweenLoops, this);
			} else {
				spriteAnim.enabled = true;
				spriteAnim.Setup(spriteToAnimate, passiveBaseSpriteName, passiveStartingNumber, passiveSpeed, passiveWaitBetweenLoops, this);
			}
			
		}
	}

}
