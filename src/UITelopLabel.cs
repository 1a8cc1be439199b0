/*
 * Runs a looping cycle on a one-line UILabel: after a first delay it slides in from a right limit
 * to its rest position, pauses, slides out past a left limit, hides, waits delayTime and repeats.
 * Setup is called every frame and, when text or width changes, re-derives both limits from leftX,
 * rightX and the label's pivot and restarts the cycle. With pauseTime 0 or less, the in slide and
 * pause are skipped and one slide crosses from right to left. The end callback fires at the end of
 * each out slide.
 */
using System;
using UnityEngine;

public class UITelopLabel : MonoBehaviour
{
    public UILabel targetLabel;
    public float inTime = 1f;
    public float outTime = 1f;
    public float firstDelayTime = 1f;
    public float delayTime = 1f;
    public float pauseTime = 1f;
    /// <summary>
    /// Setup offsets these edges by the label width to get rightLimit and leftLimit.
    /// </summary>
    public float leftX;
    public float rightX;
    private int telopWidth;
    private Vector3 localPosition = Vector3.zero;
    private Vector3 rightLimit = Vector3.zero;
    private Vector3 leftLimit = Vector3.zero;
    private string telopText = string.Empty;
    private Phase phase = Phase.In;
    public Lerp lerp;
    /// <summary>
    /// When true, the first cycle shows the label at rest for firstDelayTime + pauseTime instead of
    /// sliding in.
    /// </summary>
    public bool firstPause = false;
    /// <summary>
    /// Counts down in delay and pause phases, and up from 0 during the In and Out slides.
    /// </summary>
    private float timer;
    private Action endCallback;

    private void Awake()
    {
        if (this.targetLabel != null)
        {
            this.localPosition = this.targetLabel.cachedTransform.localPosition;
        }
        this.SetFirstDelay();
    }

    private void Start()
    {
    }

    private void Update()
    {
        // isDelay true means a text or width change restarts the cycle without zeroing timer.
        this.Setup(true);
        // An empty text freezes the cycle in its current phase.
        if (this.targetLabel != null && this.targetLabel.text.Length > 0)
        {
            Vector3 vector;
            switch (this.phase)
            {
                case Phase.FirstDelay:
                case Phase.Delay:
                    this.timer -= Time.deltaTime;
                    if (this.timer <= 0f)
                    {
                        this.targetLabel.enabled = true;
                        this.timer = 0f;
                        this.phase = (this.pauseTime > 0f) ? Phase.In : Phase.Out;
                    }
                    break;
                    
                case Phase.In:
                {
                    vector = this.localPosition;
                    // With inTime 1 and timer 0.5, Linear puts the label halfway from rightLimit
                    // to rest.
                    vector.x = this.LerpIn(this.rightLimit.x, this.localPosition.x, Mathf.Clamp01(this.timer / this.inTime));
                    if (this.timer >= this.inTime)
                    {
                        // Clamp01 caps t at 1, so the frame that reaches inTime lands exactly at
                        // rest before Pause begins.
                        this.timer = this.pauseTime;
                        this.phase = Phase.Pause;
                    }
                    else
                    {
                        this.timer += Time.deltaTime;
                    }
                    this.targetLabel.cachedTransform.localPosition = vector;
                    break;
                }
                    
                case Phase.Pause:
                case Phase.FirstPause:
                    this.timer -= Time.deltaTime;
                    if (this.timer <= 0f)
                    {
                        this.timer = 0f;
                        this.phase = Phase.Out;
                    }
                    break;
                    
                case Phase.Out:
                {
                    float num;
                    float a;
                    // With a pause the slide starts at rest and lasts outTime; without one it
                    // spans the whole crossing from rightLimit over inTime + outTime.
                    if (this.pauseTime > 0f)
                    {
                        num = this.outTime;
                        a = this.localPosition.x;
                    }
                    else
                    {
                        num = this.inTime + this.outTime;
                        a = this.rightLimit.x;
                    }
                    vector = this.targetLabel.cachedTransform.localPosition;
                    vector.x = this.LerpOut(a, this.leftLimit.x, Mathf.Clamp01(this.timer / num));
                    if (this.timer >= num)
                    {
                        // The label is hidden and the Delay phase set before the callback runs, so
                        // the callback sees the new phase.
                        this.targetLabel.enabled = false;
                        this.timer = this.delayTime;
                        this.phase = Phase.Delay;
                        if (this.endCallback != null)
                        {
                            this.endCallback();
                        }
                    }
                    else
                    {
                        this.timer += Time.deltaTime;
                    }
                    this.targetLabel.cachedTransform.localPosition = vector;
                    break;
                }
            }
        }
    }

