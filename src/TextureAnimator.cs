/*
 * Shows the first image from a set of raw image assets on a UITexture when the scene starts.
 */
using UnityEngine;

public class TextureAnimator : MonoBehaviour {

	[SerializeField]
	private UITexture textureToChange;
	[SerializeField]
	private int numberOfFrames;
	[SerializeField]
	private float waitForTime;
	[SerializeField]
	private TextAsset[] bytesArrays;

	private Texture2D[] loadedTextures;

	private float currentWaitForTime;
	private int currentFrame = 1;

	// Use this for initialization
	void Start () {
		// LoadImage resizes the texture to fit the decoded image, so the 2 by 2 size does not
		// last. bytesArrays must have at least one element.
		Texture2D texture = new Texture2D(2,2);
		texture.LoadImage (bytesArrays [0].bytes);
		textureToChange.mainTexture = texture;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
