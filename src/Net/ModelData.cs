/*
 * Defines response and player-card models. CommonData reads the fields every server response
 * shares from a string-keyed dictionary through HttpConnect's deserialize helpers. EventInfoData
 * and FriendData extend other models: FriendData fills the same player and lead-character fields
 * from several sources, such as another player's data, an assistant character, a multiplayer join
 * entry, a local character, room info, or league ranking arguments. Its SetParam methods return
 * the same instance, so they can be chained after construction. GetCharaData goes the other way
 * and packs the flat lead-character fields back into a new CharaData.
 */
using System;
using System.Collections.Generic;

namespace Net {

    /// <summary>
    /// None of these methods set achievement_id_list or achievement_badge_count, so after
    /// construction they stay null and 0 until something else assigns them.
    /// </summary>
    public class CommonData {
        public CommonData() {
            this.Initialize();
        }

        /// <summary>
        /// Reads the same seven keys as BaseInitialize, so a key added to one should be added to
        /// the other. The argument is cast with as, so any value that is not a
        /// Dictionary&lt;string, object&gt; reaches the helpers as null.
        /// </summary>
        public CommonData(object _value) {
            Dictionary<string, object> dictionary = _value as Dictionary<string, object>;
            this.date = HttpConnect.DeserializeObjectToKeyword<DateTime>(dictionary, "date");
            this.status_code = HttpConnect.DeserializeObjectToKeyword<int>(dictionary, "status_code");
            this.reason_phrase = HttpConnect.DeserializeObjectToKeyword<string>(dictionary, "reason_phrase");
            // dialog_message is a nested object, so it is read with DeserializeObjectToSingle; the
            // other fields are plain values read with DeserializeObjectToKeyword.
            this.dialog_message = HttpConnect.DeserializeObjectToSingle<DialogData>(dictionary, "dialog_message");
            this.error_message = HttpConnect.DeserializeObjectToKeyword<string>(dictionary, "error_message");
            this.main_revision = HttpConnect.DeserializeObjectToKeyword<int>(dictionary, "main_revision");
            this.assetbundle_revision = HttpConnect.DeserializeObjectToKeyword<int>(dictionary, "assetbundle_revision");
        }

        /// <summary>
        /// Refills an already-built instance, for example one made with the parameterless
        /// constructor, with the same reads the object constructor does.
        /// </summary>
        public void BaseInitialize(object _value) {
            Dictionary<string, object> dictionary = _value as Dictionary<string, object>;
            this.date = HttpConnect.DeserializeObjectToKeyword<DateTime>(dictionary, "date");
            this.status_code = HttpConnect.DeserializeObjectToKeyword<int>(dictionary, "status_code");
            this.reason_phrase = HttpConnect.DeserializeObjectToKeyword<string>(dictionary, "reason_phrase");
            this.dialog_message = HttpConnect.DeserializeObjectToSingle<DialogData>(dictionary, "dialog_message");
            this.error_message = HttpConnect.DeserializeObjectToKeyword<string>(dictionary, "error_message");
            this.main_revision = HttpConnect.DeserializeObjectToKeyword<int>(dictionary, "main_revision");
            this.assetbundle_revision = HttpConnect.DeserializeObjectToKeyword<int>(dictionary, "assetbundle_revision");
        }

        /// <summary>
        /// Strings become empty and dialog_message becomes a fresh DialogData rather than null, so
        /// code reading a default instance can use them directly; date becomes DateTime.MinValue.
        /// </summary>
        public void Initialize() {
            this.date = default(DateTime);
            this.status_code = 0;
            this.reason_phrase = string.Empty;
            this.dialog_message = new DialogData();
            this.error_message = string.Empty;
            this.main_revision = 0;
            this.assetbundle_revision = 0;
        }

        public DateTime date;
        public int status_code;
        public string reason_phrase;
        public DialogData dialog_message;
        public string error_message;
        public int main_revision;
        public int assetbundle_revision;
        public List<uint> achievement_id_list;
        public uint achievement_badge_count;
    }

    [Serializable]
    public class DescriptionData {
        public DescriptionData() {
            this.Initialize();
        }


        /// <summary>
        /// All three fields start at zero or an empty string.
        /// </summary>
        public void Initialize() {
            this.description_id = 0;
            this.id = string.Empty;
            this.ls = string.Empty;
        }

        public ushort description_id;
        public string id;
        public string ls;
    }


