/*
 * Holds the data types nested in ExternalData for Tokkou stages, lucky items, league battles,
 * records and rankings, limited missions and sub-mission progress. TokkouStageInChara turns a
 * stage's category, and for Event and Trial stages the subcategory from the stage master, into a
 * display category that the sorters order by. Several types fill themselves from network log or
 * ranking data and ask the ExternalData singleton for the league id, the selected season and the
 * stage master. LuckUpItem keeps its list in line with the unit master table.
 * SubMissionAchievementInfo keeps one progress counter per condition type, and the add and set
 * methods change only counters that its constructor created.
 */
using UnityEngine;
using static GameConfig;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Linq;

public partial class ExternalData : SingleObject<ExternalData>
{
    //==========================================
    //  Classes
    //==========================================
    //! キャラが参加できる特攻ステージのデータ
    public partial class TokkouStageInChara
    {
        //! キャラが参加できる特攻ステージのカテゴリー
        public TCharaStageListItem.TokkouStageCategory GetTokkouStageCategory()
        {
            // ステージカテゴリーに応じたcategoryを返す
            GameConfig.StageCategory stageCategory = this.stageCategory;
            // Each inequality that fails falls to the return in its own else branch, so the first
            // matching category wins. Story is the only category that reaches StoryNormal at the
            // bottom, and any category not tested returns None from the innermost branch.
            if (stageCategory != GameConfig.StageCategory.Story)
            {
                if (stageCategory != GameConfig.StageCategory.Event)
                {
                    if (stageCategory != GameConfig.StageCategory.StoryHard)
                    {
                        if (stageCategory != GameConfig.StageCategory.SRoad)
                        {
                            if (stageCategory != GameConfig.StageCategory.Trial)
                            {
                                if (stageCategory != GameConfig.StageCategory.League)
                                {
                                    if (stageCategory != GameConfig.StageCategory.Arena)
                                    {
                                        if (stageCategory == GameConfig.StageCategory.SideStory)
                                        {
                                            // SideStory and SideStoryHard are tested only after
                                            // every other known category has been ruled out.
                                            return TCharaStageListItem.TokkouStageCategory.SideStoryNormal;
                                        }
                                        if (stageCategory == GameConfig.StageCategory.SideStoryHard)
                                        {
                                            return TCharaStageListItem.TokkouStageCategory.SideStoryHard;
                                        }
                                        return TCharaStageListItem.TokkouStageCategory.None;
                                    }
                                    return TCharaStageListItem.TokkouStageCategory.Arena;
                                }
                                return TCharaStageListItem.TokkouStageCategory.League;
                            }
                            // A Trial stage has no single display category, so the stage master
                            // record is fetched by the stage id to read its subcategory.
                            StageData stageData = SingleObject<ExternalData>.instance.GetStageData(GameConfig.StageCategory.Trial, this.tokkouStageData.id);
                            StageInfo.SubCategory subCategory = (StageInfo.SubCategory)stageData.subCategory;
                            // LimitedTimes maps to LimitedTimes, ExLimit falls out of both ifs and
                            // maps to Trial, and every other Trial subcategory maps to None.
                            if (subCategory != StageInfo.SubCategory.LimitedTimes)
                            {
                                if (subCategory != StageInfo.SubCategory.ExLimit)
                                {
                                    return TCharaStageListItem.TokkouStageCategory.None;
                                }
                            }
                            else
                            {
                                return TCharaStageListItem.TokkouStageCategory.LimitedTimes;
                            }
                            return TCharaStageListItem.TokkouStageCategory.Trial;
                        }
                        return TCharaStageListItem.TokkouStageCategory.SRoad;
                    }
                    return TCharaStageListItem.TokkouStageCategory.StoryHard;
                }
                else
                {
                    // Event stages also need the stage master record, and their subcategory picks
                    // one of seven display categories.
                    StageData stageData2 = SingleObject<ExternalData>.instance.GetStageData(GameConfig.StageCategory.Event, this.tokkouStageData.id);
                    StageInfo.SubCategory subCategory2 = (StageInfo.SubCategory)stageData2.subCategory;
                    switch (subCategory2)
                    {
                        case StageInfo.SubCategory.Growth:
                            return TCharaStageListItem.TokkouStageCategory.Growth;
                        case StageInfo.SubCategory.Awake:
                            return TCharaStageListItem.TokkouStageCategory.Awake;
                        case StageInfo.SubCategory.GetCoin:
                            return TCharaStageListItem.TokkouStageCategory.GetCoin;
                        case StageInfo.SubCategory.Boos:
                            return TCharaStageListItem.TokkouStageCategory.Boos;
                        case StageInfo.SubCategory.Event:
                            return TCharaStageListItem.TokkouStageCategory.Event;
                        case StageInfo.SubCategory.LimitedTimes:
                            return TCharaStageListItem.TokkouStageCategory.LimitedTimes;
                        case StageInfo.SubCategory.Extras:
                            return TCharaStageListItem.TokkouStageCategory.Extras;
                       
                    }
                    // Event subcategories outside the seven cases, ExLimit among them, give None.
                    return TCharaStageListItem.TokkouStageCategory.None;
                }
            }
            return TCharaStageListItem.TokkouStageCategory.StoryNormal;
        }

        //! TokkouStageCategoryで並び替えるためのIComparer
        public class CategorySorter : IComparer<TokkouStageInChara>
        {
            public int Compare(TokkouStageInChara a, TokkouStageInChara b)
            {
                // Subtracting the enum values gives ascending order by the TokkouStageCategory
                // value. For example, a mapped to a category with value 2 and b to one with value
                // 5 gives -3, so a sorts first. Each compare can trigger up to two stage master
                // lookups.
                return (int)a.GetTokkouStageCategory() - (int)b.GetTokkouStageCategory();
            }
        }

