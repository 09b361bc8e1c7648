// Stand-in for LeanTween: a tween sets its end value once its delay and time have passed on the engine clock.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType
{
    linear,
    easeInBack,
    easeOutBack,
    easeOutBounce,
    easeInOutSine
}

public class LTDescr
{
    internal GameObject target;
    internal Func<object> get;
    internal Action<object> set;
    internal object from;
    internal object to;
    internal float time;
    internal float delay;
    internal float passed;
    internal bool started;
    internal bool pingPong;
    internal int loops;
    internal Action onComplete;

    /// <summary>
    /// The ease type is ignored here, unlike LeanTween, which shapes the tween's progress with it.
    /// </summary>
    public LTDescr setEase(LeanTweenType easeType)
    {
        return this;
    }

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    public LTDescr setLoopPingPong()
    {
        pingPong = true;
        if (loops == 0)
        {
            loops = -1;
        }
        return this;
    }

    public LTDescr setRepeat(int repeat)
    {
        loops = repeat;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    // Returns true when the tween is over. Each ping-pong leg counts as one loop.
    internal bool Update(float deltaTime)
    {
        passed += deltaTime;
        if (!started && passed + 1e-5f >= delay)
        {
            started = true;
            from = get();
            passed -= delay;
        }
        if (!started || passed + 1e-5f < time)
        {
            return false;
        }
        set(to);
        if (loops == 0 || loops == 1)
        {
            if (onComplete != null)
            {
                onComplete();
            }
            return true;
        }
        if (loops > 0)
        {
            loops--;
        }
        passed -= time;
        if (pingPong)
        {
            object swap = from;
            from = to;
            to = swap;
        }
        return false;
    }
}

public static class LeanTween
{
    static List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        return Add(gameObject, delegate { return Alpha(gameObject); }, delegate (object v) { SetAlpha(gameObject, (float)v); }, to, time);
    }

    public static LTDescr alpha(RectTransform rectTrans, float to, float time)
    {
        return alpha(rectTrans.gameObject, to, time);
    }

    public static LTDescr color(RectTransform rectTrans, Color to, float time)
    {
        GameObject go = rectTrans.gameObject;
        return Add(go, delegate { Graphic g = go.GetComponent<Graphic>(); return g != null ? g.color : Color.white; },
            delegate (object v) { Graphic g = go.GetComponent<Graphic>(); if (g != null) { g.color = (Color)v; } }, to, time);
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, delegate { return t.localPosition; }, delegate (object v) { t.localPosition = (Vector3)v; }, to, time);
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, delegate { return t.localPosition.x; }, delegate (object v) { t.localPosition = With(t.localPosition, 0, v); }, to, time);
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, delegate { return t.localPosition.y; }, delegate (object v) { t.localPosition = With(t.localPosition, 1, v); }, to, time);
    }

    public static LTDescr rotate(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, delegate { return t.eulerAngles; }, delegate (object v) { t.eulerAngles = (Vector3)v; }, to, time);
    }

    public static LTDescr rotateZ(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, delegate { return t.localEulerAngles.z; }, delegate (object v) { t.localEulerAngles = With(t.localEulerAngles, 2, v); }, to, time);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, delegate { return t.localScale; }, delegate (object v) { t.localScale = (Vector3)v; }, to, time);
    }

    public static LTDescr scaleX(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, delegate { return t.localScale.x; }, delegate (object v) { t.localScale = With(t.localScale, 0, v); }, to, time);
    }

    public static void cancel(GameObject gameObject)
    {
        tweens.RemoveAll(delegate (LTDescr d) { return (object)d.target == gameObject; });
    }

    public static void cancelAll()
    {
        tweens.Clear();
    }

    // Called by the engine once a frame, after the coroutines.
    internal static void Update()
    {
        foreach (LTDescr d in tweens.ToArray())
        {
            if (!tweens.Contains(d))
            {
                continue;
            }
            bool over = d.target == null;
            if (!over)
            {
                try
                {
                    over = d.Update(Time.deltaTime);
                }
                catch (Exception e)
                {
                    Engine.Report(e);
                    over = true;
                }
            }
            if (over)
            {
                tweens.Remove(d);
            }
        }
    }

    static LTDescr Add(GameObject target, Func<object> get, Action<object> set, object to, float time)
    {
        LTDescr d = new LTDescr();
        d.target = target;
        d.get = get;
        d.set = set;
        d.to = to;
        d.time = time;
        tweens.Add(d);
        return d;
    }

    static Vector3 With(Vector3 v, int axis, object value)
    {
        float f = (float)value;
        return new Vector3(axis == 0 ? f : v.x, axis == 1 ? f : v.y, axis == 2 ? f : v.z);
    }

    static object Alpha(GameObject go)
    {
        Graphic g = go.GetComponent<Graphic>();
        return g != null ? g.color.a : 1f;
    }

    static void SetAlpha(GameObject go, float a)
    {
        Graphic g = go.GetComponent<Graphic>();
        if (g != null)
        {
            g.color.a = a;
        }
    }
}