    /// <summary>
    /// 公開情報.
    /// </summary>
    [Serializable]
    public class DescriptionOpenData {
        public DescriptionOpenData() {
            this.Initialize();
        }


        /// <summary>
        /// Both ends of the window start at default(DateTime), which equals DateTime.MinValue.
        /// </summary>
        public void Initialize() {
            this.description_open_id = 0;
            this.op_date = default(DateTime);
            this.ed_date = default(DateTime);
        }


        public int description_open_id;
        public DateTime op_date;
        public DateTime ed_date;
    }

    /// <summary>
    /// 作品独自の情報.
    /// </summary>
    [Serializable]
    public class EventInfoData : CharaUnitData {
        public EventInfoData() : base() {
        }


        public EventInfoData(CharaUnitData _charaUnitData) : base(_charaUnitData) {
        }


        /// <summary>
        /// This overload always sets type to 1 and copies the character part through the base
        /// constructor; g_ticket_id, lottery_id and id are not set here.
        /// </summary>
        public EventInfoData(uint _seq, uint _num, byte _new_flag, CharaUnitData _charaUnitData) : base(_charaUnitData) {
            this.seq = _seq;
            this.num = _num;
            this.type = 1;
            this.new_flag = _new_flag;
        }


        /// <summary>
        /// The type is chosen by the caller; g_ticket_id and id default to 0, and the field
        /// comments tie them to types 2 and 11.
        /// </summary>
        public EventInfoData(uint _seq, uint _num, uint _type, uint _g_ticket_id = 0, uint _id = 0) : base() {
            this.seq = _seq;
            this.num = _num;
            this.type = _type;
            this.g_ticket_id = _g_ticket_id;
            this.id = _id;
        }


        /// <summary>
        /// Clears seq, num, type, new_flag and id only; g_ticket_id and lottery_id are not touched.
        /// Unlike FriendData's override, this one does not call base.InitializeInternal.
        /// </summary>
        protected override void InitializeInternal() {
            this.seq = 0;
            this.num = 0;
            this.type = 0;
            this.new_flag = 0;
            this.id = 0;
        }


        public uint seq;
        public uint num;
        public uint type;

        public byte new_flag;

        // type2.
        public uint g_ticket_id;

        // type2.
        public uint lottery_id;

        // type11
        public uint id;
    }

    /// <summary>
    /// フレンドパラメータ.
    /// </summary>
    [Serializable]
    public class FriendData : PlayerData {
        public FriendData() : base() {
        }


        /// <summary>
        /// Copies every listed player field from the given PlayerData. The friend-specific fields
        /// friend_status, favorite_flag and add_friend_point are set to 0, overriding whatever base
        /// construction left, so IsFriend returns false for the result.
        /// </summary>
        public FriendData(PlayerData _playerData) : base() {
            this.player_id = _playerData.player_id;
            this.player_name = _playerData.player_name;
            this.public_id = _playerData.public_id;
            this.player_rank = _playerData.player_rank;
            this.last_access_date = _playerData.last_access_date;
            this.last_login_date = _playerData.last_login_date;
            this.chara_id = _playerData.chara_id;
            this.chara_level = _playerData.chara_level;
            this.skill_level = _playerData.skill_level;
            this.ability_count = _playerData.ability_count;
            this.luck = _playerData.luck;
            this.plus_s = _playerData.plus_s;
            this.plus_a = _playerData.plus_a;
            this.plus_d = _playerData.plus_d;
            this.plus_sp = _playerData.plus_sp;
            this.growth_count = _playerData.growth_count;
            this.exlimit_count = _playerData.exlimit_count;
            this.grade = _playerData.grade;
            this.in_date = _playerData.in_date;
            this.friend_status = 0;
            this.favorite_flag = 0;
            this.add_friend_point = 0;
            this.rtpvp_title_id = _playerData.rtpvp_title_id;
            this.rtpvp_title_pt = _playerData.rtpvp_title_pt;
            this.rtpvp_ranking = _playerData.rtpvp_ranking;
            this.rtpvp_ranking_pt = _playerData.rtpvp_ranking_pt;
            this.rtpvp_frame_id = _playerData.rtpvp_frame_id;
            this.rtpvp2_title_pt = _playerData.rtpvp2_title_pt;
            this.rtpvp2_title_id = _playerData.rtpvp2_title_id;
            this.rtpvp2_ranking_pt = _playerData.rtpvp2_ranking_pt;
            this.rtpvp2_ranking = _playerData.rtpvp2_ranking;
            this.rtpvp2_frame_id = _playerData.rtpvp2_frame_id;
            this.isManagementSupport = false;
            this.isDebugAssistant = false;
        }


