/*
 * Arranges NGUI widgets on an ellipse and turns them like a carousel, one slot at a time, in
 * response to taps on side colliders or horizontal drags. Each Update resyncs the slot size with
 * the widget count, ticks the long-press countdown and advances any turn animation. It then lays
 * out every widget from the shared angle startT and plays particles only on the front widget.
 * SelectImageLeft and SelectImageRight pass a start action to the load callback, and the turn
 * begins only when that callback invokes it. When the animation ends, SelectImage finds the front
 * index and reports it through the select callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class TurnTable : MonoBehaviour
{
    /// <summary>
    /// Settings for layout and input. The two side colliders choose a turn direction, the ellipse
    /// half-axes are in local units, and scale and color blend from the near (front) values to the
    /// far (back) values.
    /// </summary>
    [Serializable]
    public class TableData
    {
        public BoxCollider left;
        public BoxCollider right;
        public BoxCollider mainCollider;

        public float tableHeight = 100.0f;
        public float tableWidth = 300.0f;

        public float turnRate = 0.1f;

        public float nearScale = 1.5f;
        public float farScale = 1.5f;
        public Color nearColor = Color.white;
        public Color farColor = Color.gray;

        public Rect touchRect = new Rect(0, 0, -1, -1);
    }

    [SerializeField]
    List<UIWidget> widgets = new List<UIWidget>();
    [SerializeField]
    TableData data = new TableData();

    private const float cEndInvTime = 10.0f / 3.0f;
    private const float cHoldTime = 0.3f;

    private int index = 0;
    private int length = 0;

    /// <summary>
    /// Turn position as a fraction of a full turn, kept in [0,1]. Widget i is drawn at startT -
    /// i*nextT.
    /// </summary>
    private float startT = 0.0f; // 角度
    private float timeT = 0.0f;
    /// <summary>
    /// Spacing between neighbouring widgets as a fraction of a turn (1/length), set by
    /// ChangeLength.
    /// </summary>
    private float nextT = 0.0f;
    private float lerpT = 0.0f;

    private bool tableMove = false;//回っているかどうか
    /// <summary>
    /// Frame counter for the turn animation. It steps by one per Update from 0 to animeTime, so a
    /// turn lasts 10 frames whatever the frame rate.
    /// </summary>
    private float timer = 1;
    private float animeTime = 10.0f;
    private float moveFrom = 0;
    private float moveTo = 0;
    /// <summary>
    /// Scratch vector reused for each widget's position and then its scale.
    /// </summary>
    private Vector3 v3 = Vector3.zero;

    private System.Action<int> holdCall = null;
    private System.Action<int> selectCall = null;

    /// <summary>
    /// Seconds left before a press counts as a hold; 0 means no press is being timed.
    /// </summary>
    private float holdTime = 0.0f;

    private Transform _cachedTransform = null;
    public Transform cachedTransform
    {
        get
        {
            if (!_cachedTransform)
            {
                _cachedTransform = transform;
            }
            return _cachedTransform;
        }
    }

    private GameObject _cachedGameObject = null;
    public GameObject cachedGameObject
    {
        get
        {
            if (!_cachedGameObject)
            {
                _cachedGameObject = gameObject;
            }
            return _cachedGameObject;
        }
    }

    public void AddTrans(params UIWidget[] widget)
    {
        // Returns at the first null or already-listed widget, so any later arguments in the same
        // call are not added.
        foreach (var item in widget)
        {
            if (item == null)
            {
                return;
            }

            if (widgets.Contains(item))
            {
                return;
            }
            widgets.Add(item);
        }
    }
    public void RemoveTrans(UIWidget widget)
    {
        if (widgets.Contains(widget))
        {
            widgets.Remove(widget);
        }
    }

    /// <summary>
    /// 長押しされた時にコールする
    /// </summary>
    /// <param name="callback"></param>
    public void SetHoldCallback(Action<int> callback)
    {
        holdCall = callback;
    }

    /// <summary>
    /// 画像が選択された時にコールする
    /// </summary>
    /// <param name="callback"></param>
    public void SetSelectCallback(Action<int> callback)
    {
        selectCall = callback;
    }

    private Action<Action> loadCall = null;

    /// <summary>
    /// 回転の前にコールする.
    /// 読み込みできたら引数のActionを呼ぶと回転が始まる
    /// </summary>
    /// <param name="callback"></param>
    public void SetLoadCallback(Action<Action> callback)
    {
        loadCall = callback;
    }

    public void Start()
    {
        // During tutorial play all three colliders are disabled, so taps on the table do nothing.
        // Without an ExternalData instance the colliders keep their inspector state.
        if (SingleObject<ExternalData>.isInstance)
        {
            data.left.enabled = !SingleObject<ExternalData>.instance.isNowTutorialPlay;
            data.right.enabled = !SingleObject<ExternalData>.instance.isNowTutorialPlay;
            data.mainCollider.enabled = !SingleObject<ExternalData>.instance.isNowTutorialPlay;
        }
    }

    public void SetTableData(TableData data)
    {
        if (data != null)
        {
            this.data = data;
        }
    }
    public TableData GetTableData()
    {
        return this.data;
    }

    // Update is called once per frame
    public void Update()
    {
        // Runs every frame so that adding or removing widgets updates the slot spacing before
        // layout.
        ChangeLength(widgets.Count);

        if (0.0f < holdTime)
        {
            holdTime -= Time.deltaTime;
            // Fires the hold callback once, on the frame the countdown reaches zero. After that
            // holdTime is no longer positive, so it cannot fire again until the next press.
            if (holdTime <= 0.0f)
            {
                if (holdCall != null)
                {
                    holdCall(index);
                }
            }
        }

        if (tableMove)
        {
            timer++;
            startT = Easing.Solution(Easing.Equations.Linear, timer, moveFrom, moveTo, animeTime);
            // Wraps the angle back into [0,1], e.g. 1.2 becomes 0.2 and -0.25 becomes 0.75, so
            // turning past either end loops around.
            while (1f < startT)
            {
                startT--;
            }
            while (startT < 0)
            {
                startT++;
            }


            // timer is a float stepped in whole numbers from 0, so it reaches animeTime exactly.
            // SelectImage then fixes the index at the resting position.
            if (timer == animeTime)
            {
                tableMove = false;
                SelectImage();
            }
        }
        TableUpdate();
        UpdateParticle();
    }

    public void ResetTurnTable()
    {
        index = 0;
        length = 0;

        startT = 0.0f;
        timeT = 0.0f;
        nextT = 0.0f;
        lerpT = 0.0f;

        tableMove = false;//回っているかどうか
        moveFrom = 0;
        moveTo = 0;
        timer = 1;
        animeTime = 10.0f;
        isDrag = false;
        if (SingleObject<ExternalData>.isInstance)
        {
            data.left.enabled = !SingleObject<ExternalData>.instance.isNowTutorialPlay;
            data.right.enabled = !SingleObject<ExternalData>.instance.isNowTutorialPlay;
            data.mainCollider.enabled = !SingleObject<ExternalData>.instance.isNowTutorialPlay;
        }
    }

    private float GetCurrentT()
    {
        return startT + lerpT * GameBattle.GameUtility.EaseOutCubic(timeT);
    }

    private void ChangeLength(int length)
    {
        if (this.length != length)
        {
            this.length = length;
            // An empty list uses a full turn so the value stays finite; 4 widgets give 0.25.
            nextT = length == 0 ? 1.0f : 1.0f / this.length;
        }
    }

    private void TableUpdate()
    {
        // A timeT of 0 means no eased offset, so the plain resting angle is used.
        var t = timeT != 0.0f ? GetCurrentT() : startT;
        var rad = 0.0f;

        float cos, sin, clamp01, scale;
        var dist = data.farScale - data.nearScale;

        var length = this.length;
        for (int i = 0; i < length; )
        {
            rad = t * Mathf.PI * 2.0f;
            var widget = widgets[i];
            // Missing or destroyed widgets are removed from the list in place. The local count
            // shrinks and i is not advanced, so the next widget moves into this slot. this.length
            // catches up on the next ChangeLength.
            if (widget == null)
            {
                widgets.RemoveAt(i);
                --length;
                continue;
            }

            var tran = widget.cachedTransform;
            tran.parent = cachedTransform;

            // The negated sine and cosine put angle 0 at bottom centre, (0, -tableHeight) with z =
            // -1. Angle 0.5 puts the widget at the top with z = 1.
            sin = -Mathf.Sin(rad);
            cos = -Mathf.Cos(rad);
            v3.x = sin * data.tableWidth;
            v3.y = cos * data.tableHeight;
            v3.z = cos;
            tran.localPosition = v3;

            // Maps cos from [-1,1] to [0,1]. The bottom widget gets 0, so nearScale and nearColor;
            // the top gets 1, so farScale and farColor.
            clamp01 = cos * 0.5f + 0.5f;
            rad = data.nearScale + dist * clamp01;
            v3.Set(rad, rad, rad);
            tran.localScale = v3;

            widget.color = Color.Lerp(data.nearColor, data.farColor, clamp01);
            // Equals the ceiling of cos*length, so depth follows the vertical position: with 4
            // widgets the bottom one gets -4 and the top one 4.
            widget.depth = -Mathf.FloorToInt(-cos * length);

            t -= nextT;
            ++i;
        }
    }
    void UpdateParticle()
    {
        if (widgets.Count > 0)
        {
            // The lowest depth marks the bottom (front) widget. Every widget at that depth plays
            // its PixelPerUnit effects, and all others are stopped.
            int depth = (from x in widgets select x.depth).Min();
            for (int i = 0; i < length && i < widgets.Count; i++)
            {
                UIWidget widget = widgets[i];
                if (widget != null)
                {
                    bool isTop = widget.depth == depth;
                    PixelPerUnit[] scripts = widgets[i].GetComponentsInChildren<PixelPerUnit>();
                    if (scripts != null)
                    {
                        for (int j = 0; j < scripts.Length; j++)
                        {
                            if (isTop)
                            {
                                scripts[j].Play();
                            }
                            else
                            {
                                scripts[j].Stop();
                            }
                        }
                    }
                }
            }
        }

    }
    public void OnDestroy()
    {
    }
    public int GetChildCount()
    {
        return this.widgets.Count;
    }
    public void DestroyChild()
    {
        for (int i = 0; i < widgets.Count; i++)
        {
            // Each widget's GameObject is destroyed, then the list is cleared so TableUpdate does
            // not visit them again.
            UnityEngine.Object.DestroyObject(widgets[i].gameObject);
        }
        widgets.Clear();
    }
    public void SelectImageLeft()
    {
        // Acts only while the table is idle. The select sound plays even with no load callback
        // set, in which case the table does not move.
        if (tableMove == false)
        {
            if (loadCall != null)
            {
                loadCall(() =>
                    {
                        // With zero or one widget there is no other slot to turn to.
                        if (GetChildCount() <= 1)
                        {
                            tableMove = false;
                            return;
                        }
                        tableMove = true;
                        moveFrom = startT;
                        // Left steps the angle back one slot; the wrap in Update keeps it in
                        // range.
                        moveTo = startT - nextT;
                        timer = 0;
                    });
            }
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        }
    }
    public void SelectImageRight()
    {
        if (tableMove == false)
        {
            if (loadCall != null)
            {
                loadCall(() =>
                    {
                        if (GetChildCount() <= 1)
                        {
                            tableMove = false;
                            return;
                        }

                        tableMove = true;
                        moveFrom = startT;
                        moveTo = startT + nextT;
                        timer = 0;
                    });
            }
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        }
    }
    public void SelectImage()
    {
        if (length != 0)
        {
            // Adding half a slot rounds to the nearest slot. Example: with 4 widgets and startT
            // 0.75, t = 0.875. i = 4 is skipped (1.0 > 0.875) and i = 3 passes, so index 3 is
            // chosen, the widget now at angle 0. When i equals length, the modulo maps it to 0.
            var t = startT + nextT * 0.5f;
            index = 0;
            for (int i = length; 0 <= i; --i)
            {
                if (t < nextT * i)
                {
                    continue;
                }

                index = i % length;
                break;
            }

            if (selectCall != null)
            {
                selectCall(index);
            }

            // lerpT is the offset from the resting angle to the chosen slot. If that offset is
            // more than one slot away, the wrapped-around distance is used instead.
            lerpT = index * nextT - startT;
            if (lerpT < -nextT || nextT < lerpT)
            {
                lerpT = (length - index) * nextT - startT;
            }
        }
    }

    public void OnPress(bool isDown)
    {
        if (isDown)
        {
            // Starts the hold countdown; a release within 0.3 seconds cancels it below.
            holdTime = cHoldTime;
        }
        else
        {
            // A release after a drag turns by direction: a positive x (drag right) turns left,
            // anything else turns right. A plain tap instead tests the touch ray against the left
            // and right colliders.
            if (isDrag)
            {
                if (dragDelta.x > 0)
                {
                    this.SelectImageLeft();
                }
                else
                {
                    this.SelectImageRight();
                }
            }
            else
            {
                RaycastHit hit;
                var ray = UICamera.currentRay;
                if (data.left.Raycast(ray, out hit, float.PositiveInfinity))
                {
                    this.SelectImageLeft();
                }
                if (data.right.Raycast(ray, out hit, float.PositiveInfinity))
                {
                    this.SelectImageRight();
                }
            }
            // Both flags are cleared so the next press starts fresh.
            holdTime = 0.0f;
            isDrag = false;
        }
    }
    public void OnDrag(Vector2 delta)
    {
        // The delta argument is not used; Drag reads the touch's total movement since the press.
        Drag();
    }

    bool isDrag = false;
    Vector2 dragDelta = default(Vector2);

    public void Drag()
    {
        if (SingleObject<ExternalData>.instance.isNowTutorialPlay)
        {
            return;
        }
        if (tableMove == false)
        {
            dragDelta = UICamera.currentTouch.totalDelta;
            // More than 32 horizontal pixels since the press counts as a drag and cancels the hold
            // countdown. Drags made while a turn runs are ignored.
            if (Mathf.Abs(dragDelta.x) > 32.0f)
            {
                isDrag = true;
                holdTime = 0.0f;
            }
        }
    }
}
