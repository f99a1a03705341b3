/*
 * Opens Facebook or Twitter through the app URL scheme first, then after one second opens the web
 * page unless the app was paused in the meantime. Only one request runs at a time, and resuming
 * the app clears both flags.
 */
using UnityEngine;
using System.Collections;

public class GoToSocialPage : MonoBehaviour {

	bool appWentIntoBackgroundOnSocialPageRequest = false;
	bool hasRequestedSocialPage = false;

	void OnApplicationPause(bool paused)
	{
		// app going into background or app coming to foreground.
		if (paused == true) {
			// A pause only counts when it follows a request, so unrelated backgrounding is
			// ignored.
			if (hasRequestedSocialPage == true) {
				appWentIntoBackgroundOnSocialPageRequest = true;			
			}
		} else {
			// Resetting here also unblocks later requests and stops a pending fallback, since its
			// check needs hasRequestedSocialPage still true.
			appWentIntoBackgroundOnSocialPageRequest = false;
			hasRequestedSocialPage = false;
		}
	}

	public void OpenFacebook() {
		// Further taps are ignored while a request is outstanding.
		if (hasRequestedSocialPage == false) {
			hasRequestedSocialPage = true;
			StartCoroutine(HandleOpenFacebook());
		}
	}

	public void OpenTwitter() {
		if (hasRequestedSocialPage == false) {
			hasRequestedSocialPage = true;
			StartCoroutine(HandleOpenTwitter());
		}
	}

	IEnumerator HandleOpenFacebook() {
		Application.OpenURL("fb://profile/100000000000000");
		yield return new WaitForSeconds(1);

		if (appWentIntoBackgroundOnSocialPageRequest == false && hasRequestedSocialPage == true) {
			Application.OpenURL("https://www.facebook.com/examplegames");			
		}
	}

	IEnumerator HandleOpenTwitter() {
		Application.OpenURL("twitter:///user?screen_name=ExampleGame");
		yield return new WaitForSeconds(1);

		if (appWentIntoBackgroundOnSocialPageRequest == false && hasRequestedSocialPage == true) {
			Application.OpenURL("http://www.twitter.com/ExampleGame");
		}
	}
}