        /// <summary>
        /// Builds an entry from an assistant character. It has no player_id or public_id (both 0),
        /// takes the local current time for the access, login and in dates, and fixes skill_level
        /// and grade at 1. The single title_id feeds both rtpvp title ids, and isManagementSupport
        /// is true, which only this constructor sets unconditionally.
        /// </summary>
        public FriendData(AssistantCharacter _assistantCharacter) : base() {
            this.player_id = 0;
            this.player_name = _assistantCharacter.playerName;
            this.public_id = 0;
            this.player_rank = _assistantCharacter.rank;
            this.last_access_date = System.DateTime.Now;
            this.last_login_date = System.DateTime.Now;
            this.chara_id = _assistantCharacter.chara_id;
            this.chara_level = _assistantCharacter.chara_level;
            this.skill_level = 1;
            this.ability_count = _assistantCharacter.ability_count;
            this.luck = _assistantCharacter.luck;
            this.plus_s = _assistantCharacter.plus_s;
            this.plus_a = _assistantCharacter.plus_a;
            this.plus_d = 0;
            this.plus_sp = _assistantCharacter.plus_sp;
            this.growth_count = 0;
            this.exlimit_count = (ushort)_assistantCharacter.exlimit_count;
            this.grade = 1;
            this.in_date = System.DateTime.Now;
            this.friend_status = 0;
            this.favorite_flag = 0;
            // friend_point is narrowed to ushort; in the default unchecked context a value above
            // 65535 wraps, so 65541 becomes 5.
            this.add_friend_point = (ushort)_assistantCharacter.friend_point;
            this.rtpvp_title_id = _assistantCharacter.title_id;
            this.rtpvp_title_pt = 0;
            this.rtpvp_ranking = 0;
            this.rtpvp_ranking_pt = 0;
            this.rtpvp_frame_id = 0;
            this.rtpvp2_title_id = _assistantCharacter.title_id;
            this.rtpvp2_title_pt = 0;
            this.rtpvp2_ranking = 0;
            this.rtpvp2_ranking_pt = 0;
            this.rtpvp2_frame_id = 0;
            this.isManagementSupport = true;
            this.isDebugAssistant = _assistantCharacter.isDebug;
        }


        /// <summary>
        /// Takes every character stat from u_chara_multi[0], so the join entry needs at least one
        /// character or the index throws. public_id and all dates are left at zero or default.
        /// </summary>
        public FriendData(MultiJoinPlayerData _joinPlayerData) : base() {
            this.player_id = _joinPlayerData.player_id;
            this.player_name = _joinPlayerData.player_name;
            this.public_id = 0;
            this.player_rank = _joinPlayerData.player_rank;
            this.last_access_date = default(DateTime);
            this.last_login_date = default(DateTime);
            this.chara_id = _joinPlayerData.u_chara_multi[0].chara_id;
            this.chara_level = _joinPlayerData.u_chara_multi[0].chara_level;
            this.skill_level = _joinPlayerData.u_chara_multi[0].skill_level;
            this.ability_count = _joinPlayerData.u_chara_multi[0].ability_count;
            this.luck = _joinPlayerData.u_chara_multi[0].luck;
            this.plus_s = _joinPlayerData.u_chara_multi[0].plus_s;
            this.plus_a = _joinPlayerData.u_chara_multi[0].plus_a;
            this.plus_d = _joinPlayerData.u_chara_multi[0].plus_d;
            this.plus_sp = _joinPlayerData.u_chara_multi[0].plus_sp;
            // Masking with 0xFFFF keeps only the low 16 bits before narrowing, so 65541 (0x10005)
            // becomes 5 even in a checked context.
            this.growth_count = (ushort)(_joinPlayerData.u_chara_multi[0].growth_count & 0xFFFF);
            this.exlimit_count = _joinPlayerData.u_chara_multi[0].exlimit_count;
            this.grade = _joinPlayerData.u_chara_multi[0].grade;
            this.in_date = default(DateTime);
            this.friend_status = 0;
            this.favorite_flag = 0;
            this.add_friend_point = 0;
            this.rtpvp_title_id = _joinPlayerData.rtpvp_title_id;
            this.rtpvp_title_pt = _joinPlayerData.rtpvp_title_pt;
            this.rtpvp_ranking = _joinPlayerData.rtpvp_ranking;
            this.rtpvp_ranking_pt = _joinPlayerData.rtpvp_ranking_pt;
            this.rtpvp_frame_id = _joinPlayerData.rtpvp_frame_id;
            this.rtpvp2_title_id = _joinPlayerData.rtpvp2_title_id;
            this.rtpvp2_title_pt = _joinPlayerData.rtpvp2_title_pt;
            this.rtpvp2_ranking = _joinPlayerData.rtpvp2_ranking;
            this.rtpvp2_ranking_pt = _joinPlayerData.rtpvp2_ranking_pt;
            this.rtpvp2_frame_id = _joinPlayerData.rtpvp2_frame_id;
            this.isManagementSupport = false;
            this.isDebugAssistant = false;
        }


