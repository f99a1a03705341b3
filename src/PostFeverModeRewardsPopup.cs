/*
 * Popup that rewrites its label every frame with the fever-mode currency total, formatted through
 * LocalisationController, and zeroes that total in CloseAndResetFeverModeAmount.
 */
using UnityEngine;

public class PostFeverModeRewardsPopup : GenericPopup
{
    [SerializeField]
    private GameController gameController;

    [SerializeField]
    private UILabel moneyGainedLabel;

    // Use this for initialization
    void Start ()
    {
        this.identifier = "PostFeverModeRewards";
    }
	
	// Update is called once per frame
	void Update ()
    {
        moneyGainedLabel.text = LocalisationController.GetFormattedStringSpecialDouble("postFeverMode_Description", gameController.feverModeCurrencyAmount);
    }

    public void CloseAndResetFeverModeAmount()
    {
        gameController.feverModeCurrencyAmount = 0;
    }
}
