// Stand-in of the iTween plugin: each tween is a component on its object that runs on the engine's frame
// loop. Motion is linear (easetype is accepted and ignored); keys are case-insensitive and take int,
// float or double values. At the end the oncomplete message goes, with oncompleteparams, to
// oncompletetarget (by default the tweened object). As in iTween, a tween that starts stops a running one
// of the same kind on the same object, and one with the very same arguments is dropped.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutBack, easeInOutBack, easeOutBounce, easeOutElastic }

    enum Kind { MoveTo, MoveFrom, MoveAdd, RotateTo, ScaleTo, ScaleFrom, PunchScale }

    Kind kind;
    string type;
    Hashtable args;
    float time, startTime, elapsed;
    bool isLocal, running, done;
    Vector3 from, to;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, Kind.MoveTo, "move");
    public static void MoveFrom(GameObject target, Hashtable args) => Launch(target, args, Kind.MoveFrom, "move");
    public static void RotateTo(GameObject target, Hashtable args) => Launch(target, args, Kind.RotateTo, "rotate");
    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, args, Kind.ScaleTo, "scale");
    public static void ScaleFrom(GameObject target, Hashtable args) => Launch(target, args, Kind.ScaleFrom, "scale");
    public static void PunchScale(GameObject target, Hashtable args) => Launch(target, args, Kind.PunchScale, "punchscale");

    public static void MoveAdd(GameObject target, Vector3 amount, float time)
    {
        Launch(target, Hash("amount", amount, "time", time), Kind.MoveAdd, "move");
    }

    static void Launch(GameObject target, Hashtable args, Kind kind, string type)
    {
        Hashtable clean = new Hashtable();
        foreach (DictionaryEntry e in args)
            clean[e.Key.ToString().ToLowerInvariant()] = e.Value;
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.type = type;
        tween.args = clean;
        tween.time = clean.ContainsKey("time") ? Convert.ToSingle(clean["time"]) : 1f;
        tween.startTime = Time.time + (clean.ContainsKey("delay") ? Convert.ToSingle(clean["delay"]) : 0f);
        tween.isLocal = clean.ContainsKey("islocal") && (bool)clean["islocal"];
    }

    void Update()
    {
        if (done)
            return;
        if (!running) {
            if (Time.time + 1e-4f < startTime)
                return;
            Begin();
            if (done)
                return;
        }
        elapsed += Time.deltaTime;
        float p = time <= 0f ? 1f : Math.Min(1f, elapsed / time);
        Apply(p);
        if (p >= 1f)
            Complete();
    }

    void Begin()
    {
        foreach (iTween other in GetComponents<iTween>()) {
            if (other == this || !other.running || other.done || other.type != type)
                continue;
            if (SameArgs(other.args)) {
                done = true;
                Destroy(this);
                return;
            }
            other.done = true;
            Destroy(other);
        }
        running = true;
        Vector3 current = kind == Kind.RotateTo ? (isLocal ? transform.localEulerAngles : transform.eulerAngles)
            : kind == Kind.ScaleTo || kind == Kind.ScaleFrom || kind == Kind.PunchScale ? transform.localScale
            : isLocal ? transform.localPosition : transform.position;
        switch (kind) {
        case Kind.MoveFrom:
        case Kind.ScaleFrom:
            from = Replace(current);
            to = current;
            break;
        case Kind.MoveAdd:
            from = current;
            to = current + (Vector3)args["amount"];
            break;
        case Kind.PunchScale:
            from = current;
            to = Replace(Vector3.zero);
            break;
        default:
            from = current;
            to = Replace(current);
            break;
        }
        if (kind == Kind.RotateTo)
            to = new Vector3(from.x + Turn(from.x, to.x), from.y + Turn(from.y, to.y), from.z + Turn(from.z, to.z));
    }

    bool SameArgs(Hashtable other)
    {
        if (other.Count != args.Count)
            return false;
        foreach (DictionaryEntry e in args)
            if (!other.ContainsKey(e.Key) || !Equals(other[e.Key], e.Value))
                return false;
        return true;
    }

    /// <summary>
    /// Only the x, y and z keys are read. iTween also takes a position, rotation, scale or amount
    /// vector, which this stub ignores, so a tween given only such a key does not move.
    /// </summary>
    Vector3 Replace(Vector3 v)
    {
        if (args.ContainsKey("x")) v.x = Convert.ToSingle(args["x"]);
        if (args.ContainsKey("y")) v.y = Convert.ToSingle(args["y"]);
        if (args.ContainsKey("z")) v.z = Convert.ToSingle(args["z"]);
        return v;
    }

    static float Turn(float a, float b)
    {
        float d = (b - a) % 360f;
        if (d > 180f) d -= 360f;
        if (d < -180f) d += 360f;
        return d;
    }

    void Apply(float p)
    {
        switch (kind) {
        case Kind.RotateTo:
            Vector3 e = Vector3.Lerp(from, to, p);
            if (isLocal)
                transform.localEulerAngles = e;
            else
                transform.eulerAngles = e;
            break;
        case Kind.ScaleTo:
        case Kind.ScaleFrom:
            transform.localScale = Vector3.Lerp(from, to, p);
            break;
        case Kind.PunchScale:
            // The punch is a single damped bump, sin(pπ)·(1−p), peaking at about 0.58 of the
            // amount near p = 0.36 and returning to the start size at the end. iTween's punch
            // instead swings back and forth several times as it decays.
            transform.localScale = from + to * ((float)Math.Sin(p * Math.PI) * (1f - p));
            break;
        default:
            if (isLocal)
                transform.localPosition = Vector3.Lerp(from, to, p);
            else
                transform.position = Vector3.Lerp(from, to, p);
            break;
        }
    }

    void Complete()
    {
        done = true;
        if (args.ContainsKey("oncomplete")) {
            GameObject target = args["oncompletetarget"] as GameObject ?? gameObject;
            target.SendMessage((string)args["oncomplete"], args["oncompleteparams"]);
        }
        Destroy(this);
    }
}
