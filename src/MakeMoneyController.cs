/*
 * Floating money popup: SetDetails prefixes the amount with a dollar sign, then tweens the object
 * 100 units up from where it is while fading it, and Destroy removes the object.
 */
using UnityEngine;

public class MakeMoneyController : MonoBehaviour {

	[ SerializeField ] private UILabel howMuchMoney;
	[SerializeField] private TweenPosition tweenie;
	[SerializeField] private TweenAlpha tweenai;

	public void SetDetails(string moneyMade) {
		howMuchMoney.text = "$" + moneyMade;
		howMuchMoney.depth = 11;
		tweenie.from = this.transform.localPosition;
		tweenie.to = new Vector2(this.transform.localPosition.x, this.transform.localPosition.y + 100);
		tweenie.PlayForward();
		tweenai.PlayForward();
	}//make money

	public void Destroy(){
		Destroy(this.gameObject);
	}//destory game object
}
