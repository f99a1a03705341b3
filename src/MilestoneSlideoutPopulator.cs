/*
 * Builds one milestone cell per entry from the investment controller under an NGUI table inside a
 * scroll view, and rebuilds them each time the object is enabled. Start and Repopulate both throw
 * away earlier cells, create fresh ones and then lay out the table and reset the scroll.
 * Repopulate waits one frame before that layout step.
 */
using UnityEngine ;
using System.Collections ;
using System.Collections.Generic ;

public class MilestoneSlideoutPopulator : BaseSlideout
{
	#region Attributes
	
	[SerializeField]
	private GameController gameController = null ;
	
	[SerializeField]
	private GameObject singleCell = null ;

	[SerializeField]
	private UIScrollView scrollView = null ;

	[SerializeField]
	private UITable table = null ;
	#endregion
	
	#region Start / Update / End
	
	void Start ()
	{
		CreateNewCells() ;
		table.Reposition() ;
		scrollView.ResetPosition() ;
	}

	private void OnEnable ()
	{
		Repopulate() ;
	}
	
	#endregion
	
	#region Functionality

	/// <summary>
	/// Destroys every tracked cell first, so repeated calls never stack duplicate rows.
	/// </summary>
	private void CreateNewCells ()
	{
		if (allCells != null && allCells.Count > 0)
		{
			foreach (GameObject go in allCells)
			{
				Destroy(go) ;
			}
		}
		
		allCells = new List<GameObject>() ;
		
		foreach (InvestmentController.MilestoneDataForUseInMenus md in gameController.investmentController.GetMilestoneDataForInvestments())
		{
			GameObject go = NGUITools.AddChild(table.gameObject, singleCell) ;
			
			SingleMilestoneCell smc = go.GetComponent<SingleMilestoneCell>() ;
			smc.Setup(md.spriteName, md.name, md.goal, md.amountOfBonus, md.goalProgress, scrollView) ;
			
			allCells.Add(go) ;
		}
	}
	
	public override void Repopulate ()
	{
		base.Repopulate();
		CreateNewCells() ;
		StartCoroutine(RepositionNextFrame());
	}

	private IEnumerator RepositionNextFrame ()
	{
		// Unity destroys objects at the end of the frame, so waiting one frame lets the table lay
		// out without the old cells still counted as children.
		yield return 0;
		table.Reposition() ;
		scrollView.ResetPosition() ;
	}

	#endregion
}
