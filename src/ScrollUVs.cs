using UnityEngine;

public class ScrollUVs : MonoBehaviour {

    [SerializeField]
    private UITexture textureToScroll;
    [SerializeField]
    private float speed;
    private Rect rect;

	// Use this for initialization
	void Start () {

        rect = textureToScroll.uvRect;
	}
	
	// Update is called once per frame
	void Update () {
        rect.x += speed;
        if (rect.x < -1) {
            rect.x = 0;
        }
        textureToScroll.uvRect = rect;
	}
}
