/*
 * Fills one milestone row with its icon, name, description, bonus text and progress value, and
 * links its drag handler to the shared scroll view.
 */
using UnityEngine ;

public class SingleMilestoneCell : MonoBehaviour
{
	[SerializeField]
	private UISprite icon = null ;
	
	[SerializeField]
	private UILabel nameLabel = null ;
	
	[SerializeField]
	private UILabel descriptionLabel = null ;
	
	[SerializeField]
	private UILabel bonusAmountLabel = null ;

	[SerializeField]
	private UIDragScrollView dragSV = null ;

	[SerializeField]
	private UIProgressBar progressBar = null ;

	
	
	public void Setup (string iconName, string milestoneName, string desc, string bonusAmt, float progressBarAmount, UIScrollView sv)
	{		
		// Keeps the slot size on the longer side after the native resize. Example: an 80×80 slot
		// with a 40×120 sprite restores height to 80, and width follows the 1:3 aspect.
		int currentWidth = icon.width ;
		int currentHeight = icon.height;
		icon.spriteName = iconName ;
		icon.MakePixelPerfect() ;
		if (icon.width >= icon.height)
		{
			icon.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth ;
			icon.width = currentWidth ;
		}
		else
		{
			icon.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight ;
			icon.height = currentHeight ;
		}
		
		nameLabel.text = milestoneName ;
		descriptionLabel.text = desc ;
		
		bonusAmountLabel.text = bonusAmt ;

		progressBar.value = progressBarAmount ;

		dragSV.scrollView = sv ;
	}
}
