// Stand-in for the NGUI user-interface kit: only the members the scripts call. Widgets and panels keep
// their text, texture, sprite, size and alpha (nothing is drawn); the host's click is the OnClick message,
// which UIEventListener hands on; tweens run frame by frame while enabled.
using System;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public enum Scaling
    {
        Flexible,
    }

    public Scaling scalingStyle = Scaling.Flexible;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;

    // The screen's height, kept between minimumHeight and maximumHeight.
    public int activeHeight { get { return Math.Max(minimumHeight, Math.Min(maximumHeight, Screen.height)); } }
}

public class UIWidget : MonoBehaviour
{
    public int width = 100;
    public int height = 100;
    public float alpha = 1f;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UIPanel : MonoBehaviour
{
    public int startingRenderQueue = 3000;
    public float alpha = 1f;
}

public class UIAnchor : MonoBehaviour
{
    public Vector2 pixelOffset;
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    void OnClick()
    {
        if (onClick != null)
            onClick(gameObject);
    }

    public static UIEventListener Get(GameObject go)
    {
        return NGUITools.AddMissingComponent<UIEventListener>(go);
    }
}

public static class NGUITools
{
    // The object itself first, then its parents.
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go == null ? null : FindInParents<T>(go.transform);
    }

    public static T FindInParents<T>(Transform trans) where T : Component
    {
        for (; trans != null; trans = trans.parent)
        {
            T found = trans.GetComponent<T>();
            if (found != null)
                return found;
        }
        return null;
    }

    public static T AddMissingComponent<T>(GameObject go) where T : Component
    {
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }
}

// Moves its factor from 0 to 1 over duration seconds while enabled: Once stops at 1 and disables itself,
// Loop starts again, PingPong turns back.
public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public Style style = Style.Once;
    public float duration = 1f;
    float mFactor;
    float mDirection = 1f;

    public void Play()
    {
        enabled = true;
    }

    void Update()
    {
        mFactor += duration > 0f ? mDirection * Time.deltaTime / duration : 1f;
        if (mFactor >= 1f && style == Style.Once)
        {
            mFactor = 1f;
            enabled = false;
        }
        else if (mFactor >= 1f && style == Style.Loop)
            mFactor -= 1f;
        else if (mFactor >= 1f || mFactor <= 0f)
        {
            mFactor = mFactor >= 1f ? 2f - mFactor : -mFactor;
            mDirection = -mDirection;
        }
        OnUpdate(mFactor);
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}

// Fades the widget or the panel on its object.
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        float alpha = from + (to - from) * factor;
        UIWidget widget = GetComponent<UIWidget>();
        UIPanel panel = GetComponent<UIPanel>();
        if (widget != null)
            widget.alpha = alpha;
        if (panel != null)
            panel.alpha = alpha;
    }
}
