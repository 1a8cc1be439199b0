/*
 * Plain data holders for values exchanged with the server. Most classes have a parameterless
 * constructor that calls Initialize to set fields to zero, an empty string, an empty list or a
 * default DateTime. ProductLimitData and StageOpenData also accept an untyped object: they cast it
 * to a string-keyed dictionary and read each field by key through
 * HttpConnect.DeserializeObjectToKeyword. RtPvP2RankingData keeps its player info as a raw string
 * and converts it through ExternalData only when that info is read. The classes share no state and
 * need no call order beyond construction.
 */
using System.Collections.Generic;

namespace Net
{
    /// <summary>
    /// The date fields form three open/end pairs: no suffix, _p and _f. The news ids use the
    /// suffixes _e, _p and _f. A new System.DateTime() equals DateTime.MinValue, so a window that
    /// was never set begins and ends in year 1.
    /// </summary>
    [System.Serializable]
    public class RtPvP2OpenData
    {
        public uint rtpvp2_id;
        public ushort news_id_e;
        public ushort news_id_p;
        public ushort news_id_f;
        public System.DateTime op_date;
        public System.DateTime ed_date;
        public System.DateTime op_date_p;
        public System.DateTime ed_date_p;
        public System.DateTime op_date_f;
        public System.DateTime ed_date_f;
        /// <summary>
        /// Stored as the raw string. Nothing in this class interprets it.
        /// </summary>
        public string hours;

        public RtPvP2OpenData()
        {
            this.Initialize();
        }

        private void Initialize()
        {
            this.rtpvp2_id = 0;
            this.news_id_e = 0;
            this.news_id_p = 0;
            this.news_id_f = 0;
            this.op_date = new System.DateTime();
            this.ed_date = new System.DateTime();
            this.op_date_p = new System.DateTime();
            this.ed_date_p = new System.DateTime();
            this.op_date_f = new System.DateTime();
            this.ed_date_f = new System.DateTime();
            this.hours = string.Empty;
        }
    }

    [System.Serializable]
    public class RtPvP2PlayerInfoData
    {
        public ushort format_version;
        public uint rank;
        public uint title_pt;
        public uint title_id;
        public uint ranking_pt;
        public uint ranking;
        public uint frame_id;
        /// <summary>
        /// Initialize sets this to an empty list rather than null, so a freshly constructed object
        /// can be iterated or added to at once.
        /// </summary>
        public System.Collections.Generic.List<CharaData> charas_list;

        public RtPvP2PlayerInfoData()
        {
            this.Initialize();
        }

        private void Initialize()
        {
            this.format_version = 0;
            this.rank = 0;
            this.title_pt = 0;
            this.title_id = 0;
            this.ranking_pt = 0;
            this.ranking = 0;
            this.frame_id = 0;

            this.charas_list = new System.Collections.Generic.List<CharaData>();
        }
    }

    [System.Serializable]
    public class RtPvP2PracticeData
    {
        /// <summary>
        /// These counters are uint. RtPvP2RankingData uses ushort for its matching counts, which
        /// caps those at 65535.
        /// </summary>
        public uint win_count;      // 勝利数
        public uint lose_count;     // 敗北数
        public uint draw_count;     // 引分数

        public RtPvP2PracticeData()
        {
            this.Initialize();
        }

        /// <summary>初期化</summary>
        public void Initialize()
        {
            this.win_count = 0;
            this.lose_count = 0;
            this.draw_count = 0;
        }

        /// <summary>クローンの作成</summary>
        public RtPvP2PracticeData Clone()
        {
            // MemberwiseClone makes a shallow copy. Every field here is a uint, so the clone is
            // fully independent of the source. The runtime type is the same, so the as cast does
            // not produce null.
            return this.MemberwiseClone() as RtPvP2PracticeData;
        }
    }

    [System.Serializable]
    public class RtPvP2RankingData
    {
        /// <summary>
        /// Being ushort, these counts hold 0 to 65535.
        /// </summary>
        public ushort win_count;
        public ushort lose_count;
        public ushort draw_count;
        public uint ranking;
        public string player_name;
        public string rtpvp2_info;
        public uint frame_id;

        public RtPvP2RankingData()
        {
            this.Initialize();
        }

        /// <summary>paramのみ取得</summary>
        public RtPvP2PlayerInfoData getRtPvPInfo
        {
            // The conversion of rtpvp2_info runs on every read and nothing is cached here, so
            // repeated access repeats the conversion. Right after construction, rtpvp2_info is
            // string.Empty.
            get { return ExternalData.GetConvertRtPvPPlayerInfo(rtpvp2_info); }
        }

        private void Initialize()
        {
            this.win_count = 0;
            this.lose_count = 0;
            this.draw_count = 0;
            this.ranking = 0;
            this.player_name = string.Empty;
            this.rtpvp2_info = string.Empty;
            this.frame_id = 0;
        }
    }

