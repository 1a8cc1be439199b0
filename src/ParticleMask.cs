/*
 * Draws a UI graphic that fills its parent except for a rectangular hole over its first child
 * RectTransform, and lets raycasts through only inside that hole. Update watches the child's
 * position and size and marks the graphic dirty when either changes, so OnPopulateMesh rebuilds
 * the frame around the child's current rect.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs in edit mode too, so the hole follows the child while it is moved in the editor.
/// </summary>
[ExecuteInEditMode]
public class ParticleMask : Graphic, ICanvasRaycastFilter
{
    private RectTransform _mask;
    /// <summary>
    /// Last seen child position and size; a difference from the current values triggers a rebuild.
    /// </summary>
    private Vector3 lastPosition = Vector3.zero;
    private Vector3 lastSize = Vector3.one;

    protected ParticleMask()
    {
        useLegacyMeshGeneration = false;
    }

    private RectTransform mask
    {
        get
        {
            // The search repeats on each access until a child is found; this object's own
            // RectTransform, which GetComponentsInChildren also returns, is skipped.
            if (_mask == null)
            {
                foreach (var child in GetComponentsInChildren<RectTransform>())
                {
                    if (child != rectTransform)
                    {
                        _mask = child;
                        break;
                    }
                }
            }
            return _mask;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        Initialize();
    }

    private void Update()
    {
        // Because of the else-if, when both change in the same frame the size change is handled on
        // the next frame.
        if (mask.localPosition.Equals(lastPosition) == false)
        {
            lastPosition = mask.localPosition;
            SetAllDirty();
            return;
        }
        else if (mask.sizeDelta.Equals(lastSize) == false)
        {
            lastSize = mask.sizeDelta;
            SetAllDirty();
            return;
        }
    }

    private void Initialize()
    {
        rectTransform.anchorMin = Vector2.zero;
        rectTransform.anchorMax = Vector2.one;
        rectTransform.sizeDelta = Vector2.zero;
        rectTransform.localScale = Vector3.one;
        rectTransform.localPosition = Vector3.zero;
        // Seeding from the child here keeps the first Update from rebuilding a mesh that is
        // already current.
        lastPosition = mask.localPosition;
        lastSize = mask.sizeDelta;
    }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        base.OnPopulateMesh(vh);
        var list = new List<UIVertex>();
        vh.GetUIVertexStream(list);
        var lx = mask.localPosition.x + mask.rect.xMin;
        var rx = mask.localPosition.x + mask.rect.xMax;
        var ly = mask.localPosition.y + mask.rect.yMin;
        var ry = mask.localPosition.y + mask.rect.yMax;
        // UVs are the hole edges as fractions of this rect: xMin -500, width 1000 and lx -100 give
        // lu 0.4.
        var lu = (lx - rectTransform.rect.xMin) / rectTransform.rect.width;
        var ru = (rx - rectTransform.rect.xMin) / rectTransform.rect.width;
        var bv = (ly - rectTransform.rect.yMin) / rectTransform.rect.height;
        var tv = (ry - rectTransform.rect.yMin) / rectTransform.rect.height;

        // Base quad corners come from the default vertex stream; new points sit at the hole's x
        // edges on the rows of list[1] and list[4], plus the hole's four corners.
        var lt = list[0].position;
        var lb = list[1].position;
        var lb2 = new Vector3(lx, list[1].position.y);
        var rb2 = new Vector3(rx, list[1].position.y);
        var rb = list[2].position;
        var rt = list[4].position;
        var rt2 = new Vector3(rx, list[4].position.y);
        var lt2 = new Vector3(lx, list[4].position.y);

        var ct = new Vector3(lx, ly);
        var cb = new Vector3(lx, ry);
        var cb2 = new Vector3(rx, ry);
        var ct2 = new Vector3(rx, ly);

        vh.Clear();

        vh.AddVert(lt, color, new Vector2(0, 0));//0
        vh.AddVert(lb, color, new Vector2(0, 1));//1
        vh.AddVert(lb2, color, new Vector2(lu, 1));//2
        vh.AddVert(rb2, color, new Vector2(lu, 1));//3

        vh.AddVert(rb, color, new Vector2(1, 1));//4
        vh.AddVert(rt, color, new Vector2(1, 0));//5
        vh.AddVert(rt2, color, new Vector2(ru, 0));//6
        vh.AddVert(lt2, color, new Vector2(lu, 0));//7

        vh.AddVert(ct, color, new Vector2(lu, bv));//8
        vh.AddVert(cb, color, new Vector2(lu, tv));//9
        vh.AddVert(cb2, color, new Vector2(ru, tv));//10
        vh.AddVert(ct2, color, new Vector2(ru, tv));//11

        // Four triangle pairs form bands to the left of the hole, beside list[1]'s row, to the
        // right, and beside list[4]'s row, leaving the hole itself undrawn.
        vh.AddTriangle(0, 1, 2);
        vh.AddTriangle(2, 7, 0);

        vh.AddTriangle(9, 2, 3);
        vh.AddTriangle(3, 10, 9);

        vh.AddTriangle(6, 3, 4);
        vh.AddTriangle(4, 5, 6);

        vh.AddTriangle(7, 8, 11);
        vh.AddTriangle(11, 6, 7);
    }

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        // Returning false inside the child's rect lets clicks through the hole; true elsewhere
        // lets the frame block them.
        return !RectTransformUtility.RectangleContainsScreenPoint(mask, sp, eventCamera);
    }
}