        //! stageIdで並び替えるためのIComparer
        public class StageIdSorter : IComparer<TokkouStageInChara>
        {
            public int Compare(TokkouStageInChara a, TokkouStageInChara b)
            {
                // Only a's category is tested here. When a is League, SRoad or Arena the pair
                // counts as equal whatever b is. GetTokkouStageCategory runs once per check, so a
                // can be classified up to three times.
                if (a.GetTokkouStageCategory() == TCharaStageListItem.TokkouStageCategory.League
                    || a.GetTokkouStageCategory() == TCharaStageListItem.TokkouStageCategory.SRoad
                    || a.GetTokkouStageCategory() == TCharaStageListItem.TokkouStageCategory.Arena)
                {
                    // リーグ一種なので比較しない
                    return 0;
                }

                // b minus a gives descending order by stage id. With a.id 3 and b.id 7 the result
                // is 4, so a sorts after b.
                return b.tokkouStageData.id - a.tokkouStageData.id;
            }
        }
    };

    //! 特攻キャラの協力ステージデータ
    public class TokkouCharaWithStage
    {
        //! キャラ
        public Unit unit;
        //! ステージ
        public List<TokkouStageInChara> stages = new List<TokkouStageInChara>();
        /// <summary>
        /// Always holds exactly three flags. The constructor enforces this length.
        /// </summary>
        public bool[] validTokkou = new bool[3];

        //! コンストラクタ
        public TokkouCharaWithStage(Unit _unit, List<TokkouStageInChara> _stages, bool[] _validTokkou)
        {
            unit = _unit;
            // The caller's list is stored as it is, not copied, so later changes to that list show
            // up here.
            stages = _stages;

            // A null _validTokkou throws here. An array of any length other than three is swapped
            // for a new all-false array instead of being used.
            if (_validTokkou.Length != 3)
            {
                validTokkou = new bool[3];
            }
            else
            {
                // The caller's array is kept by reference, so writes through either side are seen
                // by both.
                validTokkou = _validTokkou;
            }
        }

        //! 一番遅く開催しなくなるステージを取得
        public System.DateTime GetLatestLimitTokkokuTime()
        {
            // FindMax chooses a stage using each stage's endDate as the key, and that stage's
            // endDate is then returned.
            var limitStage = stages.FindMax((a) => { return a.endDate; });
            return limitStage.endDate;
        }

        //! 開催しなくなるステージが近い順に並び替え
        public class LatestLimitSorter : IComparer<TokkouCharaWithStage>
        {
            public int Compare(TokkouCharaWithStage a, TokkouCharaWithStage b)
            {
                // Ascending by latest end date, so the character whose last stage closes soonest
                // comes first.
                return a.GetLatestLimitTokkokuTime().CompareTo(b.GetLatestLimitTokkokuTime());
            }
        }

        //! キャラIDで並び替え
        public class CharaIDSorter : IComparer<TokkouCharaWithStage>
        {
            public int Compare(TokkouCharaWithStage a, TokkouCharaWithStage b)
            {
                // b is compared to a, which gives descending order by unit id.
                return b.unit.id.CompareTo(a.unit.id);
            }
        }
    };

    //! 特攻惹き付けをサポートしているステージの情報
    public class TokkouStageData
    {
        public int id;              // ステージ管理番号
        public int publicId;        // 惹き付けを上げるのに必要なステージのid
        public string stageName;    // ステージ名
        public int imageId;         // ダメージ吹き出し用

        // デフォルトコンストラクタ
        public TokkouStageData()
        {
        }

        // コンストラクタ
        public TokkouStageData(int _id, int _publicId, string _stageName, int _imageId)
        {
            id = _id;
            publicId = _publicId;
            stageName = _stageName;
            imageId = _imageId;
        }

        // 全ステージ選択かどうか
        public bool IsSelectAllStage()
        {
            // An id of 0 marks the entry that stands for all stages, not a real stage.
            return id == 0;
        }
    };

    [Serializable()]
    //! 特攻時間
    public class TokkouStartTime
    {
        public DateTime startTime;                              //!< 開始時間

        // デフォルトコンストラクタ
        public TokkouStartTime()
        {
        }

        // コンストラクタ
        public TokkouStartTime(DateTime time)
        {
            // startTime is the only state this class holds. The default constructor leaves it at
            // DateTime's default value.
            startTime = time;
        }
    };

    [Serializable]
    //!ラッキーアイテム
    public class LuckUpItem
    {
        [Serializable]
        /// <sumary>
        /// ラッキーアイテムの個数
        /// </sumary>       
        public class LuckUpItemParam {
            public uint itemId;
            public uint luckUpValue;
            public LuckUpItemParam() {
                this.itemId = 0;
                // A new param defaults to a value of 1, not 0, and to item id 0.
                this.luckUpValue = 1;
            }
            public LuckUpItemParam(uint id, uint value) {
                this.itemId = id;
                this.luckUpValue = value;
            }
            public LuckUpItemParam Clone() {
                // Makes a separate copy so the clone's value can change without touching this
                // entry.
                LuckUpItemParam temp = new LuckUpItemParam();
                temp.itemId = this.itemId;
                temp.luckUpValue = this.luckUpValue;
                return temp;


            }
        }
        public List<LuckUpItemParam> itemList = new List<LuckUpItemParam>();