    /// <summary>情報格納用</summary>
    public class SRoadData
    {
        /// <summary>情報格納用</summary>
        public SRoadData()
        {
        }

        /// <summary>
        /// The parameterless constructor above assigns nothing, so mission_id and clear_map_max
        /// stay at their default of 0.
        /// </summary>
        public SRoadData(uint _mission_id, ushort _clear_map_max)
        {
            mission_id      = _mission_id;
            clear_map_max   = _clear_map_max;
        }

        public uint mission_id;
        public ushort clear_map_max;
    }

    public class ProductLimitData
    {
        public ProductLimitData()
        {
            this.Initialize();
        }

        /// <summary>
        /// This overload does not call Initialize. It assigns all four fields directly, so none is
        /// left unset.
        /// </summary>
        public ProductLimitData(ushort _product_limit_id, ushort _start_age, ushort _end_age, uint _limit_price)
        {
            product_limit_id    = _product_limit_id;
            start_age           = _start_age;
            end_age             = _end_age;
            limit_price         = _limit_price;
        }

        public ProductLimitData(object _value)
        {
            // If _value is not a Dictionary<string, object>, the as cast yields null, and that
            // null is what each lookup below receives. For a dictionary such as product_limit_id
            // 3, start_age 13, end_age 19 and limit_price 5000, the fields take those values,
            // converted to the generic type named in each call.
            Dictionary<string, object> value = _value as Dictionary<string, object>;
            product_limit_id    = HttpConnect.DeserializeObjectToKeyword<ushort>(value, "product_limit_id");
            start_age           = HttpConnect.DeserializeObjectToKeyword<ushort>(value, "start_age");
            end_age             = HttpConnect.DeserializeObjectToKeyword<ushort>(value, "end_age");
            limit_price         = HttpConnect.DeserializeObjectToKeyword<uint>(value, "limit_price");
        }

        public ushort product_limit_id;         // productリミットid
        public ushort start_age;                // 開始年齢
        public ushort end_age;                  // 終了年齢
        public uint limit_price;                // アイテム制限金額


        /// <summary>初期化</summary>
        public void Initialize()
        {
            this.product_limit_id   = 0;
            this.start_age          = 0;
            this.end_age            = 0;
            this.limit_price        = 0;
        }
    }

    public class PurchaseData
    {
        public string order;
        public string receipt;
        public string signature;
        public string product;
        public string transaction;

        /// <summary>
        /// The parameter order differs from the field order. The transaction is the second argument
        /// but is declared last, so callers must pass (order, transaction, receipt, signature,
        /// product).
        /// </summary>
        public PurchaseData(string _order, string _transaction, string _receipt, string _signature, string _product)
        {
            order       = _order;
            receipt     = _receipt;
            signature   = _signature;
            product     = _product;
            transaction = _transaction;
        }
    }

    /// <summary>マップ情報格納用</summary>
    [System.Serializable]
    public class StageData
    {
        /// <summary>マップ情報格納用</summary>
        public StageData()
        {
            // Initialize is empty, so storys and events stay null after construction until
            // something assigns them.
            this.Initialize();
        }

        /// <summary>物語</summary>
        public MissionStoryData storys;

        /// <summary>イベント</summary>
        public int[][] events;

        public void Initialize()
        {

        }
    }

    /// <summary>開催データ情報</summary>
    [System.Serializable]
    public class StageOpenData
    {

        /// <summary>開催データ情報</summary>
        public StageOpenData()
        {
            this.Initialize();
        }

        /// <summary>開催データ情報</summary>
        public StageOpenData(object _value)
        {
            // Same pattern as ProductLimitData: a value that is not a string-keyed dictionary
            // becomes null here. Each key is read independently, and the result is converted to
            // the type given as the generic argument.
            Dictionary<string, object> value = _value as Dictionary<string, object>;
            mission_stage_open_id = HttpConnect.DeserializeObjectToKeyword<ushort>(value, "mission_stage_open_id");
            mission_stage_id = HttpConnect.DeserializeObjectToKeyword<uint>(value, "mission_stage_id");
            // weeks, hours and group_ids are stored as raw strings. This class does no splitting
            // or parsing of them.
            weeks = HttpConnect.DeserializeObjectToKeyword<string>(value, "weeks");
            hours = HttpConnect.DeserializeObjectToKeyword<string>(value, "hours");
            group_ids = HttpConnect.DeserializeObjectToKeyword<string>(value, "group_ids");
            news_id = HttpConnect.DeserializeObjectToKeyword<ushort>(value, "news_id");
            sort_no = HttpConnect.DeserializeObjectToKeyword<uint>(value, "sort_no");
            // Dates go through the same generic lookup with System.DateTime as the target type.
            op_date = HttpConnect.DeserializeObjectToKeyword<System.DateTime>(value, "op_date");
            ed_date = HttpConnect.DeserializeObjectToKeyword<System.DateTime>(value, "ed_date");
        }