        /// <summary>
        /// Makes a card for a local character under the given name: rank 1, ids 0, default dates,
        /// and every rtpvp and rtpvp2 field 0.
        /// </summary>
        public FriendData(string _playerName, CharaData _charaData) : base() {
            this.player_id = 0;
            this.player_name = _playerName;
            this.public_id = 0;
            this.player_rank = 1;
            this.last_access_date = default(DateTime);
            this.last_login_date = default(DateTime);
            this.chara_id = _charaData.chara_id;
            this.chara_level = _charaData.chara_level;
            this.skill_level = _charaData.skill_level;
            this.ability_count = _charaData.ability_count;
            this.luck = _charaData.luck;
            this.plus_s = _charaData.plus_s;
            this.plus_a = _charaData.plus_a;
            this.plus_d = _charaData.plus_d;
            this.plus_sp = _charaData.plus_sp;
            this.growth_count = (ushort)_charaData.growth_count;
            this.exlimit_count = _charaData.exlimit_count;
            this.grade = _charaData.grade;
            this.in_date = default(DateTime);
            this.friend_status = 0;
            this.favorite_flag = 0;
            this.add_friend_point = 0;
            this.rtpvp_title_id = 0;
            this.rtpvp_title_pt = 0;
            this.rtpvp_ranking = 0;
            this.rtpvp_ranking_pt = 0;
            this.rtpvp_frame_id = 0;
            this.rtpvp2_title_id = 0;
            this.rtpvp2_title_pt = 0;
            this.rtpvp2_ranking = 0;
            this.rtpvp2_ranking_pt = 0;
            this.rtpvp2_frame_id = 0;
            this.isManagementSupport = false;
            this.isDebugAssistant = false;
        }

        /// <summary>
        /// The parameterless base constructor still runs implicitly. Only the listed fields are
        /// assigned; skill_level, plus_d, growth_count, public_id, the dates and the friend fields
        /// keep what base construction gave them.
        /// </summary>
        public FriendData(string _name, uint _charaId, string _playerName, uint _titleId, uint _abilityCount, uint _charaLevel, ushort _exlimitCount, uint _luck, uint _plusA, uint _plusS, uint _plusSp, uint _rank, bool _isManagementSupport, ushort _grade) {
            this.player_name = _playerName;
            this.chara_id = _charaId;
            this.player_name = _playerName;
            this.rtpvp_title_id = _titleId;
            this.rtpvp2_title_id = _titleId;
            this.ability_count = _abilityCount;
            this.chara_level = _charaLevel;
            this.exlimit_count = _exlimitCount;
            this.grade = _grade;
            this.luck = _luck;
            this.plus_a = _plusA;
            this.plus_s = _plusS;
            this.plus_sp = _plusSp;
            this.player_rank = _rank;
            this.player_id = 0;
            this.isManagementSupport = _isManagementSupport;
            this.isDebugAssistant = false;
        }


        /// <summary>
        /// Runs the base reset first, then overrides the player fields. player_rank starts at 1,
        /// add_friend_point at 5, and charas becomes an empty array rather than null.
        /// </summary>
        protected override void InitializeInternal() {
            base.InitializeInternal();
            this.player_id = 0;
            this.player_name = string.Empty;
            this.public_id = 0;
            this.player_rank = 1;
            this.last_access_date = default(DateTime);
            this.last_login_date = default(DateTime);
            this.growth_count = 0;
            this.in_date = default(DateTime);
            this.friend_status = 0;
            this.favorite_flag = 0;
            this.add_friend_point = 5;
            this.rtpvp_frame_id = 0;
            this.isManagementSupport = false;
            this.isDebugAssistant = false;
            this.charas = new CharaData[0];
        }


