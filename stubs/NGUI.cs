// The NGUI stand-in: the members of the UI plug-in that the game's scripts call, headless. Widgets
// hold what they would show (text, sprite, colour, value); tweens move their value over their
// duration on the simulated clock; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;
    public int width = 100;
    public int height = 100;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    public UIAtlas atlas;
    public float fillAmount = 1f;
}

public class UIAtlas : MonoBehaviour
{
}

public class UIGrid : MonoBehaviour
{
    public bool repositionNow;
}

public class UISlider : MonoBehaviour
{
    public float value;
}

public class UIButtonColor : MonoBehaviour
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }

    public State state;
}

public class UIButton : UIButtonColor
{
    public string normalSprite = "";
}

/// <summary>Drag and drop: the host calls OnDragDropStart, moves the item, then
/// OnDragDropRelease, as a drag with the mouse would.</summary>
public class UIDragDropItem : MonoBehaviour
{
    protected virtual void Start()
    {
    }

    protected virtual void OnDragDropStart()
    {
    }

    protected virtual void OnDragDropRelease(GameObject surface)
    {
    }
}

/// <summary>Plays from `from` to `to` (forward) or back (reverse) over duration seconds.</summary>
public abstract class UITweener : MonoBehaviour
{
    internal static readonly List<UITweener> playing = new List<UITweener>();

    public float duration = 1f;
    private float factor;
    private int direction;

    public void PlayForward()
    {
        Play(1);
    }

    public void PlayReverse()
    {
        Play(-1);
    }

    private void Play(int sign)
    {
        direction = sign;
        enabled = true;
        if (!playing.Contains(this))
        {
            playing.Add(this);
        }
    }

    internal static void Tick()
    {
        foreach (UITweener t in playing.ToArray())
        {
            if (t.destroyed)
            {
                playing.Remove(t);
                continue;
            }
            t.factor += t.direction * (t.duration > 0f ? Time.deltaTime / t.duration : 1f);
            if (t.factor >= 1f || t.factor <= 0f)
            {
                t.factor = t.factor >= 1f ? 1f : 0f;
                playing.Remove(t);
                t.enabled = false;
            }
            t.Apply(t.factor);
        }
    }

    protected abstract void Apply(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Apply(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Apply(float factor)
    {
        transform.localScale = Vector3.Lerp(from, to, factor);
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Apply(float factor)
    {
        transform.localEulerAngles = Vector3.Lerp(from, to, factor);
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    public float value = 1f;

    protected override void Apply(float factor)
    {
        value = from + (to - from) * factor;
    }
}
