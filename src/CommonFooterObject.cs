using UnityEngine;

/// <summary>
/// One footer menu entry: its icon, label, flash sprite and tween, its collider, and the scenes in
/// which it flashes. Layout changes are applied from a position cached on first use.
/// </summary>
public class CommonFooterObject : MonoBehaviour
{
    private static readonly float IPAD_PRO_3RD_ICON_SCALE = 0.9f;
    private static readonly float IPAD_PRO_3RD_ICON_HIGHER = 15f;

    public SceneList[] scene;
    public UISprite footerIcon;
    public UILabel footerLabel;
    public UISprite footerFlash;
    public TweenAlpha tweenAlpha;
    public BoxCollider footerCollider;
    /// <summary>
    /// Set by CommonFooter.ForceFooter and cleared by ResetFooter and SetSceneFooter.
    /// </summary>
    public bool isForceFlash;

    private Vector3 cacheDefaultPos;
    private bool isCacheTransform = false;

    /// <summary>
    /// 현재 표시(flash 포함) 타입 여부에 대응하여 표시만을 처리한다.
    /// </summary>
    public virtual void SetFlashOn()
    {
        // Icon and flash go back to white, undoing any gray set by CommonFooter.SetIconColor.
        footerFlash.enabled = true;
        footerIcon.color = Color.white;
        footerFlash.color = Color.white;
        tweenAlpha.enabled = true;
    }

    /// <summary>
    /// 현재 표시중인 타입을 강제 OFF 시킨다.
    /// </summary>
    public virtual void SetFlashOff()
    {
        footerFlash.enabled = false;
        footerIcon.color = Color.white;
        footerFlash.color = Color.white;
        tweenAlpha.enabled = false;
    }

    /// <summary>
    /// Scale 1 and offset 0 put the entry back at its cached default position.
    /// </summary>
    public virtual void ResetLayout()
    {
        CacheCheck();
        SetLayout(1, 0);
    }

    /// <summary>
    /// Other device types leave the layout unchanged.
    /// </summary>
    public virtual void SetLayout(iOSDeviceType type)
    {
        if (type == iOSDeviceType.iPadPro3rd)
        {
            // On iPad Pro 3rd the icon is scaled to 0.9 and raised 15 units above its default.
            SetLayout(IPAD_PRO_3RD_ICON_SCALE, IPAD_PRO_3RD_ICON_HIGHER);
        }
    }

    void SetLayout(float scale, float top)
    {
        CacheCheck();
        transform.localScale = new Vector3(scale, scale, 1);
        // The offset is added to the cached base, not to the current position, so calling this
        // repeatedly does not keep moving the entry.
        Vector3 p = cacheDefaultPos;
        p.y += top;
        transform.localPosition = p;
    }

    void CacheCheck()
    {
        if (!isCacheTransform)
        {
            cacheDefaultPos = transform.localPosition;
            isCacheTransform = true;
        }
    }
}
