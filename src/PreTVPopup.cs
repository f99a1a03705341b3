using UnityEngine;

public class PreTVPopup : GenericPopup
{
    // Use this for initialization
    void Start ()
    {
        this.identifier = "PreTVPopup";
    }
}
