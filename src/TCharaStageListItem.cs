/*
 * Draws one row of the tokkou stage list. SetItem picks one of three child layouts (story, event
 * or other) from the stage category. It fills the banner, labels, sub-category text and background
 * colour, then sets the tokkou icon and the remaining-time label. Story-type entries whose stage
 * data selects all stages use the "other" layout with an all-stages sub-category. Awake creates
 * the icon before any SetItem call sets it.
 */
using System;
using UnityEngine;

public class TCharaStageListItem : LanguageUtil {
    public UILabel validDate;

    public BannerStageBase storyBanner;
    public BannerEventStageBase eventBanner;

    public TokkouIconCreater tokkouIconCreater;

    public GameObject storyItem;
    public GameObject eventItem;
    public GameObject otherItem;

    public UILabel stageId;
    public UILabel stageName;
    public UILabel subCategory;
    public UISprite bgImg;
    public BannerTokkoTextureLoader bannerTokkoTextureLoader;
    /// <summary>
    /// Depth handed to the texture loader for every banner in the "other" layout.
    /// </summary>
    private const int OtherBannerDepth = 100;

    /// <summary>
    /// Selects which of storyItem, eventItem and otherItem is active.
    /// </summary>
    enum ItemType
    {
        Story,
        Event,
        Other,
    }

    /// <summary>
    /// Each All variant shows the same sub-category text as its single-stage variant; the variants
    /// only differ in the layout chosen. None shows an empty label.
    /// </summary>
    public enum TokkouStageCategory
    {
        None,
        Extras,
        LimitedTimes,
        Event,
        Boos,
        Trial,
        Growth,
        Awake,
        GetCoin,
        Arena,
        League,
        SRoad,
        StoryNormal,
        StoryNormalAll,
        StoryHard,
        StoryHardAll,
        SideStoryNormal,
        SideStoryNormalAll,
        SideStoryHard,
        SideStoryHardAll,
    }

    public void Awake()
    {
        tokkouIconCreater.CreateIcon();
    }

    /// <summary>
    /// A null row is ignored. Categories outside the switch keep the layout, banner and colour
    /// already shown, but the icon and date below are still updated.
    /// </summary>
    public void SetItem(InfScrlTCharaStageListItem.TCharaStageListItemData dataBase)
    {
        if (dataBase == null)
        {
            return;
        }

        switch (dataBase.tokkouStage.stageCategory)
        {
            case GameConfig.StageCategory.Event:
            case GameConfig.StageCategory.Trial:
                SetItemInfoEvent(dataBase, dataBase.tokkouStage.stageCategory);
            break;

            case GameConfig.StageCategory.Story:
                SetStoryItemInfoAllOrOne(
                TokkouStageCategory.StoryNormalAll,
                TokkouStageCategory.StoryNormal,
                dataBase);
            break;

            case GameConfig.StageCategory.StoryHard:
                SetStoryItemInfoAllOrOne(
                TokkouStageCategory.StoryHardAll,
                TokkouStageCategory.StoryHard,
                dataBase);
            break;

            case GameConfig.StageCategory.SideStory:
                SetStoryItemInfoAllOrOne(
                TokkouStageCategory.SideStoryNormalAll,
                TokkouStageCategory.SideStoryNormal,
                dataBase);
            break;

            case GameConfig.StageCategory.SideStoryHard:
                SetStoryItemInfoAllOrOne(
                TokkouStageCategory.SideStoryHardAll,
                TokkouStageCategory.SideStoryHard,
                dataBase);
            break;

            // 遷移先が限られていて倍率もないため無条件でOther
            case GameConfig.StageCategory.League:
                SetItemInfoOther(TokkouStageCategory.League, dataBase);
            break;

            case GameConfig.StageCategory.SRoad:
                SetItemInfoOther(TokkouStageCategory.SRoad, dataBase);
            break;

            case GameConfig.StageCategory.Arena:
                SetItemInfoOther(TokkouStageCategory.Arena, dataBase);
            break;
        }

        // Runs for every category, after the layout has been filled.
        tokkouIconCreater.SetIcon(dataBase.tokkouStage.param.GetValidTokkouType());

        DateTime endTime = dataBase.tokkouStage.endDate;

        // 無期限の判定
        if (ed.IsForeverTime(endTime))
        {
            // A forever end time hides the date label instead of showing a countdown.
            validDate.gameObject.SetActive(false);
        }
        else
        {
            validDate.gameObject.SetActive(true);
            // endDate is replaced by the result of CalcTimeDifference, whose year-to-second fields
            // are passed one by one to format the limit text.
            endTime = TimeUtility.CalcTimeDifference(endTime);
            validDate.text = ed.GetLimitTokkouTime(endTime.Year, endTime.Month, endTime.Day, endTime.Hour, endTime.Minute, endTime.Second);
        }
    }

