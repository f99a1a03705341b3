// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenAlpha, TweenScale) and TypewriterEffect:
// they run on game time in Update while enabled; a tween that reaches its end disables itself and
// runs onFinished, as NGUI's do.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public static UITweener current;
    public float duration = 1f;
    public float delay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float factor, waited;
    private bool forward = true;

    public float tweenFactor { get { return factor; } set { factor = Mathf.Clamp01(value); } }

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }
    // Enables the tween (Unity then updates it each frame); a disabled tween waits its delay again.
    public void Play(bool forward = true)
    {
        this.forward = forward;
        if (!enabled) { waited = 0; enabled = true; }
    }

    // Goes back to the start of the current direction and samples there.
    public void ResetToBeginning()
    {
        waited = 0;
        factor = forward ? 0f : 1f;
        Sample(factor, false);
    }

    public void Sample(float f, bool isFinished) { OnUpdate(Mathf.Clamp01(f), isFinished); }
    protected abstract void OnUpdate(float factor, bool isFinished);

    void Update()
    {
        float dt = Time.deltaTime;
        if (waited < delay)
        {
            waited += dt;
            if (waited < delay) return;
            dt = waited - delay;
        }
        factor += duration <= 0f ? (forward ? 1f : -1f) : (forward ? dt : -dt) / duration;
        if (forward ? factor >= 1f - 1e-5f : factor <= 1e-5f)
        {
            factor = forward ? 1f : 0f;
            Sample(factor, true);
            enabled = false;
            if (current == this) return;
            UITweener before = current;
            current = this;
            try { EventDelegate.Execute(new List<EventDelegate>(onFinished)); }
            finally { current = before; }
            return;
        }
        Sample(factor, false);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }
    protected override void OnUpdate(float f, bool isFinished) { value = Vector3.Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }
    protected override void OnUpdate(float f, bool isFinished) { value = Vector3.Lerp(from, to, f); }
}

// Fades the UIWidget (or UIPanel) on its object.
public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    private float alpha = 1f;

    public float value
    {
        get
        {
            UIWidget w = GetComponent<UIWidget>();
            if (w != null) return w.alpha;
            UIPanel p = GetComponent<UIPanel>();
            return p != null ? p.alpha : alpha;
        }
        set
        {
            alpha = value;
            UIWidget w = GetComponent<UIWidget>();
            if (w != null) w.alpha = value;
            UIPanel p = GetComponent<UIPanel>();
            if (p != null) p.alpha = value;
        }
    }

    protected override void OnUpdate(float f, bool isFinished) { value = from + (to - from) * f; }
}

// Types out the text of the UILabel on its object, charsPerSecond on game time.
public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 20;
    private UILabel label;
    private string fullText = "";
    private float shown;
    private bool active;

    public bool isActive { get { return active; } }

    // Takes the label's text as the full text, blanks the label and starts typing.
    public void ResetToBeginning()
    {
        label = GetComponent<UILabel>();
        if (label == null) return;
        fullText = label.text;
        shown = 0;
        label.text = "";
        active = fullText.Length > 0;
    }

    // Shows the whole text at once.
    public void Finish()
    {
        if (!active) return;
        active = false;
        if (label != null) label.text = fullText;
    }

    void Update()
    {
        if (!active) return;
        if (label == null) { active = false; return; }
        shown += Time.deltaTime * charsPerSecond;
        int count = Math.Min(fullText.Length, (int)shown);
        label.text = fullText.Substring(0, count);
        if (count >= fullText.Length) active = false;
    }
}
