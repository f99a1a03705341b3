/*
 * Popup matched by "PostTVPopup"; accepting turns TV deal mode on through the advert controller.
 */
using UnityEngine;

public class PostTVPopup : GenericPopup
{
    [SerializeField]
    private GameController gameController;

    // Use this for initialization
    void Start ()
    {
        this.identifier = "PostTVPopup";
    }

    public void PressAccept()
    {
        gameController.advertController.SetTVDealModeActive();
    }
}
