using UnityEngine;

public class NoIAP : GenericPopup
{
    // Use this for initialization
    void Start ()
    {
        this.identifier = "NoIAP";
    }
}