        public LuckUpItem() {
            // Replaces the list created by the field initializer, so a new instance starts with an
            // empty list.
            itemList = new List<LuckUpItemParam>();
        }
        public LuckUpItem Clone() {
            LuckUpItem temp = new LuckUpItem();
            // Every entry is cloned as well, so changing a value in the copy leaves the original
            // entries alone.
            temp.itemList = new List<LuckUpItemParam>();
            foreach (LuckUpItemParam param in this.itemList) {
                temp.itemList.Add(param.Clone());
            }

            return temp;
        }
        //!初期化処理
        public void Initialize() {
            //初回起動の場合List初期化
            if (this.itemList == null) {
                // After deserialization the list can be null, and it is created here before the
                // sync below runs.
                itemList = new List<LuckUpItemParam>();                       
            }
            //ここでユニットリストとチェック
            List<Unit> units = new List<Unit>();
            List<uint> checkUnitId = new List<uint>();
            // Every unit in the master table is visited. Units whose type3 is 97 are registered
            // with value 1. Add skips ids that are already present, so values saved earlier
            // survive.
            units = ExternalData.instance.units.Values.ToList();
            foreach (Unit unit in units) {
                if (unit.type3 == 97) {
                    this.Add(unit.id,(uint)1);
                }
                // Every master unit id is collected, whatever its type3, and the prune below uses
                // these ids.
                checkUnitId.Add(unit.id);
            }
            // The loop runs backwards so RemoveAt does not shift entries that have not been
            // checked yet. An entry whose itemId is no longer in the unit master, say 500 after
            // unit 500 was removed, is dropped.
            for(int i = itemList.Count -1 ;i >= 0;i--) {
                if (!checkUnitId.Contains(itemList[i].itemId)) {
                    itemList.RemoveAt(i);
                }
            }


        }

        //! 追加
        public void Add(uint id,uint value)  {
            // Duplicate ids are ignored, so the value already stored is kept and not overwritten.
            if (this.ContainId(id)) {
                return;
            } 
            LuckUpItemParam add = new LuckUpItemParam(id,value);
            itemList.Add(add);
        }
        //! 含まれているかどうか
        public bool ContainId(uint id) {
            // Linear scan that returns on the first matching id. An empty list gives false.
            foreach (LuckUpItemParam item in this.itemList) {
                if (item.itemId == id) {
                    return true;
                }
            }
            return false;
        }
        //! アイテムidを取得
        public List<uint> GetLuckUpItemIds() {
            List<uint> temp = new List<uint>();
            foreach (LuckUpItemParam item in this.itemList) {
                temp.Add(item.itemId);
            }
            return temp;
        }
        //! アイテム個数を取得
        public uint GetLuckUpItemValue(uint id) {
            //リストが空の場合0を返して処理終了
            if (this.itemList == null || this.itemList.Count == 0) {
                // A null or empty list reads as 0, so callers get 0 and no exception.
                return 0;
            }
            //指定したラッキーアイテムidを持っていない場合0を返して処理終了
            if (!ContainId(id)) {
                // An unknown id also reads as 0. The loop below is reached only when a match
                // exists, and it returns the first match's value.
                return 0;
            }
            foreach (LuckUpItemParam item in this.itemList) {
                if (item.itemId == id) {
                    if (item.luckUpValue < 0) {
                        return 0;
                    }
                    return item.luckUpValue;                 
                }
            }
            return 0;
        }
        //! アイテム個数を設定
        public void SetLuckUpItemValues(uint id,uint value) {
            // Every entry with this id is updated. An id that is not in the list is silently
            // ignored and no entry is added.
            foreach (LuckUpItemParam item in this.itemList) {
                if (item.itemId == id) {
                    item.luckUpValue = value;
                }
            }
        }
    };

    [Serializable()]
    //! ガチャ、イベント最終結果リザルトで使用
    public class DropResultData
    {
        public Net.CharaData charaData = default(Net.CharaData);    //!< キャラデータ
        public Unit unit;                                           //!< キャラマスターデータ
        public bool isNew = false;                                  //!< 入手キャラが新キャラかどうか
        public bool isFirst = false;                                //!< 入手キャラが新進化かどうか
        /// <summary>
        /// Set by the code that builds the result so the result screen can tell this case apart.
        /// </summary>
        public bool isExpress = false;                               			//!< エクスプレスイベントか否か
    };

    [Serializable]
    //! バトルレポートデータ
    public class LeagueBattleReport {
        public class UnitReport {
            public int damage = 0;  //!< 与ダメージ
            public uint id = 0;             // ユニットマスタID

            //! 送信するために文字列へ変換
            public void Write(List<string> info) {
                // Each unit adds two strings, damage first and then the unit master id. The order
                // is part of the sent format.
                info.Add(damage.ToString());
                info.Add(id.ToString());
            }
        }

        public int deadUnit_Player = 0;                         //!< 戦闘終了時のプレイヤー側、撃破数
        public int deadUnit_Opponent = 0;                       //!< 戦闘終了時の対戦相手側、撃破数
        public uint exUseDamageCount = 0;                       //!< EX技を使ったダメージ数
        public bool isHost = true;                              	//!< ホストかどうか
        public UnitReport mostHost = new UnitReport();          //!< ホスト側で最も与ダメージ数の高いユニット
        public UnitReport mostGuest = new UnitReport();         //!< ゲスト側で最も与ダメージ数の高いユニット
        /// <summary>
        /// Starts as an empty array, not null.
        /// </summary>
        public uint[] tmt = new uint[0];                                   //!< TMT使用したスキル回数

