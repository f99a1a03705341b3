/*
 * Confirmation popup identified as "AreYouSure"; confirming calls FakeReset on the GameController
 * assigned in the inspector.
 */
using UnityEngine;

public class AreYouSurePopup : GenericPopup
{
	#region Private properties
	[SerializeField]
	private GameController gC;
	#endregion

	#region MonoBehaviour functions
	
	void Start()
	{
		identifier = "AreYouSure";
	}

	#endregion

	#region Public functions

	public void ActuallyResetGame()
	{
		gC.FakeReset();
	}

	#endregion
}
