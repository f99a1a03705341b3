/*
 * Replaces the sibling UILabel's text once, at Start, with the localized string for labelKey.
 */
using UnityEngine;

public class LocaliseUILabelHelper : MonoBehaviour {
    [SerializeField]
    private string labelKey;

	void Start () {
        gameObject.GetComponent<UILabel>().text = LocalisationController.GetString(labelKey);
	}
}