        //! 最もダメージの高いユニットの情報を整理
        public void MostPlayer(List<string> info) {
            // Strictly greater picks the host. On a tie the guest's unit is taken as the top unit.
            bool val = (mostHost.damage > mostGuest.damage);
            UnitReport player = (!val) ? mostGuest : mostHost;
            info.Add(player.damage.ToString());
            // Writes "1" when the top unit belongs to the opponent of the local player and "0"
            // when it is the local player's own. For example, isHost false with host damage 500
            // against guest damage 300 gives val true, so the flag is "1".
            info.Add(isHost != val ? "1" : "0");
            info.Add(player.id.ToString());

            // The local player's side is always written first and then the opponent's, so seven
            // strings are added in all. With isHost false, host 500 with id 10 and guest 300 with
            // id 20, the output is 500, 1, 10, 300, 20, 500, 10.
            if (isHost) {
                mostHost.Write(info);
                mostGuest.Write(info);
            } else {
                mostGuest.Write(info);
                mostHost.Write(info);
            }
        }
    };

    //! リーグリザルトの引数用
    public class LeagueResultData
    {
        public GameConfig.LeagueResultType result;                  //!< バトルリザルト
        public ExternalData.LeagueBattleKind battleKind;            //!< リーグ種類(特別、特攻、通常)
        public RTPvPChampSeasonData.SeasonType seasonType;         //!< リーグ開催期間タイプ
        public bool isDisconect;                                    //!< LOBIからの切断
        public uint preRank;                                        //!< 戦闘前ランク
        public uint nowRank;                                        //!< 戦闘後ランク
        public uint getExp;                                         //!< 獲得EXP
        public uint preTotalExp;                                    //!< 戦闘前の総EXP
        public uint preRankPoint;                                   //!< 戦闘前の称号ポイント
        public uint preLeagueCoin;                                  //!< 戦闘前のリーグコイン
        public uint preTitlePoint;                                  //!< 戦闘前のリーグスコア
        public uint titlePointCorrection;                           //!< リーグスコア補正値
        public uint rankingPointCorrection;                         //!< 称号ポイント補正値
        public uint leagueCoinCorrection;                           //!< リーグコイン補正値
        public uint preRanking;                                     //!< 戦闘前の全国ランキング
        public uint preTitleId;

        public LeagueResultData(GameConfig.LeagueResultType _result,
                                ExternalData.LeagueBattleKind _openKind,
                                RTPvPChampSeasonData.SeasonType _seasonType,
                                bool _isDisconect,
                                uint _preRankPoint,
                                uint _preLeagueCoin,
                                uint _preTitlePoint,
                                uint _preRanking,
                                uint _preTitleId)
        {
            // The constructor fills only the values known before battle. Rank, EXP and the
            // correction values start at 0 until the setters below run.
            result = _result;
            battleKind = _openKind;
            seasonType = _seasonType;
            isDisconect = _isDisconect;
            preRankPoint = _preRankPoint;
            preLeagueCoin = _preLeagueCoin;
            preTitlePoint = _preTitlePoint;
            preRanking = _preRanking;
            preTitleId = _preTitleId;
            preRank = 0;
            nowRank = 0;
            getExp = 0;
            preTotalExp = 0;
            titlePointCorrection = 0;
            rankingPointCorrection = 0;
            leagueCoinCorrection = 0;
        }

        public void SetUserData(uint _preRank, uint _nowRank, uint _getExp, uint _preTotalExp)
        {
            // Called after the battle result arrives. It overwrites all four rank and EXP fields
            // together.
            preRank = _preRank;
            nowRank = _nowRank;
            getExp = _getExp;
            preTotalExp = _preTotalExp;
        }

        public void SetTokkouData(uint _titlePointCorrection, uint _rankingPointCorrenction, uint _leagueCoinCorrection)
        {
            // Fills the three correction values for Tokkou battles. For other battle kinds they
            // stay 0 unless this is called.
            titlePointCorrection = _titlePointCorrection;
            rankingPointCorrection = _rankingPointCorrenction;
            leagueCoinCorrection = _leagueCoinCorrection;
        }
    };

    [Serializable()]
    // 称号マッチング時のレンジ
    public class RtPvPChampMatchingRangeList
    {
        public enum RangeDataName
        {
            BeforeDialog = 0,
            AfterDialog = 1,
            ReliefRange = 2,
        };

        /// <summary>
        /// Filled through AddMatchingRangeData with RangeDataName.BeforeDialog.
        /// </summary>
        public List<PlayerParamInfo.LeagueMatchingRange> matchingRangeList_1 = new List<PlayerParamInfo.LeagueMatchingRange>();//!<マッチレンジ時間を描いたList
        /// <summary>
        /// Filled through AddMatchingRangeData with RangeDataName.AfterDialog.
        /// </summary>
        public List<PlayerParamInfo.LeagueMatchingRange> matchingRangeList_2 = new List<PlayerParamInfo.LeagueMatchingRange>();//!<フラグ切替時間を描いたList
        /// <summary>
        /// Filled through AddMatchingRangeData with RangeDataName.ReliefRange.
        /// </summary>
        public List<PlayerParamInfo.LeagueMatchingRange> matchingRangeList_3 = new List<PlayerParamInfo.LeagueMatchingRange>();//!<緩和フラグ時間を描いたList
        public bool isCpuBattle;
        public bool isTimeOut;
        public RtPvPChampMatchingRangeList()
        {
            matchingRangeList_1 = new List<PlayerParamInfo.LeagueMatchingRange>();
            matchingRangeList_2 = new List<PlayerParamInfo.LeagueMatchingRange>();
            matchingRangeList_3 = new List<PlayerParamInfo.LeagueMatchingRange>();
            isCpuBattle = false;
            isTimeOut = false;
        }
        public void AddMatchingRangeData(RangeDataName rangeNumber, int min, int max)
        {
            // The range is built before the switch. For a rangeNumber outside the three enum
            // values no case matches, and the range is dropped without being stored.
            PlayerParamInfo.LeagueMatchingRange range = new PlayerParamInfo.LeagueMatchingRange(min, max);
            switch (rangeNumber)
            {
                case RangeDataName.BeforeDialog:
                    matchingRangeList_1.Add(range);
                    break;
                case RangeDataName.AfterDialog:
                    matchingRangeList_2.Add(range);
                    break;
                case RangeDataName.ReliefRange:
                    matchingRangeList_3.Add(range);
                    break;
            }
        }
    };

