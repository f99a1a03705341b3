/*
 * Mirrors the save controller's version string into a label and opens the legal-information web
 * page when its button is pressed.
 */
using UnityEngine;

public class AboutSlideoutController : MonoBehaviour {

    [SerializeField]
    private UILabel versionNumber;
    [SerializeField]
    private GameController gameController;

    private string versionNumberString;

	void Start () {
	}
		
	// Update is called once per frame
	void Update () {
        // Comparing against the cached copy means the label text is only reassigned when the
        // version string actually changes.
        if (versionNumberString != gameController.saveLoadController.GetVersionNumber()) {
            versionNumberString = gameController.saveLoadController.GetVersionNumber();
            versionNumber.text = versionNumberString;
        }

	}

    public void LegalInfoButtonPress() {
        Application.OpenURL("http://www.gamestudio.example/privacy-policy.html");
    }
}
