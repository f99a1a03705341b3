/*
 * Sends an animated fan along one of four preset four-point paths in local UI space, then hides it
 * at the last point. Setup picks the path and a random fan colour and places the fan at the first
 * waypoint. Update moves it point by point. Calling Setup again reactivates the object and starts
 * a new walk.
 */
using UnityEngine;

public class WaypointMover : MonoBehaviour {

	[SerializeField]
	private float speed;
	[SerializeField]
	private SpriteAnimator animator;

	private Vector2[] waypoints;
	private string animatedFanPrefix = "animated_fan_";
	private string[] animatedFanColours;

	private int currentWaypoint;

	void Start () {
		Setup ();
	}

	public void Setup(){
		currentWaypoint = 0;
		gameObject.SetActive (true);
		waypoints = new Vector2[4];
		// leftOrRight picks the side and extraWaypoint picks the path variant. The right-side
		// paths are the left-side ones mirrored on x.
		int leftOrRight = NGUITools.RandomRange (0, 1);
		int extraWaypoint = NGUITools.RandomRange (0, 1);
		if (leftOrRight >= 1) {
			// left
			if (extraWaypoint >= 1) {
				waypoints [0] = new Vector2 (-270, -230);
				waypoints [1] = new Vector2 (-51, -250);
				waypoints [2] = new Vector2 (-14, -220);
				waypoints [3] = new Vector2 (-14, -89);
			} else {
				waypoints[0] = new Vector2(-270, -250);
				waypoints[1] = new Vector2(-60, -260);
				waypoints[2] = new Vector2(-5, -210);
				waypoints[3] = new Vector2(-5, -89);
			}
		} else {
			//right
			if (extraWaypoint >= 1) {
				waypoints [0] = new Vector2 (270, -230);
				waypoints [1] = new Vector2 (51, -250);
				waypoints [2] = new Vector2 (14, -220);
				waypoints [3] = new Vector2 (14, -89);
			} else {
				waypoints[0] = new Vector2(270, -250);
				waypoints[1] = new Vector2(60, -260);
				waypoints[2] = new Vector2(5, -210);
				waypoints[3] = new Vector2(5, -89);
			}

		}

		animatedFanColours = new string[6];
		animatedFanColours [0] = "blue";
		animatedFanColours [1] = "gray";
		animatedFanColours [2] = "green";
		animatedFanColours [3] = "orange";
		animatedFanColours [4] = "red";
		animatedFanColours [5] = "white";
		// The colour picks the sprite set by name, for example "animated_fan_red", and
		// SpriteAnimator then adds the frame number to it.
		string chosenColour = animatedFanColours [NGUITools.RandomRange (0, 5)];
		animator.SetBaseSpriteName (animatedFanPrefix + chosenColour);
		gameObject.transform.localPosition = waypoints [currentWaypoint];
	}

	// Update is called once per frame
	void Update () {
		if (gameObject.activeSelf) {
			// MoveTowards covers at most speed units per call, so speed is a distance per frame,
			// not per second.
			transform.localPosition = Vector2.MoveTowards (gameObject.transform.localPosition, waypoints [currentWaypoint + 1], speed);
			// A waypoint counts as reached within 1 unit, which guards against overshoot and
			// rounding.
			if(Vector2.Distance(gameObject.transform.localPosition, waypoints[currentWaypoint + 1] ) < 1f) {
				currentWaypoint += 1;
				// With four waypoints, the fan hides when currentWaypoint reaches 3. The target
				// index currentWaypoint + 1 therefore never goes past 3 while the fan is active.
				if (currentWaypoint >= waypoints.Length - 1) {
					gameObject.SetActive (false);
				}
			}
		}
	}
}