        /// <summary>
        /// The lead-character fields come from _charas[0], so the array needs at least one non-null
        /// entry. Only rtpvp2_frame_id and rtpvp2_title_id are assigned; the rtpvp_ fields keep
        /// their previous values.
        /// </summary>
        public FriendData SetParam(ulong _player_id, uint _player_rank, string _player_name, uint _rtpvp_frame_id, CharaData[] _charas, byte _favorite_flag, uint _rtpvp_title_id) {
            this.player_id = _player_id;
            this.player_name = _player_name;
            this.public_id = 0;
            this.player_rank = _player_rank;
            this.rtpvp2_frame_id = _rtpvp_frame_id;
            this.rtpvp2_title_id = _rtpvp_title_id;
            this.last_access_date = default(DateTime);
            this.last_login_date = default(DateTime);
            this.chara_id = _charas[0].chara_id;
            this.chara_level = _charas[0].chara_level;
            this.skill_level = _charas[0].skill_level;
            this.ability_count = _charas[0].ability_count;
            this.luck = _charas[0].luck;
            this.plus_s = _charas[0].plus_s;
            this.plus_a = _charas[0].plus_a;
            this.plus_d = _charas[0].plus_d;
            this.plus_sp = _charas[0].plus_sp;
            this.growth_count = (ushort)_charas[0].growth_count;
            this.exlimit_count = _charas[0].exlimit_count;
            this.grade = _charas[0].grade;
            this.in_date = default(DateTime);
            this.friend_status = 0;
            this.favorite_flag = _favorite_flag;
            this.add_friend_point = 0;
            this.isManagementSupport = false;
            this.isDebugAssistant = false;

            // charas always ends with exactly six slots. For example, passing three characters
            // fills slots 0 to 2 from Clone and gives slots 3 to 5 blank CharaData objects.
            this.charas = new CharaData[6];
            for (int index = 0; index < 6; ++index) {
                // The length test runs before the element access, so arrays shorter than six do
                // not throw; null entries also get a blank CharaData.
                if (index < _charas.Length && _charas[index] != null) {
                    // Stores what Clone returns instead of the caller's array element.
                    this.charas[index] = _charas[index].Clone;
                }
                else {
                    this.charas[index] = new CharaData();
                }
            }
            return this;
        }


        /// <summary>
        /// Used for room entries. Only the character id, level, limit-break count and grade are
        /// passed in; the other stats are fixed (skill_level, ability_count and pluses 0, luck 1).
        /// favorite_flag, the rtpvp2 fields and charas are left as they were.
        /// </summary>
        public FriendData SetParamForRoom(uint _chara_id, uint _chara_level, ushort _exlimit_count, ulong _player_id, uint _player_rank, string _player_name, string _comment, string _password, int _stageId, int _stageType, uint _missionId, int _maxPlayers, int _playerCount, uint _rtpvp_frame_id, ushort _grade) {
            this.player_id = _player_id;
            this.player_name = _player_name;
            this.public_id = 0;
            this.player_rank = _player_rank;
            this.last_access_date = default(DateTime);
            this.last_login_date = default(DateTime);
            this.chara_id = _chara_id;
            this.chara_level = _chara_level;
            this.skill_level = 0;
            this.growth_count = 0;
            this.exlimit_count = _exlimit_count;
            this.grade = _grade;
            this.ability_count = 0;
            this.luck = 1;
            this.plus_s = 0;
            this.plus_a = 0;
            this.plus_d = 0;
            this.plus_sp = 0;
            this.in_date = default(DateTime);
            this.friend_status = 0;
            this.add_friend_point = 0;
            this.comment = _comment;
            this.password = _password;
            this.stageId = _stageId;
            this.stageType = _stageType;
            this.missionId = _missionId;
            this.maxPlayers = _maxPlayers;
            this.playerCount = _playerCount;
            this.rtpvp_frame_id = _rtpvp_frame_id;
            this.isManagementSupport = false;
            this.isDebugAssistant = false;
            return this;
        }