    /// <summary>
    /// リワード情報のクラス
    /// </summary>
    public class LeagueRewardInfo
    {
        public LeagueRewardInfo(RewardType rewardType, string rewardName, RTPvPChampReward reward, uint titlePoint, uint _frameId)
        {
            this.rewardType = rewardType;
            this.rewardName = rewardName;
            this.reward = reward;
            this.titlePoint = titlePoint;
            this.frameId = _frameId;
        }

        public enum RewardType
        {
            League = 0,
            Title,
            Ranking
        }

        public RewardType rewardType;
        public string rewardName;
        public RTPvPChampReward reward;
        public uint titlePoint;
        public uint frameId;

        public bool IsEmpty()
        {
            // Empty means the reward object reports that no parameters are set. It does not depend
            // on rewardName or titlePoint.
            return !reward.isSetParam();
        }

    };

    /// <summary>
    /// 対戦相手表示情報
    /// </summary>
    public class LeagueRecordCharaInfo
    {
        public uint charaId;
        public uint charaLevel;

        public LeagueRecordCharaInfo()
        {
            Initialize();
        }

        public void Initialize()
        {
            charaId = 0;
            // Level defaults to 1, not 0, while charaId 0 means no character.
            charaLevel = 1;
        }

        public LeagueRecordCharaInfo Clone()
        {
            // MemberwiseClone gives a shallow copy. Because both fields are uint, the clone shares
            // nothing with the original.
            var clone = (LeagueRecordCharaInfo)this.MemberwiseClone();
            return clone;
        }

    }

    /// <summary>
    /// リーグ対戦履歴情報
    /// </summary>
    public class LeagueRecordMatchingInfo
    {
        public enum Result
        {
            Win = 1,
            Lose = 2,
            Draw = 3
        }

        public ulong playerId;              //!< プレイヤーID
        public uint playerRank;             //!< プレイヤーマスター
        public string playerName;           //!< プレイヤー名
        public ulong public_id;             //!< LOBI用ID
        public uint seasonId;               //!< シーズンID
        public uint leagueId;               //!< リーグID
        public uint titleId;                //!< 称号ID
        public uint titlePoint;             //!< リーグスコア
        public uint rank;                   //!< プレイヤーランキング
        public uint rankPoint;              //!< 称号ポイント
        public uint rankFrame;
        public Result result;               //!< 結果
        public DateTime lastAccessDate;     //!< 最後に操作した日時
        public Net.CharaData[] charas;      //!< キャラ情報
        
        public LeagueRecordMatchingInfo()
        {
            Initialize();
        }

        public LeagueRecordMatchingInfo(Net.RtPvP2LogCurrentData logCurrentData)
        {
            ExternalData ed = SingleObject<ExternalData>.instance;
            var opponentInfo = logCurrentData.getOpponentInfo;
            playerId = logCurrentData.player_id;
            playerRank = opponentInfo.rank;
            playerName = logCurrentData.player_name;
            public_id = 0;
            // The season comes from the season currently selected in ExternalData, not from the
            // log entry.
            seasonId = ed.selectedSeasonId;
            // The league id is worked out from the opponent's title id through ExternalData.
            leagueId = ed.GetLeagueId(opponentInfo.title_id);
            titleId = opponentInfo.title_id;
            titlePoint = opponentInfo.title_pt;
            rank = opponentInfo.ranking;
            rankPoint = opponentInfo.ranking_pt;
            rankFrame = logCurrentData.frame_id;
            // The log's numeric result is cast directly. Values 1, 2 and 3 map to Win, Lose and
            // Draw, and any other value gives an unnamed enum value.
            result = (Result)logCurrentData.result;
            // The access time is the local time when this object is built, not a time taken from
            // the server log.
            lastAccessDate = DateTime.Now;

            // オブジェクトのコピー
            var charaList = new List<Net.CharaData>();
            // A new array is built with the same elements as charas_list. Unlike
            // LeagueRankingInfo, Clone is not called on each element.
            foreach (var charaData in opponentInfo.charas_list)
            {
                charaList.Add(charaData);
            }
            charas = charaList.ToArray();
        }
            

        /// <summary>
        /// rankFrame and lastAccessDate are not reset here and keep their previous values.
        /// </summary>
        public void Initialize()
        {
            playerId = 0;
            playerRank = 1;
            playerName = string.Empty;
            public_id = 0;
            seasonId = 0;
            leagueId = 0;
            titleId = 0;
            titlePoint = 0;
            rank = 0;
            rankPoint = 0;
            result = Result.Win;
            // charas becomes an empty array, not null, so callers can iterate it without a null
            // check.
            charas = new Net.CharaData[]{};
        }
    }

    /// <summary>
    /// 友情リーグ対戦履歴情報
    /// </summary>
    public class LeagueFriendBattleRecordMatchingInfo
    {
        public enum Result
        {
            Win = 1,
            Lose = 2,
            Draw = 3
        }

