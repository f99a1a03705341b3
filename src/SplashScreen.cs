/*
 * Destroys its own GameObject four seconds after starting.
 */
using UnityEngine ;
using System.Collections ;

public class SplashScreen : MonoBehaviour
{
	void Start ()
	{
		StartCoroutine(WaitThenDestroy()) ;
	}
	
	private IEnumerator WaitThenDestroy ()
	{
		yield return new WaitForSeconds(4) ;

		Destroy(gameObject) ;
	}
}
