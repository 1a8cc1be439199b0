/*
 * Works out which asset bundles a screen transition needs, checks whether they are already cached,
 * and either lets the transition continue or hands it to a download step. A transition mode is
 * mapped to an OnDemandType, and a matching builder collects lowercased asset paths from game
 * state held by the ExternalData, NetworkManager and ResourceManager singletons.
 * GetAssetBundleAssetDatas then resolves those paths against the server's bundle list. The
 * resolved list is kept in the static assetBundleDatas field and the post-download callback in
 * postCallback, so the download screen reads them later through GetAssetBundleDatas and
 * GetPostCallback. LoadCriMovie separately reuses the battle unit and mission data to deploy movie
 * bundles inside a coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AssetBundleResource;
using UnityEngine;

public class OnDemandManager
{
    /// <summary>
    /// Folder prefix for movie bundle paths. GetSpriteAssetPath appends the unit's criId plus
    /// ".bytes" and lowercases the result, so a criId of "abc" becomes "crimovie/abc.bytes".
    /// </summary>
    private const string cCriMoviePath = "CriMovie/";

    /// <summary>
    /// The TransitMode overload of OnDemand builds lists for the values from ToHomeTop to
    /// ToSkillView. The other overload handles ToUnitDetail, both league matching values and the
    /// five banner values.
    /// </summary>
    public enum OnDemandType
    {
        None = 0,                   // なし

        ToHomeTop,                  // ホームトップ
        ToUnitDetail,               // ユニット詳細
        ToMix,                      // 超進化
        ToEvolve,                   // 進化
        ToExceed,                   // EXCEED
        ToBlazingEvolve,            // 白輝進化
        ToRevertEvolve,             // 白輝戻し

        ToGashaTop,                 // ガシャトップ
        ToGashaView,                // ガシャ演出
        
        ToStory,                    // ストーリー
        
        ToBattle,                   // バトル
        ToBattleResult,             // バトルリザルト
        
        ToSkillView,                // 必殺技

        ToLeagueStartMatching,      // ランクマッチ開始マッチング
        ToLeagueMatching,           // ランクマッチマッチング

        ToGashaBanner,              // ガシャバナー
        ToGashaTopBanner,           // ガシャトップバナー
        ToEventMissionBanner,       // イベントミッションバナー
        ToTowerBanner,              // タワーミッションバナー
        ToLeagueBanner,             // ランクマッチバナー
    }

    /// <summary>
    /// Picks the file extension and folder in GetSpriteAssetPath. Animation, Effect, CutIn and
    /// Gimmick resolve to a bundle-level path, and the rest resolve to a full file path.
    /// </summary>
    private enum SpriteAssetType
    {
        Sprite,
        Texture,
        Animation,
        Effect,
        CutIn,
        CriMovie,
        BgSprite,
        Gimmick
    }

    /// <summary>
    /// Picks how GetMisionAssetPath resolves a mission id: through the map-object texture table, or
    /// as a zero-padded background sprite prefab.
    /// </summary>
    private enum MissionAssetType
    {
        BgObj,
        BgSprite,
    }

    /// <summary>
    /// Format for background sprite ids: it zero-pads to six digits, so id 42 becomes "000042" and
    /// then "sprite/bg/sprite/000042.prefab".
    /// </summary>
    private static string BgSpriteFormat { get { return "D6"; } }

    /// <summary>
    /// Result of the latest OnDemand call, shared with GetAssetBundleDatas. Builders assign a fresh
    /// list, but the default branch of the TransitMode overload clears the current list in place,
    /// which also empties any reference a caller got earlier.
    /// </summary>
    private static List<AssetBundleAssetData> assetBundleDatas = new List<AssetBundleAssetData>();
    /// <summary>
    /// Cleared by the OnDemandType overload for any type that it does not handle.
    /// </summary>
    private static List<Net.BannerData> bannerDatas = new List<Net.BannerData>();
    /// <summary>
    /// Type resolved by the most recent OnDemand call of either overload. It is overwritten even
    /// when nothing is downloaded.
    /// </summary>
    private static OnDemandType onDemandType;
    /// <summary>
    /// Set only when the cache check in the TransitMode overload fails. Calls that go straight
    /// through leave it unchanged, so GetPostCallback can still return a callback from an earlier
    /// request.
    /// </summary>
    private static Action postCallback = null;

    /// <summary>
    /// These four properties resolve the singleton on each access instead of holding it in a field.
    /// </summary>
    private static ExternalData ed
    {
        get
        {
            return SingleObject<ExternalData>.instance;
        }
    }

    private static NetworkManager nm
    {
        get
        {
            return SingleObject<NetworkManager>.instance;
        }
    }

    private static ResourceManager rm
    {
        get
        {
            return SingleObject<ResourceManager>.instance;
        }
    }

    private static SceneManager sm
    {
        get
        {
            return SingleObject<SceneManager>.instance;
        }
    }

    /// <summary>
    /// オンデマンドをダウンロードすべきかのチェック
    /// </summary>
    public static bool IsOnDemand(TransitMode transitMode)
    {
        // Lists the modes that need an on-demand check. League_Top and League_BrigadeTeam map to a
        // type in GetOnDemandType but return false here.
        switch (transitMode)
        {
            case TransitMode.UnitDetail_Status:
            case TransitMode.UnitDetail_Mix_UXView:
            case TransitMode.UnitDetail_Evolve_UXView:
            case TransitMode.UnitDetail_ExceedLimit_UXView:
            case TransitMode.UnitDetail_BlazingEvolve_UXView:
            case TransitMode.UnitDetail_RevertEvolve_UXView:
            case TransitMode.UnitDetail_Status_GetFirst:
            case TransitMode.UnitDetail_Status_Mix:
            case TransitMode.UnitDetail_Status_Evolve:
            case TransitMode.UnitDetail_Status_ExceedLimit:
            case TransitMode.UnitDetail_Status_Gasha:
            case TransitMode.UnitDetail_Status_BlazingEvolve:
            case TransitMode.UnitDetail_Status_RevertEvolve:
            case TransitMode.UnitDetail_StatusPageJump:
            case TransitMode.BattleResult_MainRewardPrepare:
            case TransitMode.BattleResult_GuestReward:
            case TransitMode.SkillViewer_PageSkillView:
            case TransitMode.SkillViewer_PageSSkillView:
            case TransitMode.Home_Home:
            case TransitMode.Gasha_Top:
            case TransitMode.Battle_Main:
            case TransitMode.StoryPlayer_Top:
            case TransitMode.GashaView_Top:
            case TransitMode.League_Matching:
            case TransitMode.League_MatchingFriendBattle:
                return true;
        }

        return false;
    }

    /// <summary>
    /// オンデマンドの種類取得
    /// </summary>
    public static OnDemandType GetOnDemandType(TransitMode transitMode)
    {
        // Several status modes collapse into ToUnitDetail. UnitDetail_Status_BlazingEvolve and
        // UnitDetail_Status_RevertEvolve pass IsOnDemand but are not listed here, so they return
        // None.
        switch (transitMode)
        {
            case TransitMode.UnitDetail_Status:
            case TransitMode.UnitDetail_Status_GetFirst:
            case TransitMode.UnitDetail_Status_Mix:
            case TransitMode.UnitDetail_Status_Evolve:
            case TransitMode.UnitDetail_Status_ExceedLimit:
            case TransitMode.UnitDetail_Status_Gasha:
            case TransitMode.UnitDetail_StatusPageJump:
                return OnDemandType.ToUnitDetail;
            case TransitMode.UnitDetail_Mix_UXView:
                return OnDemandType.ToMix;
            case TransitMode.UnitDetail_Evolve_UXView:
                return OnDemandType.ToEvolve;
            case TransitMode.UnitDetail_BlazingEvolve_UXView:
                return OnDemandType.ToBlazingEvolve;
            case TransitMode.UnitDetail_RevertEvolve_UXView:
                return OnDemandType.ToRevertEvolve;
            case TransitMode.UnitDetail_ExceedLimit_UXView:
                return OnDemandType.ToExceed;

            case TransitMode.League_Top:
            case TransitMode.League_BrigadeTeam:
                return OnDemandType.ToLeagueStartMatching;

            case TransitMode.BattleResult_MainRewardPrepare:
            case TransitMode.BattleResult_GuestReward:
                return OnDemandType.ToBattleResult;

            case TransitMode.SkillViewer_PageSkillView:
            case TransitMode.SkillViewer_PageSSkillView:
                return OnDemandType.ToSkillView;

            case TransitMode.League_Matching:
            case TransitMode.League_MatchingFriendBattle:
                return OnDemandType.ToLeagueMatching;
            case TransitMode.Home_Home:
                return OnDemandType.ToHomeTop;
            case TransitMode.Gasha_Top:
                return OnDemandType.ToGashaTop;
            case TransitMode.GashaView_Top:
                return OnDemandType.ToGashaView;
            case TransitMode.StoryPlayer_Top:
                return OnDemandType.ToStory;
            case TransitMode.Battle_Main:
                return OnDemandType.ToBattle;
        }

        return OnDemandType.None;
    }

    /// <summary>
    /// オンデマンドの取得
    /// </summary>
    public static void OnDemand(TransitMode transitMode, Action preOnDemandCallback, Action postOnDemandCallback, Action throughCallback = null)
    {
        // The type is stored before the switch, so onDemandType also changes on the pass-through
        // path.
        onDemandType = GetOnDemandType(transitMode);
        switch (onDemandType)
        {
            case OnDemandType.ToHomeTop: assetBundleDatas = GetAssetBundleDatas_ToHomeTop(); break;
            case OnDemandType.ToUnitDetail: assetBundleDatas = GetAssetBundleDatas_ToUnitDetail(); break;
            case OnDemandType.ToMix: assetBundleDatas = GetAssetBundleDatas_ToMix(); break;
            case OnDemandType.ToEvolve: assetBundleDatas = GetAssetBundleDatas_ToEvolve(); break;
            // Blazing evolve and revert evolve reuse the evolve builder, which loads the card
            // images for the unit before and after the change.
            case OnDemandType.ToBlazingEvolve: assetBundleDatas = GetAssetBundleDatas_ToEvolve(); break;
            case OnDemandType.ToRevertEvolve: assetBundleDatas = GetAssetBundleDatas_ToEvolve(); break;
            case OnDemandType.ToExceed: assetBundleDatas = GetAssetBundleDatas_ToExceed(); break;
            case OnDemandType.ToGashaTop: assetBundleDatas = GetAssetBundleDatas_ToGashaTop(); break;
            case OnDemandType.ToGashaView: assetBundleDatas = GetAssetBundleDatas_ToGashaView(); break;
            case OnDemandType.ToStory: assetBundleDatas = GetAssetBundleDatas_ToStory(); break;
            case OnDemandType.ToBattle: assetBundleDatas = GetAssetBundleDatas_ToBattle(); break;
            case OnDemandType.ToBattleResult: assetBundleDatas = GetAssetBundleDatas_ToBattleResult(); break;
            case OnDemandType.ToSkillView: assetBundleDatas = GetAssetBundleDatas_ToSkillView(); break;
            // League, banner and None types take this branch. No cache check runs,
            // preOnDemandCallback is never called, and the shared list is emptied before
            // throughCallback runs.
            default:
                assetBundleDatas.Clear();
                if (throughCallback != null) throughCallback();
                return;
        }

        // CheckCache calls back synchronously, so exactly one of the two branches runs before
        // OnDemand returns. True means every trimmed bundle is already cached.
        CheckCache(assetBundleDatas, (bool result) =>
        {
            if (result)
            {
                if (throughCallback != null) throughCallback();
            }
            else
            {
                // The pre callback runs before postCallback is assigned. Code inside it that calls
                // GetPostCallback synchronously therefore sees the previous value.
                if (preOnDemandCallback != null) preOnDemandCallback();
                postCallback = postOnDemandCallback;
            }
        });
    }

    /// <summary>
    /// オンデマンドの取得
    /// </summary>
    public static void OnDemand(OnDemandType onDemandType, Action callback)
    {
        // This overload skips the cache check and asks SystemOnDemand to download directly,
        // passing the caller's callback through.
        OnDemandManager.onDemandType = onDemandType;
        switch (onDemandType)
        {
            // The assignment inside the argument stores the new list in the shared field, so
            // GetAssetBundleDatas returns the same list that was handed to the download.
            case OnDemandType.ToUnitDetail: SingleObject<SystemOnDemand>.instance.DownloadAssetBundle(assetBundleDatas = GetAssetBundleDatas_ToUnitDetail(), callback); break;
            case OnDemandType.ToLeagueStartMatching: SingleObject<SystemOnDemand>.instance.DownloadAssetBundle(assetBundleDatas = GetAssetBundleDatas_ToLeagueStartMatching(), callback); break;
            case OnDemandType.ToLeagueMatching: SingleObject<SystemOnDemand>.instance.DownloadAssetBundle(assetBundleDatas = GetAssetBundleDatas_ToLeagueMatching(), callback); break;
            // Banner downloads leave assetBundleDatas unchanged, so it keeps whatever list an
            // earlier call set.
            case OnDemandType.ToGashaBanner: SingleObject<SystemOnDemand>.instance.DownloadBanner(callback, GameConfig.BannerType.GashaBanner); break;
            case OnDemandType.ToGashaTopBanner: SingleObject<SystemOnDemand>.instance.DownloadBanner(callback, GameConfig.BannerType.GashaTopBanner); break;
            case OnDemandType.ToEventMissionBanner: SingleObject<SystemOnDemand>.instance.DownloadBanner(callback, GameConfig.BannerType.EventMission); break;
            case OnDemandType.ToTowerBanner: SingleObject<SystemOnDemand>.instance.DownloadBanner(callback, GameConfig.BannerType.TowerMission); break;
            case OnDemandType.ToLeagueBanner: SingleObject<SystemOnDemand>.instance.DownloadBanner(callback, GameConfig.BannerType.RtPvPChamp); break;
            // Every other type, including None and the unit screen types other than ToUnitDetail,
            // only clears bannerDatas and calls the callback at once.
            default:
                bannerDatas.Clear();
                if (callback != null) callback();
                return;
        }
    }

    /// <summary>
    /// 各オンデマンドのAssetBundleAssetDataのリストを取得
    /// </summary>
    public static List<AssetBundleAssetData> GetAssetBundleDatas()
    {
        // Returns the shared list itself, so later OnDemand calls can replace it or clear it under
        // the caller.
        return assetBundleDatas;
    }

    /// <summary>
    /// 各オンデマンドのコールバックを取得
    /// </summary>
    public static Action GetPostCallback()
    {
        // May be null if no cache miss has happened yet.
        return postCallback;
    }

    /// <summary>
    /// キャッシュチェック
    /// </summary>
    private static void CheckCache(List<AssetBundleAssetData> assetBundleDatas, Action<bool> callback)
    {
        // Before asking the cache, the list is narrowed by the current language, the
        // tutorial-finished flag and the on-demand parameters. Bundles excluded by that trim do
        // not affect the result.
        callback(ABRCache.IsAllCached(ABRManager.TrimAssetBundle(assetBundleDatas, ed.language.ToString(), ed.isFinishedTutorial, ABRParams.onDemandParams)));
    }

    /// <summary>
    /// AssetBundleAssetDataの取得
    /// </summary>
    private static List<AssetBundleAssetData> GetAssetBundleAssetDatas(List<string> assetPaths)
    {
        // Walks the server bundle list once and keeps entries whose asset_path equals a requested
        // path exactly, so case must match. Results follow the server list order, and requested
        // paths missing from the server are dropped. For example, requested ["a","b"] against a
        // server list [x,a,b,c] gives [a,b], and c is never visited.
        var assetBundleDatas = new List<AssetBundleAssetData>();

        foreach(var assetBundleData in nm.asset_bundle_list)
        {
            if (assetPaths.Contains(assetBundleData.asset_path))
            {
                assetBundleDatas.Add(assetBundleData);
            }
            // Each visited path is removed from the caller's list whether or not it matched, so
            // the list passed in is consumed. A second server entry with an already matched path
            // is not added again.
            assetPaths.Remove(assetBundleData.asset_path);

            // Stops as soon as every requested path has been found. An empty request list breaks
            // after the first entry and returns an empty result.
            if (assetPaths.Count == 0) break;
        }

        return assetBundleDatas;
    }

    /// <summary>
    /// ユニットカード画像のアセットパスを取得
    /// </summary>
    private static string GetUnitCardTextureAssetPath(int imageId)
    {
        // Ids below 1 mean there is no image. The null result is dropped by the IsNullOrEmpty
        // checks in every caller.
        if (imageId < 1) return null;
        // Lowercased because GetAssetBundleAssetDatas compares paths with exact, case-sensitive
        // equality.
        return rm.GetTextureAssetName(ResourceManager.TextureNamesType.Card, imageId).ToLower();
    }

    /// <summary>
    /// カットインカード画像のアセットパスを取得
    /// </summary>
    private static string GetCutInTextureAssetPath(int imageId)
    {
        // Resolves through the same Card texture table as GetUnitCardTextureAssetPath.
        if (imageId < 1) return null;
        return rm.GetTextureAssetName(ResourceManager.TextureNamesType.Card, imageId).ToLower();
    }

    /// <summary>
    /// ユニットカード画像のアセットパスを取得
    /// </summary>
    private static List<AssetBundleAssetData> GetAssetBundleDatas_ToHomeTop()
    {
        // Collects the card image of each member of the current team. Empty slots are skipped, and
        // two members sharing a card image add one path.
        var assetPaths = new List<string>();

        var targetCharaDatas = ed.getCurrentTeamCharaDatas;

        foreach (var targetCharaData in targetCharaDatas)
        {
            if (targetCharaData == null) continue;

            // The unit is always looked up in Normal battle mode, whatever the current mode is.
            var unit = ed.GetUnit((uint)targetCharaData.chara_id, GameConfig.BattleMode.Normal);

            var textureAssetName = GetUnitCardTextureAssetPath(unit.cardImageId);
            if (!string.IsNullOrEmpty(textureAssetName))
            {
                if (!assetPaths.Contains(textureAssetName)) assetPaths.Add(textureAssetName);
            }
        }

        return GetAssetBundleAssetDatas(assetPaths);
    }

    /// <summary>
    /// ユニットカード画像のアセットパスを取得
    /// </summary>
    private static List<AssetBundleAssetData> GetAssetBundleDatas_ToUnitDetail()
    {
        var assetPaths = new List<string>();

        // A card image path is added only when selectCharaTexture is null. Otherwise the result is
        // an empty list.
        var dispCharaData = ed.selectCharaTexture;
        if (dispCharaData == null)
        {
            // Uses the long-pressed character when that detail flag is set, otherwise the selected
            // character.
            var unit = (!ed.IsLongPressCharaDataDetail) ? ed.GetUnit(ed.selectCharaData.chara_id, GameConfig.BattleMode.Normal) : ed.GetUnit(ed.longPressCharaDataDetail.chara_id, GameConfig.BattleMode.Normal);

            var textureAssetName = GetUnitCardTextureAssetPath(unit.cardImageId);
            if (!string.IsNullOrEmpty(textureAssetName))
            {
                if (!assetPaths.Contains(textureAssetName)) assetPaths.Add(textureAssetName);
            }
        }

        return GetAssetBundleAssetDatas(assetPaths);
    }
    /// <summary>
    /// ユニットカード画像のアセットパスを取得
    /// </summary>
    private static List<AssetBundleAssetData> GetAssetBundleDatas_ToMix()
    {
        var assetPaths = new List<string>();

        // Only the selected character's card is needed. A null selection yields an empty list.
        var targetCharaData = ed.selectCharaData;
        if (targetCharaData != null)
        {
            var unit = ed.GetUnit((uint)targetCharaData.chara_id, GameConfig.BattleMode.Normal);

            var textureAssetName = GetUnitCardTextureAssetPath(unit.cardImageId);
            if (!string.IsNullOrEmpty(textureAssetName))
            {
                if (!assetPaths.Contains(textureAssetName)) assetPaths.Add(textureAssetName);
            }
        }

        return GetAssetBundleAssetDatas(assetPaths);
    }
    /// <summary>
    /// ユニットカード画像のアセットパスを取得
    /// </summary>
    private static List<AssetBundleAssetData> GetAssetBundleDatas_ToEvolve()
    {
        var assetPaths = new List<string>();

        // Loads the cards from before and after the evolution. If both resolve to the same card
        // image, the Contains check keeps one path.
        var targetCharaDatas = new List<uint> { ed.beforeAwakeCharaData.chara_id, ed.selectCharaData.chara_id };

        foreach (var targetCharaData in targetCharaDatas)
        {
            var unit = ed.GetUnit((uint)targetCharaData, GameConfig.BattleMode.Normal);

            var textureAssetName = GetUnitCardTextureAssetPath(unit.cardImageId);
            if (!string.IsNullOrEmpty(textureAssetName))
            {
                if (!assetPaths.Contains(textureAssetName)) assetPaths.Add(textureAssetName);
            }
        }

        return GetAssetBundleAssetDatas(assetPaths);
    }
    /// <summary>
    /// ユニットカード画像のアセットパスを取得
    /// </summary>
    private static List<AssetBundleAssetData> GetAssetBundleDatas_ToExceed()
    {
        // EXCEED needs the same before-and-after card pair as evolution.
        return GetAssetBundleDatas_ToEvolve();
    }

    /// <summary>
    /// ユニットカード画像のアセットパスを取得
    /// </summary>
    private static List<AssetBundleAssetData> GetAssetBundleDatas_ToGashaTop()
    {
        var assetPaths = new List<string>();

        // Despite its name, this list holds card image ids from rare, friend and ticket gasha
        // banners, deduplicated across all three sources.
        var charaIds = new List<int>();

        //! レアガシャ
        foreach (var gashaRareData in nm.startUpData.m_gasha_rare.Values)
        {
            if (gashaRareData == null) continue;

            // Gashas whose end date has passed contribute no banner characters.
            if (ed.IsCloseDateTime(gashaRareData.ed_date)) continue;

            // Types 1, 2 and 5 always count. Type 3 counts only after the tutorial opens it. Types
            // 4 and 8 need the limited-gasha check, and 6 and 7 need the daily-gasha check.
            switch (gashaRareData.gasha_rare_type)
            {
                // 限定
                case 4:
                case 8:
                    if (!ed.isPlayRareLimitGasha(gashaRareData)) continue;
                    break;
                // デイリー
                case 6:
                case 7:
                    if (!ed.isPlayRareDayliyGasha(gashaRareData)) continue;
                    break;
                // チュートリアル以降
                case 3:
                    if (!ed.isTutorialOpen) continue;
                    break;
                case 1:
                case 2:
                case 5:
                    break;
                // Any other type is skipped. The continue applies to the enclosing foreach.
                default:
                    continue;
            }

            // Banner ids are comma-separated, and failed parses become 0 and are skipped. For
            // example, "12,abc,,7" yields units 12 and 7.
            foreach (var bannerCharaId in gashaRareData.banner_chara_ids.Split(','))
            {
                uint bannerCharaIdNum = 0;

                if (!uint.TryParse(bannerCharaId, out bannerCharaIdNum)) bannerCharaIdNum = 0;

                if (bannerCharaIdNum > 0)
                {
                    var unit = ed.GetUnit(bannerCharaIdNum);
                    if (!charaIds.Contains(unit.cardImageId)) charaIds.Add(unit.cardImageId);
                }
            }
        }

        //! フレンドガシャ
        foreach (var gashaFriendData in nm.startUpData.m_gasha_friend.Values)
        {
            // Friend gashas have no type filter, only the null check and the end-date check.
            if (gashaFriendData == null) continue;

            if (ed.IsCloseDateTime(gashaFriendData.ed_date)) continue;

            foreach (var bannerCharaId in gashaFriendData.banner_chara_ids.Split(','))
            {
                uint bannerCharaIdNum = 0;

                if (!uint.TryParse(bannerCharaId, out bannerCharaIdNum)) bannerCharaIdNum = 0;

                if (bannerCharaIdNum > 0)
                {
                    var unit = ed.GetUnit(bannerCharaIdNum);
                    if (!charaIds.Contains(unit.cardImageId)) charaIds.Add(unit.cardImageId);
                }
            }
        }

        //! チケットガシャはクライアントで都度計算
        foreach (var gashaTicketOpenData in ed.GetOpenTicketGasha(TimeUtility.GetNow()))
        {
            // The open ticket gashas are computed on the client for the current time, and the
            // end-date check is still applied.
            if (gashaTicketOpenData == null) continue;

            if (ed.IsCloseDateTime(gashaTicketOpenData.ed_date)) continue;
            foreach (var bannerCharaId in gashaTicketOpenData.banner_chara_ids.Split(','))
            {
                uint bannerCharaIdNum = 0;

                if (!uint.TryParse(bannerCharaId, out bannerCharaIdNum)) bannerCharaIdNum = 0;

                if (bannerCharaIdNum > 0)
                {
                    var unit = ed.GetUnit(bannerCharaIdNum);
                    if (!charaIds.Contains(unit.cardImageId)) charaIds.Add(unit.cardImageId);
                }
            }
        }

        // Turns the collected card image ids into lowercased card texture paths.
        foreach (var charaId in charaIds)
        {
            var textureAssetName = GetUnitCardTextureAssetPath(charaId);
            if (!string.IsNullOrEmpty(textureAssetName))
            {
                if (!assetPaths.Contains(textureAssetName)) assetPaths.Add(textureAssetName);
            }
        }

        return GetAssetBundleAssetDatas(assetPaths);
    }

    /// <summary>
    /// ガシャ演出アセットバンドルパスリストを作成
    /// </summary>
    private static List<AssetBundleAssetData> GetAssetBundleDatas_ToGashaView()
    {
        var assetPaths = new List<string>();

        // Needs the card image of each drop result. A null drop list gives an empty request.
        var dropResultDataList = ed.dropResultDataList;
        if (dropResultDataList != null)
        {
            foreach (var dropResultData in dropResultDataList)
            {
                var unit = ed.GetUnit((uint)dropResultData.charaData.chara_id, GameConfig.BattleMode.Normal);

                var textureAssetName = GetUnitCardTextureAssetPath(unit.cardImageId);
                if (!string.IsNullOrEmpty(textureAssetName))
                {
                    if (!assetPaths.Contains(textureAssetName)) assetPaths.Add(textureAssetName);
                }
            }
        }

        return GetAssetBundleAssetDatas(assetPaths);
    }

    /// <summary>
    /// ストーリーアセットバンドルパスリストを作成
    /// </summary>
    private static List<AssetBundleAssetData> GetAssetBundleDatas_ToStory()
    {
        var assetPaths = new List<string>();

        {
            // The story prefab path is built from the story id, and the story's texture names are
            // then added without duplicates.
            var path = string.Format("story/mission_story_{0}.prefab", ed.missionStoryData.story_id);
            assetPaths.Add(path);
            var storyTextures = rm.GetStoryTextrueList((int)ed.missionStoryData.story_id);
            if (storyTextures != null)
            {
                foreach (var textureAssetName in storyTextures.Keys)
                {
                    if (!string.IsNullOrEmpty(textureAssetName))
                    {
                        if (!assetPaths.Contains(textureAssetName)) assetPaths.Add(textureAssetName);
                    }
                }
            }
        }

        return GetAssetBundleAssetDatas(assetPaths);
    }

    /// <summary>
    /// バトルアセットバンドルパスリストを作成
    /// </summary>
    private static List<AssetBundleAssetData> GetAssetBundleDatas_ToBattle()
    {
        // Returns an empty list when the battle reports that on-demand loading was already done.
        // GameManager.instance is tested with Unity's object-to-bool conversion first.
        if (GameManager.instance && GameManager.instance.isAlreadyOndemand)
        {
            return new List<AssetBundleAssetData>();
        }
        
        // All three steps append to one list. Contains checks keep a path needed by several units,
        // the mission or the UX sprites only once.
        var assetPaths = new List<string>();
        assetPaths = GetUnitAssetPaths(assetPaths);
        assetPaths = GetMissionAssetPaths(assetPaths);
        assetPaths = GetUXSpriteAssetPath(assetPaths);
        return GetAssetBundleAssetDatas(assetPaths);
    }

    /// <summary>
    /// ユニットアセットパスを取得
    /// </summary>
    private static List<string> GetUnitAssetPaths(List<string> assetPaths)
    {
        // Unit ids come from the saved interrupted-battle data. Allies and enemies are merged, and
        // null entries, zero ids and repeats are dropped.
        var battleInterruptedData = Net.BattleInterruptedData.Load();
        var changeTargetCharaIds = new List<uint>();

        foreach (var targetCharaData in battleInterruptedData.startUnits)
        {
            if (targetCharaData != null && targetCharaData.chara_id > 0 && !changeTargetCharaIds.Contains(targetCharaData.chara_id)) changeTargetCharaIds.Add(targetCharaData.chara_id);
        }

        foreach (var targetCharaData in battleInterruptedData.startEnemies)
        {
            if (targetCharaData != null && targetCharaData.chara_id > 0 && !changeTargetCharaIds.Contains(targetCharaData.chara_id)) changeTargetCharaIds.Add(targetCharaData.chara_id);
        }

        // Ids with no unit master entry are skipped instead of being looked up.
        foreach (var targetCharaId in changeTargetCharaIds)
        {
            if (ed.IsExistUnit(targetCharaId))
            {
                assetPaths = GetUnitAssetPaths(ed.GetUnit(targetCharaId), assetPaths);
            }
        }

        return assetPaths;
    }
    /// <summary>
    /// ユニットアセットパスを取得
    /// </summary>
    private static List<string> GetUnitAssetPaths(Unit unit, List<string> assetPaths)
    {
        // Gathers every bundle path one unit needs in battle: movie, cut-ins, effects, mock
        // sprite, animations, gimmicks and textures.
        var isPvpMode = ed.battleMode == GameConfig.BattleMode.PvP;
        var skillList = GetAISkills(unit);
        // In PvP mode the PvP variants of the normal and special skills are used, otherwise the
        // regular ones.
        skillList.Add(ed.GetSkill(isPvpMode ? unit.skillIdPvP : unit.skillId));
        skillList.Add(ed.GetSkill(isPvpMode ? unit.sSkillIdPvP : unit.sSkillId));

        // The order built from the unit and its skills supplies the effect, animation, gimmick and
        // sprite ids used below.
        var input = GameBattle.GameUtility.OrderCreate(unit, skillList.ToArray());

        // Movie
        assetPaths = GetSpriteAssetPath(SpriteAssetType.CriMovie, unit.criId, assetPaths);

        // CutIn
        var cutInImageId = unit.cutInImageId.ToString(UnitSpriteCreate.UnderFormat);
        // Each unit adds three cut-in names, all derived from the same formatted cut-in image id.
        assetPaths = GetSpriteAssetPath(SpriteAssetType.CutIn, cutInImageId + "_cutin", assetPaths);
        assetPaths = GetSpriteAssetPath(SpriteAssetType.CutIn, cutInImageId + "_rarecutin", assetPaths);
        assetPaths = GetSpriteAssetPath(SpriteAssetType.CutIn, cutInImageId + "_chain", assetPaths);

        // 専用エフェクト
        foreach (var exEffect in input.ex_efs)
        {
            // Each effect id expands to nine names: the base, R and L, each on its own and with M
            // or B appended.
            var effectId = exEffect.ToString(UnitSpriteCreate.UnderFormat);
            assetPaths = GetSpriteAssetPath(SpriteAssetType.Effect, effectId, assetPaths);
            assetPaths = GetSpriteAssetPath(SpriteAssetType.Effect, effectId + "R", assetPaths);
            assetPaths = GetSpriteAssetPath(SpriteAssetType.Effect, effectId + "L", assetPaths);
            assetPaths = GetSpriteAssetPath(SpriteAssetType.Effect, effectId + "M", assetPaths);
            assetPaths = GetSpriteAssetPath(SpriteAssetType.Effect, effectId + "RM", assetPaths);
            assetPaths = GetSpriteAssetPath(SpriteAssetType.Effect, effectId + "LM", assetPaths);
            assetPaths = GetSpriteAssetPath(SpriteAssetType.Effect, effectId + "B", assetPaths);
            assetPaths = GetSpriteAssetPath(SpriteAssetType.Effect, effectId + "RB", assetPaths);
            assetPaths = GetSpriteAssetPath(SpriteAssetType.Effect, effectId + "LB", assetPaths);
        }

        // The mock id selects the unit's Sprite prefab.
        var mockId = input.mock_id.ToString(UnitSpriteCreate.MockFormat);

        // Spriteプレハブ
        assetPaths = GetSpriteAssetPath(SpriteAssetType.Sprite, mockId + "_mock", assetPaths);

        // ユニットアニメーション
        assetPaths = GetUnitLRAnimationAssetPath(SpriteAssetType.Animation, input.mount_id, assetPaths);
        // Each animation id expands to its base, R and L variants in GetUnitLRAnimationAssetPath.
        assetPaths = GetUnitLRAnimationAssetPath(SpriteAssetType.Animation, input.stand_id, assetPaths);
        assetPaths = GetUnitLRAnimationAssetPath(SpriteAssetType.Animation, input.move_id, assetPaths);
        assetPaths = GetUnitLRAnimationAssetPath(SpriteAssetType.Animation, input.attack_id, assetPaths);
        assetPaths = GetUnitLRAnimationAssetPath(SpriteAssetType.Animation, input.hit_id, assetPaths);
        assetPaths = GetUnitLRAnimationAssetPath(SpriteAssetType.Animation, input.chain_id, assetPaths);

        assetPaths = GetUnitLRAnimationAssetPath(SpriteAssetType.Animation, input.stand_exId, assetPaths);
        assetPaths = GetUnitLRAnimationAssetPath(SpriteAssetType.Animation, input.stand_sExId, assetPaths);
        assetPaths = GetUnitLRAnimationAssetPath(SpriteAssetType.Animation, input.stand_ssExId, assetPaths);

        // The explicit cast to uint keeps only the low 32 bits of the long id.
        foreach (long animation_id in input.ex_ids)
        {
            var exId = (uint)animation_id;
            assetPaths = GetUnitLRAnimationAssetPath(SpriteAssetType.Animation, exId, assetPaths);
        }

        foreach (var gimmickId in input.gimmickIds)
        {
            // Gimmick ids use the gimmick format plus a "_gimmick" suffix, the same naming as the
            // mission gimmicks.
            var gimmickName = gimmickId.ToString(EffectSpriteCreate.GimmickFormat) + "_gimmick";
            assetPaths = GetSpriteAssetPath(SpriteAssetType.Gimmick, gimmickName, assetPaths);
        }

        // テクスチャ
        var spriteId = input.sprite_id.ToString(UnitSpriteCreate.UnderFormat);
        // common_unit is requested for every unit, and the Contains check keeps a single copy.
        assetPaths = GetSpriteAssetPath(SpriteAssetType.Texture, "common_unit", assetPaths);
        assetPaths = GetSpriteAssetPath(SpriteAssetType.Texture, spriteId + "_unit", assetPaths);

        return assetPaths;
    }

    /// <summary>
    /// AIで使われるスキルIDを取得
    /// </summary>
    private static List<Skill> GetAISkills(Unit unit)
    {
        // Looks up each skill id named in the unit's AI data. The returned list is then extended
        // by its caller with the normal and special skills.
        var fullArgs = string.Empty;
        var skillIds = new List<Skill>();
        foreach (var skillId in ed.GetAIData((int)unit.aiid).FindSkillIds())
        {
            var scriptArgSkill = ed.GetSkill(skillId);
            skillIds.Add(scriptArgSkill);
            fullArgs += (scriptArgSkill != null) ? "&" + scriptArgSkill.script : string.Empty;
        }

        return skillIds;
    }

    /// <summary>
    /// SpriteAssetのパスを取得
    /// </summary>
    private static List<string> GetSpriteAssetPath(SpriteAssetType type, string assetName, List<string> assetPaths)
    {
        var assetPath = string.Empty;

        // For these four types the stored path names the containing bundle rather than the file
        // itself.
        var isSubFolder = (type == SpriteAssetType.Animation
                            || type == SpriteAssetType.Effect
                            || type == SpriteAssetType.CutIn
                            || type == SpriteAssetType.Gimmick
                            );

        var folderPath = string.Empty;

        // Adds the extension and picks the folder. For example, Texture with "common_unit" gives
        // "Sprite/Unit/Textures/common_unit.png".
        switch (type)
        {
            case SpriteAssetType.Sprite:
                assetName += ".prefab"; 
                folderPath = "Sprite/Unit/Sprite/";         break;
            case SpriteAssetType.Texture: 
                assetName += ".png"; 
                folderPath = "Sprite/Unit/Textures/";       break;
            case SpriteAssetType.Animation: 
                assetName += ".prefab"; 
                folderPath = "Sprite/Unit/MockAnimations/"; break;
            case SpriteAssetType.Effect: 
                assetName += ".prefab"; 
                folderPath = "Sprite/Effect/";              break;
            case SpriteAssetType.CutIn:
                assetName += ".png";
                folderPath = "CutIn/";                      break;
            case SpriteAssetType.CriMovie:
                assetName += ".bytes";
                folderPath = cCriMoviePath;                 break;
            case SpriteAssetType.BgSprite:
                assetName += ".prefab"; 
                folderPath = "Sprite/Bg/Sprite/";           break;
            case SpriteAssetType.Gimmick:
                assetName += ".prefab";
                folderPath = "Sprite/Gimmick/";             break;
        }

        // The subfolder name comes from ABRManager using the full file name. Different files that
        // map to the same bundle therefore produce the same path, and it is stored once.
        if (isSubFolder)
        {
            var subFolderPath = string.Empty;

            switch (type)
            {
                case SpriteAssetType.Animation: subFolderPath = ABRManager.GetAnimationAssetBundleName(assetName); break;
                case SpriteAssetType.Effect:    subFolderPath = ABRManager.GetSpriteAssetBundlePath(assetName, 5) + "_effect"; break;
                case SpriteAssetType.CutIn:     subFolderPath = ABRManager.GetSpriteAssetBundlePath(assetName, 5) + "_cutin"; break;
                case SpriteAssetType.Gimmick:   subFolderPath = ABRManager.GetSpriteAssetBundlePath(assetName, 4) + "_gimmick"; break;
            }

            // Lowercased so it matches asset_path exactly in GetAssetBundleAssetDatas. The texture
            // example above becomes "sprite/unit/textures/common_unit.png".
            assetPath = (folderPath + subFolderPath).ToLower();
        }
        else
        {
            assetPath = (folderPath + assetName).ToLower();
        }

        if (!string.IsNullOrEmpty(assetPath))
        {
            // Adds the path to the shared list if it is new and returns that same list, so calls
            // can be chained.
            if (!assetPaths.Contains(assetPath)) assetPaths.Add(assetPath);
        }
        return assetPaths;
    }

    /// <summary>
    /// LR持ちアニメーションのAssetパスを取得
    /// </summary>
    private static List<string> GetUnitLRAnimationAssetPath(SpriteAssetType type, long animationId, List<string> assetPaths)
    {
        // Formats the id with IdFormat and requests the base name plus its R and L variants.
        var formattedId = animationId.ToString(UnitSpriteCreate.IdFormat) + string.Empty;

        assetPaths = GetSpriteAssetPath(type, formattedId, assetPaths);
        assetPaths = GetSpriteAssetPath(type, formattedId + "R", assetPaths);
        assetPaths = GetSpriteAssetPath(type, formattedId + "L", assetPaths);

        return assetPaths;
    }

    /// <summary>
    /// ミッションアセットパスを取得
    /// </summary>
    private static List<string> GetMissionAssetPaths(List<string> assetPaths)
    {
        // Builds the mission's needs from the user's current mission id. With no mission info, the
        // list comes back unchanged.
        MissionInfo missionInfo = ed.GetMissionInfo(ed.userInfo.missionId);
        if (missionInfo == null) return assetPaths;

        // ストーリー
        if (missionInfo.talkEventId > 0)
        {
            // The story prefab is added without a duplicate check, unlike the texture names that
            // follow it.
            var path = string.Format("story/mission_story_{0}.prefab", missionInfo.talkEventId);
            assetPaths.Add(path);
            var storyTextures = rm.GetStoryTextrueList((int)missionInfo.talkEventId);
            if (storyTextures != null)
            {
                foreach (var textureAssetName in storyTextures.Keys)
                {
                    if (!string.IsNullOrEmpty(textureAssetName))
                    {
                        if (!assetPaths.Contains(textureAssetName)) assetPaths.Add(textureAssetName);
                    }
                }
            }
        }

        // Story paths stay in the list even when the mission has no on-demand data.
        if (!ed.onDemandMissionDataList.ContainsKey(ed.userInfo.missionId)) return assetPaths;

        CombinedOnDemandMissionData missionData = ed.onDemandMissionDataList[ed.userInfo.missionId];

        // 敵アセットパスを取得
        var changeTargetCharaIds = new List<uint>();

        // Enemy ids are deduplicated and ids of 0 or less are dropped. Each one that exists then
        // gets the full per-unit asset set.
        foreach(var targetUnitId in missionData.enemyUnitIds)
        {
            if (targetUnitId > 0 && !changeTargetCharaIds.Contains((uint)targetUnitId)) changeTargetCharaIds.Add((uint)targetUnitId);
        }

        foreach (var targetCharaId in changeTargetCharaIds)
        {
            if (ed.IsExistUnit(targetCharaId))
            {
                assetPaths = GetUnitAssetPaths(ed.GetUnit(targetCharaId), assetPaths);
            }
        }

        // 背景ギミック
        foreach (var mapObjId in missionData.mapObjIds)
        {
            // Map objects resolve through the MapObj texture table.
            assetPaths = GetMisionAssetPath(MissionAssetType.BgObj, mapObjId, assetPaths);
        }

        foreach (var bgSpriteId in missionData.bgSpriteIds)
        {
            // Background sprite ids become zero-padded prefab paths in GetMisionAssetPath.
            assetPaths = GetMisionAssetPath(MissionAssetType.BgSprite, bgSpriteId, assetPaths);
        }

        foreach (var gimmickId in missionData.gimmickIds)
        {
            assetPaths = GetSpriteAssetPath(SpriteAssetType.Gimmick, gimmickId.ToString(EffectSpriteCreate.GimmickFormat) + "_gimmick", assetPaths);
        }

        // League battles add the league's gimmicks on top of the mission's gimmicks.
        if (ed.battleMode == GameConfig.BattleMode.League)
        {
            foreach (var gimmickId in ed.leagueParamData.GetGimmickIds())
            {
                assetPaths = GetSpriteAssetPath(SpriteAssetType.Gimmick, gimmickId.ToString(EffectSpriteCreate.GimmickFormat) + "_gimmick", assetPaths);
            }
        }

        return assetPaths;
    }

    /// <summary>
    /// UXSpriteのパスを取得
    /// </summary>
    private static List<string> GetUXSpriteAssetPath(List<string> assetPaths)
    {
        // The language-specific System UX sprite is requested for every battle.
        var path = SingleObject<ResourceManager>.instance.GetLanguageUXSpriteAssetPath("System").ToLower();
        if (!assetPaths.Contains(path)) assetPaths.Add(path);


        // League battles also need the common ExItem UX sprite.
        if (ed.battleMode == GameConfig.BattleMode.League)
        {
            path = SingleObject<ResourceManager>.instance.GetCommonUXSpriteAssetPath("ExItem").ToLower();
            if (!assetPaths.Contains(path)) assetPaths.Add(path);
        }

        return assetPaths;
    }

    /// <summary>
    /// ミッションアセットのパスを取得
    /// </summary>
    private static List<string> GetMisionAssetPath(MissionAssetType type, int id, List<string> assetPaths)
    {
        var assetPath = string.Empty;

        switch (type)
        {
            // Only this branch fills assetPath. The path is lowercased so it matches exactly.
            case MissionAssetType.BgObj: assetPath = rm.GetTextureAssetName(ResourceManager.TextureNamesType.MapObj, id).ToLower(); break;
            case MissionAssetType.BgSprite:
                var spriteIdStr = id.ToString(BgSpriteFormat);
                // BgSprite adds its path itself through GetSpriteAssetPath and leaves assetPath
                // empty, so the block below skips it.
                assetPaths = GetSpriteAssetPath(SpriteAssetType.BgSprite, spriteIdStr + string.Empty, assetPaths);
                break;
        }

        // Empty results, which come from the BgSprite branch, add nothing.
        if (!string.IsNullOrEmpty(assetPath))
        {
            if(!assetPaths.Contains(assetPath)) assetPaths.Add(assetPath);
        }

        return assetPaths;
    }

    public static IEnumerator LoadCriMovie(MonoBehaviour mb)
    {
        // Deploys movie bundles for the battle units and mission enemies one at a time, on the
        // coroutine host passed in.
        var datas = GetCriMoviePaths();

        for(var i = 0; i < datas.Count; i++)
        {
            var path = datas[i].asset_path;
            var name = datas[i].asset_name;


            // deployされてないか、更新されているなら再度deployをかけて取得
            if (CriMovieManager.IsDeployUsm(name, datas[i].utc))
            {
                // Cleared by the load callback. The loop below polls it once per frame, so the
                // next movie starts only after this one is deployed.
                var isWait = true;
                // The load runs as its own coroutine on mb, so mb must stay active until every
                // movie has finished.
                mb.StartCoroutine(SingleObject<ABRManager>.instance.ResourceLoadCoroutine<TextAsset>(
                    path,
                    name, true, false, true
                    , (asset) =>
                    {
                        CriMovieManager.DeployUsm(asset);

                        isWait = false;

                    }, null));

                // Yields one frame at a time while the load for this movie is still pending.
                while (isWait)
                {
                    yield return null;
                }

            }


        }
    }

    private static List<AssetBundleAssetData> GetCriMoviePaths()
    {
        // Gathers movie paths only, from the same sources as the battle asset list:
        // interrupted-battle units first, then mission enemies.
        var assetPaths = new List<string>();

        assetPaths = GetUnitCriMoviePaths(assetPaths);

        assetPaths = GetMissionCriMoviePaths(assetPaths);

        return GetAssetBundleAssetDatas(assetPaths);
    }

    private static List<string> GetUnitCriMoviePaths(List<string> assetPaths)
    {
        // Uses the same interrupted-battle id merge as GetUnitAssetPaths, but requests only each
        // unit's movie.
        var battleInterruptedData = Net.BattleInterruptedData.Load();
        var changeTargetCharaIds = new List<uint>();
        
        foreach (var targetCharaData in battleInterruptedData.startUnits)
        {
            if (targetCharaData != null && targetCharaData.chara_id > 0 && !changeTargetCharaIds.Contains(targetCharaData.chara_id)) changeTargetCharaIds.Add(targetCharaData.chara_id);
        }
        
        foreach (var targetCharaData in battleInterruptedData.startEnemies)
        {
            if (targetCharaData != null && targetCharaData.chara_id > 0 && !changeTargetCharaIds.Contains(targetCharaData.chara_id)) changeTargetCharaIds.Add(targetCharaData.chara_id);
        }

        foreach(var targetCharaId in changeTargetCharaIds)
        {
            if (ed.IsExistUnit(targetCharaId))
            {
                var unit = ed.GetUnit(targetCharaId);

                assetPaths = GetSpriteAssetPath(SpriteAssetType.CriMovie, unit.criId, assetPaths);
            }
        }

        return assetPaths;
    }

    private static List<string> GetMissionCriMoviePaths(List<string> assetPaths)
    {
        // Requires mission info even though only the on-demand mission data is read below. If
        // either is missing, the list is returned unchanged.
        MissionInfo missionInfo = ed.GetMissionInfo(ed.userInfo.missionId);
        if (missionInfo == null) return assetPaths;

        // Unlike GetMissionAssetPaths, no story assets are involved here.
        if (!ed.onDemandMissionDataList.ContainsKey(ed.userInfo.missionId)) return assetPaths;

        CombinedOnDemandMissionData missionData = ed.onDemandMissionDataList[ed.userInfo.missionId];

        // 敵アセットパスを取得
        var changeTargetCharaIds = new List<uint>();

        foreach (var targetUnitId in missionData.enemyUnitIds)
        {
            if (targetUnitId > 0 && !changeTargetCharaIds.Contains((uint)targetUnitId)) changeTargetCharaIds.Add((uint)targetUnitId);
        }

        foreach (var targetCharaId in changeTargetCharaIds)
        {
            if (ed.IsExistUnit(targetCharaId))
            {
                var unit = ed.GetUnit(targetCharaId);
                assetPaths = GetSpriteAssetPath(SpriteAssetType.CriMovie, unit.criId, assetPaths);
            }
        }

        return assetPaths;
    }

    /// <summary>
    /// バトルリザルトアセットバンドルパスリストを作成
    /// </summary>
    private static List<AssetBundleAssetData> GetAssetBundleDatas_ToBattleResult()
    {
        // Collects card images for dropped units and for character-type special rewards.
        var assetPaths = new List<string>();

        // カード取得演出
        foreach (var dropResultData in ed.dropResultDataList)
        {
            var textureAssetName = GetUnitCardTextureAssetPath(dropResultData.unit.cardImageId);
            if (!string.IsNullOrEmpty(textureAssetName))
            {
                if (!assetPaths.Contains(textureAssetName)) assetPaths.Add(textureAssetName);
            }
        }

        //! 特別報酬
        var dropCompleteEventData_List = ed.currentDropLuckRewards;
        foreach (var dropCompleteEventData in dropCompleteEventData_List)
        {
            // Only rewards whose box type is Charactor carry a unit card. Every other reward type
            // is skipped.
            if (dropCompleteEventData.boxData.type != (uint)GameConfig.PresentItemType.Charactor) continue;

            var textureAssetName = GetUnitCardTextureAssetPath(dropCompleteEventData.unit.cardImageId);

            if (!string.IsNullOrEmpty(textureAssetName))
            {
                if (!assetPaths.Contains(textureAssetName)) assetPaths.Add(textureAssetName);
            }
        }

        return GetAssetBundleAssetDatas(assetPaths);
    }

    /// <summary>
    /// 必殺技アセットバンドルパスリストを作成
    /// </summary>
    private static List<AssetBundleAssetData> GetAssetBundleDatas_ToSkillView()
    {
        var assetPaths = new List<string>();

        // When there is unit data, the full per-unit battle asset set is requested, the same as
        // for a battle unit.
        var unitData = ed.skillViewerUnitData;
        if(unitData != null)
        {
            assetPaths = GetUnitAssetPaths(unitData, assetPaths);
        }

        // 背景がOndemand
        var path = rm.GetTextureAssetName(ResourceManager.TextureNamesType.MapObj, ed.playerParamInfo.skillViewBgId).ToLower();
        // The skill viewer background is itself loaded on demand, through the MapObj texture
        // table.
        if (!string.IsNullOrEmpty(path))
        {
            if (!assetPaths.Contains(path)) assetPaths.Add(path);
        }

        return GetAssetBundleAssetDatas(assetPaths);
    }

    /// <summary>
    /// ランクバトル開始マッチングに必要なオンデマンドリストを取得
    /// </summary>
    private static List<AssetBundleAssetData> GetAssetBundleDatas_ToLeagueStartMatching()
    {
        var assetPaths = new List<string>();

        //! 出るのはリーダーのみ
        var teamCharaList = ed.currentLeagueTeamCharaDatas;
        Net.CharaData teamChara = null;

        // Only the first entry of the team, the leader, is needed. A null or empty team gives an
        // empty request.
        if (teamCharaList != null && teamCharaList.Count > 0)
        {
            teamChara = teamCharaList[0];
            if (teamChara != null)
            {
                var unit = ed.GetUnit(teamChara.chara_id);
                var textureAssetName = GetUnitCardTextureAssetPath(unit.cardImageId);
                if (!string.IsNullOrEmpty(textureAssetName))
                {
                    if (!assetPaths.Contains(textureAssetName)) assetPaths.Add(textureAssetName);
                }
            }
        }

        return GetAssetBundleAssetDatas(assetPaths);
    }

    /// <summary>
    /// ランクバトル開始マッチングに必要なオンデマンドリストを取得
    /// </summary>
    private static List<AssetBundleAssetData> GetAssetBundleDatas_ToLeagueMatching()
    {
        var assetPaths = new List<string>();

        //! 出るのはリーダーのみ
        Net.CharaData teamChara = null;
        // Uses the opponent team's first character, its leader. A null opponent team or an empty
        // one gives an empty request.
        if (ed.otherLeagueTeam != null && ed.otherLeagueTeam.teamCharacters.Length > 0)
        {
            teamChara = ed.otherLeagueTeam.teamCharacters[0];
            if (teamChara != null)
            {
                var unit = ed.GetUnit(teamChara.chara_id);
                var textureAssetName = GetUnitCardTextureAssetPath(unit.cardImageId);
                if (!string.IsNullOrEmpty(textureAssetName))
                {
                    if (!assetPaths.Contains(textureAssetName)) assetPaths.Add(textureAssetName);
                }
            }
        }

        return GetAssetBundleAssetDatas(assetPaths);
    }

    /// <summary>
    /// ガシャバナーを取得
    /// </summary>
    private static List<Net.BannerData> GetBannerDatas_ToGashaBanner()
    {
        // Keeps the startup banners whose division equals the gasha banner type cast to int.
        var bannerList = nm.startUpData.m_banner;

        var banners = bannerList.Where(x => x.Value.banner_division == (int)GameConfig.BannerType.GashaBanner)
                                .Select(x => x.Value);

        return banners.ToList();
    }

    /// <summary>
    /// ガシャトップバナーを取得
    /// </summary>
    private static List<Net.BannerData> GetBannerDatas_ToGashaTopBanner()
    {
        var bannerList = nm.startUpData.m_banner;

        // Same filter, using the gasha top banner type.
        var banners = bannerList.Where(x => x.Value.banner_division == (int)GameConfig.BannerType.GashaTopBanner)
                                .Select(x => x.Value);

        return banners.ToList();
    }

    /// <summary>
    /// イベントミッションバナーを取得
    /// </summary>
    private static List<Net.BannerData> GetBannerDatas_ToEventMissionBanner()
    {
        var bannerList = nm.startUpData.m_banner;

        // Same filter, using the event mission type.
        var banners = bannerList.Where(x => x.Value.banner_division == (int)GameConfig.BannerType.EventMission)
                                .Select(x => x.Value);

        return banners.ToList();
    }

    /// <summary>
    /// タワーミッションバナーを取得
    /// </summary>
    private static List<Net.BannerData> GetBannerDatas_ToTowerBanner()
    {
        var bannerList = nm.startUpData.m_banner;

        // Same filter, using the tower mission type.
        var banners = bannerList.Where(x => x.Value.banner_division == (int)GameConfig.BannerType.TowerMission)
                                .Select(x => x.Value);

        return banners.ToList();
    }

    /// <summary>
    /// ランクマッチバナーを取得
    /// </summary>
    private static List<Net.BannerData> GetBannerDatas_ToLeagueBanner()
    {
        var bannerList = nm.startUpData.m_banner;

        // Same filter, using the RtPvPChamp type.
        var banners = bannerList.Where(x => x.Value.banner_division == (int)GameConfig.BannerType.RtPvPChamp)
                                .Select(x => x.Value);

        return banners.ToList();
    }
}
