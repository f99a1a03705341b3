/*
 * Grows a serialized widget's height by another widget's height, adding to it again on each Setup
 * call.
 */
using UnityEngine;

public class AnchorBasedOnTabHeight : MonoBehaviour
{

    [SerializeField]
    private UIWidget rootToAnchor;

    public void Setup(UIWidget widgetToBaseOn)
    {
        rootToAnchor.height += widgetToBaseOn.height;
    }
}