        /// <summary>
        /// Same layout as the flat-argument overload, but the stats come from the room info. The
        /// room's frameId goes into rtpvp_frame_id, and growth_count is always 0.
        /// </summary>
        public FriendData SetParamForRoom(ExitGames.Client.MultiplayCode.MultiplayManager.RoomInfoData _roomInfoData) {
            this.player_id = _roomInfoData.player_id;
            this.player_name = _roomInfoData.player_name;
            this.public_id = 0;
            this.player_rank = _roomInfoData.player_rank;
            this.last_access_date = default(DateTime);
            this.last_login_date = default(DateTime);
            this.chara_id = _roomInfoData.chara_id;
            this.chara_level = _roomInfoData.chara_level;
            this.skill_level = _roomInfoData.skill_level;
            this.growth_count = 0;
            this.exlimit_count = _roomInfoData.exlimit_count;
            this.grade = _roomInfoData.grade;
            this.ability_count = _roomInfoData.ability_count;
            this.luck = _roomInfoData.luck;
            this.plus_s = _roomInfoData.plus_s;
            this.plus_a = _roomInfoData.plus_a;
            this.plus_d = _roomInfoData.plus_d;
            this.plus_sp = _roomInfoData.plus_sp;
            this.in_date = default(DateTime);
            this.friend_status = 0;
            this.add_friend_point = 0;
            this.comment = _roomInfoData.comment;
            this.password = _roomInfoData.password;
            this.stageId = _roomInfoData.stageId;
            this.stageType = _roomInfoData.stageType;
            this.missionId = _roomInfoData.missionId;
            this.maxPlayers = _roomInfoData.maxPlayers;
            this.playerCount = _roomInfoData.playerCount;
            this.rtpvp_frame_id = _roomInfoData.frameId;
            this.isManagementSupport = false;
            this.isDebugAssistant = false;
            return this;
        }


        /// <summary>
        /// Unlike SetParam, the six slots index _charas directly, so the array must hold at least
        /// six non-null entries or this throws. rtpvp_frame_id gets _rankFrame while
        /// rtpvp2_frame_id is set to 0.
        /// </summary>
        public FriendData SetParamForLeagueRanking(ulong _player_id, uint _player_rank, string _player_name, ulong _public_id, uint _seasonId, uint _leagueId, uint _titleId, uint _rank, uint _rankPoint, uint _rankFrame, CharaData[] _charas, byte _favorite_flag) {
            this.player_id = _player_id;
            this.player_name = _player_name;
            this.public_id = _public_id;
            this.player_rank = _player_rank;
            this.last_access_date = default(DateTime);
            this.last_login_date = default(DateTime);
            this.chara_id = _charas[0].chara_id;
            this.chara_level = _charas[0].chara_level;
            this.skill_level = _charas[0].skill_level;
            this.ability_count = _charas[0].ability_count;
            this.luck = _charas[0].luck;
            this.plus_s = _charas[0].plus_s;
            this.plus_a = _charas[0].plus_a;
            this.plus_d = _charas[0].plus_d;
            this.plus_sp = _charas[0].plus_sp;
            this.growth_count = (ushort)_charas[0].growth_count;
            this.exlimit_count = _charas[0].exlimit_count;
            this.grade = _charas[0].grade;
            this.in_date = default(DateTime);
            this.friend_status = 0;
            this.favorite_flag = _favorite_flag;
            this.add_friend_point = 0;
            this.isManagementSupport = false;
            this.isDebugAssistant = false;
            // rtpvpの場合は、シーズンごとではなく強さランキングの称号を使用
            this.rtpvp_title_id = _titleId;
            this.rtpvp_ranking = _rank;
            this.rtpvp_ranking_pt = _rankPoint;
            this.rtpvp_frame_id = _rankFrame;
            this.rtpvp2_title_id = _titleId;
            this.rtpvp2_ranking = _rank;
            this.rtpvp2_ranking_pt = _rankPoint;
            this.rtpvp2_frame_id = 0;
            this.charas = new CharaData[6];
            this.charas[0] = _charas[0].Clone;
            this.charas[1] = _charas[1].Clone;
            this.charas[2] = _charas[2].Clone;
            this.charas[3] = _charas[3].Clone;
            this.charas[4] = _charas[4].Clone;
            this.charas[5] = _charas[5].Clone;
            return this;
        }


