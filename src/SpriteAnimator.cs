/*
 * Plays a frame animation on a UISprite by changing its sprite name each step. Setup or the
 * inspector provides the base name, first frame number, frame time and pause between loops. Frame
 * names are the base name plus the frame number padded by the format string.
 */
using UnityEngine;

public class SpriteAnimator : MonoBehaviour {

	[SerializeField]
	private UISprite spriteToAnimate;
	[SerializeField]
	private string baseSpriteName;
	[SerializeField]
	private float speed = 1f;
	[SerializeField]
	private float waitBetweenLoops = 5f;
	[SerializeField]
	private int startingNumber;
	[SerializeField]
	private string format = "D5";
	
	private float currentTime = 1f;
	private int currentFrame;
	private float currentWait;

	/// <summary>
	/// Resets both timers, so a new animation first waits out the full pause and then one frame
	/// time before it advances. The sprite is set to the first frame right away.
	/// </summary>
	public void Setup(UISprite _sprite, string _baseName, int _startNo, float _speed, float _waitBetween, SpriteAnimationManager parentManager){
		spriteToAnimate = _sprite;
		baseSpriteName = _baseName;
		startingNumber = _startNo;
		speed = _speed;
		waitBetweenLoops = _waitBetween;
		currentTime = _speed;
		currentFrame = _startNo;
		currentWait = _waitBetween;
		spriteToAnimate.spriteName = baseSpriteName + currentFrame.ToString (format);
	}

	public void SetBaseSpriteName(string newName){
		baseSpriteName = newName;
		spriteToAnimate.spriteName = baseSpriteName + currentFrame.ToString (format);
	}
	
	/// <summary>
	/// After the pause runs out, the frame advances every speed seconds. With base "fan_", start 1
	/// and format "D5", the names go fan_00001, fan_00002 and so on.
	/// </summary>
	void Update () {
		currentWait -= Time.deltaTime;
		if (currentWait <= 0) {
			currentTime -= Time.deltaTime;
			if (currentTime <= 0) {
				currentFrame += 1;
				currentTime = speed;
				spriteToAnimate.spriteName = baseSpriteName + currentFrame.ToString (format);
				// A name with no sprite in the atlas marks the end of the loop. Playback returns
				// to the starting frame and waits out the pause again. If fan_00004 is the last
				// frame, trying fan_00005 sends it back to fan_00001.
				if (spriteToAnimate.GetAtlasSprite () == null) {
					currentFrame = startingNumber;
					spriteToAnimate.spriteName = baseSpriteName + currentFrame.ToString (format);
					currentWait = waitBetweenLoops;
				}
			}
		}
	}
}