        public ulong playerId;              //!< プレイヤーID
        public uint playerRank;             //!< プレイヤーマスター
        public string playerName;           //!< プレイヤー名
        public ulong public_id;             //!< LOBI用ID
        public uint seasonId;               //!< シーズンID
        public uint leagueId;               //!< リーグID
        public uint titleId;                //!< 称号ID
        public uint titlePoint;             //!< リーグスコア
        public uint rank;                   //!< プレイヤーランキング
        public uint rankPoint;              //!< 称号ポイント
        public uint rankFrame;
        public Result result;               //!< 結果
        public DateTime lastAccessDate;     //!< 最後に操作した日時
        public Net.CharaData[] charas;      //!< キャラ情報

        public LeagueFriendBattleRecordMatchingInfo()
        {
            Initialize();
        }

        /// <summary>
        /// Fills the same fields in the same way as LeagueRecordMatchingInfo, but uses this class's
        /// own Result enum.
        /// </summary>
        public LeagueFriendBattleRecordMatchingInfo(Net.RtPvP2LogCurrentData logCurrentData)
        {
            ExternalData ed = SingleObject<ExternalData>.instance;
            var opponentInfo = logCurrentData.getOpponentInfo;
            playerId = logCurrentData.player_id;
            playerRank = opponentInfo.rank;
            playerName = logCurrentData.player_name;
            public_id = 0;
            seasonId = ed.selectedSeasonId;
            // The league id is worked out from the opponent's title id through ExternalData, and
            // seasonId is the currently selected season.
            leagueId = ed.GetLeagueId(opponentInfo.title_id);
            titleId = opponentInfo.title_id;
            titlePoint = opponentInfo.title_pt;
            rank = opponentInfo.ranking;
            rankPoint = opponentInfo.ranking_pt;
            rankFrame = logCurrentData.frame_id;
            // Result values 1, 2 and 3 give Win, Lose and Draw.
            result = (Result)logCurrentData.result;
            lastAccessDate = DateTime.Now;

            // オブジェクトのコピー
            var charaList = new List<Net.CharaData>();
            // Builds a new array with the same elements as charas_list, without cloning them.
            foreach (var charaData in opponentInfo.charas_list)
            {
                charaList.Add(charaData);
            }
            charas = charaList.ToArray();
        }

        /// <summary>
        /// Like the other record types, rankFrame and lastAccessDate are left untouched.
        /// </summary>
        public void Initialize()
        {
            playerId = 0;
            playerRank = 1;
            playerName = string.Empty;
            public_id = 0;
            seasonId = 0;
            leagueId = 0;
            titleId = 0;
            titlePoint = 0;
            rank = 0;
            rankPoint = 0;
            result = Result.Win;
            charas = new Net.CharaData[] { };
        }
    }


    /// <summary>
    /// リーグ戦績用オブジェクト
    /// </summary>
    public class LeagueRecordSeasonInfo
    {
        public uint seasonId;
        public uint leagueId;
        public uint titleId;
        public uint titlePoint;
        public ulong rank;
        public uint rankPoint;
        public string titleText;
        public Net.CharaData[] charas;

        public LeagueRecordSeasonInfo()
        {
            Initialize();
        }

        /// <summary>
        /// Built from the player's own data in a past season's log. The season id comes from the
        /// log itself.
        /// </summary>
        public LeagueRecordSeasonInfo(Net.RtPvP2LogPastData logPastData)
        {
            ExternalData ed = SingleObject<ExternalData>.instance;
            var selfInfo = logPastData.getSelfInfo;
            seasonId = logPastData.rtpvp_id;
            leagueId = ed.GetLeagueId(selfInfo.title_id);
            titleId = selfInfo.title_id;
            titlePoint = selfInfo.title_pt;
            rank = logPastData.ranking;
            rankPoint = selfInfo.ranking_pt;
            // The season label text is built by ExternalData from the log's open and end dates.
            titleText = ed.GetLeagueRecordSeasonString(logPastData.op_date, logPastData.ed_date);

            // オブジェクトのコピー
            var charaList = new List<Net.CharaData>();
            // Builds a new array with the same elements as the player's own character list.
            foreach (var charaData in selfInfo.charas_list)
            {
                charaList.Add(charaData);
            }
            charas = charaList.ToArray();
        }

        public void Initialize()
        {
            seasonId = 0;
            leagueId = 0;
            titleId = 0;
            titlePoint = 0;
            rank = 0;
            rankPoint = 0;
            titleText = string.Empty;
            charas = new Net.CharaData[]{};
        }
    }

    /// <summary>
    /// ランキング管理用オブジェクト
    /// </summary>
    public class LeagueRankingInfo
    {
        public ulong playerId;          //!< プレイヤーID
        public uint playerRank;         //!< プレイヤーマスター
        public string playerName;       //!< プレイヤー名
        public ulong public_id;         //!< LOBI用ID
        public uint seasonId;           //!< シーズンID
        public uint leagueId;           //!< リーグID
        public uint titleId;            //!< 称号ID
        public uint titlePoint;         //!< 称号ポイント
        public uint rank;               //!< プレイヤーランキング
        public uint rankPoint;          //!< リーグスコア
        public uint win;                //!< 勝ち数
        public uint lose;               //!< 負け数
        public uint frameId;            //!< フレームID
        public Net.CharaData[] charas;  //!< キャラ情報

        public LeagueRankingInfo()
        {
            Initialize();
        }

