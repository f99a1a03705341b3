using UnityEngine;

/// <summary>
/// Tells whether its button is held down, from NGUI's OnPress messages.
/// </summary>
public class ButtonHeldHelper : MonoBehaviour
{
	public bool Pressed { get; private set; }

	void OnPress(bool isPressed)
	{
		Pressed = isPressed;
	}
}