        /// <summary>
        /// Matches the ranking variant except that the given access date fills both
        /// last_access_date and last_login_date, and rtpvp2_frame_id also gets _rankFrame. It has
        /// the same six-entry requirement on _charas.
        /// </summary>
        public FriendData SetParamForLeagueRecord(ulong _player_id, uint _player_rank, string _player_name, ulong _public_id, DateTime _last_access_date, uint _seasonId, uint _leagueId, uint _titleId, uint _rank, uint _rankPoint, uint _rankFrame, CharaData[] _charas, byte _favorite_flag) {
            this.player_id = _player_id;
            this.player_name = _player_name;
            this.public_id = _public_id;
            this.player_rank = _player_rank;
            this.last_access_date = _last_access_date;
            this.last_login_date = _last_access_date;
            this.chara_id = _charas[0].chara_id;
            this.chara_level = _charas[0].chara_level;
            this.skill_level = _charas[0].skill_level;
            this.ability_count = _charas[0].ability_count;
            this.luck = _charas[0].luck;
            this.plus_s = _charas[0].plus_s;
            this.plus_a = _charas[0].plus_a;
            this.plus_d = _charas[0].plus_d;
            this.plus_sp = _charas[0].plus_sp;
            this.growth_count = (ushort)_charas[0].growth_count;
            this.exlimit_count = _charas[0].exlimit_count;
            this.grade = _charas[0].grade;
            this.in_date = default(DateTime);
            this.friend_status = 0;
            this.favorite_flag = _favorite_flag;
            this.add_friend_point = 0;
            this.isManagementSupport = false;
            this.isDebugAssistant = false;
            // rtpvpの場合は、シーズンごとではなく強さランキングの称号を使用
            this.rtpvp_title_id = _titleId;
            this.rtpvp_ranking = _rank;
            this.rtpvp_ranking_pt = _rankPoint;
            this.rtpvp_frame_id = _rankFrame;
            this.rtpvp2_title_id = _titleId;
            this.rtpvp2_ranking = _rank;
            this.rtpvp2_ranking_pt = _rankPoint;
            this.rtpvp2_frame_id = _rankFrame;
            this.charas = new CharaData[6];
            this.charas[0] = _charas[0].Clone;
            this.charas[1] = _charas[1].Clone;
            this.charas[2] = _charas[2].Clone;
            this.charas[3] = _charas[3].Clone;
            this.charas[4] = _charas[4].Clone;
            this.charas[5] = _charas[5].Clone;
            return this;
        }


        /// <summary>
        /// Builds the result from the flat lead-character fields, not from charas. After SetParam
        /// these fields match _charas[0]. chara_no gets ulong.MaxValue instead of any value from
        /// this record, and the friend's favorite_flag is copied onto the character. Any CharaData
        /// field not listed keeps its new-instance default.
        /// </summary>
        public CharaData GetCharaData() {
            CharaData charaData = new CharaData();
            charaData.chara_no = ulong.MaxValue;
            charaData.chara_id = this.chara_id;
            charaData.chara_level = this.chara_level;
            charaData.skill_level = this.skill_level;
            charaData.ability_count = this.ability_count;
            charaData.luck = this.luck;
            charaData.plus_s = this.plus_s;
            charaData.plus_a = this.plus_a;
            charaData.plus_d = this.plus_d;
            charaData.plus_sp = this.plus_sp;
            charaData.growth_count = this.growth_count;
            charaData.exlimit_count = this.exlimit_count;
            charaData.grade = this.grade;
            charaData.favorite_flag = this.favorite_flag;
            return charaData;
        }


        /// <summary>
        /// フレンドであるか
        /// </summary>
        /// <returns>true：フレンド</returns>
        public bool IsFriend() {
            // Only status 1 counts. Every SetParam method and most constructors here set
            // friend_status to 0, so this returns true only after it is assigned elsewhere.
            return this.friend_status == 1;
        }


        public uint friend_status;
        public DateTime hidden_date;
        public byte favorite_flag;
        public ushort add_friend_point;
        /// <summary>
        /// comment, password and the stage and player-count fields below are assigned only by the
        /// SetParamForRoom overloads.
        /// </summary>
        public string comment;
        public string password;
        public int stageId;
        public int stageType;
        public uint missionId;
        public int maxPlayers;
        public int playerCount;
        public bool isManagementSupport;
        public bool isDebugAssistant;
        /// <summary>
        /// Empty after InitializeInternal; holds six entries after SetParam or either league
        /// method.
        /// </summary>
        public CharaData[] charas;
    }
}
