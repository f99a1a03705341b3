// Stand-in for NGUI's layout and helpers (UIScrollView, UIDragScrollView, UITable, UIProgressBar,
// UIRoot, UICamera, NGUITools): tables lay their children out in a column (or grid); the screen is
// Screen's size at a pixel size adjustment of 1; the host sets UICamera's last event position.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public void ResetPosition() { }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

public class UITable : MonoBehaviour
{
    public int columns;
    public Vector2 padding;

    // Lays the active children out from the top, a cell the size of the first child's widget
    // (100 by 100 without one): one column, or `columns` to a row.
    public void Reposition()
    {
        var cells = new List<Transform>();
        foreach (Transform child in transform)
            if (child != null && child.gameObject.activeSelf) cells.Add(child);
        if (cells.Count == 0) return;
        UIWidget w = cells[0].GetComponent<UIWidget>();
        float cellWidth = (w != null ? w.width : 100) + padding.x * 2;
        float cellHeight = (w != null ? w.height : 100) + padding.y * 2;
        for (int i = 0; i < cells.Count; i++)
        {
            int col = columns > 0 ? i % columns : 0, row = columns > 0 ? i / columns : i;
            cells[i].localPosition = new Vector3(col * cellWidth, -row * cellHeight, cells[i].localPosition.z);
        }
    }
}

public class UIProgressBar : MonoBehaviour
{
    [SerializeField] private float mValue = 1f;
    public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIRoot : MonoBehaviour
{
    public static float GetPixelSizeAdjustment(GameObject go) { return 1f; }
}

public class UICamera : MonoBehaviour
{
    // Where the last touch or click happened, in screen pixels; set by the host.
    public static Vector2 lastEventPosition;
}

public static class NGUITools
{
    public static Vector2 screenSize { get { return new Vector2(Screen.width, Screen.height); } }

    // Copies the prefab's hierarchy under parent, keeping its local position and its name.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        return parent != null ? prefab.Clone(parent.transform) : Object.Instantiate(prefab);
    }

    // Both ends inclusive, as NGUI's.
    public static int RandomRange(int min, int max) { return min >= max ? min : Random.Range(min, max + 1); }

    public static void MarkParentAsChanged(GameObject go) { }
}