    /// <summary>
    /// Activates exactly one of the three child layouts and deactivates the other two.
    /// </summary>
    private void SetItem(ItemType itemType)
    {
        if (itemType == ItemType.Story) {
            storyItem.gameObject.SetActive(true);
            eventItem.gameObject.SetActive(false);
            otherItem.gameObject.SetActive(false);
        }
        else if (itemType == ItemType.Event) {
            storyItem.gameObject.SetActive(false);
            eventItem.gameObject.SetActive(true);
            otherItem.gameObject.SetActive(false);
        }
        else if (itemType == ItemType.Other)
        {
            storyItem.gameObject.SetActive(false);
            eventItem.gameObject.SetActive(false);
            otherItem.gameObject.SetActive(true);
        }
    }

    private void SetStageSubCategory(TokkouStageCategory subStageCategry)
    {
        // Maps each sub-category to a language key; Event and Boos share one text.
        switch (subStageCategry)
        {
            case TokkouStageCategory.Growth:
                subCategory.text = ed.GetLanguageData("common_name_791");
                break;

            case TokkouStageCategory.Awake:
                subCategory.text = ed.GetLanguageData("common_name_792");
                break;

            case TokkouStageCategory.GetCoin:
                subCategory.text = ed.GetLanguageData("common_name_790");
                break;

            case TokkouStageCategory.Event:
            case TokkouStageCategory.Boos:
                subCategory.text = ed.GetLanguageData("common_name_49");
                break;

            case TokkouStageCategory.Extras:
                subCategory.text = ed.GetLanguageData("common_name_793");
                break;

            case TokkouStageCategory.Trial:
                subCategory.text = ed.GetLanguageData("common_name_795");
                break;

            case TokkouStageCategory.StoryNormal:
            case TokkouStageCategory.StoryNormalAll:
                subCategory.text = ed.GetLanguageData("common_name_786");
                break;

            case TokkouStageCategory.StoryHard:
            case TokkouStageCategory.StoryHardAll:
                subCategory.text = ed.GetLanguageData("common_name_787");
                break;

            case TokkouStageCategory.SideStoryNormal:
            case TokkouStageCategory.SideStoryNormalAll:
                subCategory.text = ed.GetLanguageData("common_name_788");
                break;

            case TokkouStageCategory.SideStoryHard:
            case TokkouStageCategory.SideStoryHardAll:
                subCategory.text = ed.GetLanguageData("common_name_789");
                break;

            case TokkouStageCategory.LimitedTimes:
                subCategory.text = ed.GetLanguageData("common_name_794");
                break;

            case TokkouStageCategory.League:
                subCategory.text = ed.GetLanguageData("common_name_633"); // リーグ
                break;

            case TokkouStageCategory.Arena:
                subCategory.text = ed.GetLanguageData("common_name_55"); // 大戦
                break;

            case TokkouStageCategory.SRoad:
                subCategory.text = ed.GetLanguageData("common_name_561"); // S騎冠強襲戦
                break;

            default:
                // None and any unlisted value clear the label, so stale text from earlier data is
                // not left behind.
                subCategory.text = string.Empty;
                break;
        }
    }

