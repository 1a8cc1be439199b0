/*
 * Defines serializable records for server data: achievements, asset bundles, BGM unlocks,
 * backgrounds, banners, gift box entries, characters and materials, teams and dialogs. It also
 * provides a reflection helper that calls constructors by parameter type. Most records get their
 * defaults from a public constructor that calls Initialize. The background, banner and dialog
 * records also have a constructor that casts an object to a string-keyed dictionary and reads each
 * field by key through HttpConnect.DeserializeObjectToKeyword. CharaUnitData holds the stats
 * shared by gift box entries and owned characters: its parameterless constructor resets them and
 * then calls the subclass's InitializeInternal, while its converting constructors copy stats from
 * another source and skip both resets.
 */
using System.Linq;

namespace Net
{
	// 実績データ
	[System.Serializable]
	public class AchievementData
	{
		/// <summary>
		/// Together with daily_date, this identifies the record, matching the two dictionary levels
		/// of AchievementListData.
		/// </summary>
		public uint achievement_id;		// 実績ID
		/// <summary>
		/// Starts as daily_date_default; AchievementKeyData can instead fill the same key with
		/// today's date in daily_date_format.
		/// </summary>
		public string daily_date;		// 日付
		public uint counter;			// 進捗
		public byte achieved_flag;		// 達成済みフラグ
		public byte send_flag;			// 通知送信済みフラグ
		public string expire_date;		// 有効期限

		// 日付デフォルト値
		public const string daily_date_default = "0000-00-00";
		// 日付有効期限デフォルト値
		public const string expire_date_default = "9999-12-31 23:59:59";
		// 日付フォーマット
		public const string daily_date_format = "yyyy-MM-dd";

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public AchievementData()
		{
			// Defaults come from Initialize, which can also be called later to reset a reused
			// instance.
			Initialize();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize()
		{
			this.achievement_id = 0;
			this.daily_date = daily_date_default;
			this.counter = 0;
			this.achieved_flag = 0;
			this.send_flag = 0;
			this.expire_date = expire_date_default;
		}
	}

	// 実績イベントインフォデータ
	[System.Serializable]
	public class AchievementEventInfoData
	{
		public uint achievement_id;			// 実績ID
		public string daily_date;			// 日付
		public EventInfoData info;			// トロフィーなどの情報

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public AchievementEventInfoData()
		{
			Initialize();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize()
		{
			this.achievement_id = 0;
			// A fresh EventInfoData is created, so info is not null right after construction or a
			// reset.
			this.info = new EventInfoData();
		}
	}

	// 実績キーデータ
	[System.Serializable]
	public class AchievementKeyData
	{
		public uint achievement_id;		// 実績ID
		public string daily_date;		// 日付

		public AchievementKeyData(uint _id, string _daily_date = AchievementData.daily_date_default)
		{
			// An id of 0 is raised to 1, so these two constructors never store 0; only the
			// parameterless constructor and Initialize leave the id at 0.
			this.achievement_id = _id >= 1 ? _id : 1;
			this.daily_date = _daily_date;
		}