        public ushort mission_stage_open_id;         // ミッションステージのオープンID
        public uint   mission_stage_id;              // ミッションステージのID
        public string weeks;                         // 曜日
        public string hours;                         // 時間
        public string group_ids;                     // ミッションのグループIDの纏め
        public ushort news_id;                       // ニュースID
        public uint   sort_no;                       // ソートNO
        public System.DateTime op_date;              // 開始日時
        public System.DateTime ed_date;              // 終了日時

        /// <summary>初期化</summary>
        public void Initialize()
        {
            // Gives the same defaults as a never-filled instance: numbers 0, strings empty, dates
            // DateTime.MinValue.
            this.mission_stage_open_id = 0;
            this.mission_stage_id = 0;
            this.weeks = string.Empty;
            this.hours = string.Empty;
            this.group_ids = string.Empty;
            this.news_id = 0;
            this.sort_no = 0;
            this.op_date = new System.DateTime();
            this.ed_date = new System.DateTime();
        }
    }

    [System.Serializable]
    public class SupportData
    {
        public ulong player_id;

        public string player_name;

        public ulong public_id;

        public uint player_rank;

        public ulong chara_id;

        public uint chara_level;

        public uint skill_level;

        public uint ability_count;

        public uint luck;

        public uint plus_s;

        public uint plus_a;

        public uint plus_d;

        public uint growth_count;

        public uint friend_status;

        /// <summary>
        /// Stored as a byte, unlike the uint fields around it.
        /// </summary>
        public byte favorite_flag;

        public uint add_friend_point;
        
        public SupportData()
        {
            Initialize();
        }
              
        /// <summary>
        /// Resets every field, so one instance can be reused by calling Initialize again instead of
        /// constructing a new one.
        /// </summary>
        public void Initialize()
        {
            player_id = 0;
            player_name = string.Empty;
            public_id = 0;
            player_rank = 0;
            chara_id = 0;
            chara_level = 0;
            skill_level = 0;
            ability_count = 0;
            luck = 0;
            plus_s = 0;
            plus_a = 0;
            plus_d = 0;
            growth_count = 0;
            friend_status = 0;
            favorite_flag = 0;
            add_friend_point = 0;
        }
    }

    /// <summary>キャラクター特攻情報格納用</summary>
    [System.Serializable]
    public class TokkouCharaData
    {
        /// <summary>特攻キャラ情報格納用</summary>
        public TokkouCharaData()
        {
            this.Initialize();
        }

        /// <summary>特攻キャラ情報格納用</summary>
        public TokkouCharaData(uint _special_attack_open_id, uint _special_attack_id, System.DateTime _op_date, System.DateTime _ed_date)
        {
            special_attack_open_id = _special_attack_open_id;
            special_attack_id = _special_attack_id;
            op_date = _op_date;
            ed_date = _ed_date;
        }

        public uint special_attack_open_id;         // 特攻キャラオープンID
        public uint special_attack_id;              // 特攻キャラID
        public System.DateTime op_date;             // 開始日時
        public System.DateTime ed_date;             // 終了日時

        /// <summary>初期化</summary>
        public void Initialize()
        {
            this.special_attack_open_id = 0;
            this.special_attack_id = 0;
            this.op_date = new System.DateTime();
            this.ed_date = new System.DateTime();
        }
    }


    [System.Serializable]
    public class UnitData
    {
        /// <summary>
        /// 枠番号
        /// </summary>
        public int no;

        /// <summary>
        /// レベル
        /// </summary>
        public int lv;

        /// <summary>
        /// キャラクターID
        /// </summary>
        public int cid;

        /// <summary>
        /// スキルレベル
        /// </summary>
        public int slv;

        /// <summary>
        /// 潜在解放状態
        /// </summary>
        public int alv;

        /// <summary>
        /// 次の潜在解放までのカウント数
        /// </summary>
        public int cnt;

        /// <summary>
        /// All six fields are int and start at 0 through Initialize.
        /// </summary>
        public UnitData()
        {
            Initialize();
        }

        /// <summary>初期化</summary>
        public void Initialize()
        {
            no = 0;
            lv = 0;
            cid = 0;
            slv = 0;
            alv = 0;
            cnt = 0;
        }
    }



	[System.Serializable]
	public class UserSystemData
	{
		/// <summary>
		/// The initializer sets uid to 0. The empty constructor leaves ckey null, not empty.
		/// </summary>
		public int uid = 0;
		public string ckey;
		
		public UserSystemData()
		{ }

		/// <summary>
		/// Because _uid defaults to 0, callers can pass only the key, giving the same uid as the
		/// empty constructor.
		/// </summary>
		public UserSystemData(string _ckey, int _uid = 0)
		{
			uid = _uid;
			ckey = _ckey;
		}
	}
}
