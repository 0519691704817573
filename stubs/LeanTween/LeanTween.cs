// Stand-in for the LeanTween package: value, move, colour and delayed-call tweens that the engine runs each frame on unscaled time.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The easing curves a tween can follow.
/// </summary>
public enum LeanTweenType
{
    /// <summary>
    /// This stub defines only four of LeanTween's ease types. Code that names any other LeanTween
    /// ease will not compile against it.
    /// </summary>
    linear,
    easeOutBack,
    easeInBack,
    easeOutElastic
}

/// <summary>
/// One tween: its target object, timing, ease, looping and callbacks. Each setter returns the tween.
/// </summary>
public class LTDescr
{
    /// <remarks>Absorbs the rounding of summed frame times, so a 0.25 s leg ends on its 15th 1/60 s frame.</remarks>
    private const float Epsilon = 1e-5f;

    internal GameObject target;
    internal bool hasTarget;
    internal float time;
    internal float delay;
    internal float passed;
    internal float direction = 1f;
    internal int loops = 1;
    internal bool pingPong;
    internal bool isCall;
    internal bool paused;
    internal bool started;
    internal bool removed;
    internal LeanTweenType ease = LeanTweenType.linear;

    internal Action begin;
    internal Func<float, float> apply;
    internal Action onStart;
    internal Action<float> onUpdateFloat;
    internal Action<Color> onUpdateColor;
    internal Action onComplete;

    public LTDescr setOnStart(Action onStart)
    {
        this.onStart = onStart;
        return this;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        onUpdateFloat = onUpdate;
        return this;
    }

    public LTDescr setOnUpdate(Action<Color> onUpdate)
    {
        onUpdateColor = onUpdate;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    public LTDescr setEase(LeanTweenType ease)
    {
        this.ease = ease;
        return this;
    }

    /// <remarks>-1 repeats for ever; a repeating delayedCall calls its action at the end of every period.</remarks>
    public LTDescr setRepeat(int repeat)
    {
        loops = repeat;
        return this;
    }

    public LTDescr setLoopPingPong()
    {
        pingPong = true;
        loops = -1;
        return this;
    }

    /// <summary>
    /// Advances the tween by dt seconds; true once its last loop has ended.
    /// </summary>
    internal bool Step(float dt)
    {
        if (!started)
        {
            delay -= dt;
            if (delay > Epsilon)
            {
                return false;
            }
            dt = Math.Max(0f, -delay);
            delay = 0f;
            started = true;
            begin?.Invoke();
            onStart?.Invoke();
            if (removed)
            {
                return false;
            }
        }
        passed += dt * direction;
        bool legEnded = time <= 0f || (direction > 0f ? passed >= time - Epsilon : passed <= Epsilon);
        Apply(legEnded ? (direction > 0f ? 1f : 0f) : passed / time);
        if (!legEnded || removed)
        {
            return false;
        }
        if (loops > 0 && --loops == 0)
        {
            return true;
        }
        if (pingPong)
        {
            direction = -direction;
            passed = direction < 0f ? 2f * time - passed : -passed;
        }
        else
        {
            passed -= time;
            if (isCall)
            {
                onComplete?.Invoke();
            }
        }
        return false;
    }

    private void Apply(float ratio)
    {
        float k = Ease(ease, ratio);
        float reported = apply != null ? apply(k) : k;
        onUpdateFloat?.Invoke(reported);
    }

    internal static float Ease(LeanTweenType type, float t)
    {
        if (t <= 0f)
        {
            return 0f;
        }
        if (t >= 1f)
        {
            return 1f;
        }
        const float s = 1.70158f;
        switch (type)
        {
            case LeanTweenType.easeOutBack:
                t -= 1f;
                return t * t * ((s + 1f) * t + s) + 1f;
            case LeanTweenType.easeInBack:
                return t * t * ((s + 1f) * t - s);
            case LeanTweenType.easeOutElastic:
                return MathF.Pow(2f, -10f * t) * MathF.Sin((t - 0.075f) * (2f * MathF.PI) / 0.3f) + 1f;
            default:
                return t;
        }
    }
}

/// <summary>
/// Starts, cancels, pauses and queries tweens; the engine advances them once per frame.
/// </summary>
public static class LeanTween
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr value(float from, float to, float time)
    {
        return value(null, from, to, time);
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        return Add(gameObject, time, null, k => Lerp(from, to, k));
    }

    public static LTDescr value(GameObject gameObject, Color from, Color to, float time)
    {
        LTDescr d = Add(gameObject, time, null, null);
        d.apply = k =>
        {
            d.onUpdateColor?.Invoke(Lerp(from, to, k));
            return k;
        };
        return d;
    }