        public LeagueRankingInfo(ulong _player_id, Net.RtPvP2RankingData _rankingData)
        {
            // Rank, title and characters come from the nested info. Name, ranking, win and lose
            // counts and frame come from the ranking entry itself.
            var opponentInfo = _rankingData.getRtPvPInfo;
            playerId = _player_id;
            playerRank = opponentInfo.rank;                     // userLvでなくてrank
            playerName = _rankingData.player_name;              // getRtPvPInfoに持っていないようです
            public_id = 0;                                      // lobi専
            seasonId = 0;                                       // 他人のseasonIDセットするのやめました
            leagueId = ExternalData.instance.GetLeagueId(opponentInfo.title_id);
            titleId = opponentInfo.title_id;
            titlePoint = opponentInfo.title_pt;
            rank = _rankingData.ranking;                        // ランキングはこちら
            rankPoint = opponentInfo.ranking_pt;
            win = _rankingData.win_count;                       // winはこちら
            lose = _rankingData.lose_count;                     // loseはこちら
            frameId = _rankingData.frame_id;

            var charaList = new List<Net.CharaData>();
            foreach (var charaData in opponentInfo.charas_list)
            {
                // Each character is cloned through Clone, unlike the record types above.
                charaList.Add(charaData.Clone);
            }
            charas = charaList.ToArray();
        }

        public void Initialize()
        {
            playerId = 0;
            playerRank = 1;
            playerName = string.Empty;
            public_id = 0;
            seasonId = 0;
            leagueId = 0;
            titleId = 0;
            titlePoint = 0;
            rank = 0;
            rankPoint = 0;
            win = 0;
            lose = 0;
            frameId = 0;
            charas = new Net.CharaData[]{};
        }
    }

    /// <summary>
    /// ランキング画面銘板情報
    /// </summary>
    public class LeagueRankingPlateInfo
    {
        public uint seasonId;       //!< チェック対象のシーズンID
        public uint leagueId;       //!< 表示リーグID
        public uint titleId;        //!< チェック対象のタイトルID
        public bool isSelected;     //!<選択状態

        public LeagueRankingPlateInfo()
        {
            Initialize();
        }

        public void Initialize()
        {
            seasonId = 0;
            leagueId = 0;
            titleId = 0;
            isSelected = false;
        }
    }

    /// <summary>
    /// 世界ランキング開催情報保存
    /// </summary>
    public class LeagueRankingWorldRecordInfo
    {
        public uint seasonId;
        public string title;

        public LeagueRankingWorldRecordInfo()
        {
            Initialize();
        }

        public LeagueRankingWorldRecordInfo(Net.RtPvP2OpenData openData)
        {
            seasonId = openData.rtpvp2_id;
            // In a custom format string, "/" stands for the current culture's date separator. The
            // label is both dates joined by "〜", and each date keeps a trailing separator.
            title = openData.op_date.ToString("yyyy/MM/dd/") + "〜" + openData.ed_date.ToString("yyyy/MM/dd/");
        }

        public void Initialize()
        {
            seasonId = 0;
            title = string.Empty;
        }
    }

    /// <summary>
    /// ランキングチーム表示用
    /// </summary>
    public class LeagueTeam
    {
        public uint seasonId;
        public ulong playerID;
        public string playerName;
        public uint playerRank;
        public uint titlePoint;
        public uint titleId;
        public uint frameId;
        public uint totalLevel;
        public int winningStreak;
        public Net.CharaData[] teamCharacters;

        public LeagueTeam()
        {

        }

        public LeagueTeam(LeagueTeam source)
        {
            // A field-by-field copy. teamCharacters is assigned by reference, so the copy and the
            // source share one array.
            seasonId = source.seasonId;
            playerID = source.playerID;
            playerName = source.playerName;
            playerRank = source.playerRank;
            titlePoint = source.titlePoint;
            titleId = source.titleId;
            frameId = source.frameId;
            totalLevel = source.totalLevel;
            winningStreak = source.winningStreak;
            teamCharacters = source.teamCharacters;
        }

        /// <summary>
        /// The result does not depend on this instance. Every value is read from _ed and written to
        /// a new LeagueTeam.
        /// </summary>
        public LeagueTeam ConvertLeagueTeamData(ExternalData _ed)
        {
            Net.RtPvP2Data rtpvp2Data = new Net.RtPvP2Data();
            var leagueTeam = new LeagueTeam();
            try
            {
                // When the implicit bool check on _ed fails, an unfilled LeagueTeam is returned.
                if (_ed)
                {
                    rtpvp2Data = _ed.userInfo.rtpvp2Data;
                }
                else
                {
                    return leagueTeam;
                }

                // seasonId is always 0 and totalLevel is never set, so it stays 0.
                leagueTeam.seasonId = 0;
                leagueTeam.playerID = _ed.getPlayerId;
                leagueTeam.playerName = _ed.getPlayerName;
                leagueTeam.playerRank = _ed.getPlayerRank;
                leagueTeam.titlePoint = rtpvp2Data.title_pt;
                leagueTeam.titleId = rtpvp2Data.title_id;
                leagueTeam.frameId = _ed.userInfo.leagueFrameInfo.frame_id;
                leagueTeam.winningStreak = rtpvp2Data.wins_count;
                // currentLeagueTeamCharaDatas is copied into a new array, so later changes to that
                // list do not reach the team.
                leagueTeam.teamCharacters = _ed.currentLeagueTeamCharaDatas.ToArray();
            }
            catch (Exception)
            {

            }

            return leagueTeam;
        }
    };

    /// <summary>
    /// カード編成時の、LOBI密林鯖とやり取りされる情報
    /// </summary>
    public class LeagueTeamHost
    {
        /// <summary>
        /// 密林のDBに記録される一意の番号
        /// </summary>
        public string hash;
        public LeagueTeam leagueTeam;

