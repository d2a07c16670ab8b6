// Stand-in for LeanTween: tweens interpolate linearly over the engine's frame time and fire their
// callbacks; the ease setters are accepted and change nothing. Advanced by EngineHost.Step.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LTDescr
{
    internal GameObject target;
    internal bool hasTarget, isCallback, cancelled;
    internal float time, passed;
    internal int loops = 1;
    internal Action<float> apply;
    internal Action<float> onUpdate;
    internal Action onComplete;

    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
    /// <summary>Plays the tween this many times in all; -1 repeats for ever.</summary>
    public LTDescr setRepeat(int repeat) { loops = repeat; return this; }
    public LTDescr setEaseOutQuart() { return this; }
    public LTDescr setEaseInOutSine() { return this; }
    public LTDescr setEaseInBack() { return this; }
    public LTDescr setEaseOutBack() { return this; }
    public LTDescr setEaseInOutExpo() { return this; }

    /// <summary>Moves on by dt; false once the tween is over.</summary>
    internal bool Advance(float dt)
    {
        if (cancelled || (hasTarget && target == null)) return false;
        passed += dt;
        float ratio = time <= 0 ? 1 : Math.Min(passed / time, 1);
        apply?.Invoke(ratio);
        if (ratio < 1) return true;
        if (loops == 1 || loops == 0)
        {
            onComplete?.Invoke();
            return false;
        }
        // A repeating delayed call fires on every loop; other tweens only after the last one.
        if (isCallback) onComplete?.Invoke();
        if (loops > 0) loops--;
        passed = time <= 0 ? 0 : passed - time;
        return !cancelled;
    }
}

public static class LeanTween
{
    internal static readonly List<LTDescr> tweens = new List<LTDescr>();

    internal static void Update(float dt)
    {
        foreach (var t in tweens.ToList())
        {
            bool alive = false;
            EngineHost.Guard(() => alive = t.Advance(dt));
            if (!alive) tweens.Remove(t);
        }
    }

    static LTDescr Add(GameObject go, float time, Action<float> apply)
    {
        var d = new LTDescr { target = go, hasTarget = go is object, time = time, apply = apply };
        tweens.Add(d);
        return d;
    }

    static float Lerp(float a, float b, float t) { return a + (b - a) * t; }

    public static LTDescr value(GameObject go, float from, float to, float time)
    {
        LTDescr d = null;
        d = Add(go, time, r => d.onUpdate?.Invoke(Lerp(from, to, r)));
        return d;
    }

    public static LTDescr value(GameObject go, Action<float> callOnUpdate, float from, float to, float time)
    {
        return value(go, from, to, time).setOnUpdate(callOnUpdate);
    }

    public static LTDescr delayedCall(float delayTime, Action callback) { return delayedCall(null, delayTime, callback); }

    public static LTDescr delayedCall(GameObject go, float delayTime, Action callback)
    {
        var d = Add(go, delayTime, null).setOnComplete(callback);
        d.isCallback = true;
        return d;
    }

    public static LTDescr scale(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        Vector3 from = t.localScale;
        return Add(go, time, r => t.localScale = Vector3.Lerp(from, to, r));
    }

    public static LTDescr move(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        Vector3 from = t.position;
        return Add(go, time, r => t.position = Vector3.Lerp(from, to, r));
    }

    public static LTDescr moveLocalY(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        float from = t.localPosition.y;
        return Add(go, time, r => t.localPosition = new Vector3(t.localPosition.x, Lerp(from, to, r), t.localPosition.z));
    }

    public static LTDescr rotate(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        Vector3 from = t.localRotation.euler;
        return Add(go, time, r => t.localRotation = Quaternion.Euler(Lerp(from.x, to.x, r), Lerp(from.y, to.y, r), Lerp(from.z, to.z, r)));
    }

    /// <summary>Stops every tween on go without firing its callbacks.</summary>
    public static void cancel(GameObject go)
    {
        foreach (var t in tweens.Where(t => t.hasTarget && ReferenceEquals(t.target, go))) t.cancelled = true;
    }
}

public static class LeanTweenExt
{
    public static LTDescr LeanRotateZ(this GameObject go, float to, float time)
    {
        Vector3 e = go.transform.localRotation.euler;
        return LeanTween.rotate(go, new Vector3(e.x, e.y, to), time);
    }

    public static LTDescr LeanMoveLocalY(this GameObject go, float to, float time) { return LeanTween.moveLocalY(go, to, time); }

    /// <summary>Turns go by degrees about the local axis (only z is kept, as for UI).</summary>
    public static LTDescr LeanRotateAroundLocal(this GameObject go, Vector3 axis, float degrees, float time)
    {
        Vector3 e = go.transform.localRotation.euler;
        return LeanTween.rotate(go, new Vector3(e.x, e.y, e.z + degrees * axis.z), time);
    }
}
