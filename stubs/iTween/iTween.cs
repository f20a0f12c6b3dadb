// Stand-in for the iTween tweening library: MoveTo ("position" in the world) and ScaleTo ("scale") run
// frame by frame over "time" seconds along the "easetype" curve and end on the target.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeOutBack,
    }

    bool mMove;
    Vector3 mFrom;
    Vector3 mTo;
    float mTime;
    float mElapsed;
    EaseType mEase;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, true);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, false);
    }

    static void Launch(GameObject target, Hashtable args, bool move)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.mMove = move;
        tween.mFrom = move ? target.transform.position : target.transform.localScale;
        tween.mTo = (Vector3)args[move ? "position" : "scale"];
        tween.mTime = Convert.ToSingle(args["time"]);
        tween.mEase = (EaseType)args["easetype"];
    }

    void Update()
    {
        mElapsed += Time.deltaTime;
        float t = mTime > 0f ? Math.Min(1f, mElapsed / mTime) : 1f;
        // easeOutBack overshoots the target a little before settling on it.
        float eased = mEase == EaseType.linear ? t : 1f + 2.70158f * (t - 1f) * (t - 1f) * (t - 1f) + 1.70158f * (t - 1f) * (t - 1f);
        Vector3 value = mFrom + (mTo - mFrom) * eased;
        if (mMove)
            transform.position = value;
        else
            transform.localScale = value;
        if (t >= 1f)
            Destroy(this);
    }
}
