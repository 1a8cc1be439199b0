/*
 * Drives the bottom menu bar as a whole by looping over its CommonFooterObject entries. It sets
 * flash tweens per scene and forced-flash flags, greys out or disables icons, and fills the shop
 * entry's badge flags from NetworkManager. It also runs the loop that cycles through active shop
 * badges. The iPad Pro 3rd layout raises icons and stretches background sprites through cached
 * base positions and sizes, so repeated layout calls do not add up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 하단 메뉴바의 컨트롤을 담당한다.
/// </summary>
/// <remarks>
/// 비컨텐츠별 제어는 CommonFooter로, footer 구조 시스템별 제어는 CommonFooterObject로 담당을 나눈다.
/// 배경 구름이나 하단 광택, GUI 제어 등 포괄적으로 처리해야하는 부분도 있으므로 해당 부분은 본 클래스에서 다룬다.
/// </remarks>
public class CommonFooter : MonoBehaviour
{
    //팁 오브젝트
    public CommonTips tips;
    //푸터 오브젝트 타입들
    public List<CommonFooterObject> footerObjects = new List<CommonFooterObject>();
    //배경 구름 제어 타입 (정해진 높이 대신 특히나 높이가 다른 경우 등)
    public List<BGData> bgObjects = new List<BGData>();

    /// <summary>
    /// Background sprite whose first position and size are cached so it can be raised and stretched
    /// by an offset from that base.
    /// </summary>
    [Serializable]
    public class BGData
    {
        public UISprite target;
        public Vector2 cacheSize;
        public Vector3 cachePos;
        bool isCache = false;

        /// <summary>
        /// With a cached y of -300, height 100 and top 20, the sprite moves to y -280 and becomes
        /// 120 high. Calling with 0 restores the cached layout.
        /// </summary>
        public void SetLayout(float top)
        {
            // A missing target is skipped, so empty list entries cost nothing.
            if (CheckNull()) return;
            Cache();

            Vector3 p = cachePos;
            p.y += top;
            target.transform.localPosition = p;
            target.height = (int)(cacheSize.y + top);
        }

        void Cache()
        {
            // Only the first call records the base; later calls reuse it, so offsets do not
            // accumulate.
            if (isCache) return;

            cacheSize = new Vector2(target.width, target.height);
            cachePos = target.transform.localPosition;

            isCache = true;
        }

        bool CheckNull()
        {
            if (target == null)
            {
                return true;
            }
            return false;
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Applies the iPad Pro 3rd layout to every footer object and background entry, or resets them
    /// to the default layout on other devices.
    /// </summary>
    private void SetLayout()
    {
        // iPad Pro 3rd Generation 훌라에는 광택이 하나로 연결되어 보이게끔 세팅변경
        bool isiPadPro3RD = SingleObject<SetCanvasBounds>.instance.IsIpadPro3rd();

        foreach (CommonFooterObject data in footerObjects)
        {
            if (isiPadPro3RD)
            {
                data.SetLayout(iOSDeviceType.iPadPro3rd);
            }
            else
            {
                data.ResetLayout();
            }
        }

        foreach (BGData data in bgObjects)
        {
            // Background sprites grow by 20 on that device and by 0 otherwise, which gives back
            // the cached layout.
            float higher = isiPadPro3RD ? 20f : 0;
            data.SetLayout(higher);
        }
    }

    /// <summary>
    /// 샵 캠페인용 배지 처리
    /// </summary>
    public void SetShopCampaignBadge()
    {
        // Only the first CommonFooterShopObject in the list is handled, because the loop breaks
        // after it.
        for (int fi = 0; fi < footerObjects.Count; ++fi)
        {
            if (footerObjects[fi] is CommonFooterShopObject)
            {
                CommonFooterShopObject shopFooter = (CommonFooterShopObject)footerObjects[fi];
                int badgeMaxCount = shopFooter.badgeTextures.Count;

                // Lazily sizes the flag list to one false entry per badge texture on first use.
                if (shopFooter.isBadgesEnable.Count == 0)
                {
                    shopFooter.isBadgesEnable.AddRange(new bool[badgeMaxCount]);
                }

                // 샵일 경우에만 표시
                if (fi == 3)
                {
                    bool dummy;
                    NetworkManager nm = SingleObject<NetworkManager>.instance;
                    for (int bi = 0; bi < badgeMaxCount; ++bi)
                    {
                        // Badge index is read as BadgeKind, so index 0 is shopCampaign, 1 is
                        // nekobaaLimitedNew and so on. Indices past the enum fall to default and
                        // stay off.
                        switch ((CommonFooterShopObject.BadgeKind)bi)
                        { 
                            // 복잡하긴 하지만.. 각 샾이 갖는 타임캠페인, 세일캠페인은 별도로 관리된다.
                            case CommonFooterShopObject.BadgeKind.shopCampaign:
                                dummy = nm.IsShopCampaignOpen() || nm.IsShopSaleCampaignOpen();
                                break;
                            case CommonFooterShopObject.BadgeKind.nekobaaLimitedNew:
                                dummy = nm.IsNewProductsExistAtNekobaaShopLimited();
                                break;
                            case CommonFooterShopObject.BadgeKind.nekobaaLimitedSale:
                                dummy = nm.IsNekobaaShopLimitedInSale(0);
                                break;
                            case CommonFooterShopObject.BadgeKind.nekobaaNew:
                                dummy = nm.IsNewProductsExistAtNekobaaShop(0);
                                break;
                            case CommonFooterShopObject.BadgeKind.nekobaaSale:
                                dummy = nm.IsNekobaaShopInSale(0);
                                break;
                            default:
                                dummy = false;
                                break;
                        }

                        shopFooter.isBadgesEnable[bi] = dummy;
                    }
                }
                // 샵이 아니라면 배지 표시 off
                else
                {
                    for (int i = 0; i < badgeMaxCount; ++i)
                    {
                        shopFooter.isBadgesEnable[i] = false;
                    }
                }

                // Rebuilds which badge texture is shown from the flags just written.
                shopFooter.SetBadgeEnable();
                break;
            }
        }
    }

    /// <summary>
    /// 푸터 강제 플래시 처리를 초기화한다.
    /// </summary>
    public void ResetFooter()
    {
        foreach (CommonFooterObject footer in footerObjects)
        {
            footer.tweenAlpha.enabled = false;
            footer.footerFlash.enabled = false;
            footer.isForceFlash = false;
        }
    }

    /// <summary>
    /// 전체 플래시를 강제한다. 화면에 따른 플래시 관계 없음.
    /// </summary>
    public void ForceFooter()
    {
        foreach (CommonFooterObject footer in footerObjects)
        {
            footer.isForceFlash = true;
        }
    }

    /// <summary>
    /// 씬 변경에 따른 푸터의 플래시를 정리한다.
    /// </summary>
    public void SetSceneFooter(bool _enabled)
    {
        foreach (CommonFooterObject footer in footerObjects)
        {
            if (_enabled == true)
            {
                // The flash turns on only when the current scene's name equals one of the footer's
                // SceneList entries. With no current scene, the flash state is left untouched.
                TransitParam tp = SingleObject<SceneManager>.instance.nowScene;
                if (tp != null)
                {
                    bool isSceneEnable = false;
                    for (int i = 0; i < footer.scene.Length; i++)
                    {
                        if (tp.scene == footer.scene[i].ToString())
                        {
                            isSceneEnable = true;
                        }
                    }
                    footer.tweenAlpha.enabled = isSceneEnable;
                    footer.footerFlash.enabled = isSceneEnable;
                }
            }
            // The forced flag is cleared whether _enabled is true or false.
            footer.isForceFlash = false;
        }

        // 배지 문제로 여기서 한번 더 처리한다.
        SetShopCampaignBadge();
    }

    /// <summary>
    /// 푸터의 색을 일괄 변경한다.
    /// </summary>
    public void SetIconColor(bool _enabled)
    {
        foreach (CommonFooterObject footer in footerObjects)
        {
            // True dims the icon, label and any shop badges to gray, and false restores white.
            // Either way the alpha tween stops.
            footer.footerIcon.color = _enabled ? Color.gray : Color.white;
            footer.footerLabel.color = _enabled ? Color.gray : Color.white;

            footer.tweenAlpha.enabled = false;

            if (footer is CommonFooterShopObject)
            {
                ((CommonFooterShopObject)footer).SetBadgeColor(_enabled ? Color.gray : Color.white);
            }
        }
    }

    public void SetIconEnabled(bool _enabled)
    {
        foreach (CommonFooterObject footer in footerObjects)
        {
            // Turns touch input for every footer on or off through its collider, without changing
            // colours.
            footer.footerCollider.enabled = _enabled;
        }
    }

    /// <summary>
    /// 푸터의 색을 개별 변경한다.
    /// </summary>
    public void SetIconColorEach(List<bool> _enabled)
    {
        // The flag list is matched to footers by position. Footers past the end of the list keep
        // their current colour.
        int i = 0;
        foreach (CommonFooterObject footer in footerObjects)
        {
            if (i < _enabled.Count)
            {
                footer.footerIcon.color = _enabled[i] ? Color.gray : Color.white;
                footer.footerLabel.color = _enabled[i] ? Color.gray : Color.white;

                footer.tweenAlpha.enabled = false;

                if (footer is CommonFooterShopObject)
                {
                    ((CommonFooterShopObject)footer).SetBadgeColor(_enabled[i] ? Color.gray : Color.white);
                }
            }

            i++;
        }
    }

    /// <summary>
    /// Runs when the badge loop tween ends. It steps cyclically to the next enabled badge and
    /// restarts its fade, then restarts the loop tween. With nowBadgeIndex -1, no badge is active
    /// and nothing happens.
    /// </summary>
    public void OnBadgeTweenFinished(CommonFooterShopObject footerObject)
    {
        if (footerObject.nowBadgeIndex != -1)
        {
            // 표시할 배지를 찾는 처리
            int nextBadgeIndex = footerObject.nowBadgeIndex;
            for (int i = 0; i < footerObject.isBadgesEnable.Count; ++i)
            {
                // Wraps past the last index to 0. With flags [T,F,F,T,F] and current index 0, it
                // visits 1, 2 and 3, then stops at 3. If no other flag is set, it comes back to
                // the current index after Count steps.
                nextBadgeIndex = (nextBadgeIndex < footerObject.isBadgesEnable.Count - 1) ? nextBadgeIndex + 1 : 0;

                if (footerObject.isBadgesEnable[nextBadgeIndex])
                {
                    break;
                }
            }

            // 배지를 새롭게 표시해야 하는 경우
            if ((nextBadgeIndex != footerObject.nowBadgeIndex) || footerObject.isBadgesEnable[nextBadgeIndex])
            {
                footerObject.badgeTextures[nextBadgeIndex].enabled = true;
                footerObject.nowBadgeIndex = nextBadgeIndex;

                // 배지가 변경된 경우 재생 처리
                TweenAlpha nextBadgeTweenAlpha = footerObject.badgeTextures[nextBadgeIndex].GetComponent<TweenAlpha>();
                nextBadgeTweenAlpha.ResetToBeginning();
                nextBadgeTweenAlpha.Play(true);
            }

            // 배지 루프 시간
            footerObject.badgeTween.ResetToBeginning();
            footerObject.badgeTween.Play(true);
        }
    }
}
