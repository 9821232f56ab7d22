// Stand-in for the LeanTween tween library: value (float and Vector2), scale and moveLocal tweens that
// advance each frame with their ease, end exactly on their target, call their completion, and stop
// when their GameObject is destroyed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Only seven ease types exist here; LeanTween's own LeanTweenType has many more, such as
/// easeInQuad or easeInOutSine.
/// </summary>
public enum LeanTweenType { linear, easeOutQuad, easeInCubic, easeOutCubic, easeInExpo, easeOutExpo, easeOutBack }

public class LTDescr
{
    internal GameObject target;
    internal float time, passed;
    internal Action<float> apply;
    internal Action onComplete;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal bool paused;

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }

    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

    internal static float Ease(LeanTweenType type, float t)
    {
        switch (type)
        {
            case LeanTweenType.easeOutQuad: return 1 - (1 - t) * (1 - t);
            case LeanTweenType.easeInCubic: return t * t * t;
            case LeanTweenType.easeOutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
            case LeanTweenType.easeInExpo: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * t - 10);
            case LeanTweenType.easeOutExpo: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
            case LeanTweenType.easeOutBack:
                const float s = 1.70158f;
                float u = t - 1;
                return 1 + (s + 1) * u * u * u + s * u * u;
            default: return t;
        }
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LTDescr Add(GameObject target, float time, Action<float> apply)
    {
        LTDescr d = new LTDescr { target = target, time = time, apply = apply };
        tweens.Add(d);
        return d;
    }

    static float Lerp(float a, float b, float t) { return t >= 1 ? b : a + (b - a) * t; }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return Add(gameObject, time, t => callOnUpdate(Lerp(from, to, t)));
    }

    public static LTDescr value(GameObject gameObject, Action<Vector2> callOnUpdate, Vector2 from, Vector2 to, float time)
    {
        return Add(gameObject, time, t => callOnUpdate(new Vector2(Lerp(from.x, to.x, t), Lerp(from.y, to.y, t))));
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = gameObject.transform.localScale;
        return Add(gameObject, time, t => gameObject.transform.localScale = new Vector3(Lerp(from.x, to.x, t), Lerp(from.y, to.y, t), Lerp(from.z, to.z, t)));
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = gameObject.transform.localPosition;
        return Add(gameObject, time, t => gameObject.transform.localPosition = new Vector3(Lerp(from.x, to.x, t), Lerp(from.y, to.y, t), Lerp(from.z, to.z, t)));
    }

    /// <summary>
    /// There is no resumeAll here, unlike in LeanTween, so paused tweens stay paused until reset
    /// drops them.
    /// </summary>
    public static void pauseAll() { foreach (LTDescr d in tweens) d.paused = true; }

    /// <summary>Drops every tween; their completions are not called.</summary>
    public static void reset() { tweens.Clear(); }

    internal static void Step(float dt)
    {
        foreach (LTDescr d in tweens.ToList())
        {
            if (!tweens.Contains(d) || d.paused) continue;
            if (!d.target) { tweens.Remove(d); continue; }
            d.passed += dt;
            float ratio = d.time <= 0 ? 1 : Math.Min(1f, d.passed / d.time);
            Engine.Guard("tween on " + d.target.name, () => d.apply(ratio >= 1 ? 1 : LTDescr.Ease(d.ease, ratio)));
            if (ratio >= 1)
            {
                tweens.Remove(d);
                if (d.onComplete != null) Engine.Guard("tween completion on " + d.target.name, d.onComplete);
            }
        }
    }
}
