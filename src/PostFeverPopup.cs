/*
 * Popup matched by the id "PostFeverPopup"; accepting switches fever mode on through the advert
 * controller.
 */
using UnityEngine;

public class PostFeverPopup : GenericPopup
{
    [SerializeField]
    private GameController gameController;

    // Use this for initialization
    void Start ()
    {
        this.identifier = "PostFeverPopup";
    }

    public void PressAccept()
    {
        gameController.advertController.SetFeverModeActive();
    }
}
