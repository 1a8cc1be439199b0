/*
 * Keeps one player's client-side profile in a single serializable object. It holds the server
 * responses (auth, player, date, publish, box list), id lists of "new" and "seen" items that drive
 * badges and one-time dialogs, settings, mission, PvP, league and tower state. Many mutators
 * change a list or dictionary and then call Save, which serializes the whole object to JSON,
 * encrypts it and stores it in PlayerPrefs under a key derived with HMAC-SHA256 from a file name
 * and the slot number. Load reverses this and falls back to a freshly Reset instance when nothing
 * readable is stored, then copies in the consume key kept in a separate UserSystemData record.
 * Stamina, PvP energy and league energy are regenerated locally from elapsed time between server
 * updates.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Xml.Serialization;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using CYSAREX;
using Net;
using ExitGames.Client.MultiplayCode;

[Serializable]
public class UserInfo
{

	/// <summary>
	/// Concatenates each byte formatted with _format. With "X2" every byte becomes two uppercase
	/// hex digits, so {0x0A, 0xFF} becomes "0AFF" and 16 bytes give 32 characters.
	/// </summary>
	private static string ByteToString(byte[] buff, string _format)
	{
		string sbinary = "";

		for (int i = 0; i < buff.Length; i++)
		{
			sbinary += buff[i].ToString(_format);
		}
		return (sbinary);
	}

	/// <summary>
	/// Derives a stable key from a device id. The UTF-8 bytes are hashed with MD5 (16 bytes) and
	/// turned into 32 uppercase hex digits, then dashes split them into 8-4-4-4-12 groups, 36
	/// characters in all. Each Insert index counts the dashes already added: after the first at 8,
	/// the next group of four ends at 8+1+4 = 13, then 18 and 23. The same device id always yields
	/// the same string.
	/// </summary>
	private static string consumeKeyFormat(string deviceId)
	{

		byte[] bytes = System.Text.Encoding.UTF8.GetBytes(deviceId);
		var md5 = System.Security.Cryptography.MD5.Create();

		bytes = md5.ComputeHash(bytes);

		string str = ByteToString(bytes, "X2");
		str = str.Insert(8, "-");
		str = str.Insert(13, "-");
		str = str.Insert(18, "-");
		str = str.Insert(23, "-");
		return str;
	}
	#region 公開array
	/// <summary>
	/// Snapshot of a league opponent plus the outcome of that match. Every field is a value type,
	/// so the MemberwiseClone in Clone yields a fully independent copy. The character fields mirror
	/// CharaData through SetCharaData and GetCharaData.
	/// </summary>
	[Serializable]
	public class OpponentPlayerData
	{
		public uint cycleId;
		public uint seasonId;
		public uint titleId;
		public uint frameId;
		public uint titlePoint;
		public ulong opponentId;
		public uint opponentCharaId;
		public uint opponentCharaLv;
		public uint opponentSkillLevel;
		public uint opponentAbilityCount;
		public uint opponentLuck;
		public uint opponentPlusS;
		public uint opponentPlusA;
		public uint opponentPlusD;
		public uint opponentPlusSP;
		public ushort opponentExlimitCount;
		public ushort opponentGrade;

		public uint leagueResultType;
		public uint giveupType;
		public uint turn;
		public uint combo;

		/// <summary>
		/// Zeroes every field, cycleId included, so isResetPlayerData is false for such an
		/// instance, unlike the one Reset creates.
		/// </summary>
		public OpponentPlayerData()
		{
			cycleId = 0;
			seasonId = 0u;
			titleId = 0u;
			frameId = 0u;
			titlePoint = 0u;
			opponentId = 0ul;
			opponentCharaId = 0u;
			opponentCharaLv = 0u;
			opponentSkillLevel = 0u;
			opponentAbilityCount = 0u;
			opponentLuck = 0u;
			opponentPlusS = 0u;
			opponentPlusA = 0u;
			opponentPlusD = 0u;
			opponentPlusSP = 0u;
			opponentExlimitCount = 0;
			opponentGrade = 0;
			leagueResultType = 0u;
			giveupType = 0u;
			turn = 0u;
			combo = 0u;
		}

		/// <summary>
		/// Reset passes uint.MaxValue here to mark the data as reset; fields not assigned in this
		/// constructor keep their zero defaults.
		/// </summary>
		public OpponentPlayerData(uint _cycleId)
		{
			cycleId = _cycleId;
			seasonId = 0u;
			titleId = 0u;
			frameId = 0u;
			titlePoint = 0u;
			opponentId = 0ul;
			opponentCharaId = 0u;
			opponentCharaLv = 0u;
			leagueResultType = 0u;
			giveupType = 0u;
            turn = 0u;
            combo = 0u;
        }

		/// <summary>
		/// Copies eleven values from a non-null CharaData. Other CharaData members are not kept, so
		/// GetCharaData can give back only these values.
		/// </summary>
		public void SetCharaData(CharaData _charaData)
		{
			opponentCharaId = _charaData.chara_id;
			opponentCharaLv = _charaData.chara_level;
			opponentSkillLevel = _charaData.skill_level;
			opponentAbilityCount = _charaData.ability_count;
			opponentLuck = _charaData.luck;
			opponentPlusS = _charaData.plus_s;
			opponentPlusA = _charaData.plus_a;
			opponentPlusD = _charaData.plus_d;
			opponentPlusSP = _charaData.plus_sp;
			opponentExlimitCount = _charaData.exlimit_count;
			opponentGrade = _charaData.grade;
		}

		/// <summary>
		/// Builds a new CharaData on each call holding the eleven stored values; any CharaData
		/// member not listed here keeps its default, so the result is not a full copy of what
		/// SetCharaData received.
		/// </summary>
		public CharaData GetCharaData()
		{
			CharaData data = new CharaData();
			data.chara_id = opponentCharaId;
			data.chara_level = opponentCharaLv;
			data.skill_level = opponentSkillLevel;
			data.ability_count = opponentAbilityCount;
			data.luck = opponentLuck;
			data.plus_s = opponentPlusS;
			data.plus_a = opponentPlusA;
			data.plus_d = opponentPlusD;
			data.plus_sp = opponentPlusSP;
			data.exlimit_count = opponentExlimitCount;
			data.grade = opponentGrade;

			return data;
		}

		/// <summary>
		/// True only for the marker cycleId uint.MaxValue that Reset stores through the
		/// one-argument constructor.
		/// </summary>
		public bool isResetPlayerData
		{
			get
			{
				return cycleId == uint.MaxValue;
			}
		}

		/// <summary>
		/// A usable opponent needs a non-zero player id, character id and character level; the
		/// zero-initialised default fails all three.
		/// </summary>
		public bool isExistPlayerData
		{
			get
			{
				return (0 < opponentId) && (0 < opponentCharaId) && (0 != opponentCharaLv);
			}

		}

		/// <summary>
		/// Stores the enum's numeric value so the field stays a plain uint in the save.
		/// </summary>
		public void SetLeagueResultData(GameConfig.LeagueResultType _type)
		{
			this.leagueResultType = (uint)_type;
		}
		public OpponentPlayerData Clone
		{
			get { return (OpponentPlayerData)this.MemberwiseClone(); }
		}

	}
		#endregion

		#region VO
		/// <summary>
		/// Unlock progress of a mission tier; SetHardMissionState and SetGaidenMissionState treat
		/// IsOpen as final.
		/// </summary>
		public enum HardMissionState
	{
		NotOpen = 0,
		OpenNow = 1,
		IsOpen = 2
	}
	#endregion

	#region 変数
	/// <summary>
	/// Backing fields for the server responses exposed below; Reset replaces each with a fresh
	/// empty object.
	/// </summary>
	private NetworkManager.ResAuth _authData;
	private NetworkManager.ResPlayer _playerData;
	private NetworkManager.ResDate _dateData;
	public NetworkManager.ResPublish publishData;
	/// <summary>
	/// Ids flagged as new for the UI; the Add methods keep these lists free of duplicates and
	/// recreate a list when it is null.
	/// </summary>
	public List<ulong> newCharas = new List<ulong>();
	public List<uint> newCharaMaterials = new List<uint>();
	public List<int> beginnerSignScrollStageIds = new List<int>();
	public List<ulong> newFriends = new List<ulong>();
	public List<uint> newMissions = new List<uint>();
	public List<uint> supportCharas = new List<uint>();
	public List<uint> newAlbums = new List<uint>();
	public List<uint> newBeginners = new List<uint>();
	/// <summary>
	/// These defaults match what ResetJapanCountrySetting and ResetAccountData restore.
	/// </summary>
	public string country_code = "JP";
	public int region_code = 1;
	public int option = 1023;//デフォルトは全Onなので1111111111
	public float bgm = 1.0f;
	public float se = 1.0f;
	public float voice = 1.0f;
	public bool isPush = true;
	public bool isStoryPlay = true;
	public bool isLocalPush = true;
	public List<uint> sawJewelShopItems = new List<uint>();
	public List<uint> sawJewelLimitedShopItems = new List<uint>();

	[Obsolete("旧フラグなので使用しない事")]
	public List<uint> getAchievements = new List<uint>();

	/// <summary>
	/// Achievements counted as obtained; AddGetAchievements keeps non-daily entries unique by
	/// achievement_id and checks daily entries with the date they were stamped with.
	/// </summary>
	public List<AchievementKeyData> getAchievementList = new List<AchievementKeyData>();
	public List<uint> sawAchievements = new List<uint>();
	public List<AchievementKeyData> sawDailyAchievementKeyDataList = new List<AchievementKeyData>();
	/// <summary>
	/// Player rank at the moment each achievement started, keyed by the achievement id as a decimal
	/// string.
	/// </summary>
	public Dictionary<string, uint> startAchievementRankList = new Dictionary<string, uint>();
	public List<PlayedEventDemoData> playedEventDemoData = new List<PlayedEventDemoData>();
	public List<int> sawAchievementCategoryOpenRankList = new List<int>();

	public SelectMissionData selectMissionData = new SelectMissionData();
	public Dictionary<string, InfiniteScrollItemBase.SFState.Data> sfStates = new Dictionary<string, InfiniteScrollItemBase.SFState.Data>();
	/// <summary>
	/// Luck value per player id string for the current team; getCurrentTeamLuckDropRate sums a drop
	/// rate over its values.
	/// </summary>
	public Dictionary<string, uint> playerLucks = new Dictionary<string, uint>();

	/// <summary>
	/// Description, help and news numbers already shown; the counter and date dictionaries below
	/// key on the same numbers converted to strings.
	/// </summary>
	public List<int> playDescriptionNo = new List<int>();
	public List<PlayHelpNumbers> playHelpNo = new List<PlayHelpNumbers>();
	public List<int> playNewsNo = new List<int>();
	public List<uint> leaguePorposeDialogSeasonId = new List<uint>();
	public List<uint> leagueFinalStatusDialogSeasonId = new List<uint>();
	public List<uint> leagueTitleResetDialogSeasonId = new List<uint>();
	public List<uint> leagueViolateRuleSeasonId = new List<uint>();

	//key dataIndex
	public Dictionary<string, int> playDescriptionCounterList = new Dictionary<string, int>();
	public Dictionary<string, int> playNewsCounterList = new Dictionary<string, int>();
	/// <summary>
	/// Calendar date each description was last shown; UpdatePlayDescriptionDate compares against it
	/// to allow once-per-day display.
	/// </summary>
	public Dictionary<string, DateTime> playDescriptionDateList = new Dictionary<string, DateTime>();

	/// <summary>
	/// First alert time per limited gem item, keyed by the item id string.
	/// </summary>
	public Dictionary<string, DateTime> alertGemLimitedDate = new Dictionary<string, DateTime>();

	public ulong playerId = 0ul;
	/// <summary>
	/// Set only inside this class: by Load from the separate system record, by SaveUserSystemData,
	/// by consumekey, and emptied by ResetAccountData.
	/// </summary>
	public string ckey { get; private set; }
	public int matchingPt = 0;
	public int nextMatchingPt = 0;
	public bool IsAgreementConfirm = false;

	//国・言語初回選択
	public bool is_select_country = false;
	public int language = 0;

	/// <summary>
	/// A stamina value and next-recovery time held back until ApplyReservedStamina copies them into
	/// the player status.
	/// </summary>
	public bool isStaminaReserved = false;
	public int reservedStamina = 0;
	public int reservedLastStaminaTime = 0;

	/// <summary>
	/// Current stage and mission selection; Reset zeroes them and empties missionIds.
	/// </summary>
	public int stageIndex = 0;
	public int stageTypeIndex = 0;
	public int stageId = 0;
	public int stagePublicId = 0;
	public uint missionId = 0;
	public uint[] missionIds;
	public ushort missionMode = 0;

	public bool isFirstDownload = false;
	public bool isBootDownload1st;
	public bool isDownload1st;
	public bool isBeginnerAchievement = false;
	public bool isApplicationReview = false;

	public CharaData leader;
	public FriendData friendData;

	/// <summary>
	/// Persisted unlock states; once IsOpen is stored the setters no longer change them.
	/// </summary>
	public HardMissionState hardMissionState = HardMissionState.NotOpen;
	public HardMissionState gaidenMissionState = HardMissionState.NotOpen;
	public HashSet<ulong> readedMails = new HashSet<ulong>();

	public int requestCount = 0;

	public int unitSortNo = 0;
	public bool unitSortOrderReverse = false;

	public int friendSortNo = 0;
	public bool friendSortOrderReverse = false;

	/// <summary>
	/// Non-empty while a mission is in progress; ClearMissionHash acts only then, and
	/// ResetMissionHash empties it together with specialAttackStartTime and rejoinCount.
	/// </summary>
	public string hash;
	public DateTime specialAttackStartTime = new DateTime();
	public uint[] enemySets;
	public List<DropUnitData> dropUnitsData;
	public List<DropGemData> dropGemsData;

	public string searchRoomId;
	public string inputRoomPassword;

	public uint rejoinCount = 0;

	public DateTime lastNekobaaVisit;
	public Dictionary<string, bool[]> pointShopFilter;

	/// <summary>
	/// Load assigns this after reading, so the slot always comes from the call; Save(this.saveSlot)
	/// writes back to that slot, while a plain Save() writes slot 0.
	/// </summary>
	[NonSerialized]
	public int saveSlot = 0;
	public RoomSettingData roomSetting;
	public List<string> playActions;

	/// <summary>
	/// Value shown in the UI, moved one step per UpdateStaminaForDisplay call toward the real
	/// stamina.
	/// </summary>
	public int staminaForDisplay = 0;

	public byte product_limit_lift_flag;

	public int lastEulaUpdate = 0;
	public int ruleDataUpdate = 0;

	public int lastAccessDay = 0;

	public string birthDay;

	/// <summary>
	/// Writable only through SavePvPRanking and exposed read-only by pvpRanking.
	/// </summary>
	private int _pvpRanking = 0;

	/// <summary>
	/// Time, in TimeUtility.GetNowTime units, from which UpdatePvPEnergy measures elapsed time; it
	/// is advanced by whole recovery intervals only.
	/// </summary>
	public int _pvpLastUpdate = 0;

	/// <summary>
	/// Starts zeroed; Reset replaces it with the instance marked by uint.MaxValue.
	/// </summary>
	public OpponentPlayerData opponentPlayerData = new OpponentPlayerData();

	public RtPvPData rtpvpData = new RtPvPData();
	public RtPvP2Data rtpvp2Data = new RtPvP2Data();
	public bool isMatchingHash = false;
	public int leagueSeasonType;
	public bool isTowerFirstTime;
	public List<TowerTeamData> towerTeams;
	public uint[] towerUsedTeams;
	public uint towerDefeat = 0;
	/// <summary>
	/// Per mission id string, a comma-separated list of map ids; see GetTowerNekobaaPoint.
	/// </summary>
	public Dictionary<string, string> isGetTowerNekobaaPoint;

	/// <summary>
	/// Reference time for UpdateLeagueStamina, advanced the same way as _pvpLastUpdate.
	/// </summary>
	public int leagueLastUpdate = 0;
	public uint leagueFrameId = 0;
	/// <summary>
	/// Last league frame seen; UpdateLeagueFrameId compares frame_id and rtpvp2_id against it.
	/// </summary>
	public RtPvP2FrameInfoData leagueFrameInfo = new RtPvP2FrameInfoData();
	public uint leagueBenefitSeasonId = 0;

	public string friendBattleRoomId = string.Empty;
	public DateTime friendBattleSetTime = DateTime.MinValue;
	public uint recoverUnitTypeVersion = 0;

	public LeagueItemInfo leagueItemInfo = new LeagueItemInfo();

	public bool isLeagueOpenState = false;
	#endregion

	#region プロパティ
	public NetworkManager.ResAuth authData
	{
		get
		{
			return this._authData;
		}
		set
		{
			this._authData = value;
		}
	}

	public NetworkManager.ResPlayer playerData
	{
		get
		{
			return this._playerData;
		}
		set
		{
			this._playerData = value;
		}
	}

	public NetworkManager.ResDate dateData
	{
		get
		{
			return this._dateData;
		}
		set
		{
			this._dateData = value;
		}
	}

	/// <summary>
	/// Read-only view; assignment goes through SavePvPRanking, which does not save.
	/// </summary>
	public int pvpRanking
	{
		get
		{
			return this._pvpRanking;
		}
	}

	private NetworkManager.ResBoxList _boxListData = null;

	public NetworkManager.ResBoxList boxListData
	{
		get
		{
			return this._boxListData;
		}
		set
		{
			_boxListData = value;
		}
	}
	#endregion

	/// <summary>
	/// Runs SetupAfterDeserialize so towerTeams, isGetTowerNekobaaPoint and newBeginners exist even
	/// on a brand-new instance; Deserialize runs it again after the fields are filled from the
	/// save.
	/// </summary>
	public UserInfo()
	{
		SetupAfterDeserialize();
	}

	/// <summary>
	/// True once any non-empty birthday string is stored; ClearBirthDay and ResetAccountData make
	/// it false by storing an empty string.
	/// </summary>
	public bool isBirthDay
	{
		get
		{
			return !string.IsNullOrEmpty(this.birthDay);
		}
	}

	/// <summary>
	/// Compares by chara_no, not chara_id; a null list or argument yields false.
	/// </summary>
	public bool IsNewChara(CharaData _charaData)
	{
		if (this.newCharas == null || _charaData == null)
		{
			return false;
		}
		else
		{
			return this.newCharas.Contains(_charaData.chara_no);
		}
	}

	/// <summary>
	/// Keyed by chara_no. Nothing is saved here; within SetItemSaveInfoData the flag is persisted
	/// by the Save that ends that method.
	/// </summary>
	public void AddNewChara(CharaData _charaData)
	{
		if (this.newCharas == null || _charaData == null)
		{
			this.newCharas = new List<ulong>();
		}

		if (!this.newCharas.Contains(_charaData.chara_no))
		{
			this.newCharas.Add(_charaData.chara_no);
		}
	}

	/// <summary>
	/// Uses the current stageId field rather than a parameter; ids below 1 count as unset.
	/// </summary>
	public bool IsBeginnerSignScrollStageId()
	{
		if (this.stageId < 1)
		{
			return false;
		}
		else
		{
			return this.beginnerSignScrollStageIds.Contains(stageId);
		}
	}
	/// <summary>
	/// Records the current stageId and saves only when it was not already present, so repeated
	/// calls write nothing.
	/// </summary>
	public void AddBeginnerSignScrollStageId()
	{
		if (this.beginnerSignScrollStageIds == null)
		{
			this.beginnerSignScrollStageIds = new List<int>();
		}

		if (!this.beginnerSignScrollStageIds.Contains(stageId))
		{
			this.beginnerSignScrollStageIds.Add(stageId);
		}
		else
		{
			return;
		}
		Save();
	}

	/// <summary>
	/// A null list is replaced without saving; otherwise the list is emptied and saved.
	/// </summary>
	public void DeleteBeginnerSignScrollStageId()
	{
		if (this.beginnerSignScrollStageIds == null)
		{
			this.beginnerSignScrollStageIds = new List<int>();
			return;
		}
		else
		{
			this.beginnerSignScrollStageIds.Clear();
		}
		Save();
	}
	/// <summary>
	/// Material ids below 1 are never treated as new.
	/// </summary>
	public bool IsNewCharaMaterial(uint _chara_id)
	{
		if (_chara_id < 1)
		{
			return false;
		}
		else
		{
			return this.newCharaMaterials.Contains(_chara_id);
		}
	}

	/// <summary>
	/// Keyed by the material's chara_id; nothing is saved here.
	/// </summary>
	public void AddNewCharaMaterial(CharaMaterialData _charaMaterialData)
	{
		if (this.newCharaMaterials == null || _charaMaterialData == null)
		{
			this.newCharaMaterials = new List<uint>();
		}

		if (!this.newCharaMaterials.Contains(_charaMaterialData.chara_id))
		{
			this.newCharaMaterials.Add(_charaMaterialData.chara_id);
		}
	}

	public void DeleteNewChara(CharaData _charaData)
	{
		if (this.newCharas == null || _charaData == null)
		{
			return;
		}

		if (this.newCharas.Contains(_charaData.chara_no))
		{
			this.newCharas.Remove(_charaData.chara_no);
		}
	}

	/// <summary>
	/// Both object overloads forward to the uint version with chara_id, which for CharaData differs
	/// from the chara_no key used by newCharas.
	/// </summary>
	public void DeleteNewCharaMaterial(CharaData _charaData)
	{
		if (this.newCharaMaterials == null || _charaData == null)
		{
			return;
		}
		this.DeleteNewCharaMaterial(_charaData.chara_id);
	}
	public void DeleteNewCharaMaterial(CharaMaterialData _charaMaterialData)
	{
		if (this.newCharaMaterials == null || _charaMaterialData == null)
		{
			return;
		}

		this.DeleteNewCharaMaterial(_charaMaterialData.chara_id);
	}

	/// <summary>
	/// Removing an id that is not listed does nothing; nothing is saved.
	/// </summary>
	public void DeleteNewCharaMaterial(uint _chara_id)
	{
		if (this.newCharaMaterials == null)
		{
			return;
		}

		if (this.newCharaMaterials.Contains(_chara_id))
		{
			this.newCharaMaterials.Remove(_chara_id);
		}

	}

	public bool IsNewFriend(ulong _friend_player_id)
	{
		if (this.newFriends == null)
		{
			return false;
		}
		else
		{
			return this.newFriends.Contains(_friend_player_id);
		}
	}

	/// <summary>
	/// Returns true only when the id was not listed before, so the caller can react to the first
	/// occurrence.
	/// </summary>
	public bool AddNewFriend(ulong _friend_player_id)
	{
		bool is_new = false;
		if (this.newFriends == null)
		{
			this.newFriends = new List<ulong>();
		}

		if (!this.newFriends.Contains(_friend_player_id))
		{
			this.newFriends.Add(_friend_player_id);
			is_new = true;
		}

		return is_new;
	}
	public void DeleteNewFriend(ulong _friend_player_id)
	{
		if (this.newFriends == null)
		{
			return;
		}

		if (this.newFriends.Contains(_friend_player_id))
		{
			this.newFriends.Remove(_friend_player_id);
		}
	}

	/// <summary>
	/// A mission counts as new only when flagged and not yet present in playerData.u_mission, whose
	/// keys are mission ids as decimal strings; without playerData it is false.
	/// </summary>
	public bool IsNewMission(uint _mission_id)
	{
		if (this.newMissions == null)
		{
			return false;
		}
		if (playerData == null)
		{
			return false;
		}
		return this.newMissions.Contains(_mission_id) && !this.playerData.u_mission.ContainsKey(_mission_id.ToString());
	}

	public void AddNewMission(uint _mission_id)
	{
		if (this.newMissions == null)
		{
			this.newMissions = new List<uint>();
		}

		if (!this.newMissions.Contains(_mission_id))
		{
			this.newMissions.Add(_mission_id);
		}
	}
	public void DeleteNewMission(uint _mission_id)
	{
		if (this.newMissions == null)
		{
			return;
		}

		if (this.newMissions.Contains(_mission_id))
		{
			this.newMissions.Remove(_mission_id);
		}
	}

	/// <summary>
	/// Replaces the whole list with the single id.
	/// </summary>
	public void SetSupportCharas(uint _chara_id)
	{
		supportCharas.Clear();
		supportCharas.Add(_chara_id);
	}

	/// <summary>
	/// Rebuilds the list from character data, skipping null entries and collapsing repeated
	/// chara_id values.
	/// </summary>
	public void SetSupportCharas(List<CharaData> _charaDatas)
	{
		supportCharas.Clear();

		foreach (CharaData charaData in _charaDatas)
		{
			if (charaData == null)
			{
				continue;
			}
			if (!supportCharas.Contains(charaData.chara_id))
			{
				supportCharas.Add(charaData.chara_id);
			}
		}
	}

	/// <summary>
	/// SupportCharaListからアルバムに追加する
	/// </summary>
	public void AddSupportCharasToAlbum()
	{
		// AddNewAlbums flags the ids first; AddCharaBookData then creates book entries with flag 0
		// only for ids lacking one, and its own AddNewAlbum call finds them already flagged.
		this.AddNewAlbums(supportCharas);
		this.AddCharaBookData(supportCharas, 0);
	}

	public bool IsNewAlbum(uint _chara_id)
	{
		if (this.newAlbums == null)
		{
			return false;
		}
		else
		{
			return this.newAlbums.Contains(_chara_id);
		}
	}

	public void AddNewAlbum(uint _chara_id)
	{
		if (this.newAlbums == null)
		{
			this.newAlbums = new List<uint>();
		}

		if (!this.newAlbums.Contains(_chara_id))
		{
			this.newAlbums.Add(_chara_id);
		}
	}

	/// <summary>
	/// Forwards each id to the single-id overload, which recreates a null list and skips
	/// duplicates.
	/// </summary>
	public void AddNewAlbums(List<uint> _chara_ids)
	{
		foreach (uint chara_id in _chara_ids)
		{
			this.AddNewAlbum(chara_id);
		}
	}

	/// <summary>
	/// Same as the id overload but reads chara_id from each CharaData.
	/// </summary>
	public void AddNewAlbum(List<CharaData> _charaDatas)
	{
		if (this.newAlbums == null)
		{
			this.newAlbums = new List<uint>();
		}

		foreach (CharaData charaData in _charaDatas)
		{
			if (!this.newAlbums.Contains(charaData.chara_id))
			{
				this.newAlbums.Add(charaData.chara_id);
			}
		}
	}

	public void DeleteNewAlbum(uint _chara_id)
	{
		if (this.newAlbums == null)
		{
			return;
		}

		if (this.newAlbums.Contains(_chara_id))
		{
			this.newAlbums.Remove(_chara_id);
		}
	}
	/// <summary>
	/// 新しく達成したビギナーアチーブメントがあるかどうかを返す
	/// </summary>
	/// <returns></returns>
	public bool IsNewBeginner()
	{
		if (this.newBeginners == null)
		{
			return false;
		}
		else
		{
			return (this.newBeginners.Count > 0);
		}
	}

	/// <summary>
	/// ビギナーアチーブメントを"達成状態"で増やす
	/// </summary>
	/// <param name="_achievementIds">新しく"達成状態"にさせるビギナーアチーブメントのId配列</param>
	public void AddNewBeginner(List<uint> _achievementIds)
	{
		if (this.newBeginners == null)
		{
			this.newBeginners = new List<uint>();
		}

		bool add = false;
		foreach (uint achievementId in _achievementIds)
		{
			// Only ids below 2000 are accepted; other ids in the argument are ignored. One Save
			// runs after the loop, and only if at least one id was added.
			if ((achievementId < 2000u) && !this.newBeginners.Contains(achievementId))
			{
				this.newBeginners.Add(achievementId);
				add = true;
			}
		}

		if (add)
		{
			Save();
		}
	}

	/// <summary>
	/// Saves only when an id was actually removed.
	/// </summary>
	public void RemoveNewBeginner(uint _achievementId)
	{
		if (this.newBeginners == null)
		{
			return;
		}

		if (this.newBeginners.Contains(_achievementId))
		{
			this.newBeginners.Remove(_achievementId);
			Save();
		}
	}

	/// <summary>
	/// Empties the list in memory without saving.
	/// </summary>
	public void ClearNewBeginner()
	{
		if (this.newBeginners == null)
		{
			this.newBeginners = new List<uint>();
		}

		this.newBeginners.Clear();
	}

	/// <summary>
	/// 取得済みアチーブメントの個数を返す
	/// </summary>
	/// <returns></returns>
	public int GetAchievementsCount()
	{
		if (this.getAchievementList == null)
		{
			return 0;
		}
		else
		{
			return this.getAchievementList.Count;
		}
	}

	/// <summary>
	/// アチーブメントを"達成状態"で増やす
	/// </summary>
	/// <param name="_achievements">新しく"達成状態"にさせるアチーブメントの配列</param>
	public void AddGetAchievements(List<AchievementKeyData> _achievements)
	{
		if (this.getAchievementList == null)
		{
			this.getAchievementList = new List<AchievementKeyData>();
		}

		// Daily achievements are stamped with this date in yyyy-MM-dd form, the same form the
		// daily read checks compare.
		System.DateTime now = TimeUtility.GetNow();
		string dailyDate = now.ToString("yyyy-MM-dd");

		bool isChangeAchievements = false;
		foreach (AchievementKeyData _achievement in _achievements)
		{
			// Tutorial achievements are never recorded. Daily ones are checked with
			// FindIndexFromAchievementKeyList, which receives the whole key data; all others match
			// on achievement_id alone, so a non-daily achievement is stored at most once.
			var _achievementCategory = ExternalData.instance.GetAchievementCategory(_achievement.achievement_id);
			if (_achievementCategory == ShinobiAchievementsAsset.AchievementsCategory.Tutorial && _achievementCategory != null)//チュートリアルは除外
			{
				continue;
			}
			bool isExist = false;
			if (_achievementCategory == ShinobiAchievementsAsset.AchievementsCategory.Daily && _achievementCategory != null)
			{
				int index = ExternalData.instance.FindIndexFromAchievementKeyList(this.getAchievementList, _achievement);
				isExist = index >= 0;
				if (!isExist)
				{
					// Only an entry not yet found gets the date, and the incoming object itself is
					// modified and then stored, so the caller's instance carries the date as well.
					_achievement.daily_date = dailyDate;
				}
			}
			else
			{
				AchievementKeyData find = this.getAchievementList.Find((AchievementKeyData data) =>
				{
					return data.achievement_id == _achievement.achievement_id;
				});
				isExist = find != null;
			}

			if (!isExist)
			{
				getAchievementList.Add(_achievement);
				isChangeAchievements = true;
			}
		}

		// One Save for the whole batch, skipped when nothing was new.
		if (isChangeAchievements)
		{
			Save();
		}
	}

	/// <summary>
	/// アチーブメントを"達成状態"から追加される前の状態に戻す
	/// </summary>
	/// <param name="_achievements">対象のアチーブメントの配列</param>
	public void RemoveGetAchievements(List<AchievementKeyData> _achievements)
	{
		if (this.getAchievementList == null)
		{
			return;
		}

		bool isChanged = false;

		foreach (AchievementKeyData _achievement in _achievements)
		{
			// Removes at most one matching entry per requested achievement, and saves once at the
			// end if anything was removed.
			int index = ExternalData.instance.FindIndexFromAchievementKeyList(this.getAchievementList, _achievement);
			if (index >= 0)
			{
				this.getAchievementList.RemoveAt(index);
				isChanged = true;
			}
		}

		if (isChanged)
		{
			Save();
		}
	}

	/// <summary>
	/// 取得済みアチーブメントを全て削除する
	/// </summary>
	public void ClearGetAchievements()
	{
		// Empties the list in memory without saving.
		if (this.getAchievementList == null)
		{
			this.getAchievementList = new List<AchievementKeyData>();
		}

		this.getAchievementList.Clear();
	}

	/// <summary>
	/// アチーブメントが既読かどうかを返す
	/// </summary>
	/// <param name="_achievementId">アチーブメントId</param>
	/// <returns></returns>
	public bool IsSawAchievements(uint _achievementId)
	{
		if (this.sawAchievements == null)
		{
			return false;
		}
		bool flag = this.sawAchievements.Contains(_achievementId);
		return flag;
	}

	/// <summary>
	/// デイリーアチーブメントが指定の日付で既読かどうかを返す
	/// </summary>
	/// <param name="_daily_date">日付</param>
	/// <param name="_achievementId">アチーブメントId</param>
	/// <returns></returns>
	public bool IsSawDailyAchievements(string _daily_date, uint _achievementId)
	{
		if (this.sawDailyAchievementKeyDataList == null)
		{
			return false;
		}
		AchievementKeyData _achievementKeyData = new AchievementKeyData(_achievementId, _daily_date);
		// Both the id and the exact date string must match, so a daily achievement read on another
		// date counts as unread.
		bool flag = this.sawDailyAchievementKeyDataList.Exists((AchievementKeyData x) => { return x.achievement_id == _achievementId && x.daily_date == _daily_date; });
		return flag;
	}

	/// <summary>
	/// アチーブメントを既読にする
	/// </summary>
	/// <param name="_achievementId">アチーブメントId</param>
	public void AddSawAchievements(uint _achievementId)
	{
		if (this.sawAchievements == null)
		{
			this.sawAchievements = new List<uint>();
		}
		bool flag = this.sawAchievements.Contains(_achievementId);

		if (!flag)
		{
			this.sawAchievements.Add(_achievementId);
			Save();
		}
	}

	/// <summary>
	/// デイリーアチーブメントを日付付きで既読にする
	/// </summary>
	/// <param name="_daily_date">日付</param>
	/// <param name="_achievementId">アチーブメントId</param>
	public void AddSawDailyAchievementList(string _daily_date, uint _achievementId)
	{
		if (this.sawDailyAchievementKeyDataList == null)
		{
			this.sawDailyAchievementKeyDataList = new List<AchievementKeyData>();
		}

		// Same id-and-date test as IsSawDailyAchievements; a new pair is appended and saved, a
		// known pair is ignored.
		bool flag = this.sawDailyAchievementKeyDataList.Exists((AchievementKeyData x) => { return x.achievement_id == _achievementId && x.daily_date == _daily_date; });
		if (!flag)
		{
			this.sawDailyAchievementKeyDataList.Add(new AchievementKeyData(_achievementId, _daily_date));
			Save();
		}
	}

	/// <summary>
	/// 指定のジェムショップ商品が既読かどうかを返す
	/// </summary>
	/// <param name="_jewel_shop_id">ジェムショップId</param>
	public bool IsSawJewelShopItems(uint _jewel_shop_id)
	{
		// A missing list is created and saved at once, and the answer is false because nothing can
		// have been seen yet.
		if (this.sawJewelShopItems == null)
		{
			this.sawJewelShopItems = new List<uint>();
			Save();
			return false;
		}
		return this.sawJewelShopItems.Contains(_jewel_shop_id);
	}

	/// <summary>
	/// Returns true when the item was unread and is now marked; unlike the null path of the Is
	/// method, nothing is saved.
	/// </summary>
	public bool AddSawJewelShopItems(uint _jewel_shop_id)
	{
		if (this.sawJewelShopItems == null)
		{
			this.sawJewelShopItems = new List<uint>();
		}

		//未読の商品があった時
		if (!this.sawJewelShopItems.Contains(_jewel_shop_id))
		{
			this.sawJewelShopItems.Add(_jewel_shop_id);
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// 指定の期間限定ジェムショップ商品が既読かどうかを返す
	/// </summary>
	/// <param name="_jewel_shop_id">期間限定ジェムショップId</param>
	public bool IsSawJewelLimitedShopItems(uint _jewel_shop_id)
	{
		if (this.sawJewelLimitedShopItems == null)
		{
			this.sawJewelLimitedShopItems = new List<uint>();
			Save();
			return false;
		}
		return this.sawJewelLimitedShopItems.Contains(_jewel_shop_id);
	}

	public bool AddSawJewelLimitedShopItems(uint _jewel_shop_id)
	{
		if (this.sawJewelLimitedShopItems == null)
		{
			this.sawJewelLimitedShopItems = new List<uint>();
		}

		//未読の商品があった時
		if (!this.sawJewelLimitedShopItems.Contains(_jewel_shop_id))
		{
			this.sawJewelLimitedShopItems.Add(_jewel_shop_id);
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// アチーブメント開始時のプレイヤーランクを記録する（保存しない）
	/// </summary>
	/// <param name="_achievementOpenId">アチーブメントId</param>
	public void SetStartAchievementRank(uint _achievementOpenId)
	{
		// Records only the first start rank per id, and only when player status is available;
		// nothing is saved.
		if (!startAchievementRankList.ContainsKey(_achievementOpenId.ToString()) && playerData != null && playerData.u_status != null)
		{
			startAchievementRankList.Add(_achievementOpenId.ToString(), playerData.u_status.player_rank);
		}
	}

	/// <summary>
	/// アチーブメント開始時のプレイヤーランクを返す
	/// </summary>
	/// <param name="_achievementId">アチーブメントId</param>
	public uint GetStartAchievementRank(uint _achievementId)
	{
		// Fills a missing entry from the current rank and saves, then reads it; the final lookup
		// needs the key to exist, which requires either an earlier record or available player
		// status.
		if (!startAchievementRankList.ContainsKey(_achievementId.ToString()) && playerData != null && playerData.u_status != null)
		{
			startAchievementRankList.Add(_achievementId.ToString(), playerData.u_status.player_rank);
			Save();
		}
		return startAchievementRankList[_achievementId.ToString()];
	}

	/// <summary>
	/// アチーブメント開始ランクをリセットする（デバッグ用）
	/// </summary>
	public void DebugResetStartAchievementRank()
	{
		// Replaces the map with an empty one without saving.
		startAchievementRankList = new Dictionary<string, uint>();
	}

	public void DebugResetRuleViewData()
	{
		ruleDataUpdate = 0;
	}

	/// <summary>
	/// カテゴリ開放が未読なら既読にしてtrueを返す
	/// </summary>
	/// <param name="_achievementCategoryId">カテゴリId</param>
	public bool IsSawAchievementOpenRank(int _achievementCategoryId)
	{
		// Reports true once per category: the first call for an unseen id records it with a save
		// and returns true, later calls return false. When the list was null it is created and
		// false is returned without recording the id.
		if (this.sawAchievementCategoryOpenRankList == null)
		{
			this.sawAchievementCategoryOpenRankList = new List<int>();
			return false;
		}

		bool ret = this.sawAchievementCategoryOpenRankList.Contains(_achievementCategoryId);

		if (!ret)
		{
			AddSawAchievementOpenRank(_achievementCategoryId);
			return true;
		}

		return false;
	}

	/// <summary>
	/// カテゴリ開放を既読にする
	/// </summary>
	/// <param name="_achievementCategoryId">カテゴリId</param>
	public void AddSawAchievementOpenRank(int _achievementCategoryId)
	{
		if (this.sawAchievementCategoryOpenRankList == null)
		{
			this.sawAchievementCategoryOpenRankList = new List<int>();
		}

		//未読の場合
		if (!this.sawAchievementCategoryOpenRankList.Contains(_achievementCategoryId))
		{
			this.sawAchievementCategoryOpenRankList.Add(_achievementCategoryId);
			Save();
		}
	}

	/// <summary>
	/// 指定idの取得済みアチーブメントを返す
	/// </summary>
	public Net.AchievementKeyData FindGetAchievement(uint id)
	{
		// Returns the first obtained entry whose id matches, or null; for a daily achievement
		// stored on several dates that is the entry added earliest.
		Net.AchievementKeyData _achievementKeyData = getAchievementList.Find((Net.AchievementKeyData data) => { return data.achievement_id == id; });
		return _achievementKeyData;

	}
	#region 初見表示系

	/// <summary>
	/// Narrows to int without a range check and does not save.
	/// </summary>
	public void SavePvPRanking(uint _ranking)
	{
		_pvpRanking = (int)_ranking;
	}

	public void SetHardMissionState(HardMissionState _state)
	{
		// Any state may be set until IsOpen is stored; after that the call is ignored and nothing
		// is saved.
		if (hardMissionState != HardMissionState.IsOpen)
		{
			hardMissionState = _state;
			Save();
		}
	}

	public void SetGaidenMissionState(HardMissionState _state)
	{
		if (gaidenMissionState != HardMissionState.IsOpen)
		{
			gaidenMissionState = _state;
			Save();
		}
	}
	#endregion
	#region ミッション情報リセット
	/// <summary>
	/// Clears mission progress in memory only.
	/// </summary>
	public void ResetMissionHash()
	{
		this.hash = string.Empty;
		this.specialAttackStartTime = new DateTime();
		this.rejoinCount = 0;
	}

	public void TransitHomeReset()
	{
		ClearMissionHash(true);
	}

	/// <summary>
	/// Nothing happens when no mission hash is set; passing false lets callers fold the change into
	/// a later save.
	/// </summary>
	public void ClearMissionHash(bool autosave = true)
	{
		if (!string.IsNullOrEmpty(hash))
		{
			ResetMissionHash();
			if (autosave)
			{
				Save();
			}
		}
	}
	public void IncrementRejoinCount()
	{
		this.rejoinCount++;
	}
	#endregion
	/// <summary>
	/// Compares only the day-of-month number and saves only when it differs from the stored one.
	/// </summary>
	public void SetLastAccessDay()
	{
		if (this.lastAccessDay != TimeUtility.GetNow().Day)
		{
			this.lastAccessDay = TimeUtility.GetNow().Day;
			Save();
		}
	}

	/// <summary>
	/// True when the stored rule version differs from the current one, meaning the rules must be
	/// shown again; SetRuleData records the version and saves, and DebugResetRuleViewData stores 0.
	/// </summary>
	public bool isAgreeEula(int _nowRuleVersion)
	{
		return this.ruleDataUpdate != _nowRuleVersion;
	}

	public void SetRuleData(int _nowRuleVersion)
	{
		this.ruleDataUpdate = _nowRuleVersion;
		Save();
	}

	/// <summary>
	/// Stored as an int and turned into a DateTime by TimeUtility.GetDateTimeUTC in the getters
	/// below; 0 is the value after a reset.
	/// </summary>
	public int gdprLastAgreementConfirmAdTracking = 0;

	public int gdprLastAgreementConfirmAnalytics = 0;
	/// <summary>
	/// 最新のGDPRバージョンを保存
	/// </summary>
	/// <param name="nowGDPRAgree"></param>
	public void SetGDPRAgreementAdTracking(int nowGDPRAgree)
	{
		// This setter and the one below do not save.
		this.gdprLastAgreementConfirmAdTracking = nowGDPRAgree;
	}

	/// <summary>
	/// 最新のGDPRバージョンを保存
	/// </summary>
	/// <param name="nowGDPRAgree"></param>
	public void SetGDPRAgreementAnalytics(int nowGDPRAgree)
	{
		this.gdprLastAgreementConfirmAnalytics = nowGDPRAgree;
	}

	/// <summary>
	/// GDPR同意情報をリセットする（デバッグ用）
	/// </summary>
	public void DebugResetGDPRLastAgreement()
	{
		this.gdprLastAgreementConfirmAdTracking = 0;
		this.gdprLastAgreementConfirmAnalytics = 0;
	}

	public DateTime GetGDPRLastAgreementAdTracking()
	{
		return TimeUtility.GetDateTimeUTC(this.gdprLastAgreementConfirmAdTracking);
	}

	public DateTime GetGDPRLastAgreementAnalytics()
	{
		return TimeUtility.GetDateTimeUTC(this.gdprLastAgreementConfirmAnalytics);
	}
	#region プレイヤーIDを利用者用の文字列化に変換
	/// <summary>
	/// Zero-pads to at least 12 digits for display, so 12345 becomes "000000012345"; longer ids are
	/// printed in full.
	/// </summary>
	public static string ToPlayerId(ulong playerId)
	{
		return playerId.ToString("D12");
	}
	#endregion
	#region 国・地域と言語

	/// <summary>
	/// 国・言語を初回に選択した場合true
	/// </summary>
	/// <returns></returns>
	public bool IsSelectCountry()
	{
		return this.is_select_country;
	}

	public void SetVoiceCode(LanguageStringParams.LANGUAGE language)
	{
	}

	/// <summary>
	/// Returns ja whatever has been set.
	/// </summary>
	public LanguageStringParams.LANGUAGE GetVoiceCode()
	{
		return LanguageStringParams.LANGUAGE.ja;
	}

	/// <summary>
	/// 日本版の場合、国設定を日本に戻す
	/// </summary>
	public void ResetJapanCountrySetting()
	{
		// Acts only on Japan builds, restoring language 0, "JP" and region 1 in memory without
		// saving.
		if (!SystemConfig.isJapanRom)
		{
			return;
		}
		language = 0;
		country_code = "JP";
		region_code = 1;
	}
	#endregion

	#region ダウンロードデータ
	/// <summary>
	/// A stage and demo id pair recorded once that demo has been played.
	/// </summary>
	[Serializable]
	public class PlayedEventDemoData
	{
		public uint stageId;
		public uint demoId;

		public PlayedEventDemoData()
		{
			stageId = 0;
			demoId = 0;
		}

		public PlayedEventDemoData(uint _stageId, uint _demoId)
		{
			stageId = _stageId;
			demoId = _demoId;
		}
	}

	/// <summary>
	/// Matches by field values, so any stored entry with the same stage and demo ids counts.
	/// </summary>
	public bool isPlayedEventDemo(uint _stageId, uint _demoId)
	{
		return this.playedEventDemoData.Find((PlayedEventDemoData data) =>
		{
			return data.stageId == _stageId && data.demoId == _demoId;
		}) != null;
	}
	public void AddPlayedEventDemo(uint _stageId, uint _demoId)
	{
		PlayedEventDemoData data = new PlayedEventDemoData(_stageId, _demoId);
		if (!this.playedEventDemoData.Contains(data))
		{
			this.playedEventDemoData.Add(data);
		}
	}

	/// <summary>
	/// Empties the played list and saves.
	/// </summary>
	public void ClearPlayedEventDemo()
	{
		this.playedEventDemoData.Clear();
		Save();
	}

	/// <summary>
	/// アプリレビューの促しを一度だけ行う
	/// </summary>
	/// <returns>既に促し済みならtrue</returns>
	public bool OpenApplicationReview()
	{
		// The first call sets and saves the flag and returns false so the prompt is shown; every
		// later call returns true.
		if (!this.isApplicationReview)
		{
			this.isApplicationReview = true;
			Save();
			return false;
		}
		return true;
	}

	#endregion
	/// <summary>
	/// フレンドデータが設定されているか
	/// </summary>
	public bool isFriendData
	{
		get
		{
			// Needs a friend object with a non-zero chara_id, so a default FriendData counts as
			// unset.
			return friendData != null && friendData.chara_id != 0;
		}
	}
	/// <summary>
	/// 説明の表示回数を加算する
	/// </summary>
	/// <param name="_descriptionNo">説明番号</param>
	/// <param name="_count">新規登録時の回数</param>
	public void AddPlayDescriptionCount(int _descriptionNo, int _count = 1)
	{
		// An existing counter grows by 1 whatever _count is; _count only seeds a new entry. A
		// first call with _count 2 stores 2, and the next call makes it 3.
		if (playDescriptionCounterList.ContainsKey(_descriptionNo.ToString()))
		{
			playDescriptionCounterList[_descriptionNo.ToString()] = playDescriptionCounterList[_descriptionNo.ToString()] + 1;
		}
		else
		{
			playDescriptionCounterList.Add(_descriptionNo.ToString(), _count);
		}
	}

	/// <summary>
	/// Same counting rule as for descriptions; nothing is saved here.
	/// </summary>
	public void AddPlayNewsCount(int _newsNo, int _count = 1)
	{
		if (playNewsCounterList.ContainsKey(_newsNo.ToString()))
		{
			playNewsCounterList[_newsNo.ToString()] = playNewsCounterList[_newsNo.ToString()] + 1;
		}
		else
		{
			playNewsCounterList.Add(_newsNo.ToString(), _count);
		}
	}

	/// <summary>
	/// 説明の表示日を現在日付で記録し、表示するかどうかを返す
	/// </summary>
	/// <param name="_descriptionNo">説明番号</param>
	public bool UpdatePlayDescriptionDate(int _descriptionNo, int dayLimit)
	{
		// The time part is dropped so comparisons work per calendar day.
		DateTime nowDate = TimeUtility.GetNow().Date;

		//新規登録
		if (!playDescriptionDateList.ContainsKey(_descriptionNo.ToString()))
		{
			// The first request for a number is always shown and records today.
			playDescriptionDateList.Add(_descriptionNo.ToString(), nowDate);
			Save();
			return true;
		}

		switch (dayLimit)
		{
			// No day limit: shown every time after the first.
			case (int)DescriptionDisplayData.DayLimitMode.None:
				return true;

			case (int)DescriptionDisplayData.DayLimitMode.One:

				// Shown at most once per day: last shown yesterday gives true and today's date is
				// stored and saved, shown earlier today gives false.
				if (playDescriptionDateList[_descriptionNo.ToString()].CompareTo(nowDate) != 0)
				{
					playDescriptionDateList[_descriptionNo.ToString()] = nowDate;
					Save();
					return true;
				}
				break;

			// Any other mode is never shown again after the first time.
			default:
				break;
		}
		return false;
	}

	/// <summary>
	/// 指定した説明番号に対する表示回数を返す
	/// </summary>
	/// <param name="_descriptionNo">キャラ図解の説明番号</param>
	/// <returns></returns>
	public int GetPlayDescriptionCount(int _descriptionNo)
	{
		// Only numbers already in playDescriptionNo have a count; a missing counter is filled with
		// 1 in memory.
		if (playDescriptionNo.Contains(_descriptionNo))
		{
			if (!playDescriptionCounterList.ContainsKey(_descriptionNo.ToString()))
			{
				playDescriptionCounterList.Add(_descriptionNo.ToString(), 1);
			}
			return playDescriptionCounterList[_descriptionNo.ToString()];
		}
		return 0;
	}

	public int GetPlayNewsCount(int _newsnNo)
	{
		// Unknown numbers are inserted with 0 in memory only.
		if (!playNewsCounterList.ContainsKey(_newsnNo.ToString()))
		{
			playNewsCounterList.Add(_newsnNo.ToString(), 0);
		}
		return playNewsCounterList[_newsnNo.ToString()];
	}

	/// <summary>
	/// Needs playerData.u_status; the static overload returns the rank field of the table row
	/// ExternalData gives for that rank.
	/// </summary>
	public int GetNeedExp()
	{
		return GetNeedExp((int)this.playerData.u_status.player_rank);
	}

	public static int GetNeedExp(int rank)
	{
		return ExternalData.instance.GetRankTable(rank).rank;
	}

	/// <summary>
	/// Maximum stamina for the current rank, read from the rank table.
	/// </summary>
	public uint GetStamina()
	{
		return GetStamina((int)this.playerData.u_status.player_rank);
	}

	public static uint GetStamina(int rank)
	{
		return ExternalData.instance.GetRankTable(rank).stamina;
	}

	public bool IsMaxStamina()
	{
		// Exact equality with the rank maximum; stamina above the cap does not count.
		return this.GetStamina() == this.playerData.u_status.stamina;
	}

	public static int GetMaxFp()
	{
		return 2500;
	}

	/// <summary>
	/// Deck cost limit for the current rank, read from ExternalData.instance.playerParamInfo.
	/// </summary>
	public int GetDeckCost()
	{
		return GetDeckCost((uint)this.playerData.u_status.player_rank);
	}

	public static int GetDeckCost(uint rank)
	{
		return (int)ExternalData.instance.playerParamInfo.GetCost(rank);
	}

	/// <summary>
	/// Adds one stamina per full recovery interval elapsed since last, capped at the rank maximum,
	/// and returns the time until the next point; negative elapsed time counts as 0. With recovery
	/// time 300 and last 750 units ago: increase 2, stamina +2 then clamped,
	/// stamina_next_recovery_time += 600, return 300. With 100 elapsed: nothing changes and 200 is
	/// returned.
	/// </summary>
	public int UpdateStamina(int last)
	{
		if (this.playerData == null || this.playerData.u_status == null)
		{
			return 0;
		}

		int now = TimeUtility.GetNowTime();
		int lastOffset = Mathf.Max(0, now - last);

		// A recovery time below 1 would divide by zero, so the stored next-recovery value is
		// returned unchanged.
		if (this.playerData.u_status.stamina_recovery_time < 1)
		{
			return (int)this.playerData.u_status.stamina_next_recovery_time;
		}

		int increase = Mathf.FloorToInt((float)lastOffset / (float)this.playerData.u_status.stamina_recovery_time);

		int nextRecoveryTime = 0;
		if (increase > 0)
		{
			this.playerData.u_status.stamina += (uint)increase;

			int maxStamina = (int)GetStamina();
			this.playerData.u_status.stamina = (uint)Mathf.Min((int)this.playerData.u_status.stamina, maxStamina);
			// Advances by whole intervals only, even when clamping dropped some of the added
			// points.
			this.playerData.u_status.stamina_next_recovery_time += (uint)(this.playerData.u_status.stamina_recovery_time * increase);
			nextRecoveryTime = (int)this.playerData.u_status.stamina_recovery_time;
		}
		else
		{
			nextRecoveryTime = (int)this.playerData.u_status.stamina_recovery_time - lastOffset;
		}

		return nextRecoveryTime;
	}

	/// <summary>
	/// Same scheme against _pvpLastUpdate with a cap of 3. Advancing the reference by whole
	/// intervals keeps the remainder: recovery 600 with 1500 elapsed gives +2 energy and
	/// _pvpLastUpdate += 1200, leaving 300 toward the next point, yet 600 is returned because any
	/// gain returns a full interval.
	/// </summary>
	public int UpdatePvPEnergy()
	{
		if (this.playerData == null || this.playerData.u_status == null)
		{
			return 0;
		}

		if (this.playerData.u_status.pvp_energy_recovery_time < 1)
		{
			return (int)this.playerData.u_status.pvp_energy_next_recovery_time;
		}

		int now = TimeUtility.GetNowTime();
		int lastOffset = Mathf.Max(0, now - this._pvpLastUpdate);

		int increase = Mathf.FloorToInt((float)lastOffset / (float)this.playerData.u_status.pvp_energy_recovery_time);

		int nextRecoveryTime = 0;
		if (increase > 0)
		{
			this.playerData.u_status.pvp_energy += (uint)increase;

			int maxEnergy = 3;
			this.playerData.u_status.pvp_energy = (uint)Mathf.Min((int)this.playerData.u_status.pvp_energy, maxEnergy);
			this._pvpLastUpdate += (int)(this.playerData.u_status.pvp_energy_recovery_time * increase);
			nextRecoveryTime = (int)this.playerData.u_status.pvp_energy_recovery_time;
		}
		else
		{
			nextRecoveryTime = (int)this.playerData.u_status.pvp_energy_recovery_time - lastOffset;
		}

		return nextRecoveryTime;
	}

	/// <summary>
	/// Same scheme for league energy, capped at 5 and measured from leagueLastUpdate, which again
	/// moves by whole intervals only.
	/// </summary>
	public int UpdateLeagueStamina()
	{
		if (this.playerData == null || this.playerData.u_status == null)
		{
			return 0;
		}

		if (this.playerData.u_status.league_energy_recovery_time < 1)
		{
			return (int)this.playerData.u_status.league_energy_next_recovery_time;
		}

		int now = TimeUtility.GetNowTime();
		int lastOffset = Mathf.Max(0, now - this.leagueLastUpdate);

		int increase = Mathf.FloorToInt((float)lastOffset / (float)this.playerData.u_status.league_energy_recovery_time);

		int nextRecoveryTime = 0;
		if (increase > 0)
		{
			this.playerData.u_status.league_energy += (uint)increase;

			int maxEnergy = 5;
			this.playerData.u_status.league_energy = (uint)Mathf.Min((int)this.playerData.u_status.league_energy, maxEnergy);
			this.leagueLastUpdate += (int)(this.playerData.u_status.league_energy_recovery_time * increase);
			nextRecoveryTime = (int)this.playerData.u_status.league_energy_recovery_time;
		}
		else
		{
			nextRecoveryTime = (int)this.playerData.u_status.league_energy_recovery_time - lastOffset;
		}

		return nextRecoveryTime;
	}

	/// <summary>
	/// Moves the displayed value one step per call toward the real stamina, then clamps it to 0
	/// through the rank maximum; display 5 with stamina 8 becomes 6, so repeated calls animate the
	/// change. Needs playerData.u_status.
	/// </summary>
	public void UpdateStaminaForDisplay()
	{
		if (this.staminaForDisplay == this.playerData.u_status.stamina)
		{
			return;
		}

		this.staminaForDisplay += this.staminaForDisplay >= this.playerData.u_status.stamina ? -1 : 1;
		this.staminaForDisplay = Mathf.Clamp(this.staminaForDisplay, 0, (int)GetStamina());
	}

	/// <summary>
	/// Only stores the values; nothing reaches the player status until ApplyReservedStamina.
	/// </summary>
	public void ReserveStamina(int _stamina, int _lastStaminaTime)
	{
		this.isStaminaReserved = true;
		this.reservedStamina = _stamina;
		this.reservedLastStaminaTime = _lastStaminaTime;
	}

	/// <summary>
	/// Applies the reservation once and clears the flag, then saves to the slot this instance was
	/// loaded from.
	/// </summary>
	public void ApplyReservedStamina()
	{
		if (this.isStaminaReserved)
		{
			this.isStaminaReserved = false;
			this.playerData.u_status.stamina = (uint)this.reservedStamina;
			this.playerData.u_status.stamina_next_recovery_time = (uint)this.reservedLastStaminaTime;
			Save(this.saveSlot);
		}
	}

	/// <summary>
	/// Supplies fields that an empty instance or an older save may lack: three default tower teams,
	/// an empty tower point map and an empty beginner list; existing values are kept.
	/// </summary>
	private void SetupAfterDeserialize()
	{
		if (this.towerTeams == null)
		{
			this.towerTeams = new List<TowerTeamData>();
			for (int i = 0; i < 3; i++)
			{
				this.towerTeams.Add(new TowerTeamData());
			}
		}

		if (this.isGetTowerNekobaaPoint == null)
		{
			this.isGetTowerNekobaaPoint = new Dictionary<string, string>();
		}

        if (this.newBeginners == null)
        {
            this.newBeginners = new List<uint>();
        }
	}


	/// <summary>
	/// 誕生日情報をクリアする
	/// </summary>
	public void ClearBirthDay()
	{
		// Does not save; ResetBirthDay adds the save.
		this.birthDay = string.Empty;
	}

	/// <summary>
	/// ClearBirthDayを実行しSaveする
	/// </summary>
	public void ResetBirthDay()
	{
		ClearBirthDay();
		Save();
	}
	/// <summary>
	/// 初期状態に戻す際に使用
	/// </summary>
	public void ResetAccountData()
	{
		// Deletes every PlayerPrefs entry, including each slot's save and system record, before
		// the identity fields below are cleared; the final Save then writes this instance back to
		// slot 0, and fields not listed here keep their values.
		PlayerPrefs.DeleteAll();

		FileUtility.Version.ResetUTC();
		this.playerId = 0UL;
		this.ckey = string.Empty;
		this.saveSlot = 0;
		this.birthDay = string.Empty;

		this.is_select_country = false;
		this.IsAgreementConfirm = false;

		this.language = 0;
		this.country_code = "JP";
		this.region_code = 1;
		this.ruleDataUpdate = 0;

		this.gdprLastAgreementConfirmAdTracking = 0;
		this.gdprLastAgreementConfirmAnalytics = 0;

		Save();
	}

	/// <summary>
	/// ダウンロードデータ全て削除
	/// </summary>
	public void ResetDL()
	{
		// Removes downloaded asset bundles, movie files and banner files; the profile itself is
		// untouched.
		UserCaching.AssetBundleCaching.CleanCache();
		CriMovieManager.DeleteAllUsm();
		Utility.DeployBanner.DeleteAllBannerFile();
	}

	/// <summary>
	/// Rebuilds nearly all state to first-launch defaults and saves to saveSlot. playerId, ckey,
	/// birthDay, country, language, GDPR and rule versions are not touched here; ResetAccountData
	/// covers those.
	/// </summary>
	public void Reset()
	{
		#region サーバから取得(サーバから情報ダウンロード(今回ロードの場合))する情報
		this.authData = new NetworkManager.ResAuth();
		this.playerData = new NetworkManager.ResPlayer();
		this.dateData = new NetworkManager.ResDate();
		this.boxListData = new NetworkManager.ResBoxList();
		this.publishData = new NetworkManager.ResPublish();

		this.newCharas = new List<ulong>();
		this.newCharaMaterials = new List<uint>();
		this.beginnerSignScrollStageIds = new List<int>();
		this.newFriends = new List<ulong>();
		this.newMissions = new List<uint>();
		this.supportCharas = new List<uint>();
		this.newAlbums = new List<uint>();
		this.newBeginners = new List<uint>();
		this.sawJewelShopItems = new List<uint>();
		this.sawJewelLimitedShopItems = new List<uint>();
		this.getAchievementList = new List<AchievementKeyData>();
		this.sawAchievements = new List<uint>();
        this.sawDailyAchievementKeyDataList = new List<AchievementKeyData>();
		this.sawAchievementCategoryOpenRankList = new List<int>();
		this.startAchievementRankList = new Dictionary<string, uint>();
		this.lastNekobaaVisit = DateTime.MinValue;
		this.pointShopFilter = new Dictionary<string, bool[]>();
		#endregion
		this.specialAttackStartTime = new DateTime();
		this.hash = string.Empty;
		this.enemySets = new List<uint>().ToArray();
		this.dropUnitsData = new List<DropUnitData>();
		this.dropGemsData = new List<DropGemData>();
		this.selectMissionData = new SelectMissionData();

		this.searchRoomId = string.Empty;
		this.inputRoomPassword = string.Empty;

		this.rejoinCount = 0;
		this.isFirstDownload = false;
		this.isBootDownload1st = true;
		this.isDownload1st = true;
		// Must follow the playerData replacement above, or it would change the discarded object.
		this.playerData.first_play_flag = false;

		this.roomSetting = new RoomSettingData();
		this.playActions = new List<string>();

		this.staminaForDisplay = 0;
		this.lastAccessDay = 0;

		this.leader = new CharaData();
		this.friendData = new FriendData();
		this.requestCount = 0;

		this.unitSortNo = 0;
		this.unitSortOrderReverse = false;

		this.friendSortNo = 0;
		this.friendSortOrderReverse = false;

		this.matchingPt = 0;
		this.nextMatchingPt = 0;

		this.isStaminaReserved = false;
		this.reservedStamina = 0;
		this.reservedLastStaminaTime = 0;

		this.isBeginnerAchievement = false;
		this.isApplicationReview = false;

		this.isLocalPush = true;

		this.stageIndex = 0;
		this.stageTypeIndex = 0;
		this.stageId = 0;
		this.stagePublicId = 0;
		this.missionId = 0;
		this.missionIds = new List<uint>().ToArray();
		this.missionMode = 0;

		//設定情報
		this.option = 1023;
		this.bgm = 1.0f;
		this.se = 1.0f;
		this.voice = 1.0f;
		this.isPush = true;
		this.isStoryPlay = true;

		this.hardMissionState = HardMissionState.NotOpen;
		this.gaidenMissionState = HardMissionState.NotOpen;

		this.playedEventDemoData = new List<PlayedEventDemoData>();

		this.sfStates = new Dictionary<string, InfiniteScrollItemBase.SFState.Data>();

		this.readedMails = new HashSet<ulong>();
		this.lastEulaUpdate = 0;

		this.product_limit_lift_flag = 0;
		this._pvpRanking = 0;
		_pvpLastUpdate = 0;
		// The uint.MaxValue cycle id makes isResetPlayerData true.
		this.opponentPlayerData = new OpponentPlayerData(uint.MaxValue);
		rtpvpData = new RtPvPData();
		rtpvp2Data = new RtPvP2Data();
		isMatchingHash = false;

		this.isTowerFirstTime = true;
		this.towerTeams = new List<TowerTeamData>();
		// Three teams, the same count SetupAfterDeserialize creates.
		for (int i = 0; i < 3; i++)
		{
			this.towerTeams.Add(new TowerTeamData());
		}
		this.towerUsedTeams = new List<uint>().ToArray();
		this.towerDefeat = 0;
		this.isGetTowerNekobaaPoint = new Dictionary<string, string>();

		this.leagueLastUpdate = 0;
		this.leagueFrameId = 0u;
		this.leagueFrameInfo = new Net.RtPvP2FrameInfoData();

		friendBattleRoomId = string.Empty;
		friendBattleSetTime = DateTime.MinValue;

		this.leagueItemInfo = new LeagueItemInfo();
		this.recoverUnitTypeVersion = 0u;
		this.isLeagueOpenState = false;
		this.playerLucks = new Dictionary<string, uint>();

		this.playDescriptionNo = new List<int>();
		this.playDescriptionCounterList = new Dictionary<string, int>();
		this.playDescriptionDateList = new Dictionary<string, DateTime>();
		this.playNewsCounterList = new Dictionary<string, int>();
		this.playHelpNo = new List<PlayHelpNumbers>();
		this.alertGemLimitedDate = new Dictionary<string, DateTime>();

		this.leaguePorposeDialogSeasonId = new List<uint>();
		this.leagueFinalStatusDialogSeasonId = new List<uint>();
		this.leagueTitleResetDialogSeasonId = new List<uint>();
		this.leagueViolateRuleSeasonId = new List<uint>();
		Save(this.saveSlot);
	}

	/// <summary>
	/// 対象のインスタンスをシリアライズする
	/// </summary>
	/// <returns></returns>
	private string Serialize()
	{
		// The whole object is written as JSON and encrypted with GameStateXML.EncryptRJ128.
		// Deserialize must use the same key and IV strings; if either differs, every stored save
		// becomes unreadable and Load falls back to a reset profile.
		string json = StringUtil.Serialize(this, true);
		
		json = GameStateXML.EncryptRJ128(json, "YOUR_BACKUP_KEY_", "YOUR_BACKUP_IV__");
		
		return json;
	}

	/// <summary>
	/// 対象のインスタンスをデシリアライズする
	/// </summary>
	/// <param name="_json"></param>
	/// <returns></returns>
	private static UserInfo Deserialize(string _json)
	{
		UserInfo _userInfo = null;
		try
		{
			_json = GameStateXML.DecryptRJ128(_json, "YOUR_BACKUP_KEY_", "YOUR_BACKUP_IV__");
			// Trailing NUL characters left after decryption are removed before parsing.
			_json = _json.TrimEnd('\0');

			_userInfo = StringUtil.Deserialize<UserInfo>(_json, true);
			// Fills fields that the stored data did not supply.
			_userInfo.SetupAfterDeserialize();
		}
		catch (Exception)
		{
			//失敗していてもゲームは続行するので何もしない
			//ただし、UserInfoは初期化を行う
		}

		// Null on any failure, bad decryption or parsing included; Load treats null like a missing
		// save.
		return _userInfo;
	}

	/// <summary>
	/// ゲームデータをセーブする
	/// </summary>
	/// <param name="_slotId"></param>
	public void Save(int _slotId = 0)
	{
		// Each call writes the full object under a key derived from "UserInfo" and the slot, so
		// each slot gets its own key, separate from the UserSystemData record.
		string json = this.Serialize();
		PlayerPrefs.SetString(ConvertSh256Hex("UserInfo", _slotId), json);
	}

	/// <summary>
	/// ゲームデータをロードする
	/// </summary>
	/// <param name="_slotId"></param>
	public UserInfo Load(int _slotId = 0)
	{
		// Returns a new instance rather than filling this one, so the caller must use the result.
		UserInfo _userInfo = null;

		string json = PlayerPrefs.GetString(ConvertSh256Hex("UserInfo", _slotId), string.Empty);

		if (!string.IsNullOrEmpty(json))
		{
			_userInfo = Deserialize(json);
		}

		if (_userInfo == null)
		{
			_userInfo = new UserInfo();
			// A missing or unreadable save produces a reset profile, and Reset saves it into the
			// slot being loaded.
			_userInfo.saveSlot = _slotId;
			_userInfo.Reset();
		}

		// The consume key lives in the separate system record; LoadSystemData never returns null,
		// so ckey is always overwritten with whatever that record holds.
		UserSystemData userSystemData = LoadSystemData(_slotId);
		if (userSystemData != null)
		{
			_userInfo.ckey = userSystemData.ckey;
		}
		// Assigned here as well because the deserialized path does not set it.
		_userInfo.saveSlot = _slotId;

		return _userInfo;
	}

	/// <summary>
	/// Builds a PlayerPrefs key name: HMAC-SHA256 keyed with the UTF-8 text of the slot number ("0"
	/// for slot 0) over the UTF-8 file name gives 32 bytes, written as 64 lowercase hex digits. The
	/// same inputs always give the same name, so Save and Load meet at one key per file name and
	/// slot.
	/// </summary>
	public static string ConvertSh256Hex(string fileName, int _saveSlot)
	{
		byte[] secret = System.Text.Encoding.UTF8.GetBytes(_saveSlot.ToString());

		HMACSHA256 hash = new HMACSHA256(secret);
		byte[] targetString = System.Text.Encoding.UTF8.GetBytes(fileName);
		byte[] hashCode = hash.ComputeHash(targetString);

		//16進数に変換
		StringBuilder sb = CYSAREX.Utility.getBuilderInstance();
		foreach (byte hs in hashCode)
		{
			sb.Append(hs.ToString("x2"));
		}

		return sb.ToString();
	}

	/// <summary>
	/// Writes the key as XML under the UserSystemData name for the slot; the in-memory ckey changes
	/// only after a successful write, and any exception returns false and leaves it as it was.
	/// </summary>
	public bool SaveUserSystemData(string _ckey, int _slotId)
	{
		UserSystemData _data = new UserSystemData(_ckey, 0);

		try
		{
			string xml = GameStateXML.SerializeObject(_data, typeof(UserSystemData));
			PlayerPrefs.SetString(ConvertSh256Hex("UserSystemData", _slotId), xml);
			this.ckey = _data.ckey;
			return true;
		}
		catch
		{
			return false;
		}
	}
	/// <summary>
	/// Missing or unreadable data yields a default UserSystemData, never null.
	/// </summary>
	protected static UserSystemData LoadSystemData(int _slotId)
	{
		UserSystemData userSystemData = null;

		string xml = PlayerPrefs.GetString(ConvertSh256Hex("UserSystemData", _slotId), string.Empty);
		if (!string.IsNullOrEmpty(xml))
		{
			try
			{
				userSystemData = GameStateXML.DeserializeObject(xml, typeof(UserSystemData)) as UserSystemData;
			}
			catch
			{
				//失敗していてもゲームは続行するので何もしない
			}
		}

		//普通に失敗したら初期化
		if (userSystemData == null)
		{
			userSystemData = new UserSystemData();
		}

		return userSystemData;
	}

	#region 初期表示ユーザー情報

	/// <summary>
	/// 認証情報を保存する
	/// </summary>
	/// <param name="_authData"></param>
	public void SetAuthData(NetworkManager.ResAuth _authData)
	{
		// This setter and the Set methods below it replace one piece of server data and save at
		// once.
		this.authData = _authData;

		//すぐにセーブ
		Save();
	}

	/// <summary>
	/// プレイヤー情報の状態だけ保存する
	/// </summary>
	/// <param name="_u_status"></param>
	public void SetPlayerStatusData(PlayerStatusData _u_status)
	{
		// Ignored while no player data is loaded.
		if (this.playerData != null)
		{
			this.playerData.u_status = _u_status;

			//すぐにセーブ
			Save();
		}
	}

	/// <summary>
	/// 購入ボーナス情報を保存する
	/// </summary>
	/// <param name="u_product_bonus"></param>
	public void SetPlayerPurchaseBonusData(Dictionary<string, ProductBonusData> u_product_bonus)
	{
		if (this.playerData != null)
		{
			// New bonus ids are added and existing ones overwritten.
			foreach (KeyValuePair<string, ProductBonusData> bonus in u_product_bonus)
			{
				if (!this.playerData.u_product_bonus.ContainsKey(bonus.Key))
				{
					this.playerData.u_product_bonus.Add(bonus.Key, bonus.Value);
				}
				else
				{
					this.playerData.u_product_bonus[bonus.Key] = bonus.Value;
				}
			}

			//すぐにセーブ
			Save();
		}
	}

	/// <summary>
	/// Returns 0 without player data and -1 when the master entry has no limit (get_count below 1);
	/// otherwise the remaining count, so master 3 with 1 used gives 2 and an unused bonus gives 3.
	/// _bonusMasterData must not be null.
	/// </summary>
	public int GetPlayerPurchaseBonusData(ushort _u_product_bonus_id, ProductBonusMasterData _bonusMasterData)
	{
		if (this.playerData == null || this.playerData.u_product_bonus == null)
		{
			return 0;
		}
		if (_bonusMasterData.get_count < 1)
		{
			return -1;  //制限無し
		}

		if (this.playerData.u_product_bonus.ContainsKey(_u_product_bonus_id.ToString()))
		{
			return _bonusMasterData.get_count - (int)playerData.u_product_bonus[_u_product_bonus_id.ToString()].get_count;
		}
		return _bonusMasterData.get_count;
	}

	/// <summary>
	/// プレイヤー情報を保存する
	/// </summary>
	/// <param name="_playerData"></param>
	public void SetPlayerData(NetworkManager.ResPlayer _playerData)
	{
		this.playerData = _playerData;

		//すぐにセーブ
		Save();
	}

	/// <summary>
	/// 日付情報と配信情報を保存する
	/// </summary>
	/// <param name="_dateData"></param>
	public void SetPlayerData(NetworkManager.ResDate _dateData)
	{
		this.dateData = _dateData;

		//すぐにセーブ
		Save();
	}

	/// <summary>
	/// 配信情報
	/// </summary>
	/// <param name="_publishData"></param>
	public void SetPublishData(NetworkManager.ResPublish _publishData)
	{
		this.publishData = _publishData;

		//すぐにセーブ
		Save();
	}

	/// <summary>
	/// 受取ったデータをユーザー情報に反映
	/// </summary>
	/// <param name="_data"></param>
	public void SetItemSaveInfoData(ItemSaveInfoData _data)
	{
		// Order: status first, then characters (new ones flagged), materials, deletions, book
		// entries that also use u_chara to add album entries for newly owned characters, tickets,
		// and one Save at the end.
		this.playerData.u_status = _data.u_status;
		this.AddCharaData(_data.u_chara);
		this.AddCharaMaterialData(_data.u_chara_material);
		this.DeleteCharaData(_data.delete_chara_no_list);
		this.AddCharaBookData(_data.u_chara_book, _data.u_chara);
		this.AddGashaTicket(_data.u_g_ticket);

		//すぐにセーブ
		Save();
	}

	/// <summary>
	/// キャラ情報を保存する
	/// </summary>
	/// <param name="_charaData"></param>
	public void AddCharaData(Dictionary<string, CharaData> _charaData)
	{
		// New chara_no keys are flagged new before insertion; existing ones are overwritten
		// without a flag.
		foreach (CharaData chara in _charaData.Values)
		{
			if (!this.playerData.u_chara.ContainsKey(chara.chara_no.ToString()))
			{
				this.AddNewChara(chara);
				this.playerData.u_chara.Add(chara.chara_no.ToString(), chara);
			}
			else
			{
				this.playerData.u_chara[chara.chara_no.ToString()] = chara;
			}
		}
	}

	/// <summary>
	/// 素材キャラ情報を保存する
	/// </summary>
	/// <param name="_charaMaterialData"></param>
	public void AddCharaMaterialData(Dictionary<string, CharaMaterialData> _charaMaterialData)
	{
		// Same handling for materials, keyed by chara_id.
		foreach (CharaMaterialData chara in _charaMaterialData.Values)
		{
			if (!this.playerData.u_chara_material.ContainsKey(chara.chara_id.ToString()))
			{
				this.AddNewCharaMaterial(chara);
				this.playerData.u_chara_material.Add(chara.chara_id.ToString(), chara);
			}
			else
			{
				this.playerData.u_chara_material[chara.chara_id.ToString()] = chara;
			}
		}
	}

	/// <summary>
	/// ガシャチケット情報を保存する
	/// </summary>
	/// <param name="_gashaData"></param>
	public void AddGashaTicket(Dictionary<string, GashaTicketPossessData> _gashaData)
	{
		// A null dictionary is ignored; other entries are added or overwritten by ticket id
		// string.
		if (_gashaData == null)
		{
			return;
		}
		foreach (GashaTicketPossessData gashaTicket in _gashaData.Values)
		{
			string ticketKey = gashaTicket.g_ticket_id.ToString();
			if (!this.playerData.u_g_ticket.ContainsKey(ticketKey))
			{
				this.playerData.u_g_ticket.Add(ticketKey, gashaTicket);
			}
			else
			{
				this.playerData.u_g_ticket[ticketKey] = gashaTicket;
			}
		}
	}

	/// <summary>
	/// 期間限定ジェム商品のアラート日時を記録
	/// </summary>
	/// <param name="_limited_id">期間限定ジェム商品Id</param>
	/// <param name="_dateTime">記録する日付</param>
	public void SetAlertGemLimitedDate(uint _limited_id, DateTime _dateTime)
	{
		// Adds or overwrites the time and always saves.
		if (alertGemLimitedDate.ContainsKey(_limited_id.ToString()))
		{
			alertGemLimitedDate[_limited_id.ToString()] = _dateTime;
		}
		else
		{
			alertGemLimitedDate.Add(_limited_id.ToString(), _dateTime);
		}
		Save();
	}

	/// <summary>
	/// 指定の期間限定ジェム商品の時間を返す。無ければ保存してから記録時間を返す
	/// </summary>
	/// <param name="_limited_id">期間限定ジェム商品Id</param>
	/// <param name="_dateTime">未記録時に記録する日付</param>
	/// <returns>DateTime</returns>
	public DateTime GetAlertGemLimitedDate(uint _limited_id, DateTime _dateTime)
	{
		// The first call per item records the given time and saves; later calls return that first
		// time and ignore the argument.
		if (alertGemLimitedDate.ContainsKey(_limited_id.ToString()))
		{
			return alertGemLimitedDate[_limited_id.ToString()];
		}
		else
		{
			alertGemLimitedDate.Add(_limited_id.ToString(), _dateTime);
			Save();
			return _dateTime;
		}
	}

	/// <summary>
	/// キャラ情報の削除
	/// </summary>
	/// <param name="_delete_chara_no_list"></param>
	public void DeleteCharaData(ulong[] _delete_chara_no_list)
	{
		// The key list is taken once up front; the new flag is cleared only when ExternalData
		// exists, using its lookup of the character.
		List<string> charaKeyList = new List<string>(this.playerData.u_chara.Keys);
		foreach (ulong chara_no in _delete_chara_no_list)
		{
			if (charaKeyList.Contains(chara_no.ToString()))
			{
				if (ExternalData.isInstance)
				{
					this.DeleteNewChara(ExternalData.instance.GetPlayerCharaData(chara_no));
				}
				this.playerData.u_chara.Remove(chara_no.ToString());
			}
		}
	}

	/// <summary>
	/// キャラアルバム情報を保存する
	/// </summary>
	/// <param name="_charaIds"></param>
	public void AddCharaBookData(List<uint> _charaIds, byte _flag)
	{
		// Adds book entries with the given flag only for ids lacking one and flags each as a new
		// album; existing entries keep their flag.
		if (_charaIds != null)
		{
			foreach (uint charaId in _charaIds)
			{
				if (!this.playerData.u_chara_book.ContainsKey(charaId.ToString()))
				{
					this.AddNewAlbum(charaId);
					this.playerData.u_chara_book.Add(charaId.ToString(), new CharaBookData(charaId, _flag));
				}
			}
		}
	}

	/// <summary>
	/// キャラアルバム情報を保存する
	/// </summary>
	/// <param name="_charaBookData"></param>
	/// <param name="_u_chara"></param>
	public void AddCharaBookData(Dictionary<string, CharaBookData> _charaBookData, Dictionary<string, CharaData> _u_chara)
	{
		// Server book entries are inserted first; then every owned character still without an
		// entry gets one with flag 1. Both paths flag the id as a new album.
		foreach (CharaBookData charaData in _charaBookData.Values)
		{
			if (!this.playerData.u_chara_book.ContainsKey(charaData.chara_id.ToString()))
			{
				this.AddNewAlbum(charaData.chara_id);
				this.playerData.u_chara_book.Add(charaData.chara_id.ToString(), charaData);
			}
		}

		if (_u_chara != null)
		{
			foreach (CharaData charaData in _u_chara.Values)
			{
				if (!this.playerData.u_chara_book.ContainsKey(charaData.chara_id.ToString()))
				{
					this.AddNewAlbum(charaData.chara_id);
					this.playerData.u_chara_book.Add(charaData.chara_id.ToString(), new CharaBookData(charaData.chara_id, 1));
				}
			}
		}
	}
	#endregion
	#region 表示ユーザーデータ


	public string deviceType
	{
		get
		{
			// Android yields "android"; any other platform, the editor included, yields "ios".
			switch (Application.platform)
			{
				case RuntimePlatform.Android:
					return "android";

				default:
					return "ios";
			}
		}
	}
	public string consumekey
	{
		get
		{
			// Created on first use: when no ckey is held it is derived from the device id through
			// consumeKeyFormat, written to the system record and to the main save of the current
			// slot, and returned from memory afterwards.
			if (!string.IsNullOrEmpty(this.ckey))
			{
				return this.ckey;
			}
			//なかったら、端末IDからckeyを作る
			ckey = DeviceOptions.getDeviceID();
			ckey = consumeKeyFormat(ckey);
			SaveUserSystemData(ckey, this.saveSlot);
			Save(this.saveSlot);
			return this.ckey;
		}
	}

	#endregion

	public void ResetCurrentTeamLuck()
	{
		// Leaves only this player's id, with luck 0.
		var nextPlayerLucks = new System.Collections.Generic.Dictionary<string, uint>();
		nextPlayerLucks.Add(this.playerId.ToString(), 0);
		this.playerLucks = nextPlayerLucks;
	}
	public void SaveCurrentTeamLuck(TransitMode transitMode)
	{
		// Replaces the map with the team lucks ExternalData reports for the given mode.
		this.playerLucks = ExternalData.instance.GetCurrentTeamLucks(transitMode);
	}
	public void DecideCurrentTeamLuckDropRate()
	{
		// Removes luck entries whose player id appears in
		// MultiplayManager.instance.leftPlayerIdList, comparing ids as decimal strings.
		List<string> runningPlayerIds = new List<string>();
		foreach (ulong playerId in MultiplayManager.instance.leftPlayerIdList)
		{
			runningPlayerIds.Add(playerId.ToString());
		}

		{
			// 列挙中にコレクションを変更できないので削除対象のリストを作成してから削除
			List<string> playerIds = new List<string>();
			foreach (string key in this.playerLucks.Keys)
			{
				if (runningPlayerIds.Contains(key))
				{
					playerIds.Add(key);
				}
			}
			foreach (string playerId in playerIds)
			{
				this.playerLucks.Remove(playerId);
			}
		}
	}
	public int getCurrentTeamLuckDropRate
	{
		get
		{
			// Sums ExternalData.GetLuckDropRate over every remaining luck; an empty map gives 0.
			int rate = 0;
			foreach (uint luck in this.playerLucks.Values)
			{
				rate += ExternalData.GetLuckDropRate(luck);
			}
			return rate;
		}
	}

	/// <summary>
	/// Numbers below 1 are ignored. A first-seen number is listed and counted from 1; an already
	/// listed number passes 2, which only matters when its counter entry is missing, since an
	/// existing counter just grows by 1. Always saves.
	/// </summary>
	public void SetPlayDescriptionNo(int index)
	{
		if (index < 1)
		{
			return;
		}
		int countIndex = 1;
		if (!playDescriptionNo.Contains(index))
		{
			playDescriptionNo.Add(index);
		}
		else
		{
			countIndex = 2;
		}
		AddPlayDescriptionCount(index, countIndex);
		Save();
	}

	/// <summary>
	/// Same rules as SetPlayDescriptionNo, for news numbers.
	/// </summary>
	public void SetPlayNewsNo(int index)
	{
		if (index < 1)
		{
			return;
		}
		int countIndex = 1;
		if (!playNewsNo.Contains(index))
		{
			playNewsNo.Add(index);
		}
		else
		{
			countIndex = 2;
		}
		AddPlayNewsCount(index, countIndex);
		Save();
	}

	/// <summary>
	/// Negative indexes are ignored; sub indexes are grouped under their main index, duplicates are
	/// skipped, and Save runs only when something was added.
	/// </summary>
	public void SetPlayHelpNo(int mainIdx, int subIdx)
	{
		if (mainIdx < 0)
		{
			return;
		}
		if (subIdx < 0)
		{
			return;
		}
		if(playHelpNo.Exists(helpNo => helpNo.key == mainIdx))
		{
			List<int> subIdxList = playHelpNo.Find(helpNo => helpNo.key == mainIdx).value;
			if(!subIdxList.Contains(subIdx))
			{
				subIdxList.Add(subIdx);
				Save();
			}
		}
		else
		{
			playHelpNo.Add(new PlayHelpNumbers(mainIdx, subIdx));
			Save();
		}
	}

	/// <summary>
	/// One-shot flag; only the first call saves.
	/// </summary>
	public void OpenedTowerFirstTimeWarning()
	{
		if (this.isTowerFirstTime)
		{
			this.isTowerFirstTime = false;
			Save();
		}
	}

	/// <summary>
	/// 指定ミッションの指定マップでの取得を記録する
	/// </summary>
	/// <param name="missionId"></param>
	/// <param name="mapId"></param>
	public void GetTowerNekobaaPoint(uint missionId, uint mapId)
	{
		// Map ids are kept as a comma-separated string per mission id: stored "3,7" with mapId 9
		// becomes "3,7,9", and an empty string splits into one empty piece that is filtered out.
		// Every stored piece must parse as uint. Nothing is saved here.
		string _missionId = missionId.ToString();
		if (this.isGetTowerNekobaaPoint == null)
		{
			this.isGetTowerNekobaaPoint = new Dictionary<string, string>();
		}

		//保存するリストになければ、保存内容を初期化
		if (!this.isGetTowerNekobaaPoint.ContainsKey(_missionId))
		{
			this.isGetTowerNekobaaPoint.Add(_missionId, string.Empty);
		}

		string[] pointStr = this.isGetTowerNekobaaPoint[_missionId].Split(',');
		List<uint> pointList = pointStr.Where(x => !string.IsNullOrEmpty(x)).Select(uint.Parse).ToList();

		//Mapを初完了していたら
		if (!pointList.Contains(mapId))
		{
			//保存
			pointList.Add(mapId);
			this.isGetTowerNekobaaPoint[_missionId] = string.Join(",", pointList.Select(x => x.ToString()).ToArray());
		}
	}

	/// <summary>
	/// 指定ミッションの指定マップで記録されているか
	/// </summary>
	/// <param name="missionId"></param>
	/// <param name="mapId"></param>
	/// <returns></returns>
	public bool IsGetTowerNekobaaPoint(uint missionId, uint mapId)
	{
		// Reads only, apart from creating a missing dictionary; an unknown mission gives false.
		string _missionId = missionId.ToString();
		if (this.isGetTowerNekobaaPoint == null)
		{
			this.isGetTowerNekobaaPoint = new Dictionary<string, string>();
		}

		//保存するリストになければ、保存内容なし
		if (!this.isGetTowerNekobaaPoint.ContainsKey(_missionId))
		{
			return false;
		}

		string[] pointStr = this.isGetTowerNekobaaPoint[_missionId].Split(',');
		List<uint> pointList = pointStr.Where(x => !string.IsNullOrEmpty(x)).Select(uint.Parse).ToList();

		return pointList.Contains(mapId);
	}

	public void ResetPlayDescriptionNo()
	{
		if (this.playDescriptionNo == null)
		{
			this.playDescriptionNo = new List<int>();
		}
		// Clears the shown descriptions, their counters and dates plus three league dialog lists,
		// then saves.
		this.playDescriptionNo.Clear();
		this.playDescriptionCounterList.Clear();
		this.playDescriptionDateList.Clear();
		// リーグ通知ダイアログ用リストもリセット
		this.leaguePorposeDialogSeasonId.Clear();
		this.leagueFinalStatusDialogSeasonId.Clear();
		this.leagueViolateRuleSeasonId.Clear();

		Save();
	}

	public void ResetPlayNewsNo()
	{
		// Only the counters are cleared; playNewsNo keeps its numbers.
		this.playNewsCounterList.Clear();
		Save();
	}

	public bool UpdateLeagueFrameId(Net.RtPvP2FrameInfoData _frameInfo)
	{
		// Only a change of frame_id or rtpvp2_id stores a clone and saves; the return value tells
		// the caller whether anything changed.
		bool isUpdate = IsChangeFrameInfo(_frameInfo);
		if (isUpdate)
		{
			leagueFrameInfo = _frameInfo.Clone();
			Save();
		}
		return isUpdate;
	}

	private bool IsChangeFrameInfo(Net.RtPvP2FrameInfoData _frameInfo)
	{
		if (leagueFrameInfo.frame_id != _frameInfo.frame_id ||
		leagueFrameInfo.rtpvp2_id != _frameInfo.rtpvp2_id)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 保存済みリーグ情報の取得
	/// </summary>
	/// <returns></returns>
	public LeagueItemInfo GetCacheLeagueItemInfo()
	{
		return leagueItemInfo;
	}

	/// <summary>
	/// リーグ情報の反映
	/// </summary>
	/// <param name="itemInfo"></param>
	public void UpdateLeagueItem(LeagueItemInfo itemInfo)
	{
		// Replaces the cached reference without saving.
		leagueItemInfo = itemInfo;
	}

	/// <summary>
	/// リーグ情報更新
	/// </summary>
	/// <param name="rtpvp2Data"></param>
	public void UpdateLeagueInfo(Dictionary<string,Net.RtPvP2Data> rtpvp2Data)
	{
		// Copies final_count and final_status for each league key, creating missing player
		// entries; then, if ExternalData exists, takes title_id from its u_rtpvp entry for the
		// open league cycle. Nothing is saved.
		List<string>  keyList = new List<string>();
		foreach(var _rtpvp2Data in rtpvp2Data)
		{
			if(!keyList.Contains(_rtpvp2Data.Key))
			{
				keyList.Add(_rtpvp2Data.Key);
			}
		}
		foreach(var key in keyList)
		{
			if(!this.playerData.u_rtpvp2.ContainsKey(key))
			{
				this.playerData.u_rtpvp2.Add(key,new Net.PlayerRtPvP2Data());
			}
			this.playerData.u_rtpvp2[key].final_count = rtpvp2Data[key].final_count;
			this.playerData.u_rtpvp2[key].final_status = rtpvp2Data[key].final_status;
		}
		if(ExternalData.instance != null)
		{
			var extData = ExternalData.instance;
			string key = extData.getOpenLeagueCycleId.ToString();
			if(extData.u_rtpvp.ContainsKey(key))
			{
				this.playerData.rtpvp2_title_id = extData.u_rtpvp[key].title_id;
			}
		}
	}
}
