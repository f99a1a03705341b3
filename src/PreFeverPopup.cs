using UnityEngine;

public class PreFeverPopup : GenericPopup
{
    // Use this for initialization
    void Start ()
    {
        this.identifier = "PreFeverPopup";
    }
}
