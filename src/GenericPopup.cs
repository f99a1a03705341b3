/*
 * Shows or hides its own game object and reports a settable identifier.
 */
using UnityEngine;

public class GenericPopup : MonoBehaviour 
{
	public string identifier;
	
	public void Enable()
	{
		gameObject.SetActive(true);
	}
	
	public void Dismiss()
	{
		gameObject.SetActive(false);
	}
	
	public string GetIdentifier()
	{
		return identifier;
	}
}
