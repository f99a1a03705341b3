using System;
using UnityEngine;

using DallaVo.Adverts;

public class FyberTest : MonoBehaviour
{
	#region Private properties

	AdvertManagerInterface adManager;

	#endregion

	#region MonoBehaviour functions

	void Awake ()
	{
		// Initialise the ad manager
		adManager = new FyberManager();

		string appId = string.Empty;

		string securityToken = string.Empty;

		appId = "YOUR_FYBER_APP_ID";
		securityToken = "YOUR_FYBER_SECURITY_TOKEN";

		adManager.Initialise(appId, securityToken);
	}

	void OnGUI ()
	{
		// Area to draw the buttons
		Rect baseRect = new Rect(0.0f, 0.0f, Screen.width * 0.2f, Screen.height * 0.15f);

		// We'll start drawing the buttons from here then we can move them along the screen
		Rect buttonRect = new Rect(baseRect);

		// Go through each ad type and draw a button for it
		int buttonIndex = 0;
		foreach (AdType type in Enum.GetValues(typeof(AdType)))
		{
			buttonRect = baseRect;
			buttonRect.x += buttonRect.width * buttonIndex;

			// Button pressed?
			if (GUI.Button(buttonRect, "Request " + type.ToString()))
			{
				Debug.Log("Requesting ad of type: " + type.ToString());
				RequestAndDisplayAd(type);
			}
			buttonIndex++;
		}
	}

	#endregion

	#region Private functions

	void RequestAd (AdType adType)
	{
		System.Action OnRequestSuccess = () =>
		{
			Debug.Log("Got an ad of type: " + adType);
		};

		System.Action<string> OnRequestFail = (reason) =>
		{
			Debug.Log("FAILED TO GET AN AD. REASON: " + reason);
		};

		// We want to request an ad
		adManager.RequestAd(adType, OnRequestSuccess, OnRequestFail);
	}

	void DisplayAd (AdType adType)
	{
		System.Action OnDisplaySuccess = () =>
		{
			Debug.Log("Ad was displayed");
		};

		System.Action<string> OnDisplayFail = (reason) =>
		{
			Debug.Log("Ad failed to display: " + reason);
		};
		adManager.DisplayAd(adType, OnDisplaySuccess, OnDisplayFail);
	}

	void RequestAndDisplayAd (AdType adType)
	{
		System.Action OnDisplaySuccess = () =>
		{
			Debug.Log("Ad was displayed");
		};

		System.Action<string> OnDisplayFail = (reason) =>
		{
			Debug.Log("Ad failed to display: " + reason);
		};

		// Request and display the ad
		adManager.RequestAndDisplayAd(adType, OnDisplaySuccess, OnDisplayFail);
	}

	#endregion
}
