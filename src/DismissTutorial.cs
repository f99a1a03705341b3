using UnityEngine;

/// <summary>
/// A tap area over the screen that dismisses a tutorial message while its collider is on.
/// </summary>
public class DismissTutorial : MonoBehaviour
{
	[SerializeField]
	private BoxCollider boxCollider;

	public void EnableCollider()
	{
		boxCollider.enabled = true;
	}

	public void DisableCollider()
	{
		boxCollider.enabled = false;
	}

	void OnClick()
	{
		EventManager.TriggerEvent("tutorialDismisser", null);
	}
}
