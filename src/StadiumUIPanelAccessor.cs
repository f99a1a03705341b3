/*
 * Exposes a stadium foreground UIPanel reference through a public field for other components.
 */
using UnityEngine;

public class StadiumUIPanelAccessor : MonoBehaviour {
    public UIPanel stadiumForegroundPanel;
}
