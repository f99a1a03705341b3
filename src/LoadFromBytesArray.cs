/*
 * Decodes image bytes from a TextAsset into a Texture2D, shows it on a UITexture, and destroys the
 * texture with this component.
 */
using UnityEngine;

public class LoadFromBytesArray : MonoBehaviour
{
    public TextAsset imageAsset;
    public UITexture texture;
	private Texture2D tex;

    public void Start()
    {
        // LoadImage resizes the texture to the image, so 2x2 is only a starting size.
        tex = new Texture2D(2, 2, TextureFormat.ARGB32, false);
        tex.LoadImage(imageAsset.bytes);
        texture.mainTexture = tex;
    }

	void OnDestroy()
	{
		Destroy(tex);
	}
}
