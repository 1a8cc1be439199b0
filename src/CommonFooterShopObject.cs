/*
 * Adds badges to the shop footer entry. CommonFooter writes one flag per badge texture, and
 * SetBadgeEnable then shows the first enabled badge and starts the scale tween and child alpha
 * tweens. When that tween ends, CommonFooter.OnBadgeTweenFinished steps through the remaining
 * enabled badges. nowBadgeIndex is -1 when no badge is shown, which stops that cycle.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// footer 샵 아이콘에 들어가는 설정
/// </summary>
public class CommonFooterShopObject : CommonFooterObject
{
    public TweenScale badgeTween;
    public List<UITexture> badgeTextures = new List<UITexture>();
    public List<TextureString> badgeTextureString = new List<TextureString>();
    /// <summary>
    /// Filled by CommonFooter.SetShopCampaignBadge, one entry per badge texture.
    /// </summary>
    [HideInInspector]
    public List<bool> isBadgesEnable = new List<bool>();
    [HideInInspector]
    public int nowBadgeIndex = -1;

    /// <summary>
    /// Values 0 to 4 are used as indices into badgeTextures and isBadgesEnable.
    /// </summary>
    public enum BadgeKind
    {
        none = -1,
        shopCampaign,           // 상점 타임캠페인 (게임 상점, 네코박스)
        nekobaaLimitedNew,      // 네코박스(한정) New                       
        nekobaaLimitedSale,     // 네코박스(한정) Sale
        nekobaaNew,             // 네코박스 New                       
        nekobaaSale             // 네코박스 Sale
    }

    /// <summary>
    /// Gives null when no badge is active.
    /// </summary>
    public UITexture badgeTexture { 
        get 
        { 
            if (nowBadgeIndex == -1)
            {
                return null;
            }

            return badgeTextures[nowBadgeIndex]; 
        } 
    }

    public override void SetFlashOn()
    {
        base.SetFlashOn();
        // Badges are whitened along with the icon, so any gray from a disabled state is cleared.
        SetBadgeColor(Color.white);
    }

    public override void SetFlashOff()
    {
        base.SetFlashOff();
        SetBadgeColor(Color.white);
    }

    public void SetBadgeEnable()
    {
        // Assumes badgeTextureString has at least as many entries as badgeTextures, since both are
        // indexed by the same counter.
        nowBadgeIndex = -1;

        int i = 0;
        for (; i < badgeTextures.Count; ++i)
        {
            if (!badgeTextureString[i].enabled)
            {
                badgeTextureString[i].enabled = true;
            }

            badgeTextures[i].enabled = false;
        }

        i = 0;
        // Shows only the first enabled badge and leaves nowBadgeIndex at -1 when none is enabled.
        // The restarted tweens then drive later switching.
        for (; i < isBadgesEnable.Count; ++i)
        {
            if (isBadgesEnable[i])
            {
                nowBadgeIndex = i;
                badgeTextures[i].enabled = true;
                badgeTween.ResetToBeginning();
                badgeTween.Play(true);
                TweenAlpha[] tweenAlphas = badgeTween.GetComponentsInChildren<TweenAlpha>();
                foreach(TweenAlpha ta in tweenAlphas)
                {
                    ta.ResetToBeginning();
                    ta.Play(true);
                }
                break;
            }
        }
    }

    public void SetBadgeColor(Color color)
    {
        foreach (UITexture ut in badgeTextures)
        {
            ut.color = color;
        }
    }
}
