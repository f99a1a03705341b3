/*
 * Each frame sizes the background to the screen in UI units, minus the top bar's height; a
 * 1920-pixel screen at ratio 1 with a 120 bar gives 1800.
 */
using UnityEngine;

public class SizeHeightOfSlideout : MonoBehaviour {

    [SerializeField]
    private UIWidget topBarWidget;
    [SerializeField]
    private UIWidget background;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        float ratio = UIRoot.GetPixelSizeAdjustment(background.gameObject);
        background.height = Mathf.CeilToInt(NGUITools.screenSize.y * ratio) - topBarWidget.height;
        background.width = Mathf.CeilToInt(NGUITools.screenSize.x * ratio) ;
	}
}
