/*
 * Slides a UI object between a hidden and a shown local position. Show and Toggle only change the
 * visible flag. Each Update then moves a progress value t toward 0 (hidden) or 1 (shown) at speed
 * per second and places the object at LerpFilter's eased point between the two positions. With
 * disableChildrenWhenHidden set, children turn on as soon as the object starts to show and turn
 * off only when it finishes hiding.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class UIExpander : MonoBehaviour
{

    public bool ignoreTimeScale = true; //should this UI component listen to real WORLD time or not?
    public float speed = 1f; //tween speed 
    /// <summary>
    /// Progress from hiddenPosition (0) to shownPosition (1), kept in that range by the clamps in
    /// Update.
    /// </summary>
    private float t; //tween value

    public enum LerpType
    {
        Lerp,       //normal
        Hermite,    //normal
        Sinerp,     //sinusando
        Coserp,     //cosinusando
        Berp,       //quica
        CustomAnimationCurve
    }
    public bool visible;
    public LerpType animationMethod;
    [ShowIf("showAnimCurve")]
    public AnimationCurve customCurve;

    public bool disableChildrenWhenHidden;

    public Vector3 hiddenPosition;
    public Vector3 shownPosition;

    /// <summary>
    /// Read by the ShowIf attribute on customCurve, so the curve appears in the inspector only for
    /// CustomAnimationCurve.
    /// </summary>
    private bool showAnimCurve()
    {
        return animationMethod == LerpType.CustomAnimationCurve;
    }
    [Button("Set Current Position As Hidden Position")]
    public void SetCurrentPositionAsHidden()
    {
        hiddenPosition = transform.localPosition;
    }
    [Button("Set Current Position As Shown Position")]
    public void SetCurrentPositionAsShown()
    {
        shownPosition = transform.localPosition;
    }

    /// <summary>
    /// Other components can call this method
    /// </summary>
    public void Toggle()
    {
        Show(!visible);
    }
    public void Show(bool state)
    {
        // Has no effect when the state is already the requested one.
        if (state != visible)
        {
            visible = state;
            if (disableChildrenWhenHidden && visible)
            {
                EnableChildren(true);
            }
        }
    }
    public void ShowImmediately(bool state)
    {
        visible = state;
        // Puts t 0.0001 short of its target so the next Update still runs, steps past the target,
        // clamps and sets the end position and children. For example, showing sets t to 0.9999.
        t = targetT + (visible ? (-0.0001f) : 0.0001f);
    }

    void Start()
    {
        // Starts at the end position matching visible, with no slide, and the children set to match.
        transform.localPosition = visible ? shownPosition : hiddenPosition;
        t = targetT;
        EnableChildren(visible);
    }

    private float targetT
    {
        get
        {
            if (!visible)
            {
                return 0;
            }
            return 1;
        }
    }
    private float moveRate
    {
        get
        {
            // With speed 1 a full slide takes one second. Unscaled time keeps the slide moving
            // while timeScale is 0.
            return speed * (ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime) * (visible ? 1f : -1f);
        }
    }

    void Update()
    {
        // Skipped once t sits exactly on its target, which the clamps below ensure at the end of
        // each slide.
        if (t != targetT)
        {
            t += moveRate;

            if (visible)
            {
                if (t >= 1)
                {
                    t = 1;
                    transform.localPosition = shownPosition;
                    EnableChildren(true);
                }
            }
            else
            {
                if (t <= 0)
                {
                    t = 0;
                    transform.localPosition = hiddenPosition;
                    EnableChildren(false);
                }
            }
            // Runs after the clamp, so the final position is LerpFilter at exactly 0 or 1. Every
            // built-in mode maps that to the end point, and a custom curve lands wherever it
            // evaluates there.
            transform.localPosition = LerpFilter(hiddenPosition, shownPosition, t, animationMethod);
        }

    }


    /// <summary>
    /// Eases time from 0 to 1 by the chosen mode; Berp overshoots the end and settles back on it.
    /// </summary>
    public Vector3 LerpFilter(Vector3 start, Vector3 end, float time, LerpType mode)
    {
        switch (mode)
        {
            case LerpType.Lerp:
                return Vector3.Lerp(start, end, time);

            case LerpType.Hermite:
                // Smoothstep 3t² − 2t³, e.g. t = 0.25 gives 0.15625.
                return Vector3.Lerp(start, end, time * time * (3f - 2f * time));

            case LerpType.Sinerp:
                return Vector3.Lerp(start, end, Mathf.Sin(time * Mathf.PI * 0.5f));

            case LerpType.Coserp:
                return Vector3.Lerp(start, end, 1f - Mathf.Cos(time * Mathf.PI * 0.5f));

            case LerpType.Berp:
                // The factor is 0 at t = 0 and 1 at t = 1, so the slide starts and ends exactly on
                // the end points.
                return Vector3.LerpUnclamped(start, end, (Mathf.Sin(time * Mathf.PI * (0.2f + 2.5f * time * time * time)) * Mathf.Pow(1f - time, 2.2f) + time) * (1f + 1.2f * (1f - time)));

            case LerpType.CustomAnimationCurve:
                return Vector3.Lerp(start, end, customCurve.Evaluate(time));

            default:
                // Reached only for a value outside the enum.
                return Vector3.zero;
        }
    }

    private void EnableChildren(bool isVisible)
    {
        if (disableChildrenWhenHidden)
        {
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(isVisible);
            }
        }
    }

}