    private void SetFirstDelay()
    {
        if (this.targetLabel != null)
        {
            this.targetLabel.enabled = false;
            this.timer = this.firstDelayTime;
            this.phase = Phase.FirstDelay;
        }
    }

    /// <summary>
    /// Acts only when text or width differs from the cached values. Outside the first delay or
    /// pause the phase becomes Delay; with isDelay false timer is also zeroed, so the delay ends on
    /// the next frame.
    /// </summary>
    private void Setup(bool isDelay = true)
    {
        if (this.targetLabel != null)
        {
            if (!this.targetLabel.text.Equals(this.telopText) || this.telopWidth != this.targetLabel.width)
            {
                this.targetLabel.cachedTransform.localPosition = this.localPosition;
                this.targetLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
                this.targetLabel.maxLineCount = 1;
                this.telopText = this.targetLabel.text;
                this.telopWidth = this.targetLabel.width;
                if (this.phase != Phase.FirstDelay && this.phase != Phase.FirstPause)
                {
                    if (!isDelay)
                    {
                        this.timer = 0f;
                    }
                    this.phase = Phase.Delay;
                }
                // Half width; e.g. width 200 with rightX 400 and leftX -400 gives limits 500 and
                // -500 for non-left pivots.
                float num = (float)this.telopWidth * 0.5f;
                switch (this.targetLabel.pivot)
                {
                    // Left pivots need no offset on the right and a full width on the left; e.g.
                    // width 200 and leftX -400 give -600.
                    case UIWidget.Pivot.TopLeft:
                    case UIWidget.Pivot.Left:
                    case UIWidget.Pivot.BottomLeft:
                    {
                        float num2 = this.rightX;
                        this.rightLimit = new Vector3(num2, this.localPosition.y, this.localPosition.z);
                        num2 = this.leftX - (float)this.telopWidth;
                        this.leftLimit = new Vector3(num2, this.localPosition.y, this.localPosition.z);
                        break;
                    }
                    case UIWidget.Pivot.Top:
                    case UIWidget.Pivot.TopRight:
                    case UIWidget.Pivot.Center:
                    case UIWidget.Pivot.Right:
                    case UIWidget.Pivot.Bottom:
                    default:
                    {
                        float num2 = this.rightX + num;
                        this.rightLimit = new Vector3(num2, this.localPosition.y, this.localPosition.z);
                        num2 = this.leftX - num;
                        this.leftLimit = new Vector3(num2, this.localPosition.y, this.localPosition.z);
                        break;
                    }
                }
                // While still in the first delay or pause, firstPause shows the label at rest;
                // otherwise the label waits at rightLimit.
                if ((this.phase == Phase.FirstDelay || this.phase == Phase.FirstPause) && this.firstPause)
                {
                    this.targetLabel.enabled = true;
                    this.targetLabel.cachedTransform.localPosition = this.localPosition;
                    this.timer = this.firstDelayTime + this.pauseTime;
                    this.phase = Phase.FirstPause;
                }
                else
                {
                    this.targetLabel.cachedTransform.localPosition = this.rightLimit;
                }
            }
        }
    }

    /// <summary>
    /// Does nothing further when the new text and width match the cached ones.
    /// </summary>
    public void Setup(string text, bool isDelay = true)
    {
        if (this.targetLabel != null)
        {
            this.targetLabel.text = text;
            this.Setup(isDelay);
        }
    }

    public float LerpIn(float a, float b, float t)
    {
        switch (this.lerp)
        {
            case Lerp.Linear:
                return Mathf.Lerp(a, b, t);
            case Lerp.Acceleration:
                // Acceleration uses NTMath.LerpSin here and NTMath.LerpOneMinusCos in LerpOut;
                // other values fall back to linear.
                return NTMath.LerpSin(a, b, t);
        }
        return Mathf.Lerp(a, b, t);
    }

    public float LerpOut(float a, float b, float t)
    {
        switch (this.lerp)
        {
            case Lerp.Linear:
                return Mathf.Lerp(a, b, t);
            case Lerp.Acceleration:
                return NTMath.LerpOneMinusCos(a, b, t);
        }
        return Mathf.Lerp(a, b, t);
    }

    public void SetEndCallback(Action callback)
    {
        this.endCallback = callback;
    }

    /// <summary>
    /// Clearing the text restarts the cycle through Setup, after which Update idles on the empty
    /// text.
    /// </summary>
    public void Reset()
    {
        this.Setup(string.Empty, true);
        this.SetEndCallback(null);
    }

    public enum Lerp
    {
        Linear,
        Acceleration
    }

    private enum Phase
    {
        FirstDelay,
        FirstPause,
        Delay,
        In,
        Pause,
        Out
    }

    public enum Pivot
    {
        Center,
        Left
    }
}
