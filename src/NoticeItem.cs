/*
 * Holds a list of switching UI elements and applies one operation across them: gray or white
 * tinting, enabling, disabling or restarting tweens, and wiring tween finish callbacks.
 */
using UnityEngine;
using System.Collections.Generic;

public class NoticeItem : MonoBehaviour
{
    public List<SwitchingUIBase> switchingUI = new List<SwitchingUIBase>();

    public NoticeItem()
    {
    }

    public void ChangeGrayOutMode(bool isGray = true)
    {
        // Null entries are skipped here and in the Restart methods.
        foreach (SwitchingUIBase base2 in this.switchingUI)
        {
            if (!(base2 == null))
            {
                if (isGray)
                {
                    base2.widget.color = Color.gray;
                }
                else
                {
                    base2.widget.color = Color.white;
                }
            }
        }
    }

    /// <summary>
    /// Disabling a tween stops it at its current alpha, so the widget's alpha is forced back to 1
    /// with its RGB kept; e.g. a fade stopped at 0.3 shows fully opaque.
    /// </summary>
    public void DisableTweenAlpha()
    {
        for (int i = this.switchingUI.Count - 1; i >= 0; i--)
        {
            if (this.switchingUI[i].tweenAlpha != null)
            {
                this.switchingUI[i].tweenAlpha.enabled = false;
                this.switchingUI[i].widget.color = new Color(this.switchingUI[i].widget.color.r, this.switchingUI[i].widget.color.g, this.switchingUI[i].widget.color.b, 1f);
            }
        }
    }

    /// <summary>
    /// Only re-enables tweens; it does not reset the alpha that DisableTweenAlpha forced to 1.
    /// </summary>
    public void EnableTweenAlpha()
    {
        for (int i = this.switchingUI.Count - 1; i >= 0; i--)
        {
            if (this.switchingUI[i].tweenAlpha != null)
            {
                this.switchingUI[i].tweenAlpha.enabled = true;
            }
        }
    }

    /// <summary>
    /// Every element gets the same alpha callback, so it fires once per element that finishes.
    /// </summary>
    public virtual void SetOnFinishedMultiItem(EventDelegate alphaCallback)
    {
        foreach (SwitchingUIBase base2 in this.switchingUI)
        {
            base2.SetOnFinishedAlpha(alphaCallback);
        }
    }

    /// <summary>
    /// The base gives every element the scale callback; LuckAbilityItem overrides this to give a
    /// position callback to one element only.
    /// </summary>
    public virtual void SetOnFinishedOneItem(EventDelegate scaleCallback)
    {
        foreach (SwitchingUIBase base2 in this.switchingUI)
        {
            base2.SetOnFinishedScale(scaleCallback);
        }
    }

    public void RestartTweenAlpha()
    {
        foreach (SwitchingUIBase base2 in this.switchingUI)
        {
            if (!(base2 == null))
            {
                base2.RestartTweenAlpha();
            }
        }
    }

    public void RestartTweenColor()
    {
        foreach (SwitchingUIBase base2 in this.switchingUI)
        {
            if (!(base2 == null))
            {
                base2.RestartTweenColor();
            }
        }
    }

    public void RestartTweenPosition()
    {
        foreach (SwitchingUIBase base2 in this.switchingUI)
        {
            if (!(base2 == null))
            {
                base2.RestartTweenPosition();
            }
        }
    }

    public void RestartTweenScale()
    {
        foreach (SwitchingUIBase base2 in this.switchingUI)
        {
            if (!(base2 == null))
            {
                base2.RestartTweenScale();
            }
        }
    }
}
