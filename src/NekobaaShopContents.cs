/*
 * Handles the shop page's filter buttons and positions the active point info panel. The
 * activeInfoObject property picks the panel that is showing. Each filter handler asks that panel
 * to change its attribute buttons and then has the page manager reapply the list filter.
 */
using UnityEngine;

public class NekobaaShopContents : MonoBehaviour
{
    [HideInInspector]
    public NekobaaPageManager nbpm;

    //コンテンツの配置分け用.
    public GameObject scrollPanel;
    public InfiniteScrollNekobaaList scrollList;

    public PointShopInfo[] pointInfos;
    public PointShopInfo pointInfoLimited;

    /// <summary>
    /// The limited panel wins if active; otherwise the first active entry in pointInfos is
    /// returned, and null when none is active or Unity throws.
    /// </summary>
    public PointShopInfo activeInfoObject
    {
        get
        {
            try
            {
                if (pointInfoLimited != null && pointInfoLimited.gameObject.activeSelf)
                {
                    return pointInfoLimited;
                }
                for (int i = 0; i < pointInfos.Length; i++)
                {
                    if (pointInfos[i].gameObject.activeSelf)
                    {
                        return pointInfos[i];
                    }
                }
            }
            catch (UnityException)
            {
                //ゲーム終了時などnullを返却しておけば良い
                return null;
            }
            return null;
        }
    }

    public void Start()
    {
        // When tabButtonNumber is not above 0, the panel's parent is moved up by 50 unless this is
        // the limited shop page; on other tabs it stays at the origin.
        if (nbpm.tabButtonNumber > 0)
        {
            //なんか親に勝手な移動をさせないと説とやらが表示されているので丸め込んでおく
            activeInfoObject.gameObject.transform.parent.localPosition = new Vector2(0, 0);
        }
        else
        {
            //なんか親に勝手な移動をさせないと説とやらが表示されているので丸め込んでおく
            activeInfoObject.gameObject.transform.parent.localPosition = (nbpm.isLimitedShopPage) ? new Vector2(0, 0) : new Vector2(0, 50);
        }
    }

    /// <summary>
    /// 一つのフィルタをON状態として他をOFFとする.
    /// </summary>
    public void OnClickFilterAttribute(UISprite attributeSprite)
    {
        // Clicks are ignored while the list is updating; otherwise the collider wait starts and
        // the select sound plays before the panel state changes.
        if (!nbpm.isUpdatingList)
        {
            StartCoroutine(SingleObject<CommonManager>.instance.pageManager.dataPageCommon.WaitCollider());
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

            // The list is refiltered only when the panel method returns true.
            if (activeInfoObject.EnableOnlyOneAttributeButtonState(attributeSprite) == true)
            {
                nbpm.ApplyScrollListFilter();
            }
        }

    }

    /// <summary>
    /// 全てのフィルタをON状態とする.
    /// </summary>
    public void OnClickAllFilter()
    {
        if (!nbpm.isUpdatingList)
        {
        StartCoroutine(SingleObject<CommonManager>.instance.pageManager.dataPageCommon.WaitCollider());
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

            if (activeInfoObject.SetAllAttributeButtonsState(true) == true)
            {
                nbpm.ApplyScrollListFilter();
            }
        }
    }

    /// <summary>
    /// 全てのフィルタをOFF状態とする.
    /// </summary>
    public void OnClickAllRelease()
    {
        if (!nbpm.isUpdatingList)
        {
        StartCoroutine(SingleObject<CommonManager>.instance.pageManager.dataPageCommon.WaitCollider());
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

            if (activeInfoObject.SetAllAttributeButtonsState(false) == true)
            {
                nbpm.ApplyScrollListFilter();
            }
        }
    }
}
