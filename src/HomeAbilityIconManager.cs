/*
 * Adds touch handling to the ability icon strip. Awake creates a Popup window under this object,
 * hides it, and takes the layout direction from the UIGrid arrangement. SetCollider sizes a
 * BoxCollider to cover the filled icons. Press and drag messages convert the touch and this
 * object's position into virtual-resolution coordinates. The offset along the grid axis is rounded
 * to a slot index. The selected icon is sent to m_EventTarget with SendMessage, and leaving the
 * strip or releasing sends the release function instead. OnPressAbilityIcon fills the popup with
 * the skill's name and text and places it next to the icon.
 */
using UnityEngine;

public class HomeAbilityIconManager : AbilityIconManager
{
    //----------------------------------------------------------------------------
    //Enum.
    //----------------------------------------------------------------------------
    public enum Direction
    {
        None = 0,
        UpDown,
        LeftRight,
    }

    //----------------------------------------------------------------------------
    //Member valiable.
    //----------------------------------------------------------------------------
    private const float MINIMUM_SIZE = 88;
    /// <summary>
    /// Index meaning the touch is outside the strip. MINIMUM_SIZE (88) is both the smallest
    /// collider thickness and the width of the band across the strip that still counts as a hit.
    /// </summary>
    private const int INDEX_OUT_OF_RANDE = -1;

    [SerializeField]
    private GameObject m_EventTarget = null;

    [SerializeField]
    private VirtualResolution m_VR = null;

    /// <summary>
    /// Name of the method on m_EventTarget that receives the selected AbilityIcon.
    /// </summary>
    [SerializeField]
    private string m_OnPressFunction;

    /// <summary>
    /// Name of the method on m_EventTarget that is called without an argument on release or on
    /// leaving the strip.
    /// </summary>
    [SerializeField]
    private string m_OnReleaseFunction;

    [SerializeField]
    private UIGrid m_Grid = null;

    [SerializeField]
    private BoxCollider m_Collider = null;

    /// <summary>
    /// Created in Awake, and hidden by setting its panel alpha to 0.
    /// </summary>
    private Popup m_AbilityWindow;

    /// <summary>
    /// Stays None if the grid is neither horizontal nor vertical, which turns off collider sizing,
    /// index mapping and the popup.
    /// </summary>
    private Direction m_Direction;

    /// <summary>
    /// Starts at 0 and becomes -1 when a drag leaves the strip.
    /// </summary>
    int SelectIndex { get; set; }
    
    //----------------------------------------------------------------------------
    //Event valiable.
    //----------------------------------------------------------------------------
    private void Awake()
    {
        var popupPrefab = Resources.Load("Prefabs/Common/Popup");

        // Falls back to the common manager's resolution when none is assigned.
        if (m_VR == null && SingleObject<CommonManager>.instance != null)
            m_VR = SingleObject<CommonManager>.instance.LastLayer_UniversalResolution;

        // The loaded prefab must have a Popup component.
        m_AbilityWindow
            = (Instantiate(popupPrefab) as GameObject).GetComponent<Popup>();
        // SetParent keeps the world position by default, so the local position and scale are reset
        // right after it.
        m_AbilityWindow.transform.SetParent(this.transform);
        m_AbilityWindow.transform.localPosition = Vector3.zero;
        m_AbilityWindow.transform.localScale = Vector3.one;

        // Hides the window at start.
        OnReleaseAbilityIcon();

        var Arrangement = m_Grid.arrangement;
        switch (Arrangement)
        {
            case global::UIGrid.Arrangement.Horizontal: m_Direction = Direction.LeftRight; break;
            case global::UIGrid.Arrangement.Vertical: m_Direction = Direction.UpDown; break;
        }
    }

    public void SetCollider(bool isEnable)
    {
        // Turning the collider off needs no size calculation.
        if (isEnable == false)
        {
            m_Collider.enabled = isEnable;
            return;
        }

        // With no abilities there is nothing to touch, so the collider stays off.
        if (AbilityCount == 0)
        {
            m_Collider.enabled = false;
            return;
        }

        m_Collider.enabled = true;

        switch (m_Direction)
        {
            case Direction.LeftRight:
                SetColliderSizeLR();
                break;
            case Direction.UpDown:
                SetColliderSizeUD();
                break;
        }
    }

    private void SetColliderSizeLR()
    {
        try
        {
            var iconScale = this[0].Scale;
            // The width is the distance from the first to the last icon centre. For example, icons
            // at x 0, 100 and 200 give width 200, a centre at 100 and a size of 200 + max(88,
            // scale.x).
            var width = (this[AbilityCount - 1].LocalPosition.x - this[0].LocalPosition.x);
            {
                var center = width * 0.5f;
                width += Mathf.Max(MINIMUM_SIZE, iconScale.x);

                m_Collider.center = m_Collider.center.SetX(center);
                m_Collider.size = new Vector3(
                      width
                    , Mathf.Max(MINIMUM_SIZE, iconScale.y)
                    , 1);
            }
        }
        catch(System.Exception e)
        {
            Debug.Log(e);
        }
    }

