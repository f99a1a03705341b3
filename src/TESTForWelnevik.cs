using UnityEngine;
using UnityEngine.Purchasing;

public class TESTForWelnevik : MonoBehaviour {


	[SerializeField]
	private GameController gameController;


	void Start(){

	}

	void Update () {
	
	}

	public void DoStuff(){
		if (!gameController.iapController.IsInitialized()) //if the IAP Controller isn't initialized, then we can't buy things. Sorry
		{
			Debug.LogError("IAPs not initialized.");
			return;
		}

		Product prod = gameController.iapController.GetAvailableInAppPurchases()[0]; //gets the one and only IAP


		gameController.iapController.BuyItem(prod);

	}
}
