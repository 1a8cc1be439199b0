/*
 * Rolls item GameObjects around an X, Y or Z axis as a caller feeds OnEmulate a fractional item
 * position: ReloadItemList, run by Awake, sets the step in a 65535-per-turn unit, places the items
 * and picks per-axis delegates, then Rolling turns this transform and rescales, shifts, tilts and
 * dims each item by its closeness to the front. After each roll the items are ranked by scale and
 * their UIPanel depths numbered upward from m_baseDepth, so larger items get higher depths. Only
 * the front item keeps its BoxCollider and UITweener enabled, the collider only when
 * m_IgnoreColliderWithoutTop is set.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class RollingItemControllerTri : MonoBehaviour
{
    /// <summary>
    /// X bits take precedence over Y, and Y over Z; the direction is positive only when the value
    /// is exactly XPlus, YPlus or ZPlus.
    /// </summary>
    [Flags]
    enum RollingAxis
    {
        XPlus = 1,
        XMinus = 2,
        YPlus = 4,
        YMinus = 8,
        ZPlus = 16,
        ZMinus = 32,
    }

    /// <summary>
    /// f receives closeness to the front in [m_ScaleRate, 1]; d receives a z rotation in degrees
    /// that Rolling applies to the item.
    /// </summary>
    private delegate Vector3 ScaleFunc(int index, ref float f, ref float d);
    private delegate void MoveFunc(int index, GameObject go, float f);

    [SerializeField]
    private List<GameObject> m_ItemList = new List<GameObject>();

    [SerializeField]
    private RollingAxis m_RollingAxis = RollingAxis.YMinus;

    [SerializeField]
    private int m_DefaultIndex = 0;

    [SerializeField]
    private int m_baseDepth = 0;

    [SerializeField]
    private float m_ScaleRate = 0.8f;

    [SerializeField]
    private float m_RotateDistance = -100.0f;

    [SerializeField]
    private float m_MoveDistance = 25.0f;

    [SerializeField]
    private bool m_IsAutoInitPosition = true;

    [SerializeField]
    private bool m_IgnoreColliderWithoutTop = true;

    private ScaleFunc m_ScaleFunc = null;
    private MoveFunc m_MoveFunc = null;

    private int m_RotDegree = 0;
    private int m_CurrentRot = 0;
    private int m_DispIndex = 0;

    public List<GameObject> itemList { get { return this.m_ItemList; } }
    public int defaultIndex { set { this.m_DefaultIndex = value; } }

    void Awake()
    {
        this.ReloadItemList();
    }

    private void Update()
    {
        
    }

    public void ReloadItemList()
    {
        this.m_DispIndex = Mathf.Max(0, this.m_DefaultIndex);
        // Integer division: 4 items give 16383, about 89.99 degrees; an empty list gives 0.
        this.m_RotDegree = this.m_ItemList.Count <= 0 ? 0 : 65535 / this.m_ItemList.Count;
        this.m_CurrentRot = this.m_RotDegree * this.m_DispIndex;

        var axisValue  = this.GetRotAxisValue();
        if (this.m_IsAutoInitPosition == true)
        {
            var rotPointValue = new Vector3(0, 0, this.m_RotateDistance);

            for (int i = 0; i < this.m_ItemList.Count; i++)
            {
                // For the Z axis this rotates (0, 0, m_RotateDistance) about its own line, so all
                // items start at the same point until MoveFuncZ spreads them.
                this.m_ItemList[i].transform.localPosition = Quaternion.Euler(axisValue * (this.ConvHexDeg2Deg(this.m_RotDegree) * (i - m_DispIndex))) * rotPointValue;
            }
        }
    }

    private void UpdateFlick()
    {

    }

    public void OnEmulate(int dispIndex, float dispPoint)
    {
        var targRot = Mathf.FloorToInt(this.m_RotDegree * dispPoint);
        // With 4 items, dispPoint 1.5 gives floor(16383 * 1.5) = 24574; rotations equal modulo
        // 65536 skip all work.
        var delta = (this.m_CurrentRot - targRot) & 65535;

        if (delta == 0)
        {
            return;
        }

        this.m_CurrentRot = targRot;

        if (this.m_DispIndex != dispIndex)
        {
            this.m_DispIndex = dispIndex;
            this.UpdateCollisionMask();
            this.UpdateEffectMask();
        }

        this.Rolling(this.Conv2Vector(targRot));
    }

    private void Rolling(Vector3 rotDelta)
    {
        // Sorting a copy leaves m_ItemList, and so every item's index, unchanged.
        var objs = new List<GameObject>();

        this.transform.localRotation = Quaternion.Euler(rotDelta);

        for (var i = 0; i < this.m_ItemList.Count; i++)
        {
            var scaleRate = 1.0f;
            var rotate = 0.0f;
            this.m_ItemList[i].transform.localScale = this.m_ScaleFunc(i, ref scaleRate, ref rotate);
            this.m_MoveFunc(i, this.m_ItemList[i], scaleRate);
            // World rotation is only the z tilt from the scale function, which is 0 for X and Y,
            // cancelling the parent's turn.
            this.m_ItemList[i].transform.rotation = Quaternion.Euler(0, 0, rotate);

            this.UpdateColorMask(this.m_ItemList[i], scaleRate);

            objs.Add(this.m_ItemList[i]);
        }

        objs.Sort((x, y)=> {
            var v1 = x.transform.localScale;
            var v2 = y.transform.localScale;

            // Ascending by x scale, compared in hundredths and truncated, so 0.95 against 0.9
            // gives 5 while scales under 0.01 apart compare as equal and keep no guaranteed order.
            return (int)(v1.x * 100 - v2.x * 100);
        });

        // The smallest item gets m_baseDepth; the counter advances only for items that have a
        // UIPanel.
        var depth = this.m_baseDepth;
        foreach (var obj in objs)
        {
            var panel = obj.GetComponent<UIPanel>();
            if (panel != null)
            {
                panel.depth = depth++;
            }
        }
    }

    private void UpdateCollisionMask()
    {
        if (this.m_IgnoreColliderWithoutTop == false)
        {
            return;
        }

        for (int i = 0; i < this.m_ItemList.Count; i++)
        {
            BoxCollider col = this.m_ItemList[i].GetComponent<BoxCollider>();

            if (col != null)
            {
                col.enabled = (i == this.m_DispIndex);
            }
        }
    }

    private void UpdateEffectMask()
    {
        for (int i = 0; i < this.m_ItemList.Count; i++)
        {
            UITweener tween = this.m_ItemList[i].GetComponentInChildren<UITweener>();

            if (tween != null)
            {
                tween.enabled = (i == this.m_DispIndex);
            }
        }
    }

    private void UpdateColorMask(GameObject gobj, float f)
    {
        var widets = gobj.GetComponentsInChildren<UIWidget>();
        if (widets == null)
        {
            return;
        }

        // Maps f from [m_ScaleRate, 1] to a grey level in [0.4, 1]; with a rate of 0.8, f = 0.9
        // gives 0.7. Requires m_ScaleRate below 1.
        var l = 1.0f / (1.0f - this.m_ScaleRate);
        var p = l * (f - this.m_ScaleRate);
        var c = 0.40f + 0.60f * p;

        var color = new Color(c, c, c);
        foreach (var w in widets)
        {
            w.color = color;
        }
    }

    private Vector3 Conv2Vector(int rot)
    {
        if ((this.m_RollingAxis & (RollingAxis.XPlus | RollingAxis.XMinus)) > 0)
        {
            return new Vector3(this.ConvHexDeg2Deg(rot), 0);
        }
        else if ((this.m_RollingAxis & (RollingAxis.YPlus | RollingAxis.YMinus)) > 0)
        {
            return new Vector3(0, this.ConvHexDeg2Deg(rot));
        }
        else if ((this.m_RollingAxis & (RollingAxis.ZPlus | RollingAxis.ZMinus)) > 0)
        {
            return new Vector3(0, 0, this.ConvHexDeg2Deg(rot));
        }

        return Vector3.zero;
    }

    private float ConvHexDeg2Deg(int rot)
    {
        return rot / 65535.0f * 360.0f;
    }

    /// <summary>
    /// Sets the scale and move delegates as a side effect; ReloadItemList runs it with auto
    /// placement on or off, so Rolling always has them.
    /// </summary>
    private Vector3 GetRotAxisValue()
    {
        if ((this.m_RollingAxis & (RollingAxis.XPlus | RollingAxis.XMinus)) > 0)
        {
            this.m_ScaleFunc = this.ScaleFuncX;
            this.m_MoveFunc = this.MoveFuncX;
            return (this.m_RollingAxis == RollingAxis.XPlus) ? Vector3.right : Vector3.left;
        }
        else if ((this.m_RollingAxis & (RollingAxis.YPlus | RollingAxis.YMinus)) > 0)
        {
            this.m_ScaleFunc = this.ScaleFuncY;
            this.m_MoveFunc = this.MoveFuncY;
            return (this.m_RollingAxis == RollingAxis.YPlus) ? Vector3.up : Vector3.down;
        }
        else if ((this.m_RollingAxis & (RollingAxis.ZPlus | RollingAxis.ZMinus)) > 0)
        {
            this.m_ScaleFunc = this.ScaleFuncZ;
            this.m_MoveFunc = this.MoveFuncZ;
            return (this.m_RollingAxis == RollingAxis.ZPlus) ? Vector3.forward : Vector3.back;
        }

        this.m_ScaleFunc = this.ScaleFuncDummy;
        this.m_MoveFunc = this.MoveFuncDummy;
        return Vector3.zero;
    }

    private Vector3 ScaleFuncX(int index, ref float f, ref float d)
    {
        // Angle from the front is the current rotation minus the item's step offset; the cosine
        // maps 0 degrees to f = 1 and 180 to f = m_ScaleRate.
        float deg = this.Conv2Vector(this.m_CurrentRot).x - this.ConvHexDeg2Deg(this.m_RotDegree) * -(this.m_DefaultIndex - index);
        f = this.m_ScaleRate + (1.0f - this.m_ScaleRate) * ((Mathf.Cos(deg * Mathf.Deg2Rad) + 1.0f) * 0.5f);
        d = 0;
        return new Vector3(f, f);
    }

    private Vector3 ScaleFuncY(int index, ref float f, ref float d)
    {
        float deg = this.transform.localEulerAngles.y - this.ConvHexDeg2Deg(this.m_RotDegree) * (index - m_DefaultIndex);
        f = this.m_ScaleRate + (1.0f - this.m_ScaleRate) * ((Mathf.Cos(deg * Mathf.Deg2Rad) + 1.0f) * 0.5f);
        d = 0;
        return new Vector3(f, f);
    }

    private Vector3 ScaleFuncZ(int index, ref float f, ref float d)
    {
        // Scale stays 1, so Z items keep full brightness and tie in the depth sort; instead d
        // carries the item's angle from the front as its z tilt.
        float deg = this.Conv2Vector(this.m_CurrentRot).z - this.ConvHexDeg2Deg(this.m_RotDegree) * -(this.m_DefaultIndex - index);
        f = 1;
        d = deg;
        return new Vector3(f, f);
    }

    private Vector3 ScaleFuncDummy(int index, ref float f, ref float d)
    {
        return Vector3.one;
    }

    private void MoveFuncX(int index, GameObject gobj, float f)
    {
        var l = 1.0f / (1.0f - this.m_ScaleRate);
        // Maps f to [-1, 1]: the front item moves +m_MoveDistance along x, the rear item
        // -m_MoveDistance, and f = 0.9 at rate 0.8 stays at 0.
        var p = l * (f - this.m_ScaleRate) * 2.0f - 1.0f;

        var pos = gobj.transform.localPosition;
        pos.x = p * this.m_MoveDistance;
        gobj.transform.localPosition = pos;
    }

    private void MoveFuncY(int index, GameObject gobj, float f)
    {
        var l = 1.0f / (1.0f - this.m_ScaleRate);
        var p = l * (f - this.m_ScaleRate) * 2.0f - 1.0f;

        var pos = gobj.transform.localPosition;
        pos.y = p * this.m_MoveDistance;
        gobj.transform.localPosition = pos;
    }

    private void MoveFuncZ(int index, GameObject gobj, float f)
    {
        // Position depends only on the index: the item's step offset from the default item, on a
        // circle of radius m_MoveDistance in the XY plane; with 4 items and default 0, item 1 sits
        // near (25, 0). The parent's z turn then carries it around.
        float deg = this.ConvHexDeg2Deg(this.m_RotDegree) * -(this.m_DefaultIndex - index);
        float rad = deg * Mathf.Deg2Rad;

        var pos = gobj.transform.localPosition;
        pos.x = Mathf.Sin(rad) * this.m_MoveDistance;
        pos.y = Mathf.Cos(rad) * this.m_MoveDistance;
        gobj.transform.localPosition = pos;
    }

    private void MoveFuncDummy(int index, GameObject gobj, float f)
    {

    }
}
