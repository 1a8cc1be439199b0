/*
 * Animates a UI panel open and closed by sliding its local position, scaling it, or fading the
 * alpha of every child UISprite and UILabel. Initialize must run first: it records the mode, the
 * from/to vectors and callbacks and sets the closed pose. Open and Close queue an Enable or
 * Disable through a coroutine that waits for the operation to be Idle. Update then steps the
 * matching action each frame, easing by timer until the duration passes, then setting the final
 * pose, firing the callback and going through Stop back to Idle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIOperator : MonoBehaviour
{
    private eAnime anime;
    public float animeTimeIn = 1f;
    public float animeTimeOut = 1f;
    /// <summary>
    /// Both widget lists are filled by resetAction in Fade mode only, and fadeAction writes alpha
    /// to them.
    /// </summary>
    private List<UILabel> labelList = new List<UILabel>();
    /// <summary>
    /// Idle means nothing runs; Stop is a one-frame step that zeroes timer before Idle. Until
    /// Initialize, this keeps its default Enable, so an Open queued earlier waits and only starts
    /// after Initialize sets Idle.
    /// </summary>
    public eOperation operation;
    /// <summary>
    /// Close after Initialize, Move while a slide runs, Open when an enable finishes; scale and
    /// fade never set Move.
    /// </summary>
    public eState state;
    private bool isInitialize = false;
    private Action ebableCallBack;
    private Action disableCallBack;
    [HideInInspector]
    public float timer = 0f;
    public Easing.Equations equationsIn;
    public Easing.Equations equationsOut;
    /// <summary>
    /// from is the closed pose and to the open pose, as position in Slide and as scale in Scale;
    /// Fade never reads them.
    /// </summary>
    private Vector3 from;
    private Vector3 to;
    private List<UISprite> spriteList = new List<UISprite>();

    public Transform m_transform { get; private set; }

    public void Initialize(eAnime _anime, Action _ebableCallBack = null, Action _disableCallBack = null)
    {
        // Leaves from and to at zero, which the Fade mode does not use.
        this.Initialize(_anime, Vector2.zero, Vector3.zero, _ebableCallBack, _disableCallBack);
    }

    public void Initialize(eAnime _anime, Vector3 _from, Vector3 _to, Action _ebableCallBack = null, Action _disableCallBack = null)
    {
        this.m_transform = base.transform;
        this.anime = _anime;
        this.from = _from;
        this.to = _to;
        // Puts everything in the closed pose before any animation; resetAction relies on
        // m_transform having just been set.
        this.state = eState.Close;
        this.timer = 0f;
        this.resetAction(this.anime, this.from);
        this.operation = eOperation.Idle;
        this.ebableCallBack = _ebableCallBack;
        this.disableCallBack = _disableCallBack;
        this.isInitialize = true;
    }

    /// <summary>
    /// Scale and Slide snap the transform to _from. Fade rebuilds both widget lists from active
    /// components on this object and its children, so widgets added later are not faded until
    /// Initialize runs again.
    /// </summary>
    private void resetAction(eAnime _anime, Vector3 _from)
    {
        if (_anime != eAnime.Fade)
        {
            if (_anime == eAnime.Scale)
            {
                this.m_transform.localScale = _from;
            }
            else if (_anime == eAnime.Slide)
            {
                this.m_transform.localPosition = _from;
            }
        }
        else
        {
            this.spriteList.Clear();
            this.labelList.Clear();
            foreach (UISprite item in this.m_transform.GetComponentsInChildren<UISprite>())
            {
                this.spriteList.Add(item);
            }
            foreach (UILabel label2 in this.m_transform.GetComponentsInChildren<UILabel>())
            {
                this.labelList.Add(label2);
            }
        }
    }

    /// <summary>
    /// Advances one frame of the slide; the try with an empty catch swallows any exception,
    /// including one from a callback, and the frame simply ends.
    /// </summary>
    private void slideAction()
    {
        try
        {
            switch (this.operation)
            {
                case eOperation.Enable:
                    // Past the duration the position is set exactly to to, whatever the frame
                    // time.
                    if (this.timer > this.animeTimeIn)
                    {
                        this.operation = eOperation.Stop;
                        this.m_transform.localPosition = this.to;
                        this.state = eState.Open;
                        if (this.ebableCallBack != null)
                        {
                            this.ebableCallBack();
                        }
                        break;
                    }
                    // Each axis is eased from start to end over the duration; z is dropped, so a
                    // moving slide sets local z to 0.
                    float x = Easing.Solution(this.equationsIn, this.timer, this.from.x, this.to.x, this.animeTimeIn);
                    float y = Easing.Solution(this.equationsIn, this.timer, this.from.y, this.to.y, this.animeTimeIn);
                    this.m_transform.localPosition = new Vector3(x, y);
                    // timer grows after each pose, so the finish check runs on the frame after
                    // timer passes animeTimeIn.
                    this.timer += Time.deltaTime;
                    this.state = eState.Move;
                    break;
                    
                case eOperation.Stop:
                    this.timer = 0f;
                    this.operation = eOperation.Idle;
                    break;
                    
                // In Idle any pending disableCallBack runs once and is cleared, including one
                // passed to Initialize.
                default:
                    if (this.disableCallBack != null)
                    {
                        this.disableCallBack();
                        this.disableCallBack = null;
                    }
                    break;
                    
                case eOperation.Disable:
                    if (this.timer > this.animeTimeOut)
                    {
                        this.operation = eOperation.Stop;
                        // Closing ends at from and clears disableCallBack so it runs once;
                        // ebableCallBack is kept for later opens.
                        this.m_transform.localPosition = this.from;
                        this.state = eState.Close;
                        if (this.disableCallBack != null)
                        {
                            this.disableCallBack();
                            this.disableCallBack = null;
                        }
                        break;
                    }
                    x = Easing.Solution(this.equationsOut, this.timer, this.to.x, this.from.x, this.animeTimeOut);
                    y = Easing.Solution(this.equationsOut, this.timer, this.to.y, this.from.y, this.animeTimeOut);
                    this.m_transform.localPosition = new Vector3(x, y);
                    this.timer += Time.deltaTime;
                    this.state = eState.Move;
                    break;
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Fade version: every collected sprite and label gets the same eased alpha, 0 to 1 on Enable
    /// and 1 to 0 on Disable, replacing any alpha it had; unlike the slide, the Disable callback is
    /// not cleared and Idle does nothing.
    /// </summary>
    private void fadeAction()
    {
        try
        {
            float num = 0f;
            eOperation operation = this.operation;
            switch (operation)
            {
                case eOperation.Enable:
                    if (this.timer > this.animeTimeIn)
                    {
                        this.operation = eOperation.Stop;
                        foreach (UISprite sprite in this.spriteList)
                        {
                            sprite.alpha = 1f;
                        }
                        foreach (UILabel label in this.labelList)
                        {
                            label.alpha = 1f;
                        }
                        this.state = eState.Open;
                        if (this.ebableCallBack != null)
                        {
                            this.ebableCallBack();
                        }
                    }
                    else
                    {
                        num = Easing.Solution(this.equationsIn, this.timer, 0f, 1f, this.animeTimeIn);
                        foreach (UISprite sprite2 in this.spriteList)
                        {
                            sprite2.alpha = num;
                        }
                        foreach (UILabel label2 in this.labelList)
                        {
                            label2.alpha = num;
                        }
                        this.timer += Time.deltaTime;
                    }
                    return;
                    
                case eOperation.Disable:
                    if (this.timer > this.animeTimeOut)
                    {
                        this.operation = eOperation.Stop;
                        foreach (UISprite sprite3 in this.spriteList)
                        {
                            sprite3.alpha = 0f;
                        }
                        foreach (UILabel label3 in this.labelList)
                        {
                            label3.alpha = 0f;
                        }
                        this.state = eState.Close;
                        if (this.disableCallBack != null)
                        {
                            this.disableCallBack();
                        }
                    }
                    else
                    {
                        num = Easing.Solution(this.equationsOut, this.timer, 1f, 0f, this.animeTimeOut);
                        foreach (UISprite sprite4 in this.spriteList)
                        {
                            sprite4.alpha = num;
                        }
                        foreach (UILabel label4 in this.labelList)
                        {
                            label4.alpha = num;
                        }
                        this.timer += Time.deltaTime;
                    }
                    return;
                    
                case eOperation.Stop:
                    this.timer = 0f;
                    this.operation = eOperation.Idle;
                    break;
                    
                default:
                    return;
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Scale version with the slide's timing; new Vector3(x, y) sets z scale to 0 while moving, and
    /// the Disable callback is not cleared.
    /// </summary>
    private void scaleAction()
    {
        try
        {
            switch (this.operation)
            {
                case eOperation.Enable:
                    if (this.timer > this.animeTimeIn)
                    {
                        this.operation = eOperation.Stop;
                        this.m_transform.localScale = this.to;
                        this.state = eState.Open;
                        if (this.ebableCallBack != null)
                        {
                            this.ebableCallBack();
                        }
                        break;
                    }
                    float x = Easing.Solution(this.equationsIn, this.timer, this.from.x, this.to.x, this.animeTimeIn);
                    float y = Easing.Solution(this.equationsIn, this.timer, this.from.y, this.to.y, this.animeTimeIn);
                    base.transform.localScale = new Vector3(x, y);
                    this.timer += Time.deltaTime;
                    break;

                case eOperation.Stop:
                    this.timer = 0f;
                    this.operation = eOperation.Idle;
                    break;

                default:
                    break;
                    
                case eOperation.Disable:
                    if (this.timer > this.animeTimeOut)
                    {
                        this.operation = eOperation.Stop;
                        this.m_transform.localScale = this.from;
                        this.state = eState.Close;
                        if (this.disableCallBack != null)
                        {
                            this.disableCallBack();
                        }
                        break;
                    }
                    x = Easing.Solution(this.equationsOut, this.timer, this.to.x, this.from.x, this.animeTimeOut);
                    y = Easing.Solution(this.equationsOut, this.timer, this.to.y, this.from.y, this.animeTimeOut);
                    base.transform.localScale = new Vector3(x, y);
                    this.timer += Time.deltaTime;
                    break;
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Checks once per frame until the running operation has gone through Stop to Idle, then queues
    /// the new one; other waiting requests then see a non-Idle value and keep waiting, so they run
    /// in turn.
    /// </summary>
    private IEnumerator SetAction(eOperation _operation)
    {
        while (this.operation != eOperation.Idle)
        {
            yield return null;
        }
        this.operation = _operation;
    }

    public void Open()
    {
        this.Open(null);
    }

    /// <summary>
    /// A null callback keeps the previous ebableCallBack; on an inactive object or disabled
    /// component nothing is queued.
    /// </summary>
    public void Open(Action _ebableCallBack)
    {
        if (_ebableCallBack != null)
        {
            this.ebableCallBack = _ebableCallBack;
        }
        if (base.gameObject.activeInHierarchy && base.enabled)
        {
            base.StartCoroutine(this.SetAction(eOperation.Enable));
        }
    }

    /// <summary>
    /// Close is a coroutine, so it does nothing until started; it finishes once Disable is queued,
    /// not when the animation ends, and a null callback keeps the previous one.
    /// </summary>
    public IEnumerator Close(Action _disableCallBack)
    {
        if (_disableCallBack != null)
        {
            this.disableCallBack = _disableCallBack;
        }
        yield return base.StartCoroutine(this.SetAction(eOperation.Disable));
    }

    private void Update()
    {
        if (this.isInitialize)
        {
            eAnime anime = this.anime;
            switch (anime)
            {
                case eAnime.Slide:
                    this.slideAction();
                    break;

                case eAnime.Scale:
                    this.scaleAction();
                    break;

                case eAnime.Fade:
                    this.fadeAction();
                    break;
            }
        }
    }

    /// <summary>
    /// True when the two points lie within _radius in the XY plane, comparing squared distance with
    /// squared radius; z is ignored. E.g. (0,0) and (3,4) with radius 5 give 25 ≤ 25, true.
    /// </summary>
    public static bool ray(Vector3 _position1, Vector3 _position2, float _radius)
    {
        float x = _position2.x;
        float y = _position2.y;
        float num3 = _position1.x;
        float num4 = _position1.y;
        float num5 = x - num3;
        float num6 = y - num4;
        float num7 = _radius;
        if (((num5 * num5) + (num6 * num6)) <= (num7 * num7))
        {
            return true;
        }
        return false;
    }

    public enum eAnime
    {
        Slide,
        Scale,
        Fade
    }

    public enum eOperation
    {
        Enable,
        Stop,
        Idle,
        Disable
    }

    public enum eState
    {
        Close,
        Move,
        Open
    }
}
