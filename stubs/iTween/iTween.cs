// Stand-in for the iTween plug-in: each call adds a component to the target that moves, turns, scales, fades the
// audio or counts a value over virtual time, sends "onupdate" each frame and "oncomplete" at the end.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeInQuad, easeOutQuad, linear }

    enum Kind { Move, MoveFrom, RotateFrom, ScaleFrom, Punch, Value, Audio }

    Kind kind;
    Hashtable args;
    Vector3 start, end;
    float from, to, time = 1, delay, elapsed;
    AudioSource audioSource;

    /// <summary>Pairs of key and value; keys are compared in lower case.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i].ToString().ToLower()] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }
    public static void MoveFrom(GameObject target, Vector3 position, float time) { Launch(target, Kind.MoveFrom, Hash("position", position, "time", time)); }
    public static void RotateFrom(GameObject target, Hashtable args) { Launch(target, Kind.RotateFrom, args); }
    public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, Kind.ScaleFrom, args); }
    public static void PunchPosition(GameObject target, Hashtable args) { Launch(target, Kind.Punch, args); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.Value, args); }
    public static void AudioTo(GameObject target, float volume, float pitch, float time)
    {
        // The pitch goes into the table but Begin and Apply never read it, so only the volume
        // changes, unlike iTween, which also tweens the pitch.
        Launch(target, Kind.Audio, Hash("volume", volume, "pitch", pitch, "time", time));
    }

    /// <summary>A new tween stops the running one of the same kind on the same object.</summary>
    static void Launch(GameObject target, Kind kind, Hashtable args)
    {
        foreach (iTween running in target.GetComponents<iTween>())
            if (running.kind == kind) { running.enabled = false; Destroy(running); }
        iTween tw = target.AddComponent<iTween>();
        tw.kind = kind;
        tw.args = args;
        tw.Begin();
    }

    static float Number(object o) { return System.Convert.ToSingle(o, System.Globalization.CultureInfo.InvariantCulture); }

    void Begin()
    {
        if (args.Contains("time")) time = Number(args["time"]);
        if (args.Contains("delay")) delay = Number(args["delay"]);
        bool local = args.Contains("islocal") && (bool)args["islocal"];
        Vector3 current = local ? transform.localPosition : transform.position;
        Vector3 given = current;
        if (args["position"] is Vector3) given = (Vector3)args["position"];
        else if (args["position"] is Transform) given = local ? ((Transform)args["position"]).localPosition : ((Transform)args["position"]).position;
        else if (args.Contains("x") || args.Contains("y") || args.Contains("z"))
            given = new Vector3(args.Contains("x") ? Number(args["x"]) : current.x, args.Contains("y") ? Number(args["y"]) : current.y, args.Contains("z") ? Number(args["z"]) : current.z);
        switch (kind)
        {
            case Kind.Move: start = current; end = given; break;
            case Kind.MoveFrom: start = given; end = current; break;
            // Only z is read, whereas iTween's RotateFrom also takes x, y or a rotation.
            case Kind.RotateFrom: end = transform.localEulerAngles; start = end + new Vector3(0, 0, args.Contains("z") ? Number(args["z"]) : 0); break;
            case Kind.ScaleFrom: end = transform.localScale; start = args["scale"] is Vector3 ? (Vector3)args["scale"] : end; break;
            // Start and end are the same point, so the object never moves, unlike iTween's
            // PunchPosition, which shakes it.
            case Kind.Punch: start = end = current; break;
            case Kind.Value: from = Number(args["from"]); to = Number(args["to"]); break;
            case Kind.Audio:
                audioSource = GetComponent<AudioSource>();
                from = audioSource != null ? audioSource.volume : 0;
                to = Number(args["volume"]);
                break;
        }
        if (kind == Kind.Move && args.Contains("speed")) time = Vector3.Distance(start, end) / Number(args["speed"]);
        Apply(0, local);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        // No easetype is read: every tween runs linearly in t, while iTween eases each tween, with
        // easeOutExpo by default.
        float t = time > 0 ? Mathf.Min(1, (elapsed - delay) / time) : 1;
        Apply(t, args.Contains("islocal") && (bool)args["islocal"]);
        if (t < 1) return;
        if (args.Contains("oncomplete"))
        {
            GameObject target = args["oncompletetarget"] as GameObject;
            (target != null ? target : gameObject).SendMessage((string)args["oncomplete"], SendMessageOptions.DontRequireReceiver);
        }
        Destroy(this);
        enabled = false;
    }

    void Apply(float t, bool local)
    {
        switch (kind)
        {
            case Kind.Move:
            case Kind.MoveFrom:
            case Kind.Punch:
                if (local) transform.localPosition = Vector3.Lerp(start, end, t); else transform.position = Vector3.Lerp(start, end, t);
                break;
            case Kind.RotateFrom: transform.localEulerAngles = Vector3.Lerp(start, end, t); break;
            case Kind.ScaleFrom: transform.localScale = Vector3.Lerp(start, end, t); break;
            case Kind.Value:
                if (args.Contains("onupdate")) gameObject.SendMessage((string)args["onupdate"], from + (to - from) * t, SendMessageOptions.DontRequireReceiver);
                break;
            case Kind.Audio:
                if (audioSource != null) audioSource.volume = from + (to - from) * t;
                break;
        }
    }
}
