/*
 * Shows one in-app purchase offer and hands its Unity IAP Product to the IAP controller when
 * pressed. Setup fills the icon, price and name, links drag scrolling to the list's scroll view,
 * shows the best-buy marker and tints the background by layer.
 */
using UnityEngine ;
using UnityEngine.Purchasing ;

public class SingleHCCell : MonoBehaviour
{
	[SerializeField]
	private UISprite purchaseIcon = null ;

	[SerializeField]
	private UILabel costLabel = null ;

	[SerializeField]
	private UIDragScrollView dragSV = null ;

	[SerializeField]
	private UILabel nameLabel = null ;

	[SerializeField]
	private UISprite backgroundFill = null ;

	[SerializeField]
	private GameObject bestBuyObject = null ;
	
	/// <summary>
	/// Stored by Setup and passed unchanged to BuyItem, so Setup must run before PressPurchase.
	/// </summary>
	private Product product = null ;

	private GameController gameController = null ;

	private Color lightestBlue = new Color(207f/255f, 243f/255f, 1f) ;
	private Color midBlue = new Color(169f/255f, 232f/255f,1f) ;
	private Color darkBlue = new Color(99f/255f, 214f/255f, 1f) ;

	public void Setup (GameController gC, Product prod, string spriteName, string costAmount, string nameLbl, UIScrollView sV, int layer, bool isBestBuy)
	{
		purchaseIcon.spriteName = spriteName ;
		costLabel.text = costAmount ;
		nameLabel.text = nameLbl ;

		gameController = gC ;
		product = prod ;

		dragSV.scrollView = sV ;

		bestBuyObject.SetActive(isBestBuy) ;

		// Layer 1 is lightest, 2 is mid, and 3 or any other value is dark blue.
		switch(layer)
		{
			case 1:
				backgroundFill.color = lightestBlue ;
			break ;	

			case 2:
				backgroundFill.color = midBlue ;
			break ;
			
			case 3:
				backgroundFill.color = darkBlue ;
			break ;
			
			default:
				backgroundFill.color = darkBlue ;
			break ;
		}
	}

	public void PressPurchase ()
	{
		gameController.iapController.BuyItem(this.product) ;
	}
}
