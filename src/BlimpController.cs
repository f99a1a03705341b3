/*
 * Drifts a blimp texture sideways each frame while bobbing it vertically on a sine wave, and snaps
 * it back to its starting position once it passes the screen edge.
 */
using UnityEngine;

public class BlimpController : MonoBehaviour {

    [SerializeField]
    private UITexture blimp;
    [SerializeField]
    public GameObject blimpObject;
    private float initialBlimpY;
    private float initialBlimpX;
    private Vector2 backBlimpPos;
    [SerializeField]
    private float strengthOfFloat = 0.01f;
    [SerializeField]
    private float moveSpeed = 0.0005f;
    [SerializeField]
    private bool moveRight = true;


	// Use this for initialization
	void Start () {
        initialBlimpY = blimp.transform.position.y;
        initialBlimpX = blimp.transform.position.x;
	}
	
	// Update is called once per frame
	void Update () {
        //position of blimp
        backBlimpPos = blimp.gameObject.transform.position;
        // Y is rebuilt from the start height every frame rather than accumulated, so with
        // strengthOfFloat 0.01 the blimp swings at most 0.01 above and below it.
        backBlimpPos.y = initialBlimpY + Mathf.Sin(Time.time) * strengthOfFloat;
        blimp.gameObject.transform.position = backBlimpPos;
        // Moves by moveSpeed per frame, not per second; moveRight only selects which edge is
        // checked below, while the travel direction comes from the sign of moveSpeed.
        blimp.gameObject.transform.Translate(moveSpeed, 0, 0);
        if (moveRight) {
            // Local x is compared against the full screen width, and the reset restores the world
            // position recorded in Start.
            if (blimp.transform.localPosition.x > NGUITools.screenSize.x) {
                blimp.transform.position = new Vector3(initialBlimpX, initialBlimpY, blimp.transform.position.z);
            }
        }
        else {
            if (blimp.transform.localPosition.x < (0 - NGUITools.screenSize.x)) {
                blimp.transform.position = new Vector3(initialBlimpX, initialBlimpY, blimp.transform.position.z);
            }
        }
        
    }
}
