// Stand-in for the iTween tween library: ScaleTo, MoveTo, FadeTo and PunchScale run on the object
// over scaled or unscaled time, with linear easing, and then send their oncomplete message; Stop
// ends an object's tweens. Not the real library.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeOutElastic,
        easeInOutElastic,
        easeOutBounce,
        easeInOutBounce,
        easeOutBack,
        easeInBack,
        easeInOutBack
    }

    public enum LoopType
    {
        pingPong
    }

    string kind;
    Hashtable args;
    float delay;
    float duration;
    float elapsed;
    bool begun;
    Vector3 from;
    Vector3 to;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }

        return hash;
    }

    /// <summary>Local scale to "x", "y", "z".</summary>
    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, "scale", args);

    /// <summary>World position to "x", "y", "z".</summary>
    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, "move", args);

    /// <summary>The alpha of the renderer's material colour to "alpha".</summary>
    public static void FadeTo(GameObject target, Hashtable args) => Launch(target, "fade", args);

    /// <summary>Local scale shaken by "x", "y", "z", ending where it began.</summary>
    public static void PunchScale(GameObject target, Hashtable args) => Launch(target, "punch", args);

    public static void Stop(GameObject target)
    {
        foreach (var tween in target.components.OfType<iTween>().ToArray())
        {
            tween.End();
        }
    }

    static void Launch(GameObject target, string kind, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.delay = tween.Arg("delay", 0);
        tween.duration = tween.Arg("time", 1);
    }

    void End()
    {
        enabled = false;
        Destroy(this);
    }

    Vector3 Value
    {
        get => kind == "move" ? transform.position
            : kind == "fade" ? new Vector3(renderer.material.color.a, 0, 0)
            : transform.localScale;
        set
        {
            if (kind == "move")
            {
                transform.position = value;
            }
            else if (kind == "fade")
            {
                renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, value.x);
            }
            else
            {
                transform.localScale = value;
            }
        }
    }

    float Arg(string key, float fallback) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;

    void Update()
    {
        float dt = args["ignoretimescale"] is true ? Time.unscaledDeltaTime : Time.deltaTime;
        if ((delay -= dt) > 0)
        {
            return;
        }

        if (!begun)
        {
            // A tween that begins replaces the running one of the same kind on the object.
            foreach (var running in gameObject.components.OfType<iTween>().Where(t => t != this && t.kind == kind && t.begun).ToArray())
            {
                running.End();
            }

            begun = true;
            from = Value;
            to = kind == "fade" ? new Vector3(Arg("alpha", 0), 0, 0)
                : kind == "punch" ? new Vector3(Arg("x", 0), Arg("y", 0), Arg("z", 0))
                : new Vector3(Arg("x", from.x), Arg("y", from.y), Arg("z", from.z));
        }

        elapsed += dt;
        float t = duration > 0 ? elapsed / duration : 1;
        if (args["looptype"] is LoopType.pingPong)
        {
            t %= 2;
            Value = Vector3.Lerp(from, to, t > 1 ? 2 - t : t);
            return;
        }

        t = Mathf.Clamp01(t);
        Value = kind == "punch" ? from + to * (MathF.Sin(t * Mathf.PI * 4) * (1 - t)) : Vector3.Lerp(from, to, t);
        if (t >= 1)
        {
            End();
            var target = args["oncompletetarget"] as GameObject ?? gameObject;
            if (args["oncomplete"] is string message)
            {
                target.SendMessage(message, args["oncompleteparams"]);
            }
        }
    }
}
