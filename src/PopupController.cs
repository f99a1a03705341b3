/*
 * Shows one popup at a time from allPopups by matching identifiers, and fades the whole panel with
 * mainTween. Closing plays the tween backwards, and OnFinishedTween deactivates the panel once
 * that reverse ends. Opening the welcome-back popup arms a one-shot event that is raised on close.
 */
using UnityEngine;

public class PopupController : MonoBehaviour
{
    [SerializeField]
    private GenericPopup[] allPopups;

    [SerializeField]
    private TweenAlpha mainTween;

    private bool displayAdOnClose;

    public const string welcomeBackPopupKey = "WelcomeBackPopup";
    public const string popupDismissedWithDisplayAdKey = "PopupDismissedWithDisplayAd";

	void Start ()
    {
	    
	}

    public void OpenPopup(string id)
    {
        this.gameObject.SetActive(true);
        mainTween.PlayForward();
        // Cleared on every open, so only the welcome-back popup leaves it set.
        displayAdOnClose = false;

        foreach (GenericPopup popup in allPopups)
        {
            if (popup.GetIdentifier() == id)
            {
                popup.gameObject.SetActive(true);

                if (id == PopupController.welcomeBackPopupKey)
                {
                    displayAdOnClose = true;
                }
            }
            else
            {
                popup.gameObject.SetActive(false);
            }
        }
    }

    public void OpenPreFever()
    {
        OpenPopup("PreFeverPopup");
    }

    public void OpenPostFever()
    {
        OpenPopup("PostFeverPopup");
    }

    public void OpenPreTV()
    {
        OpenPopup("PreTVPopup");
    }

    public void OpenPostTV()
    {
        OpenPopup("PostTVPopup");
    }

    public void OpenProfile()
    {
        OpenPopup("ProfilePopup");
    }

    public void ClosePopup()
    {
        mainTween.PlayReverse();

        if (displayAdOnClose)
        {
            EventManager.TriggerEvent(popupDismissedWithDisplayAdKey, null);
            // Cleared so that a second ClosePopup call raises no duplicate event.
            displayAdOnClose = false;
        }
    }

    public void OnFinishedTween()
    {
        // A tween that ends near full value is the forward play after opening, so the panel stays
        // visible; a lower value means the reverse play has finished.
        if (mainTween.value >= 0.9f)
        {
            return;
        }

        this.gameObject.SetActive(false);
    }
}