    /// <summary>
    /// バナーの背景色をセット
    /// </summary>
    private void SetBannerBGImgColor(GameConfig.StageCategory stageCategory)
    {
        // Story and side-story share a colour across normal and hard. Categories not listed leave
        // bgImg's colour as it was.
        switch (stageCategory)
        {
            case GameConfig.StageCategory.Story:
            case GameConfig.StageCategory.StoryHard:
                bgImg.color = new Color32(65, 112, 65, 255);
                break;

            case GameConfig.StageCategory.SideStory:
            case GameConfig.StageCategory.SideStoryHard:
                bgImg.color = new Color32(53, 44, 139, 255);
                break;

            case GameConfig.StageCategory.Event:
                bgImg.color = new Color32(207, 167, 9, 255);
                break;

            case GameConfig.StageCategory.Trial:
                bgImg.color = new Color32(29, 140, 156, 255);
                break;

            case GameConfig.StageCategory.Arena:
                bgImg.color = new Color32(104, 65, 112, 255);
                break;

            case GameConfig.StageCategory.SRoad:
                bgImg.color = new Color32(192, 68, 0, 255);
                break;

            case GameConfig.StageCategory.League:
                bgImg.color = new Color32(192, 0, 0, 255);
                break;
        }
    }

    /// <summary>
    /// Expects storyBanner to be a TCharaStageBanner, since the cast result is used without a
    /// check.
    /// </summary>
    private void SetItemInfoStory(
        InfScrlTCharaStageListItem.TCharaStageListItemData itemData,
        TokkouStageCategory subStageCategory,
        GameConfig.StageCategory stageCategory)
    {
        // 親アイテムの有効化
        SetItem(ItemType.Story);
        ExternalData.TokkouStageData data = itemData.tokkouStage.tokkouStageData;

        if (stageId != null)
        {
            // D2 pads to two digits, so publicId 7 shows as "STAGE 07".
            stageId.text = string.Format("STAGE {0:D2}", data.publicId); //ステージ番号表示
        }

        if (stageName != null)
        {
            // stageName in the stage data is a language key, looked up here.
            stageName.text = ed.GetLanguageData(data.stageName); //ステージ名
        }

        TCharaStageBanner bo = storyBanner as TCharaStageBanner;
        bo.Initialize((uint)data.imageId);   //ステージバナー

        // ステージカテゴリ(ノーマル:通常 等)
        SetStageSubCategory(subStageCategory);
        SetBannerBGImgColor(stageCategory);
    }

    /// <summary>
    /// The sub-category comes from the row's own GetTokkouStageCategory rather than a parameter, so
    /// event and trial rows can show Extras, LimitedTimes or Boos.
    /// </summary>
    private void SetItemInfoEvent(
        InfScrlTCharaStageListItem.TCharaStageListItemData itemData,
        GameConfig.StageCategory stageCategory)
    {
        ExternalData.TokkouStageData data = itemData.tokkouStage.tokkouStageData;
        // 親アイテムの有効化
        SetItem(ItemType.Event);
        eventBanner.InitializeBanner(data.id);

        SetStageSubCategory(itemData.tokkouStage.GetTokkouStageCategory());
        SetBannerBGImgColor(stageCategory);
    }

    /// <summary>
    /// League banners load by the stage data id; every other category loads by its stage category,
    /// including all-stages story entries.
    /// </summary>
    private void SetItemInfoOther(TokkouStageCategory subStageCategory, InfScrlTCharaStageListItem.TCharaStageListItemData dataBase) {
        // 親アイテムの有効化
        SetItem(ItemType.Other);

        if (subStageCategory != TokkouStageCategory.League) {
            bannerTokkoTextureLoader.Initialize(dataBase.tokkouStage.stageCategory, OtherBannerDepth);
        } else {
            bannerTokkoTextureLoader.InitializeLeague(dataBase.tokkouStage.tokkouStageData.id, OtherBannerDepth);
        }

        // ステージカテゴリ(ノーマル:通常 等)
        SetStageSubCategory(subStageCategory);
        SetBannerBGImgColor(dataBase.tokkouStage.stageCategory);
    }

    /// <summary>
    /// When the entry covers all stages there is no single stage to show, so the "other" layout is
    /// used with the All sub-category.
    /// </summary>
    private void SetStoryItemInfoAllOrOne(TokkouStageCategory allStoryCategory, TokkouStageCategory oneStoryCategory, InfScrlTCharaStageListItem.TCharaStageListItemData dataBase)
    {
        if (dataBase.tokkouStage.tokkouStageData.IsSelectAllStage())
        {
            SetItemInfoOther(allStoryCategory, dataBase);
            return;
        }

        SetItemInfoStory(
            dataBase,
            oneStoryCategory,
            dataBase.tokkouStage.stageCategory);
    }
}