    private void SetColliderSizeUD()
    {
        try
        {
            var iconScale = this[0].Scale;
            var height = (this[AbilityCount - 1].LocalPosition.y - this[0].LocalPosition.y);
            {
                var center = height * 0.5f;
                // A vertical grid grows downward, so the raw height is negative. The centre keeps
                // that sign and sits below the origin; for example, y 0 and -100 give centre -50
                // and size 188.
                height = Mathf.Abs(height) + Mathf.Max(MINIMUM_SIZE, iconScale.y);

                m_Collider.center = m_Collider.center.SetY(center);
                m_Collider.size = new Vector3(
                      Mathf.Max(MINIMUM_SIZE, iconScale.x)
                    , height
                    , 1);
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
        }
    }

    /// <summary>
    /// It is called when the selection item is changed by OnGrab or OnDrag.
    /// アビリティアイコンにタッチしたときに呼ばれます
    /// </summary>
    /// <param name="icon"></param>
    private void OnChangeSelectItem(AbilityIcon icon)
    {
        try
        {
            icon.OnSelect();
            SingleObject<AudioManager>.instance.SEPlay("SE_1_menu_slct");

            // Sends this[SelectIndex] rather than the icon argument; in the shown callers both are
            // the same icon.
            m_EventTarget.SendMessage(m_OnPressFunction, this[SelectIndex]);
        }
        catch(System.Exception e)
        {
            Debug.Log(e);
        }
    }

    /// <summary>
    /// Called when you first touched.
    /// アビリティアイコンに触れたとき、真っ先に呼ばれるところ
    /// </summary>
    private void OnGrab()
    {
        try
        {
            // With Direction None the index is not updated, and the previous SelectIndex is
            // selected again.
            switch (m_Direction)
            {
                case Direction.LeftRight: OnGrabLR(); break;
                case Direction.UpDown: OnGrabUD(); break;
            }

            OnChangeSelectItem(this[SelectIndex]);
        }
        catch(System.Exception e)
        {
            Debug.Log(e);
        }
    }

    /// <summary>
    ///  アビリティアイコンに触れたとき、横並びのとき呼ばれるところ
    /// </summary>
    private void OnGrabLR()
    {
        try
        {
            // Both points are converted into the same virtual space, so their difference can be
            // divided by the grid cell size.
            var rootPosition = m_VR.TransformToVirtual(transform.position);
            var touchPosition = m_VR.GetMousePosition(Input.mousePosition);

            var delta = touchPosition.x - rootPosition.x;

            // Rounds to the nearest cell and clamps it to the filled slots. For example, with
            // cellWidth 100 and 3 abilities, delta 140 gives 1, delta -30 gives 0 and delta 900
            // gives 2.
            SelectIndex = Mathf.Clamp(
                Mathf.RoundToInt(delta / m_Grid.cellWidth),
                0,
                AbilityCount - 1);
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
        }
    }

    /// <summary>
    ///  アビリティアイコンに触れたとき、縦並びのとき呼ばれるところ
    /// </summary>
    private void OnGrabUD()
    {
        try
        {
            var rootPosition = m_VR.TransformToVirtual(transform.position);
            var touchPosition = m_VR.GetMousePosition(Input.mousePosition);

            // The sign is flipped because vertical cells run downward from the root.
            var delta = (touchPosition.y - rootPosition.y) * -1;

            SelectIndex = Mathf.Clamp(
                Mathf.RoundToInt(delta / m_Grid.cellHeight),
                0,
                AbilityCount - 1);
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
        }
    }

    /// <summary>
    /// アビリティアイコン以外に触れたとき
    ///　らしいです
    /// </summary>
    private void OnDrop()
    {
        m_EventTarget.SendMessage(m_OnReleaseFunction);
    }

    /// <summary>
    /// アビリティアイコンの上で指を動かしたときなどに呼ばれるところ
    /// </summary>
    private void OnDrag(Vector2 delta)
    {
        try
        {
            // Returns -1 when the touch is outside the strip.
            int index = CheckInCollider();

            // Nothing is sent while the finger stays on the same slot, so the sound and message
            // are not repeated.
            if (index == SelectIndex)
            {
                return;
            }

            SelectIndex = index;
            // Leaving the strip sends the release once; later drags outside return early because
            // SelectIndex is already -1.
            if (SelectIndex == INDEX_OUT_OF_RANDE)
            {
                OnDrop();
            }
            else
            {
                OnChangeSelectItem(this[SelectIndex]);
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
        }
    }

    private int CheckInCollider()
    {
        var rootPosition = m_VR.TransformToVirtual(transform.position);
        var touchPosition = m_VR.GetMousePosition(Input.mousePosition);

        switch (m_Direction)
        {
            case Direction.LeftRight: return CheckInColliderLR(rootPosition, touchPosition);
            case Direction.UpDown: return CheckInColliderUD(rootPosition, touchPosition);
        }

        // Reached only for Direction None.
        return 0;
    }

    private int CheckInColliderLR(Vector3 rootPosition, Vector3 touchPosition)
    {
        // The touch counts as inside when the offset across the strip rounds to zero. For example,
        // 30/88 rounds to 0 and is inside, while 50/88 rounds to 1 and is outside.
        var delta = touchPosition.y - rootPosition.y;
        var valueInt = Mathf.Abs(Mathf.RoundToInt(delta / MINIMUM_SIZE));

        if (valueInt != 0)
            return INDEX_OUT_OF_RANDE;

        var delta2 = touchPosition.x - rootPosition.x;
        var valueInt2 = Mathf.RoundToInt(delta2 / m_Grid.cellWidth);

        if(valueInt2 < 0 || valueInt2 > AbilityCount - 1)
            return INDEX_OUT_OF_RANDE;

        return valueInt2;
    }

    private int CheckInColliderUD(Vector3 rootPosition, Vector3 touchPosition)
    {
        var delta = touchPosition.x - rootPosition.x;
        // There is no Abs here, but the check against zero catches both signs anyway.
        var valueInt = Mathf.RoundToInt(delta / MINIMUM_SIZE);

        if (valueInt != 0)
            return INDEX_OUT_OF_RANDE;

        var delta2 = (touchPosition.y - rootPosition.y) * -1;
        var valueInt2 = Mathf.RoundToInt(delta2 / m_Grid.cellHeight);

        if (valueInt2 < 0 || valueInt2 > AbilityCount - 1)
            return INDEX_OUT_OF_RANDE;

        return valueInt2;
    }

    /// <summary>
    /// UIのオブジェクトがタッチされたら呼ばれる何か
    /// </summary>
    /// <param name="isPressed"></param>
    private void OnPress(bool isPressed)
    {
        // Touches are ignored when no event target is set.
        if (m_EventTarget == null)
        {
            return;
        }

        // A press selects the icon under the finger, and a release sends the release function.
        if (isPressed)
        {
            OnGrab();
        }
        else
        {
            OnDrop();
        }
    }

    /// <summary>
    /// Called when you touch the icon.
    /// Open an information window.
    /// アビリティアイコンを押したとき呼ばれるところ
    /// </summary>
    /// <param name="icon"></param>
    private void OnPressAbilityIcon(AbilityIcon icon)
    {
        ExternalData externalData = SingleObject<ExternalData>.instance;
        // The name comes from the icon's language id and goes through ExternalData's language
        // lookup; the description comes from the skill.
        string name = externalData.GetLanguageData(icon.GetName());
        string exp = externalData.GetAbilitySkillInfoText(icon.Ability);

        // With Direction None no window is shown.
        switch (m_Direction)
        {
            case Direction.UpDown:
                ShowWindowUD(icon, name, exp);
                break;
            case Direction.LeftRight:
                ShowWindowLR(icon, name, exp);
                break;
        }
    }

    /// <summary>
    /// Show Window.
    /// 　ポップアップを表示します
    ///    横並びのとき
    /// </summary>
    /// <param name="icon"></param>
    /// <param name="name"></param>
    /// <param name="exp"></param>
    private void ShowWindowLR(AbilityIcon icon , string name , string exp)
    {
        var offsetPosition = icon.transform.localPosition;
        {
            // Places the window 40 units above the icon.
            offsetPosition.y += 40;
            m_AbilityWindow.panel.alpha = 1;
            m_AbilityWindow.Initialize(name, exp, offsetPosition, 0, 0);

            // Initialize runs twice. The second call, made after reading Bg.width, shifts the
            // window right by half the icon's width plus half the background's width; for example,
            // icon 100 and background 300 give +200.
            offsetPosition.x += (icon.IconWidth * 0.5f) + (m_AbilityWindow.Bg.width * 0.5f);
            m_AbilityWindow.Initialize(name, exp, offsetPosition, 0, 0);
        }
    }

    /// <summary>
    /// Show Window.
    /// 　ポップアップを表示します
    ///    縦並びのとき
    /// </summary>
    /// <param name="icon"></param>
    /// <param name="name"></param>
    /// <param name="exp"></param>
    private void ShowWindowUD(AbilityIcon icon, string name, string exp)
    {
        var offsetPosition = icon.transform.localPosition;
        {
            offsetPosition.x -= 40;
            // Keeps the window at or below -60. For example, an icon at y 0 with height 100 gives
            // -100, and one at y 100 gives min(0, -60) = -60.
            offsetPosition.y = Mathf.Min(offsetPosition.y - icon.IconHeight, -60);

            m_AbilityWindow.panel.alpha = 1;
            m_AbilityWindow.Initialize(name, exp, offsetPosition, 0, 0);
        }
    }

    private void OnReleaseAbilityIcon()
    {
        Disabled();
    }

    public void Disabled()
    {
        // Hides the window by making it transparent; the instance itself is kept.
        m_AbilityWindow.panel.alpha = 0;
    }
}
