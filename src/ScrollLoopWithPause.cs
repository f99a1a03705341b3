/*
 * Moves the object by scrollSpeed every physics step. Once it passes endPosition on x, it snaps
 * back to startPosition and pauses for waitForTime seconds before moving again.
 */
using UnityEngine ;

public class ScrollLoopWithPause : MonoBehaviour
{
	[SerializeField]
	private Vector3 scrollSpeed ;

	[SerializeField]
	private float waitForTime ;

	[SerializeField]
	private UIWidget endPosition ;

	[SerializeField]
	private UIWidget startPosition ;

	private float direction = 0 ;

	private float currentWaitForTime ;

	[SerializeField]
	private bool instaMove = true ;

	private void Start ()
	{
		if (instaMove == false)
		{
			currentWaitForTime = waitForTime ;
		}
	}

	private void FixedUpdate ()
	{
		if (currentWaitForTime <= 0)
		{
			// Direction is worked out once, on the first moving step, from which marker lies
			// further right.
			if (direction == 0)
			{
				if (startPosition.transform.position.x < endPosition.transform.position.x)
				{
					direction = 1 ;
				}
				else
				{
					direction = -1 ;
				}
			}

			// Translate works in local space and is not scaled by time, so the speed is per fixed
			// step.
			gameObject.transform.Translate(scrollSpeed) ;

			if (direction < 0)
			{
				if (gameObject.transform.position.x < endPosition.transform.position.x)
				{
					currentWaitForTime = waitForTime ;
					gameObject.transform.position = startPosition.transform.position ;
				}
			}
			else
			{
				if (gameObject.transform.position.x > endPosition.transform.position.x)
				{
					currentWaitForTime = waitForTime ;
					gameObject.transform.position = startPosition.transform.position ;
				}
			}
		}
		else
		{
			// Inside FixedUpdate, Time.deltaTime returns the fixed step length.
			currentWaitForTime -= Time.deltaTime ;
		}
	}

}