    public static LTDescr move(RectTransform rectTransform, Vector2 to, float time)
    {
        Vector2 from = default;
        return Add(rectTransform.gameObject, time, () => from = rectTransform.anchoredPosition, k =>
        {
            rectTransform.anchoredPosition = new Vector2(Lerp(from.x, to.x, k), Lerp(from.y, to.y, k));
            return k;
        });
    }

    public static LTDescr move(RectTransform rectTransform, Vector3 to, float time)
    {
        return move(rectTransform, new Vector2(to.x, to.y), time);
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        Vector3 from = default;
        return Add(gameObject, time, () => from = t.position, k =>
        {
            t.position = new Vector3(Lerp(from.x, to.x, k), Lerp(from.y, to.y, k), Lerp(from.z, to.z, k));
            return k;
        });
    }

    public static LTDescr move(GameObject gameObject, Vector2 to, float time)
    {
        return move(gameObject, new Vector3(to.x, to.y, gameObject.transform.position.z), time);
    }

    public static LTDescr moveY(RectTransform rectTransform, float to, float time)
    {
        float from = 0f;
        return Add(rectTransform.gameObject, time, () => from = rectTransform.anchoredPosition.y, k =>
        {
            rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, Lerp(from, to, k));
            return k;
        });
    }

    /// <remarks>Tints the Graphic (Image or text) on the RectTransform's object.</remarks>
    public static LTDescr color(RectTransform rectTransform, Color to, float time)
    {
        UnityEngine.UI.Graphic graphic = null;
        Color from = to;
        return Add(rectTransform.gameObject, time, () =>
        {
            graphic = rectTransform.GetComponent<UnityEngine.UI.Graphic>();
            from = graphic != null ? graphic.color : to;
        }, k =>
        {
            if (graphic != null)
            {
                graphic.color = Lerp(from, to, k);
            }
            return k;
        });
    }

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        return delayedCall(null, delayTime, callback);
    }

    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
    {
        LTDescr d = Add(gameObject, delayTime, null, null);
        d.isCall = true;
        d.onComplete = callback;
        return d;
    }

    public static void cancel(GameObject gameObject)
    {
        foreach (LTDescr d in tweens.ToArray())
        {
            if (gameObject is not null && ReferenceEquals(d.target, gameObject))
            {
                Remove(d);
            }
        }
    }

    public static void cancel(RectTransform rectTransform)
    {
        if (rectTransform != null)
        {
            cancel(rectTransform.gameObject);
        }
    }

    public static void cancelAll()
    {
        foreach (LTDescr d in tweens.ToArray())
        {
            Remove(d);
        }
    }

    public static bool isTweening(GameObject gameObject)
    {
        return gameObject != null && tweens.Exists(d => ReferenceEquals(d.target, gameObject));
    }

    public static bool isTweening(RectTransform rectTransform)
    {
        return rectTransform != null && isTweening(rectTransform.gameObject);
    }

    /// <remarks>Only the tweens that exist now are paused; later ones run.</remarks>
    public static void pauseAll()
    {
        tweens.ForEach(d => d.paused = true);
    }

    public static void resumeAll()
    {
        tweens.ForEach(d => d.paused = false);
    }

    /// <summary>
    /// Advances every tween that existed when the frame's tween step began.
    /// </summary>
    internal static void Update(float unscaledDt)
    {
        // This stub has no per-tween time setting, so every tween advances by the same dt passed
        // in here, which is named as unscaled time. LeanTween instead steps each tween by
        // Time.deltaTime unless that tween is set to ignore the time scale.
        foreach (LTDescr d in tweens.ToArray())
        {
            if (d.removed)
            {
                continue;
            }
            if (d.hasTarget && d.target == null)
            {
                Remove(d);
                continue;
            }
            try
            {
                if (!d.paused && d.Step(unscaledDt) && !d.removed)
                {
                    Remove(d);
                    d.onComplete?.Invoke();
                }
            }
            catch (Exception e)
            {
                Remove(d);
                Engine.Report(e);
            }
        }
    }

    internal static void Reset()
    {
        cancelAll();
    }

    private static LTDescr Add(GameObject target, float time, Action begin, Func<float, float> apply)
    {
        LTDescr d = new LTDescr
        {
            target = target,
            hasTarget = target is not null,
            time = time,
            begin = begin,
            apply = apply
        };
        tweens.Add(d);
        return d;
    }

    private static void Remove(LTDescr d)
    {
        d.removed = true;
        tweens.Remove(d);
    }

    private static float Lerp(float from, float to, float k)
    {
        return from * (1f - k) + to * k;
    }

    private static Color Lerp(Color from, Color to, float k)
    {
        return new Color(Lerp(from.r, to.r, k), Lerp(from.g, to.g, k), Lerp(from.b, to.b, k), Lerp(from.a, to.a, k));
    }
}
