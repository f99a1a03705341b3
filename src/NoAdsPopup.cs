using UnityEngine;

public class NoAdsPopup : GenericPopup
{
    // Use this for initialization
    void Start ()
    {
        this.identifier = "NoAdsPopup";
    }
}