        public LeagueTeamHost()
        {

        }

        public LeagueTeamHost(string hash, LeagueTeam leagueTeam)
        {
            this.hash = hash;
            // Copied through the copy constructor, so later field changes to the caller's
            // LeagueTeam do not show here, but the character array is still shared.
            this.leagueTeam = new LeagueTeam(leagueTeam);
        }

    };

    //! 期間限定ミッション情報
    public class LimitedMissionInfo
    {
        //! リセットタイプ
        public enum ResetType
        {
            Non,        //! なし
            Day,        //! デイリーリセット
            Period,     //! 期間リセット
        };

        public int limitedCount;        //期間セレクト時選択挑戦回数
        public int count;               //挑戦残り回数
        public ResetType resetType;     //リセットタイプ

        public DateTime resetTime;      //リセット時間(05:00)
        public DateTime EndTime;        //終了時間
        /// <summary>
        /// Starts at zero, so isOverResetTime reports true until CalculateTimeLimit has run.
        /// </summary>
        public TimeSpan timeLimit = new TimeSpan(0);	//期間リセットタイマー

        public LimitedMissionInfo() { }
        
        private DateTime GetResetTime()
        {
            // The next reset moment is resetTime shifted by resetTimeSpan.
            return this.resetTime + resetTimeSpan;
        }
        
        public void CalculateTimeLimit()
        {
            // Remaining time is the next reset moment minus now, clamped so it never goes
            // negative. A reset one hour ahead gives one hour, and a reset already passed gives
            // zero.
            this.timeLimit = GetResetTime() - TimeUtility.GetNow();
            if (timeLimit.TotalSeconds <= 0)
            {
                timeLimit = new TimeSpan(0);
            }
        }

        //! 期間リセットタイマーがイベント終了日まで
        public bool CanResetUntilED()
        {
            DateTime resetTime = GetResetTime();
            // True only when the event ends strictly after the next reset, so a reset at the exact
            // end time does not count.
            return (EndTime > resetTime);
        }

        //! リセット時間を過ぎているかどうか
        public bool isOverResetTime()
        {
            // Reads the stored timeLimit without recomputing it, so CalculateTimeLimit must run
            // first for a current answer.
            return timeLimit.TotalSeconds <= 0;
        }

        //! 挑戦可能か
        public bool CanChallenge()
        {
            // Zero or a negative count both mean no challenge is left.
            return count > 0;
        }
    };
    
    // 報酬配賦オブジェ
    public partial class SubMissionAchievementInfo
    {
        // コンストラクタ
        public SubMissionAchievementInfo()
        {
            // Builds fresh, empty collections, replacing the ones from the field initializers.
            subMissionValues = new System.Collections.Generic.Dictionary<GameConfig.SubMissionConditionType, int>();
            subMissionInfoList = new List<SubMissionDetail>();
        }

        // コンストラクタ
        public SubMissionAchievementInfo(List<SubMissionInfo> _subMissionInfoList)
        {
            // The field initializers run before this body, so these Clear calls act on new empty
            // collections.
            subMissionValues.Clear();
            subMissionInfoList.Clear();

            foreach(SubMissionInfo info in _subMissionInfoList)
            {
                // Several entries with the same state share one counter that starts at 0. Each
                // entry still gets its own detail below.
                if(!subMissionValues.ContainsKey((GameConfig.SubMissionConditionType)(info.state)))
                {
                    subMissionValues.Add((GameConfig.SubMissionConditionType)(info.state), 0);
                }

                subMissionInfoList.Add(new SubMissionDetail((GameConfig.SubMissionConditionType)(info.state), info));
            }
        }

        // サブミッションで貯まる値を加算：マルチキャンペーン
        public void AddAchievementValue(GameConfig.SubMissionConditionType _type, int _value)
        {
            // Types not registered by the constructor are ignored, so adding never creates a
            // counter.
            if (subMissionValues.ContainsKey(_type))
            {
                subMissionValues[_type] = subMissionValues[_type] + _value;
            }
        }

        // サブミッションで貯まる値をセット：キャラ合成
        public void SetAchievementValue(GameConfig.SubMissionConditionType _type, int _value)
        {
            if (subMissionValues.ContainsKey(_type))
            {
                // Overwrites the counter, unlike AddAchievementValue. Unknown types are again
                // ignored.
                subMissionValues[_type] = _value;
            }
        }

        // サブミッションで貯まる値の最高値をセット：獄NEXTステージ
        public void SetAchievementMaxValue(GameConfig.SubMissionConditionType _type, int _value)
        {
            // Only raises the stored value. With a stored 5, a value of 3 leaves 5 and a value of
            // 8 stores 8.
            if (subMissionValues.ContainsKey(_type) && _value > subMissionValues[_type])
            {
                subMissionValues[_type] = _value;
            }
        }

        // サブミッションで貯まる値を取得
        public int GetAchievementValue(GameConfig.SubMissionConditionType _type)
        {
            if (subMissionValues.ContainsKey(_type))
            {
                return subMissionValues[_type];
            }

            // An unregistered type reads as 0, the same as a registered type that has made no
            // progress.
            return 0;
        }

        // サブミッション情報リスト
        public List<SubMissionDetail> subMissionInfoList = new List<SubMissionDetail>();

        // タスクの進捗情報：条件項目と現在数の紐づけ判定を容易にするため、ディクショナリにしておく
        public System.Collections.Generic.Dictionary<GameConfig.SubMissionConditionType, int> subMissionValues = new System.Collections.Generic.Dictionary<GameConfig.SubMissionConditionType, int>();
    };
}    // ExternalData
