/*
 * Keeps a renderer drawn just behind a UI panel by setting its materials' render queue one below
 * the panel's first draw call in every LateUpdate. With no usable panel, it takes the stadium
 * populator's current foreground panel and tries again next frame.
 */
using UnityEngine;

public class UISortBehaviour : MonoBehaviour {
    public UIPanel widgetInFrontOfMe;
    public StadiumPopulator theStadiumPopulator;
	
    [System.NonSerialized]
    private Renderer m_renderer;
    private bool renderQueueSet;

    void Awake ()
    {
        m_renderer = GetComponent<Renderer>();
    }

    void LateUpdate () {
        //if I'm a UIWidget find out what widget is in front of me
        if (widgetInFrontOfMe != null && widgetInFrontOfMe.drawCalls != null) {
            if (widgetInFrontOfMe.drawCalls.Count > 0) {
                // A first draw call at queue 3000 gives 2999 for every material, so they render
                // before the panel.
                int renderQ = widgetInFrontOfMe.drawCalls[0].renderQueue - 1;
                foreach(Material m in m_renderer.materials) {
                    m.renderQueue = renderQ;
                    renderQueueSet = true;
                }
            }
        }
        else if (theStadiumPopulator != null) {
            widgetInFrontOfMe = theStadiumPopulator.currentStadiumForegroundPanel;
        }
	}
}
