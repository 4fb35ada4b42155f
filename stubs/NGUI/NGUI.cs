// Stand-in for NGUI 3: what the game sees of its widgets. A label holds its text, a sprite its name, a button its
// enabled state, a toggle, slider or input its value; UIEventListener keeps its delegates; UIGrid and the tweens
// run over the engine's virtual time. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour { }

public class UIWidget : UIRect
{
    public int width = 100;
    public int height = 100;
    public Color color = Color.white;
    public int depth;
    public void SetDimensions(int w, int h) { width = w; height = h; }
    public Vector2 localSize { get { return new Vector2(width, height); } }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIPanel : UIRect
{
    public Vector2 clipOffset;
    public int startingRenderQueue = 3000;
    public int depth;
}

public class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer { }

public class UIButton : UIButtonColor
{
    /// <summary>
    /// A plain flag here. NGUI's isEnabled is a property whose setter also enables or disables the
    /// button's collider and switches the button to its disabled look, so in this stub setting it
    /// changes no sprite or colour.
    /// </summary>
    public bool isEnabled = true;
    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;
}

public class UIProgressBar : UIWidgetContainer
{
    public float value;
}

public class UISlider : UIProgressBar { }

public class UIToggle : UIWidgetContainer
{
    public bool value;
    /// <summary>
    /// Flips the value with no group handling. NGUI's UIToggle with a nonzero group also turns the
    /// other toggles of that group off, as radio buttons do.
    /// </summary>
    void OnClick() { value = !value; }
}

/// <summary>On click, sends functionName to target (or to itself).</summary>
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;
    void OnClick() { (target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver); }
}

/// <summary>On click, sets target active or inactive.</summary>
public class UIButtonActivate : MonoBehaviour
{
    public GameObject target;
    public bool state = true;
    void OnClick() { if (target != null) target.SetActive(state); }
}

/// <summary>Lays its active children out in a row (sorted by name when `sorted`) once repositionNow is set.</summary>
public class UIGrid : UIWidgetContainer
{
    public bool repositionNow;
    public bool sorted;
    public float cellWidth = 200;

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    /// <summary>
    /// Only a single row spaced by cellWidth. NGUI's grid also supports vertical arrangement,
    /// cellHeight and wrapping after maxPerLine items.
    /// </summary>
    public void Reposition()
    {
        List<Transform> list = new List<Transform>();
        foreach (Transform child in transform)
            if (child.gameObject.activeSelf) list.Add(child);
        if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        for (int i = 0; i < list.Count; i++) list[i].localPosition = new Vector3(i * cellWidth, 0, 0);
    }
}

public class UIInput : MonoBehaviour
{
    public string value = "";
    public string defaultText = "";
}

public class UIScrollView : MonoBehaviour { }

/// <summary>A choice among items; a new value is reported to eventReceiver's functionName (NGUI's legacy notification).</summary>
public class UIPopupList : UIWidgetContainer
{
    public List<string> items = new List<string>();
    public GameObject eventReceiver;
    public string functionName = "OnSelectionChange";
    string selection;

    public string value
    {
        get { return selection; }
        set
        {
            if (selection == value) return;
            selection = value;
            if (eventReceiver != null) eventReceiver.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
        }
    }
}

/// <summary>Plays the tweens of its target, forward or back.</summary>
public class UIPlayTween : MonoBehaviour
{
    public GameObject tweenTarget;

    public void Play(bool forward)
    {
        GameObject target = tweenTarget != null ? tweenTarget : gameObject;
        foreach (UITweener tw in target.GetComponents<UITweener>()) tw.Play(forward);
    }
}

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }
    public Style style;
    public float duration = 1;
    public float delay;
    /// <summary>Receives callWhenFinished when a Once tween ends.</summary>
    public GameObject eventReceiver;
    public string callWhenFinished;
    float factor;
    float elapsed;
    bool forward = true;

    public void PlayForward() { Play(true); }
    public void Play(bool forward)
    {
        this.forward = forward;
        elapsed = 0;
        enabled = true;
    }
    public void ResetToBeginning() { factor = 0; elapsed = 0; OnUpdate(forward ? 0 : 1); }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        float step = duration > 0 ? Time.deltaTime / duration : 1;
        factor += step;
        if (factor >= 1)
        {
            if (style == Style.Once)
            {
                factor = 1;
                OnUpdate(forward ? 1 : 0);
                enabled = false;
                if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
                    eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
                return;
            }
            factor -= 1;
            if (style == Style.PingPong) forward = !forward;
        }
        OnUpdate(forward ? factor : 1 - factor);
    }

    protected abstract void OnUpdate(float value);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    protected override void OnUpdate(float value) { transform.localPosition = Vector3.Lerp(from, to, value); }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;
    protected override void OnUpdate(float value)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.color = Color.Lerp(from, to, value);
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;

    void OnClick() { if (onClick != null) onClick(gameObject); }

    public static UIEventListener Get(GameObject go)
    {
        return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
    }
}