		public AchievementKeyData(uint _id, bool isDaily)
		{
			this.achievement_id = _id >= 1 ? _id : 1;
			// Daily keys get today's date from TimeUtility.GetNow in yyyy-MM-dd form; non-daily
			// keys get the fixed default, so each non-daily id has a single key.
			this.daily_date = isDaily ? TimeUtility.GetNow().ToString(AchievementData.daily_date_format) : AchievementData.daily_date_default;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public AchievementKeyData()
		{
			Initialize();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize()
		{
			this.achievement_id = 0;
			this.daily_date = AchievementData.daily_date_default;
		}
	}

	// 実績リストデータ
	[System.Serializable]
	public class AchievementListData
	{
		/// <summary>
		/// The outer key is the achievement id and the inner key the daily date, both as strings;
		/// Initialize replaces the whole map with an empty one.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, AchievementData>> u_achievement;		// [key]achievement_id / [key]daily_date / AchievementData

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public AchievementListData()
		{
			Initialize();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize()
		{
			this.u_achievement = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, AchievementData>>();
		}
	}

	// アセットデータ
	[System.Serializable]
	public class AssetData
	{
		public string path;				// gd.upld_file_path
		public string name;				// Bundleファイル名
		public int mtime;				// サーバー側のアセット更新時刻（PHP側のfilemtimeの値）

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public AssetData()
		{
			Initialize();
		}

		/// <summary>
		/// ToString
		/// </summary>
		public override string ToString()
		{
			string text = string.Format("path={0}, name={1}, mtime={2}", path, name, mtime);
			return text;
		}

		/// <summary>
		/// ToStringList
		/// </summary>
		public static string ToStringList(System.Collections.Generic.List<AssetData> assets)
		{
			// Each asset is written on its own line, indented by four spaces and formatted by
			// ToString; an empty list appends nothing.
			System.Text.StringBuilder text = CYSAREX.Utility.getBuilderInstance();
			foreach(AssetData asset in assets){
				text.Append("    ");
				text.AppendLine(asset.ToString());
			}

			return text.ToString();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize()
		{
			this.path = string.Empty;
			this.name = string.Empty;
			this.mtime = 0;
		}
	}

	/// <summary>
	/// The shape that BGMOpenData.custom_param is parsed into by JsonUtility; IsOpenStage reads
	/// only stageIds.
	/// </summary>
	[System.Serializable]
	public class CustomParamData
	{
		// 開催ステージ
		public System.Collections.Generic.List<int> stageIds = new System.Collections.Generic.List<int>();

		public CustomParamData()
		{
			Initialize();
		}

		public void Initialize()
		{
			// Replaces the list from the field initializer, so a reset instance also ends with an
			// empty list.
			this.stageIds = new System.Collections.Generic.List<int>();
		}
	}

	[System.Serializable]
	public class BGMOpenData
	{
		public int bgm_open_id;
		/// <summary>
		/// JSON text for CustomParamData, parsed again on every read of getCustomParamData.
		/// </summary>
		public string custom_param;
		public int sub_category;
		public string file_name;
		public string boss_file_name;
		public System.DateTime op_date;
		public System.DateTime ed_date;

		public BGMOpenData()
		{
			Initialize();
		}

		/// <summary>
		/// カスタムデータが取得可能な場合は取得
		/// </summary>
		/// <returns></returns>
		public CustomParamData getCustomParamData
		{
			get {
				try{
					// Any exception from parsing yields null instead of propagating, and
					// IsOpenStage treats null as not open. E.g. custom_param {"stageIds":[3,7]}
					// makes IsOpenStage(7) true and IsOpenStage(5) false, and an empty stageIds
					// list makes every stage false.
					return UnityEngine.JsonUtility.FromJson<CustomParamData>(custom_param);
				} catch (System.Exception) {
					return null;
				}
			}
		}

		/// <summary>
		/// 指定ステージが開催しているか
		/// </summary>
		/// <param name="_stageId"></param>
		/// <returns>true:開催中</returns>
		public bool IsOpenStage(int _stageId)
		{
			// パラメータをパース
			CustomParamData paramData = getCustomParamData;

			// パラメータが無効な場合
			if (paramData == null)
			{
				// 無条件で開放していると誤解するかもしれないが、
				// 仕様変更で途中からcustomParamにデータを入れるようにしたからこのまま
				return false;
			}

			// リストが空の場合
			if (paramData.stageIds.Count < 1)
			{
				// 無条件で開放していると誤解するかもしれないが、
				// 仕様変更で途中からcustomParamにデータを入れるようにしたからこのまま
				return false;
			}

			// リストに登録されているか
			return paramData.stageIds.Contains(_stageId);
		}

		public void Initialize()
		{
			this.bgm_open_id = 0;
			this.custom_param = string.Empty;
			this.sub_category = 0;
			this.file_name = string.Empty;
			this.boss_file_name = string.Empty;
			this.op_date = new System.DateTime();
			this.ed_date = new System.DateTime();
		}
	}

	// 背景データ
	[System.Serializable]
	public class BackgroundData
	{
		public ushort background_id;		    // 背景ID
		public ushort background_type;		    // 背景種別
        public string background_img_url;       // 背景URL
		public uint mission_id;				    // ミッションID
		public uint sort_no;					// 表示順序
		public System.DateTime op_date;		    // 開始日時
		public System.DateTime ed_date;		    // 終了日時

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public BackgroundData()
		{
			Initialize();
		}

		/// <summary>
		/// コンストラクタ(JSON作成用)
		/// </summary>
		public BackgroundData(object _value)
		{
			// A value that is not a Dictionary<string, object> becomes null here; each field is
			// then looked up by its JSON key.
			var dictionary = _value as System.Collections.Generic.Dictionary<string, object>;
			background_id = HttpConnect.DeserializeObjectToKeyword<ushort>(dictionary, "background_id");
			background_type = HttpConnect.DeserializeObjectToKeyword<ushort>(dictionary, "background_type");
			background_img_url = HttpConnect.DeserializeObjectToKeyword<string>(dictionary, "background_img_url");
			mission_id = HttpConnect.DeserializeObjectToKeyword<uint>(dictionary, "mission_id");
			sort_no = HttpConnect.DeserializeObjectToKeyword<uint>(dictionary, "sort_no");
			op_date = HttpConnect.DeserializeObjectToKeyword<System.DateTime>(dictionary, "op_date");
			ed_date = HttpConnect.DeserializeObjectToKeyword<System.DateTime>(dictionary, "ed_date");
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize()
		{
			background_id = 0;
			background_type = 0;
			background_img_url = string.Empty;
			mission_id = 0;
			sort_no = 0;
			op_date = new System.DateTime();
			ed_date = new System.DateTime();
		}
	}

    // バナーデータ
    [System.Serializable]
	public class BannerData
    {
        public ushort banner_id;		        // バナーID
		public string weeks;					// 日にち指定
		public string hours;					// 時間指定
		public ushort banner_division;		    // バナー区分
        public string banner_img_url;           // バナーURL
		public string scene;					// 遷移先
		public string url;						// URL
		public ushort mission_stage_open_id;	// ミッション・ステージ解放ID
		public byte comeback_limit_flag;		// 復帰限定フラグ
		public string summary;					// 概要
		public string popup;					// ポップアップの表示内容
		public uint sort_no;					// 表示順序
		public System.DateTime op_date;		    // 開始日時
		public System.DateTime ed_date;		    // 終了日時

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public BannerData()

        {
			Initialize();
		}

		/// <summary>
		/// コンストラクタ(JSON作成用)
		/// </summary>
		public BannerData(object _value)
		{
			var dictionary = _value as System.Collections.Generic.Dictionary<string, object>;
			banner_id = HttpConnect.DeserializeObjectToKeyword<ushort>(dictionary, "banner_id");
			weeks = HttpConnect.DeserializeObjectToKeyword<string>(dictionary, "weeks");
			hours = HttpConnect.DeserializeObjectToKeyword<string>(dictionary, "hours");
			banner_division = HttpConnect.DeserializeObjectToKeyword<ushort>(dictionary, "banner_division");
			banner_img_url = HttpConnect.DeserializeObjectToKeyword<string>(dictionary, "banner_img_url");
			scene = HttpConnect.DeserializeObjectToKeyword<string>(dictionary, "scene");
			url = HttpConnect.DeserializeObjectToKeyword<string>(dictionary, "url");
			mission_stage_open_id = HttpConnect.DeserializeObjectToKeyword<ushort>(dictionary, "mission_stage_open_id");
			comeback_limit_flag = HttpConnect.DeserializeObjectToKeyword<byte>(dictionary, "comeback_limit_flag");
			summary = HttpConnect.DeserializeObjectToKeyword<string>(dictionary, "summary");
			popup = HttpConnect.DeserializeObjectToKeyword<string>(dictionary, "popup");
			sort_no = HttpConnect.DeserializeObjectToKeyword<uint>(dictionary, "sort_no");
			op_date = HttpConnect.DeserializeObjectToKeyword<System.DateTime>(dictionary, "op_date");
			ed_date = HttpConnect.DeserializeObjectToKeyword<System.DateTime>(dictionary, "ed_date");
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize()
        {
            banner_id = 0;
			weeks = string.Empty;
			hours = string.Empty;
			banner_division = 0;
            banner_img_url = string.Empty;
			scene = string.Empty;
			url = string.Empty;
			mission_stage_open_id = 0;
			comeback_limit_flag = 0;
			summary = string.Empty;
			popup = string.Empty;
			sort_no = 0;
			op_date = new System.DateTime();
			ed_date = new System.DateTime();
		}
    }

	// ボックスデータ
	[System.Serializable]
	public class BoxData : Net.CharaUnitData , IPresentItemData
	{
		public ulong box_no;					// ボックスNO
		public System.DateTime in_date;			// 配布日
		public string message_title;			// メッセージタイトル
		public string message_detail;			// メッセージ詳細
		public uint num;						// 個数
		public uint type;						// アイテム種別
		public byte pflag;						// 受取フラグ
		public uint g_ticket_id;				// ガシャチケットマスタID
		public uint id;							// プレミアムアイテムマスタID

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public BoxData()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public BoxData(Net.EventInfoData _eventInfoData)
			 : base(_eventInfoData)
		{
			// After the base constructor sets the shared stats, this copies the count, item type
			// and both item ids; box number, date, messages and pflag keep their type defaults,
			// because the converting base constructor does not run InitializeInternal.
			num = _eventInfoData.num;
			type = _eventInfoData.type;
			g_ticket_id = _eventInfoData.g_ticket_id;
			id = _eventInfoData.id;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		override protected void InitializeInternal()
		{
			// Called from the CharaUnitData parameterless constructor after the shared stats are
			// reset, so new BoxData() also gets zeroed item fields and empty messages.
			this.box_no = 0;
			this.in_date = new System.DateTime();
			this.message_title = string.Empty;
			this.message_detail = string.Empty;
			this.num = 0;
			this.type = 0;
			this.pflag = 0;
			this.g_ticket_id = 0;
			this.id = 0;
		}


		/// <summary>
		/// ItemPackageDataを BoxDataへ 変換
		/// </summary>
		/// <returns></returns>
		public static System.Collections.Generic.List<BoxData> GetConvertItemPackageDataToBoxData(ItemPackageData _itemPackageData)
		{
			// When the package lists characters, one entry is produced per character id, with
			// every stat taken from the same index of its array; the stat arrays are therefore
			// read at each index of chara_id. E.g. chara_id {101, 102} gives two entries that
			// share num, type and pflag. Without characters, a single item entry is produced
			// carrying the ticket and premium ids.
			System.Collections.Generic.List<BoxData> boxDataList = new System.Collections.Generic.List<BoxData>();

			if (_itemPackageData.chara_id.Length > 0)
			{
				for (int charaIndex = 0; charaIndex < _itemPackageData.chara_id.Length; charaIndex++)
				{
					BoxData convertData = new BoxData();

					convertData.box_no = 0;
					convertData.in_date = new System.DateTime();
					convertData.message_title = string.Empty;
					convertData.message_detail = string.Empty;
					convertData.num = _itemPackageData.num;
					convertData.type = _itemPackageData.type;
					convertData.chara_id = _itemPackageData.chara_id[charaIndex];
					convertData.chara_level = _itemPackageData.chara_level[charaIndex];
					convertData.skill_level = _itemPackageData.skill_level[charaIndex];
					convertData.ability_count = _itemPackageData.ability_count[charaIndex];
					convertData.luck = _itemPackageData.luck[charaIndex];
					convertData.plus_s = _itemPackageData.plus_s[charaIndex];
					convertData.plus_a = _itemPackageData.plus_a[charaIndex];
					convertData.plus_d = _itemPackageData.plus_d[charaIndex];
					// These three arrays are optional: when empty, the value set by new BoxData()
					// stays (plus_sp 0, exlimit_count 0, grade 1); when present, they are indexed
					// like the others.
					if (_itemPackageData.plus_sp.Any())
					{
						convertData.plus_sp = _itemPackageData.plus_sp[charaIndex];
					}

					if (_itemPackageData.exlimit_count.Any())
					{
						convertData.exlimit_count = _itemPackageData.exlimit_count[charaIndex];
					}

					if (_itemPackageData.grade.Any())
					{
						convertData.grade = _itemPackageData.grade[charaIndex];
					}

					convertData.pflag = _itemPackageData.pflag;
					// Character entries carry no ticket or premium item id, so SeqId resolves them
					// through chara_id.
					convertData.g_ticket_id = 0;
					convertData.id = 0;

					boxDataList.Add(convertData);
				}
			}
			else
			{
				BoxData convertData = new BoxData();

				convertData.box_no = 0;
				convertData.in_date = new System.DateTime();
				convertData.message_title = string.Empty;
				convertData.message_detail = string.Empty;
				convertData.num = _itemPackageData.num;
				convertData.type = _itemPackageData.type;
				// Non-character entries get the same base stats that CharaUnitData's reset gives,
				// with chara_id 0.
				convertData.chara_id = 0;
				convertData.chara_level = 1;
				convertData.skill_level = 1;
				convertData.ability_count = 0;
				convertData.luck = 1;
				convertData.plus_s = 0;
				convertData.plus_a = 0;
				convertData.plus_d = 0;
				convertData.exlimit_count = 0;
				convertData.grade = 1;
				convertData.pflag = _itemPackageData.pflag;
				convertData.g_ticket_id = _itemPackageData.g_ticket_id;
				convertData.id = _itemPackageData.id;

				boxDataList.Add(convertData);
			}

			return boxDataList;
		}

		public uint  SeqId
		{
			get 
			{
				// Picks the id that identifies the item for its type: chara_id for characters,
				// g_ticket_id for gacha tickets, and id for limited gems and lottery tickets; any
				// other type yields 0.
				switch (ItemType)
				{
					case GameConfig.PresentItemType.Charactor: 	 return chara_id;
					case GameConfig.PresentItemType.GashaTicket: return g_ticket_id;
					case GameConfig.PresentItemType.Gem_Limited: 
					case GameConfig.PresentItemType.LotteryTicket: return id;
				}
				return 0; 
			}
		}

		public GameConfig.PresentItemType ItemType
		{
			// Reinterprets the raw server type number as a PresentItemType.
			get { return (GameConfig.PresentItemType) type; }
		}

		public uint Num
		{
			get { return num; }
		}

	}

	// キャラ図鑑データ
	[System.Serializable]
	public class CharaBookData
	{
		public uint chara_id;									// キャラクターID
		public byte get_flag;									// 取得フラグ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CharaBookData()
		{
			Initialize();
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CharaBookData(uint _chara_id, byte _get_flag)
		{
			this.chara_id = _chara_id;
			this.get_flag = _get_flag;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize()
		{
			this.chara_id = 0;
			this.get_flag = 0;
		}
	}

	[System.Serializable]
	public class CharaBoostData
	{
		public uint					chara_boost_id;		// キャラブーストID
		public string				chara_ids;			// キャラクターID
		public System.DateTime		op_date;			// ブースト開始日時
		public System.DateTime		ed_date;			// ブースト終了日時

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CharaBoostData()
		{
			Initialize();
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CharaBoostData(uint _chara_boost_id, string _chara_ids, System.DateTime _op_date, System.DateTime _ed_date)
		{
			this.chara_boost_id = _chara_boost_id;
			this.chara_ids = _chara_ids;
			this.op_date = _op_date;
			this.ed_date = _ed_date;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize()
		{
			this.chara_boost_id = 0;
			// chara_ids defaults to the text "0" rather than an empty string.
			this.chara_ids = "0";
			this.op_date = new System.DateTime();
			this.ed_date = new System.DateTime();
		}
	}

	// キャラデータ
	[System.Serializable]
	public class CharaData : CharaUnitData
	{
		public ulong chara_no;						// キャラ個別ID
		public uint chara_exp;						// キャラ個別に与えられた経験値
		public uint growth_count;					// キャラの育成回数
		public byte favorite_flag;					// お気に入りフラグ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CharaData()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CharaData(BoxData _boxData)
		 : base((_boxData))
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CharaData(RewardCommon.Unit _unitData)
		 : base((_unitData))
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CharaData(Unit _unit) : base(_unit)
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CharaData(uint _chara_id) : base(_chara_id)
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CharaData(FriendData _friendData)
		 : base(_friendData)
		{
			// Like the other converting constructors, this skips InitializeInternal. Here the four
			// CharaData fields are set explicitly, whereas the constructors with empty bodies
			// leave them at zero by type default.
			this.chara_no = 0;
			this.chara_exp = 0;
			this.growth_count = _friendData.growth_count;
			this.favorite_flag = _friendData.favorite_flag;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CharaData(ItemPackageData _packageData)
		 : base(_packageData)
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CharaData(PvPOopponentData _opponentData)
		 : base(_opponentData)
		{
			this.chara_no = 0;
			this.chara_exp = 0;
			this.growth_count = _opponentData.growth_count;
			this.favorite_flag = 0;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CharaData(PvPOopponentCharaData _opponentData)
			 : base(_opponentData)
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CharaData(PvPMemberCharaData _pvpMemberCharaData) : base (_pvpMemberCharaData)
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="_charaData"></param>
		public CharaData(CharaData _charaData)
			: base(_charaData)
		{
			// The base copies the shared stats and these lines copy the four CharaData fields, so
			// the result holds the same values as Clone.
			this.chara_no = _charaData.chara_no;
			this.chara_exp = _charaData.chara_exp;
			this.growth_count = _charaData.growth_count;
			this.favorite_flag = _charaData.favorite_flag;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		override protected void InitializeInternal()
		{
			this.chara_no = 0;
			this.chara_exp = 0;
			this.growth_count = 0;
			this.favorite_flag = 0;
		}

		/// <summary>
		/// Every field of CharaData and its base is numeric, so the shallow copy from
		/// MemberwiseClone shares nothing with the original.
		/// </summary>
		public CharaData Clone{ get { return base.MemberwiseClone() as CharaData;}}
	}

	// キャラ強化データ
	[System.Serializable]
	public class CharaMaterialData
	{
		public uint chara_id;						// CharaMasterID
		public uint num;							// 個数
		public ulong chara_no;						// キャラ個別ID

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CharaMaterialData()
		{
			Initialize();
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CharaMaterialData(uint _chara_id, uint _num)
		{
			chara_id = _chara_id;
			num = _num;
			chara_no = 0;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		protected void Initialize()
		{
			this.chara_id = 0;
			this.num = 0;
			this.chara_no = 0;
		}
	}

	// リーグ用パーティデータ
	[System.Serializable]
	public class CharaTeamLeagueData
	{
		public uint team_no;							// パーティ番号
		/// <summary>
		/// Six member slots, against five in the mission team and three in the PvP team; Initialize
		/// sets every slot and the flag to 0.
		/// </summary>
		public ulong member1_chara_no;					// やっつけろメンバー1
		public ulong member2_chara_no;					// やっつけろメンバー2
		public ulong member3_chara_no;					// やっつけろメンバー3
		public ulong member4_chara_no;					// やっつけろメンバー4
		public ulong member5_chara_no;					// やっつけろメンバー5
		public ulong member6_chara_no;					// やっつけろメンバー6
		public byte main_team_flag;						// メインチームフラグ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CharaTeamLeagueData()
		{
			Initialize();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize()
		{
			this.team_no = 0;
			this.member1_chara_no = 0;
			this.member2_chara_no = 0;
			this.member3_chara_no = 0;
			this.member4_chara_no = 0;
			this.member5_chara_no = 0;
			this.member6_chara_no = 0;
			this.main_team_flag = 0;
		}
	}

	// ミッション用パーティデータ
	[System.Serializable]
	public class CharaTeamMissionData
	{
		public uint team_no;							// パーティ番号
		public ulong member1_chara_no;					// やっつけろメンバー1
		public ulong member2_chara_no;					// やっつけろメンバー2
		public ulong member3_chara_no;					// やっつけろメンバー3
		public ulong member4_chara_no;					// やっつけろメンバー4
		public ulong member5_chara_no;					// やっつけろメンバー5		
		public byte main_team_flag;						// メインチームフラグ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CharaTeamMissionData()
		{
			Initialize();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize()
		{
			this.team_no = 0;
			this.member1_chara_no = 0;
			this.member2_chara_no = 0;
			this.member3_chara_no = 0;
			this.member4_chara_no = 0;
			this.member5_chara_no = 0;
			this.main_team_flag = 0;
		}
	}

	// PvP用パーティデータ
	[System.Serializable]
	public class CharaTeamPvPData
	{
		public uint team_no;							// パーティ番号
		public ulong member1_chara_no;					// やっつけろメンバー1
		public ulong member2_chara_no;					// やっつけろメンバー2
		public ulong member3_chara_no;					// やっつけろメンバー3
		public byte main_team_flag;						// メインチームフラグ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CharaTeamPvPData()
		{
			Initialize();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize()
		{
			this.team_no = 0;
			this.member1_chara_no = 0;
			this.member2_chara_no = 0;
			this.member3_chara_no = 0;
			this.main_team_flag = 0;
		}
	}

	// ユニット共通データ
	[System.Serializable]
	public abstract class CharaUnitData
	{
		/// <summary>
		/// Stats shared by owned characters and gift box entries; subclasses add their own fields
		/// and reset them in InitializeInternal.
		/// </summary>
		public uint chara_id;							// char_mst.id
		public uint chara_level;						// キャラのレベル
		public uint skill_level;						// スキルのレベル
		public uint ability_count;						// 獲得できる個数
		public uint luck;								// 運
		public uint plus_s;								// HP追加値
		public uint plus_a;								// ATK追加値
		public uint plus_d;								// DEF追加値
		public uint plus_sp;							// SP上限追加値
		public ushort exlimit_count;					// EX限界突破回数
		public ushort grade;							// グレード情報 ※５か６の0か1

		/// <summary>
		/// 初期化
		/// </summary>
		abstract protected void InitializeInternal();

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CharaUnitData()
		{
			// Initialize calls the abstract InitializeInternal before the subclass constructor
			// body has run, so overrides should only assign their own fields.
			Initialize();
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CharaUnitData(CharaUnitData _charaData)
		{
			// The converting constructors copy or derive the stats but do not call Initialize, so
			// subclass fields keep type defaults unless the subclass constructor sets them.
			this.chara_id = _charaData.chara_id;
			this.chara_level = _charaData.chara_level;
			this.skill_level = _charaData.skill_level;
			this.ability_count = _charaData.ability_count;
			this.luck = _charaData.luck;
			this.plus_s = _charaData.plus_s;
			this.plus_a = _charaData.plus_a;
			this.plus_d = _charaData.plus_d;
			this.plus_sp = _charaData.plus_sp;
			this.exlimit_count = _charaData.exlimit_count;
			this.grade = _charaData.grade;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CharaUnitData(BoxData _boxData)
		{
			// CharaData(BoxData) routes here, so a character built from a box entry carries that
			// entry's stats.
			this.chara_id = _boxData.chara_id;
			this.chara_level = _boxData.chara_level;
			this.skill_level = _boxData.skill_level;
			this.ability_count = _boxData.ability_count;
			this.luck = _boxData.luck;
			this.plus_s = _boxData.plus_s;
			this.plus_a = _boxData.plus_a;
			this.plus_d = _boxData.plus_d;
			this.plus_sp = _boxData.plus_sp;
			this.exlimit_count = _boxData.exlimit_count;
			this.grade = _boxData.grade;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CharaUnitData(RewardCommon.Unit _unitData)
		{
			this.chara_id = _unitData.unitId;
			this.chara_level = _unitData.unitLv;
			// Skill level is fixed at 1 and exlimit_count at 0; the remaining reward values are
			// cast to the field types.
			this.skill_level = 1;
			this.ability_count = (uint)_unitData.ability;
			this.luck = (uint)_unitData.luck;
			this.plus_s = (uint)_unitData.plus_s;
			this.plus_a = (uint)_unitData.plus_a;
			this.plus_d = (uint)_unitData.plus_d;
			this.plus_sp = (uint)_unitData.plus_sp;
			this.exlimit_count = 0;
			this.grade = (ushort)_unitData.grade;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CharaUnitData(Unit _unit)
		{
			this.chara_id = _unit.id;
			// Only the master id comes from the unit; every stat gets a base value, with luck 0
			// instead of the 1 that Initialize uses.
			this.chara_level = 1;
			this.skill_level = 1;
			this.ability_count = 0;
			this.luck = 0;
			this.plus_s = 0;
			this.plus_a = 0;
			this.plus_d = 0;
			this.plus_sp = 0;
			this.exlimit_count = 0;
			this.grade = 1;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CharaUnitData(uint _chara_id)
		{
			// Uses the same base values as the Unit constructor; plus_sp is not assigned, so it
			// stays at the type default of 0.
			this.chara_id = _chara_id;
			this.chara_level = 1;
			this.skill_level = 1;
			this.ability_count = 0;
			this.luck = 0;
			this.plus_s = 0;
			this.plus_a = 0;
			this.plus_d = 0;
			this.exlimit_count = 0;
			this.grade = 1;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CharaUnitData(FriendData _friendData)
		{
			this.chara_id = _friendData.chara_id;
			this.chara_level = _friendData.chara_level;
			this.skill_level = _friendData.skill_level;
			this.ability_count = _friendData.ability_count;
			this.luck = _friendData.luck;
			this.plus_s = _friendData.plus_s;
			this.plus_a = _friendData.plus_a;
			this.plus_d = _friendData.plus_d;
			this.plus_sp = _friendData.plus_sp;
			this.exlimit_count = _friendData.exlimit_count;
			this.grade = _friendData.grade;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CharaUnitData(ItemPackageData _packageData)
		{
			// At least one element is required in each of these arrays. plus_sp, exlimit_count and
			// grade may be empty, leaving plus_sp 0, exlimit_count 0 and grade 0.
			this.chara_id = _packageData.chara_id[0];
			this.chara_level = _packageData.chara_level[0];
			this.skill_level = _packageData.skill_level[0];
			this.ability_count = _packageData.ability_count[0];
			this.luck = _packageData.luck[0];
			this.plus_s = _packageData.plus_s[0];
			this.plus_a = _packageData.plus_a[0];
			this.plus_d = _packageData.plus_d[0];
			if(_packageData.plus_sp.Length > 0)
			{
				this.plus_sp = _packageData.plus_sp[0];
			}
			if(_packageData.exlimit_count.Length > 0)
			{
				this.exlimit_count = _packageData.exlimit_count[0];
			}
			if(_packageData.grade.Length > 0){
				this.grade = _packageData.grade[0];
			}
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CharaUnitData(PvPOopponentData _opponentData)
		{
			// Copies all eleven shared stats from the PvP opponent, the same way the FriendData
			// and CharaUnitData constructors do.
			this.chara_id = _opponentData.chara_id;
			this.chara_level = _opponentData.chara_level;
			this.skill_level = _opponentData.skill_level;
			this.ability_count = _opponentData.ability_count;
			this.luck = _opponentData.luck;
			this.plus_s = _opponentData.plus_s;
			this.plus_a = _opponentData.plus_a;
			this.plus_d = _opponentData.plus_d;
			this.plus_sp = _opponentData.plus_sp;
			this.exlimit_count = _opponentData.exlimit_count;
			this.grade = _opponentData.grade;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		private void Initialize()
		{
			// Sets the base values (level, skill level, luck and grade 1, everything else 0), then
			// lets the subclass reset its own fields.
			this.chara_id = 0;
			this.chara_level = 1;
			this.skill_level = 1;
			this.ability_count = 0;
			this.luck = 1;
			this.plus_s = 0;
			this.plus_a = 0;
			this.plus_d = 0;
			this.plus_sp = 0;
			this.exlimit_count = 0;
			this.grade = 1;
			InitializeInternal();
		}
	}

	/// <summary>
	/// Creates instances through reflection by looking up the public constructor whose parameters
	/// match the generic parameter types; e.g. Construct&lt;CharaData, uint&gt;(5) finds
	/// CharaData(uint). If no constructor matches, GetConstructor returns null and the Invoke call
	/// throws.
	/// </summary>
	public static class Generic
	{
		public static T Construct<T, P1>(params P1[] p1)
		{
			// The whole params array is passed as a single argument, so T needs a constructor that
			// takes a P1[].
			return (T) typeof(T).GetConstructor(new System.Type[] { typeof(P1[]) }).Invoke(new object[] { p1 });
		}

		public static T Construct<T>() where T : new()
		{
			// The only overload that uses the new() constraint instead of reflection.
			return new T();
		}

		public static T Construct<T,  P1> (P1 p1) {
			return (T) typeof(T).GetConstructor(new [] { typeof(P1) }).Invoke(new object[] { p1 });
		}

		public static T Construct<T, P1, P2>(P1 p1, P2 p2)
		{
			return (T)typeof(T).GetConstructor(new System.Type[] { typeof(P1), typeof(P2) }).Invoke(new object[] { p1, p2 });
		}

		public static T Construct<T, P1, P2, P3>(P1 p1, P2 p2, P3 p3)
		{
			return (T)typeof(T).GetConstructor(new System.Type[] { typeof(P1), typeof(P2), typeof(P3) }).Invoke(new object[] { p1, p2, p3 });
		}
	}

	// ダイアログデータ
	public class DialogData
	{
		// ヘッダ
		public string header;
		// ボディ
		public string body;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public DialogData()
		{
			Initialize();
		}

		/// <summary>
		/// コンストラクタ(JSON作成用)
		/// </summary>
		public DialogData(object _value)
		{
			var dictionary = _value as System.Collections.Generic.Dictionary<string, object>;
			header = HttpConnect.DeserializeObjectToKeyword<string>(dictionary, "header");
			body = HttpConnect.DeserializeObjectToKeyword<string>(dictionary, "body");
		}
		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize()
		{
			header = string.Empty;
			body = string.Empty;
		}
	}
}
