// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite with UIAtlas, UITexture) and panels
// (UIPanel, UIDrawCall): they keep their state (text, sprite, size, colour, depth); nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

    public int width = 100;
    public int height = 100;
    public int depth;
    public Color color = Color.white;
    public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;

    public float alpha { get { return color.a; } set { color.a = value; } }

    public void MakePixelPerfect() { }
    public void SetDirty() { }
    public void SetAnchor(GameObject target, int left, int bottom, int right, int top) { }
}

public class UILabel : UIWidget
{
    [SerializeField] private string mText = "";
    public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UISpriteData
{
    public string name;
}

// An atlas is an asset: copies of a sprite share it.
public class UIAtlas : Object
{
    public List<string> spriteNames = new List<string>();
    public UIAtlas(params string[] names) { spriteNames.AddRange(names); }
    public UISpriteData GetSprite(string spriteName)
    {
        return spriteNames.Contains(spriteName) ? new UISpriteData { name = spriteName } : null;
    }
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    public UIAtlas atlas;
    public UISpriteData GetAtlasSprite() { return atlas == null ? null : atlas.GetSprite(spriteName); }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
    public Rect uvRect = new Rect(0, 0, 1, 1);
}

public class UIDrawCall
{
    public int renderQueue;
}

public class UIPanel : MonoBehaviour
{
    public int depth;
    public float alpha = 1f;
    private readonly UIDrawCall drawCall = new UIDrawCall();

    // One draw call, drawn after the panels of lower depth.
    public List<UIDrawCall> drawCalls
    {
        get { drawCall.renderQueue = 3000 + depth; return new List<UIDrawCall> { drawCall }; }
    }
}
