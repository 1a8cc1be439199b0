/*
 * Arranges item GameObjects on a circle and, as a caller feeds OnEmulate a fractional item
 * position, turns this transform so the items roll past, rescaling, shifting and dimming each by
 * its closeness to the front. Angles use an integer unit with 65535 per full turn, split evenly by
 * ReloadItemList, which Awake runs and which also picks the per-axis delegates Rolling needs.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class RollingItemControllerSimple : MonoBehaviour
{
    /// <summary>
    /// Only the X or Y group decides the axis, with any X bit taking precedence; the direction is
    /// positive only when the value is exactly XPlus or YPlus, so combined bits fall back to the
    /// negative direction.
    /// </summary>
    [Flags]
    enum RollingAxis
    {
        XPlus = 1,
        XMinus = 2,
        YPlus = 4,
        YMinus = 8,
    }

    /// <summary>
    /// The scale function writes the item's closeness to the front into f, in [m_ScaleRate, 1],
    /// which the move function and the colour mask then reuse.
    /// </summary>
    private delegate Vector3 ScaleFunc(int index, ref float f);
    private delegate void MoveFunc(GameObject gobj, float f);

    [SerializeField]
    private int m_DefaultIndex = 0;

    [SerializeField]
    private List<GameObject> m_ItemList = new List<GameObject>();

    [SerializeField]
    private RollingAxis m_RollingAxis = RollingAxis.YMinus;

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

    /// <summary>
    /// Step between neighbouring items and last applied rotation, both in the 65535-per-turn unit;
    /// m_DispIndex is the front item.
    /// </summary>
    private int m_RotDegree = 0;
    private int m_CurrentRot = 0;
    private int m_DispIndex = 0;

    public int DefaultIndex { set { this.m_DefaultIndex = value; } }
    public List<GameObject> ItemList { get { return this.m_ItemList; } }


    void Awake()
    {
        this.ReloadItemList();
    }

    public void ReloadItemList()
    {
        this.m_DispIndex = Mathf.Max(0, this.m_DefaultIndex);
        // Integer division: 4 items give a step of 16383, about 89.99 degrees; an empty list gives
        // 0, so every rotation stays 0.
        this.m_RotDegree = this.m_ItemList.Count <= 0 ? 0 : 65535 / this.m_ItemList.Count;
        this.m_CurrentRot = this.m_RotDegree * this.m_DispIndex;

        var axisValue  = this.GetRotAxisValue();
        if (this.m_IsAutoInitPosition == true)
        {
            var rotPointValue = new Vector3(0, 0, this.m_RotateDistance);

            for (int i = 0; i < this.m_ItemList.Count; i++)
            {
                // Item i lies m_RotateDistance along z, turned (i - m_DispIndex) steps about the
                // axis, so the front item sits at angle 0.
                this.m_ItemList[i].transform.localPosition = Quaternion.Euler(axisValue * (this.ConvHexDeg2Deg(this.m_RotDegree) * (i - m_DispIndex))) * rotPointValue;
            }
        }
    }

    public void OnEmulate(int dispIndex, float dispPoint)
    {
        // dispPoint is a position in item steps: with 4 items, 1.5 gives floor(16383 * 1.5) =
        // 24574. The mask compares rotations modulo 65536.
        var targRot = Mathf.FloorToInt(this.m_RotDegree * dispPoint);
        var delta = (this.m_CurrentRot - targRot) & 65535;

        if (delta == 0)
        {
            return;
        }

        this.m_CurrentRot = targRot;

        // Colliders and tweens are re-masked only when the front index changes, not on every
        // rotation step.
        if (this.m_DispIndex != dispIndex)
        {
            this.m_DispIndex = dispIndex;
            this.UpdateCollisionMask();
            this.UpdateEffectMask();
        }

        this.Rolling(this.Conv2Vector(targRot));
    }

    private void Rolling(Vector3 rot)
    {
        this.transform.localRotation = Quaternion.Euler(rot);
       

        for (int i = 0; i < this.m_ItemList.Count; i++)
        {
            float ScaleRate = 1.0f;
            this.m_ItemList[i].transform.localScale = this.m_ScaleFunc(i, ref ScaleRate);
            this.m_MoveFunc(this.m_ItemList[i], ScaleRate);

            // Cancels the parent's rotation so each item keeps an identity world rotation while
            // orbiting.
            this.m_ItemList[i].transform.rotation = Quaternion.identity;

            this.UpdateColorMask(this.m_ItemList[i], ScaleRate);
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
        if(widets == null)
        {
            return;
        }

        // Maps f from [m_ScaleRate, 1] to p in [0, 1] and grey level c in [0.4, 1]; with a rate of
        // 0.8, f = 0.9 gives p = 0.5 and c = 0.7. Requires m_ScaleRate below 1.
        var l = 1.0f / (1.0f - this.m_ScaleRate);
        var p = l * (f - this.m_ScaleRate);
        var c = 0.40f + 0.60f * p;

        var color = new Color(c, c, c);
        foreach(var w in widets)
        {
            w.color = color;
        }
    }

    private Vector3 ScaleFuncX(int index, ref float f)
    {
        // Angle from the front is the current rotation minus the item's step offset from the
        // default item; the cosine maps 0 degrees to f = 1 and 180 to f = m_ScaleRate.
        float deg = this.Conv2Vector(this.m_CurrentRot).x - this.ConvHexDeg2Deg(this.m_RotDegree) * -(this.m_DefaultIndex - index);
        f = this.m_ScaleRate + (1.0f - this.m_ScaleRate) * ((Mathf.Cos(deg * Mathf.Deg2Rad) + 1.0f) * 0.5f);
        return new Vector3(f, f);
    }

    private Vector3 ScaleFuncY(int index, ref float f)
    {
        float deg = this.transform.localEulerAngles.y - this.ConvHexDeg2Deg(this.m_RotDegree) * (index - m_DefaultIndex);
        f = this.m_ScaleRate + (1.0f - this.m_ScaleRate) * ((Mathf.Cos(deg * Mathf.Deg2Rad) + 1.0f) * 0.5f);
        return new Vector3(f, f);
    }

    private Vector3 ScaleFuncDummy(int index, ref float f)
    {
        return Vector3.one;
    }

    private void MoveFuncX(GameObject gobj, float f)
    {
        var l = 1.0f / (1.0f - this.m_ScaleRate);
        // Maps f to p in [-1, 1], so the front item shifts +m_MoveDistance and the rear one
        // -m_MoveDistance; only x is overwritten, keeping the placed z.
        var p = l * (f - this.m_ScaleRate) * 2.0f - 1.0f;

        var pos = gobj.transform.localPosition;
        pos.x = p * this.m_MoveDistance;
        gobj.transform.localPosition = pos;
    }

    private void MoveFuncY(GameObject gobj, float f)
    {
        var l = 1.0f / (1.0f - this.m_ScaleRate);
        var p = l * (f - this.m_ScaleRate) * 2.0f - 1.0f;

        var pos = gobj.transform.localPosition;
        pos.y = p * this.m_MoveDistance;
        gobj.transform.localPosition = pos;
    }

    private void MoveFuncDummy(GameObject gobj, float f)
    {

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

        return Vector3.zero;
    }

    private float ConvHexDeg2Deg(int rot)
    {
        // Converts the 65535-per-turn unit to degrees: 16383 gives about 89.99.
        return rot / 65535.0f * 360.0f;
    }

    private Vector3 GetRotAxisValue()
    {
        // Also picks the scale and move functions; ReloadItemList calls it whether or not
        // m_IsAutoInitPosition places the items, so Rolling always has them.
        if ((this.m_RollingAxis & (RollingAxis.XPlus | RollingAxis.XMinus)) > 0)
        {
            this.m_ScaleFunc = this.ScaleFuncX;
            this.m_MoveFunc = this.MoveFuncX;
            return (this.m_RollingAxis == RollingAxis.XPlus) ? Vector3.right : Vector3.left;
        }
        else if((this.m_RollingAxis & (RollingAxis.YPlus | RollingAxis.YMinus)) > 0)
        {
            this.m_ScaleFunc = this.ScaleFuncY;
            this.m_MoveFunc = this.MoveFuncY;
            return (this.m_RollingAxis == RollingAxis.YPlus) ? Vector3.up : Vector3.down;
        }

        this.m_ScaleFunc = this.ScaleFuncDummy;
        this.m_MoveFunc = this.MoveFuncDummy;
        return Vector3.zero;
    }
}
