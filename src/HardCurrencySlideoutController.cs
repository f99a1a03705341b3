/*
 * Opens the hard-currency store slideout only when the purchase controller reports it is
 * initialized, otherwise showing the NoIAP popup; opening and closing also toggle the back
 * collider and the populator object.
 */
using UnityEngine;

public class HardCurrencySlideoutController : SlideoutController {

	[SerializeField]
	private GameController gameController;

    [SerializeField]
    private HardCurrencyStorePopulator hCPopulator;
    
    public override void CloseSlideout() {
		base.CloseSlideout();
		SetBackCollider(false);

        hCPopulator.gameObject.SetActive(false);
        
    }

	public override void OpenSlideout() {
		if (gameController.iapController.IsInitialized()){
			base.OpenSlideout();
			SetBackCollider(true);

	        hCPopulator.gameObject.SetActive(true);
		}else {
			gameController.popupController.OpenPopup("NoIAP");
		}
    }
}
