/*
 * Rewrites both currency labels every frame. The soft currency value comes as a formatted string
 * and gets a "$" prefix.
 */
using UnityEngine;

public class TopBarUIPopulator : MonoBehaviour {
	[SerializeField]
	private GameController gameController;
	[SerializeField]
	private UILabel currentSoftCurrencyLabel;
	[SerializeField]
	private UILabel currentHardCurrencyLabel;

	void Start () 
	{

	}

	void Update(){
		currentSoftCurrencyLabel.text = "$" + gameController.currencyController.GetCurrentSoftCurrencyString();
		currentHardCurrencyLabel.text =  gameController.currencyController.GetHardCurrency().ToString();
	}
}
