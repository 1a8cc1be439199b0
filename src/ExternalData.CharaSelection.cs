/*
 * Keeps the character-selection state held by the shared ExternalData object and answers questions
 * about it: which PvP and real-time PvP campaigns are open right now, which character is selected
 * or shown in detail, which icons and materials are picked, and whether saved team formations have
 * changed. Campaign lookups filter the raw campaign dictionaries through date, weekday and hour
 * checks, then collapse them to one entry per campaign type. Every SetSelectCharaData overload
 * ends in the (CharaData, bool) one. The awaken and limit-break setters first park the current
 * selection in _beforeAwakeCharaData so RestoreAfterAwakeCharaData can put it back. Each Cache*
 * method takes a field-by-field copy of the player's teams, and its matching Modified* method must
 * run after it, because all four Modified* methods return false while no copy exists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;

public partial class ExternalData : SingleObject<ExternalData>
{
	// 有効なPVPキャンペーンリストデータ
	Dictionary<uint, PvPCampaignData> getOpenPvPCampaignListData
	{
		// Builds a fresh dictionary on every read, holding only campaigns whose op_date/ed_date
		// window IsOpenDateTime accepts at this moment, so callers get a snapshot that does not
		// follow later time changes.
		get{
			Dictionary<uint, PvPCampaignData> _list = new Dictionary<uint, PvPCampaignData>();

			foreach (var _data in pvpCampaignListData) {

				if (IsOpenDateTime (_data.Value.op_date, _data.Value.ed_date)) {
					_list.Add (_data.Key, _data.Value);
				}

			}

			return _list;
		}
	}

	// 有効なPvPキャンペーンのリストを取得する
	public Dictionary<GameConfig.PvPCampaignType, float> GetPvPCampaigns()
	{
		// Maps each open campaign type to its correction value; an empty result means no PvP
		// campaign is active, so callers must test for the key instead of assuming one.
		Dictionary<GameConfig.PvPCampaignType, float> campaigns = new Dictionary<GameConfig.PvPCampaignType, float> ();

		foreach( var data in getOpenPvPCampaignListData.Values) {
			// When two open campaigns share a campaign type, the first one in dictionary order
			// wins and the rest are skipped, as in the real-time version below.
			if (campaigns.ContainsKey ((GameConfig.PvPCampaignType)data.campaignType)) {
				continue;
			}

			// The stored campaignType number is cast straight to the enum, so a number the enum
			// does not define still becomes a key.
			campaigns.Add ((GameConfig.PvPCampaignType)data.campaignType, data.correction);
		}

		return campaigns;
	}
	// 有効なリアルタイムPvPキャンペーンリストデータ
	Dictionary<uint, RtPvP2CampaignData> getOpenRtPvP2CampaignListData
	{
		get{
			// Unlike the PvP list, a real-time campaign must pass its weekday and hour masks as
			// well as the date window, all via IsOpenRtPvPCampaignConditions.
			Dictionary<uint, RtPvP2CampaignData> _list = new Dictionary<uint, RtPvP2CampaignData>();

			foreach (var _data in rtpvp2CampaignListData) {

				if (!IsOpenRtPvPCampaignConditions (_data.Value)) {
					continue;
				}

				_list.Add (_data.Key, _data.Value);
			}

			return _list;
		}
	}

	// 有効なリアルタイムPvPキャンペーンのリストを取得する
	public Dictionary<GameConfig.RtPvP2CampaignType, float> GetRtPvP2Campaigns()
	{
		// Uses the same first-wins collapse as GetPvPCampaigns, keeping only the correction value
		// for each type.
		Dictionary<GameConfig.RtPvP2CampaignType, float> campaigns = new  Dictionary<GameConfig.RtPvP2CampaignType, float>();

		foreach (var data in getOpenRtPvP2CampaignListData.Values) {
			if (campaigns.ContainsKey ((GameConfig.RtPvP2CampaignType)data.campaignType)) {
				continue;
			}

			campaigns.Add ((GameConfig.RtPvP2CampaignType)data.campaignType, data.correction);

		}

		return campaigns;
	}

	// 有効なリアルタイムPvPキャンペーンのリストを取得する
	public Dictionary<GameConfig.RtPvP2CampaignType, RtPvP2CampaignData> GetRtPvP2CampaignData()
	{
		// Returns the whole campaign record per type instead of just the correction, for callers
		// that need its other fields; the duplicate rule matches GetRtPvP2Campaigns, so both agree
		// on which record wins for a type.
		Dictionary<GameConfig.RtPvP2CampaignType, RtPvP2CampaignData> campaigns = new Dictionary<GameConfig.RtPvP2CampaignType, RtPvP2CampaignData>();

		foreach (var data in getOpenRtPvP2CampaignListData.Values) {

			if (campaigns.ContainsKey ((GameConfig.RtPvP2CampaignType)data.campaignType)) {
				continue;
			}

			campaigns.Add ((global::GameConfig.RtPvP2CampaignType)data.campaignType, data);
		}

		return campaigns;
	}

	// ミッションFPキャンペーン倍率
	public void ResetCampaignFPValue()
	{
		// 1 is the neutral multiplier, and IsCampaignFPValue treats exactly 1 as no campaign, so
		// resetting here also clears that flag.
		campaignFPValue = 1f;
	}
	// ミッション進行前に使えるキャンペーンがあるか確認する関数
	// ミッション進行前に有効キャンペーンチェック
	public void SetCampaignFPValue(uint stage_id)
	{
		// Caches the multiplier for the given stage so later GetCampaignFPValue reads need no
		// stage id; the value stays until the next Set or Reset, so skipping Set before a new
		// mission leaves the previous stage's value in place.
		campaignFPValue = this.GetMissionFPCampaignValue (stage_id);
	}
	// ミッションFPキャンペーン倍率
	public float GetCampaignFPValue()
	{
		return campaignFPValue;
	}
	// ミッション進行前に使えるキャンペーンがあるか確認する関数
	// ミッション進行前に有効キャンペーンチェック
	public bool IsCampaignFPValue()
	{
		// Exact float comparison holds because the value is either the literal 1 from
		// ResetCampaignFPValue or whatever GetMissionFPCampaignValue returned; a returned 1 also
		// reads as no campaign.
		return (campaignFPValue != 1f);
	}

	// 有効なリアルタイムPVPキャンペーンデータか判定
	public bool IsOpenRtPvPCampaignConditions(RtPvP2CampaignData _rtPvPCampaignData)
	{
		// Checks run in order and stop at the first failure, so all three must pass. Example:
		// weekday open but hour closed returns false without looking at the dates.
		if (!IsOpenWeek (_rtPvPCampaignData.weeks)) {
			return false;
		}

		if (!IsOpenHour (_rtPvPCampaignData.hours)) {
			return false;
		}

		if (!IsOpenDateTime (_rtPvPCampaignData.op_date, _rtPvPCampaignData.ed_date)) {
			return false;
		}

		return true;
	}

	// 曜日の判定
	public bool IsOpenWeek(string _week)
	{
		try {
			// DayOfWeek casts to 0 for Sunday through 6 for Saturday, so the string acts as a mask
			// whose character at that position must be '1'. Example: "0111110" on a Wednesday (3)
			// reads '1' and returns true; on Sunday (0) it reads '0' and returns false.
			int _index = (int)TimeUtility.GetNow().DayOfWeek;
			char[] _array = _week.ToCharArray ();

			// An index equal to the length passes this check and throws on the array read; the
			// catch below turns that into false, as it does for a null string.
			if (_index > _array.Length)
				return false;
			else
				return (_array [_index] == '1');

		} catch (Exception) {
		}

		return false;
	}

	// 時間の判定
	public bool IsOpenHour(string _hour)
	{
		try {
			// Hour runs 0 to 23, so the mask is read one character per hour of the day. Example: a
			// mask whose character 20 is '1' opens the campaign from 20:00 to 20:59. Short strings
			// end in false the same way as in IsOpenWeek.
			int _index = TimeUtility.GetNow().Hour;
			char[] _array = _hour.ToCharArray ();

			if (_index > _array.Length)
				return false;
			else
				return (_array [_index] == '1');
			
		} catch (Exception) {
		}

		return false;
	}

	//////////////////////////////////////////////////////////
	//Property
	//////////////////////////////////////////////////////////

	public bool IsLongPressCharaDataDetail
	{
		get {
			// A long-press detail takes priority over the normal selection in the getters below
			// until ClearLongPressCharaDataDetail sets it back to null.
			return (_longPressCharaDataDetail != null);
		}
	}
	public Net.CharaData longPressCharaDataDetail
	{
		get {
			return _longPressCharaDataDetail;
		}
	}
	public Net.CharaData getDatailCharaData
	{
		// Detail screens that read through here show the long-pressed character when one is set
		// and otherwise the current selection.
		get {
			if(IsLongPressCharaDataDetail)
				return longPressCharaDataDetail;
			
			return selectCharaData;
		}
	}
	public Unit getDetailUnitData
	{
		get {
			if (IsLongPressCharaDataDetail) {
				// Passes paramMode here, while the selection setters below always look units up
				// with BattleMode.Normal.
				return GetUnit (longPressCharaDataDetail.chara_id, paramMode);
			}

			return GetUnit (selectCharaData.chara_id, paramMode);
		}
	}

	public bool IsSelectCharaExpress
	{
		get { return selectCharaExpress; }
	}

	public Net.CharaData selectCharaData
	{
		// Lazily creates an empty record so callers never receive null, even after
		// SetSelectCharaData was given null.
		get{
			if (_selectCharaData == null) {
				_selectCharaData = new Net.CharaData ();
			}
			return _selectCharaData;
		}
	}

	public List<SelectUICharaData> selectMixMaterialCharaList
	{
		get {

			// Reading this returns a copy and empties the stored list, so a saved material list
			// can be taken only once per SetSelectMixMaterialCharaList call; a second read returns
			// an empty list.
			List<SelectUICharaData> list = new List<SelectUICharaData> (_selectMixMaterialCharaList);
			_selectMixMaterialCharaList.Clear ();
			return list;
		}
	}
	public void SetSelectMixMaterialCharaList()
	{
		// Copies selectCharaList into a new list so later edits to the live selection do not
		// change the saved one.
		_selectMixMaterialCharaList = new List<SelectUICharaData> (selectCharaList);
	}

	public Texture2D selectCharaTexture
	{
		get { return _selectCharaTexture; }
	}
	
	public Net.CharaData beforeAwakeCharaData
	{
		get{
			// Lazily created like selectCharaData; use validbeforeAwakeCharaData to tell a real
			// saved character from this empty placeholder.
			if (_beforeAwakeCharaData == null) {
				_beforeAwakeCharaData = new Net.CharaData ();
			}
			
			return _beforeAwakeCharaData;
		}
	}
	
	public bool validbeforeAwakeCharaData
	{
		get{
			if( _beforeAwakeCharaData != null )
			{
				// Both the owned-character number and the character id must be nonzero, so a
				// placeholder or an id-only record counts as invalid.
				return ( ( _beforeAwakeCharaData.chara_no != 0 ) && ( _beforeAwakeCharaData.chara_id != 0 ) );
			}
			
			return false;
		}
	}
	
    /////////////////////////////////////////////
    // 1.選択キャラクターの情報操作
    /////////////////////////////////////////////

	public void SetSelectCharaData(Net.FriendData _friendData)
	{
		// Wraps a friend's character in CharaData so friend selections go through the same path as
		// owned ones.
		SetSelectCharaData (new Net.CharaData (_friendData));
	}

	public void SetSelectCharaData(Net.CharaData _charaData)
	{
		SetSelectCharaData (_charaData, false);
	}

	public void SetSelectCharaData(Net.CharaData _charaData, bool isExpress)
	{
		// Stores the reference as given, so later changes to the caller's object show through the
		// selection; null is accepted and the selectCharaData getter then replaces it with an
		// empty record.
		_selectCharaData = _charaData;
		selectCharaExpress = isExpress;
	}

	public void SetSelectCharaTexture(Texture2D _charaTexture)
	{
		_selectCharaTexture = _charaTexture;
	}

	public void SetAfterExLimitCharaData(Net.CharaData _afterCharaData)
	{
		// Same save-then-replace as SetAfterAwakeCharaData; the old selection stays in
		// _beforeAwakeCharaData until restored or cleared.
		_beforeAwakeCharaData = _selectCharaData;
		SetSelectCharaData (_afterCharaData);
	}

	public void SetAfterAwakeCharaData(Net.CharaData _afterCharaData)
	{
		// The save must happen before SetSelectCharaData overwrites _selectCharaData; what is
		// saved is the old object itself, not a copy.
		_beforeAwakeCharaData = _selectCharaData;
		SetSelectCharaData (_afterCharaData);
	}

	public void SetAfterAwakeMaterialCharaData(Net.CharaData _afterCharaData)
	{
		_beforeAwakeCharaData = _selectCharaData;
		// The new selection is built from the id GetMaterialNextCharaId returns for the argument's
		// chara_id, so no other field of the argument is used.
		SetSelectCharaData (new Net.CharaData (GetMaterialNextCharaId (_afterCharaData.chara_id)));
	}

	public void SetAfterAwakeCharaData(uint _chara_id)
	{
		// Looks the unit up in Normal mode and turns it into CharaData before the usual
		// save-then-replace.
		Unit _unit = GetUnit (_chara_id, GameConfig.BattleMode.Normal);
		SetAfterAwakeCharaData (new Net.CharaData (_unit));
	}

	public void SetAfterAwakeCharaData(ulong _chara_no)
	{
		// A number the player does not own still saves the old selection, then selects an empty
		// record rather than null.
		Net.CharaData _charaData = GetPlayerCharaData (_chara_no);

		if (_charaData != null) {

			SetAfterAwakeCharaData(_charaData);

		} else {

			SetAfterAwakeCharaData(new Net.CharaData());

		}
	}

	public void SetSelectCharaData(uint _chara_id)
	{
		SetSelectCharaData (new Net.CharaData (GetUnit (_chara_id, GameConfig.BattleMode.Normal)));
	}

	public void SetSelectCharaData(uint _chara_id, bool isExpress)
	{
		SetSelectCharaData (new Net.CharaData (GetUnit (_chara_id, GameConfig.BattleMode.Normal)), isExpress);
	}

	public void SetSelectCharaData(ulong _chara_no)
	{
		// An unknown number selects an empty record instead of leaving the previous selection in
		// place.
		Net.CharaData _charaData = GetPlayerCharaData (_chara_no);

		if (_charaData != null) {

			SetSelectCharaData(_charaData);

		} else {

			SetSelectCharaData(new Net.CharaData());

		}
	}

	public void SetSelectCharaData(ulong _chara_no, uint _chara_id, uint _chara_exp, uint _chara_level, uint _skill_level, uint _ability_count, uint _luck, uint _plus_s, uint _plus_a, uint _plus_d, uint _growth_count, byte _favorite_flag)
	{
		
		// Builds a record from loose fields for callers without a CharaData object; fields not set
		// here keep whatever new CharaData() gives them.
		Net.CharaData _charaData = new Net.CharaData ();
		_charaData.chara_no = _chara_no;
		_charaData.chara_id = _chara_id;
		_charaData.chara_exp = _chara_exp;
		_charaData.chara_level = _chara_level;
		_charaData.skill_level = _skill_level;
		_charaData.ability_count = _ability_count;
		_charaData.luck = _luck;
		_charaData.plus_s = _plus_s;
		_charaData.plus_a = _plus_a;
		_charaData.plus_d = _plus_d;
		_charaData.growth_count = _growth_count;
		_charaData.favorite_flag = _favorite_flag;
		
		SetSelectCharaData (_charaData);
	}

	public void SetSelectOtherCharaData(Net.CharaData _charaData)
	{
		// A null argument becomes an empty record, the same result ClearSelectCharaData gives.
		SetSelectCharaData (_charaData ?? new Net.CharaData ());
	}
	
	public void RestoreAfterAwakeCharaData()
	{
		// Puts back whatever was saved, even null, in which case the selectCharaData getter yields
		// an empty record; the saved slot is then emptied, so a second call selects null.
		SetSelectCharaData (_beforeAwakeCharaData);
		_beforeAwakeCharaData = null;
	}
	
    public void ClearAfterAwakeCharaData()
    {
        // Drops the saved pre-awaken character without touching the current selection.
        _beforeAwakeCharaData = null;
	}
	
    public void ClearSelectCharaData()
    {
        SetSelectCharaData(new Net.CharaData());
    }

    public void SetLongPressCharaDataDetail(Net.CharaData _charaData)
    {
        _longPressCharaDataDetail = _charaData;
    }

    public void ClearLongPressCharaDataDetail()
    {
        _longPressCharaDataDetail = null;
	}

	/// <summary>
	/// Only stored here; nothing in this class invokes or resets it, so a set callback stays until
	/// overwritten.
	/// </summary>
	public Action charaDetailNextCallback {

		get { 
			return _charaDetailNextCallback;
		}

		set {
			_charaDetailNextCallback = value;
		}
	}

	public Action charaDetailNextUnderCallback {

		get { 
			return _charaDetailNextUnderCallback;
		}

		set {
			_charaDetailNextUnderCallback = value;
		}
	}

	public bool isLocationMovePositionUnitIconBase {
	
		get {
			// IsDragPosition only checks registration by name number, so for icons taken from this
			// list it is true whenever any of them has a name that parses as an int.
			foreach (UnitIconBase _iconBase in GetSelectUnitIconBases) {
				if (IsDragPosition (_iconBase)) {
					return true;
				}
			}

			return false;
		}
	}

	public bool IsExsistSelectUnitIconBase(UnitIconBase _iconBase)
	{
		int _index = 0;

		// Rejects a null icon before its name is read.
		if (!_iconBase) {
			return false;
		}
	
		// Icons are matched by the number in their name, not by reference. Example: a new icon
		// named "3" matches a listed icon named "3" even when they are different objects; a name
		// that does not parse as an int is never found.
		if (int.TryParse (_iconBase.name, out _index)) {
			foreach (UnitIconBase _findIconBase in this._unitIconBases) {
				int _findIndex = 0;
				if (int.TryParse (_findIconBase.name, out _findIndex)) {
					if (_index == _findIndex) {
						return true;
					}
				}
			}
		}

		return false;
	}

	public void AddSelectUnitIconBases(UnitIconBase _iconBase)
	{

		// Duplicates by name number are skipped, so each numeric name is listed at most once; an
		// icon with a non-numeric name is never found and so is added on every call.
		if (IsExsistSelectUnitIconBase (_iconBase)) {
			return;
		}
		this._unitIconBases.Add (_iconBase);
	}

	public void RemoveSelectUnitIconBases(UnitIconBase _iconBase)
	{
		if (IsExsistSelectUnitIconBase (_iconBase)) {
			// Walks backwards so RemoveAt does not shift entries still to be visited; every entry
			// with the same charaNo is removed, which is a different key from the name number used
			// to find it.
			for (int i = _unitIconBases.Count - 1; i > -1; i--) {
				if (this._unitIconBases [i].charaNo == _iconBase.charaNo) {
					this._unitIconBases.RemoveAt (i);
				}
			}
		}
					
	}

	public List<UnitIconBase> GetSelectUnitIconBases{

		get {
			// Returns the live list, so callers that change it change the registration directly.
			return this._unitIconBases;
		}
	}

	public void ClearSelectUnitIconBases()
	{
		this._unitIconBases.Clear ();

	}

	public bool IsDragPosition(UnitIconBase _iconBase)
	{
		return this.IsExsistSelectUnitIconBase (_iconBase);
	}

    // new フラグ存在判定
    public Boolean IsNewChara(ulong _chara_no)
    {
        try
        {
            // The null checks and the catch make a missing user record read as not new.
            if ((this.userInfo!=null)&&(this.userInfo.newCharas != null))
            {
                return this.userInfo.newCharas.Contains(_chara_no);
            }
        }
        catch (Exception) { }

        return false;
    }

    // new フレンド存在判定
    public Boolean IsNewFriend(ulong _player_id)
    {
        try
        {
            if ((this.userInfo != null) && (this.userInfo.newFriends != null))
            {
                return this.userInfo.newFriends.Contains(_player_id);
            }
        }
        catch (Exception) { }

        return false;
    }

    // 図鑑に登録されているか確認
    public Boolean IsAlbumChara(uint _charaId)
    {
        try
        {
            // Book entries are keyed by the character id as a string, so the id is converted
            // before each lookup.
            if ((this.userInfo != null) && (this.userInfo.playerData != null) && (this.userInfo.playerData.u_chara_book != null))
            {
				// 直接charaIdが取れるならtrue
				if (this.userInfo.playerData.u_chara_book.ContainsKey(_charaId.ToString()))
				{
					return true;
				}

				// なければ同じalbumIdが取れるかどうか探す
				foreach (KeyValuePair<uint, Unit> unitData in this.units)
				{
					if (this.units[_charaId].albumId != unitData.Value.albumId)
					{
						continue;
					}

					if (this.userInfo.playerData.u_chara_book.ContainsKey(unitData.Value.id.ToString()))
					{
						return true;
					}
				}

                return false;
            }
        }
        catch (Exception) { }

        return false;
    }

    // 図鑑に登録されているが、ビジューの交換がまだ済んでいないか確認
    public Boolean IsGetAlbumChara(uint _charaId)
    {
        if (IsAlbumChara(_charaId))
        {
			// Checks get_flag on the exact id first, then on the book entry of every unit with the
			// same albumId; any nonzero flag returns true.
			if ((this.userInfo.playerData.u_chara_book.ContainsKey(_charaId.ToString()))&&(this.userInfo.playerData.u_chara_book[_charaId.ToString()].get_flag != 0))
			{
				return true;
			}

			foreach (KeyValuePair<uint, Unit> unitData in this.units)
			{
				if (this.units[_charaId].albumId != unitData.Value.albumId)
				{
					continue;
				}

				if (!this.userInfo.playerData.u_chara_book.ContainsKey(unitData.Value.id.ToString()))
				{
					continue;
				}

				if (this.userInfo.playerData.u_chara_book[unitData.Value.id.ToString()].get_flag != 0)
				{
					return true;
				}
			}
        }
        return false;
    }
    
    // ========================================================================
    
    // キャラのミッションのチーム開封時テンポラリに退避
    public void CacheCharaTeamMissionData()
    {
        // Reuses the dictionary and clears it, so each call replaces the previous copy entirely.
        if(charaTeamMissionTemp == null)
        {
            charaTeamMissionTemp = new Dictionary<string, Net.CharaTeamMissionData>();
        }
        
        charaTeamMissionTemp.Clear();
        
        foreach(KeyValuePair<string, Net.CharaTeamMissionData> keyVal in userInfo.playerData.u_chara_team_mission)
        {
            // Copies field by field into new objects so later edits to the player's teams do not
            // change this copy, which is what lets ModifiedCharaTeamMissionData detect a change.
            Net.CharaTeamMissionData charaTeamMissionData = new Net.CharaTeamMissionData();
            
            charaTeamMissionData.team_no = keyVal.Value.team_no;
            charaTeamMissionData.member1_chara_no = keyVal.Value.member1_chara_no;
            charaTeamMissionData.member2_chara_no = keyVal.Value.member2_chara_no;
            charaTeamMissionData.member3_chara_no = keyVal.Value.member3_chara_no;
            charaTeamMissionData.member4_chara_no = keyVal.Value.member4_chara_no;
            charaTeamMissionData.member5_chara_no = keyVal.Value.member5_chara_no;
	        charaTeamMissionData.main_team_flag = keyVal.Value.main_team_flag;
            
            charaTeamMissionTemp.Add(keyVal.Key, charaTeamMissionData);
        }
    }

    // キャラのミッションのチーム開封時テンポラリをクリア
    public void ClearCharaTeamMissionData()
    {
        if(charaTeamMissionTemp != null)
        {
            // Once null, ModifiedCharaTeamMissionData reports no change until the cache is taken
            // again.
            charaTeamMissionTemp = null;
        }
    }

	// キャラのPvPのチーム開封時テンポラリに退避
	public void CacheCharaTeamPvPData()
	{
		if(charaTeamPvPTemp == null)
		{
			charaTeamPvPTemp = new Dictionary<string, Net.CharaTeamPvPData>();
		}
        
		charaTeamPvPTemp.Clear();
        
		foreach(KeyValuePair<string, Net.CharaTeamPvPData> keyVal in userInfo.playerData.u_chara_team_pvp)
		{
			// PvP teams have three members, so only those three plus the team number and main flag
			// are copied and compared.
			Net.CharaTeamPvPData charaTeamPvPData = new Net.CharaTeamPvPData();

			charaTeamPvPData.team_no = keyVal.Value.team_no;
			charaTeamPvPData.member1_chara_no = keyVal.Value.member1_chara_no;
			charaTeamPvPData.member2_chara_no = keyVal.Value.member2_chara_no;
			charaTeamPvPData.member3_chara_no = keyVal.Value.member3_chara_no;
			charaTeamPvPData.main_team_flag = keyVal.Value.main_team_flag;
            
			charaTeamPvPTemp.Add(keyVal.Key, charaTeamPvPData);
		}
	}

	// キャラのリアルタイムPVPのチーム開封時テンポラリに退避
	public void CacheCharaTeamLeagueData()
	{
		if(charaTeamLeagueTemp == null)
		{
			charaTeamLeagueTemp = new Dictionary<string, Net.CharaTeamLeagueData>();
		}

		charaTeamLeagueTemp.Clear();

		foreach(KeyValuePair<string, Net.CharaTeamLeagueData> keyVal in userInfo.playerData.u_chara_team_rtpvp2)
		{
			// League teams hold six members, all copied with the team number and main flag.
			Net.CharaTeamLeagueData charaTeamLeagueData = new Net.CharaTeamLeagueData();

			charaTeamLeagueData.team_no = keyVal.Value.team_no;
			charaTeamLeagueData.member1_chara_no = keyVal.Value.member1_chara_no;
			charaTeamLeagueData.member2_chara_no = keyVal.Value.member2_chara_no;
			charaTeamLeagueData.member3_chara_no = keyVal.Value.member3_chara_no;
			charaTeamLeagueData.member4_chara_no = keyVal.Value.member4_chara_no;
			charaTeamLeagueData.member5_chara_no = keyVal.Value.member5_chara_no;
			charaTeamLeagueData.member6_chara_no = keyVal.Value.member6_chara_no;
			charaTeamLeagueData.main_team_flag = keyVal.Value.main_team_flag;

			charaTeamLeagueTemp.Add(keyVal.Key, charaTeamLeagueData);
		}
	}

    // キャラのミッションのチーム開封時からの変更を検知
    public bool ModifiedCharaTeamMissionData()
    {
	    // Any exception while comparing, such as a null userInfo, is reported as unchanged instead
	    // of being thrown.
	    try
	    {
	        if(charaTeamMissionTemp == null)
            {
	            return false;
	        }
	        
	        if(userInfo.playerData.u_chara_team_mission == null)
            {
	            return false;
	        }
	    
			foreach (KeyValuePair<string, Net.CharaTeamMissionData> keyVal in userInfo.playerData.u_chara_team_mission)
			{
                // Only keys present in both the copy and the live data are compared, so teams
                // added or removed since the copy do not count. Example: a new live key "4" is
                // skipped.
                if(charaTeamMissionTemp.ContainsKey(keyVal.Key))
                {
                    if(charaTeamMissionTemp[keyVal.Key].team_no != keyVal.Value.team_no)
                    {
	                    return true;
                    }

                    if(charaTeamMissionTemp[keyVal.Key].member1_chara_no != keyVal.Value.member1_chara_no)
                    {
	                    return true;
                    }

                    if(charaTeamMissionTemp[keyVal.Key].member2_chara_no != keyVal.Value.member2_chara_no)
                    {
	                    return true;
                    }

                    if(charaTeamMissionTemp[keyVal.Key].member3_chara_no != keyVal.Value.member3_chara_no)
                    {
	                    return true;
                    }

                    if(charaTeamMissionTemp[keyVal.Key].member4_chara_no != keyVal.Value.member4_chara_no)
                    {
	                    return true;
                    }

                    if(charaTeamMissionTemp[keyVal.Key].member5_chara_no != keyVal.Value.member5_chara_no)
                    {
	                    return true;
                    }

                    if(charaTeamMissionTemp[keyVal.Key].main_team_flag != keyVal.Value.main_team_flag)
                    {
	                    return true;
                    }
                }
			}

	        return false;
	    }
	    catch(Exception)
	    {
	        return false;
	    }
    }

	// キャラのPvPチーム開封時からの変更を検知
	public bool ModifiedCharaTeamPvPData()
	{
		try
		{
			if(charaTeamPvPTemp == null)
			{
				return false;
			}
	        
			if(userInfo.playerData.u_chara_team_pvp == null)
			{
				return false;
			}
	    
			foreach (KeyValuePair<string, Net.CharaTeamPvPData> keyVal in userInfo.playerData.u_chara_team_pvp)
			{
				// Same key rule as the mission check: teams present on only one side are ignored.
				if(charaTeamPvPTemp.ContainsKey(keyVal.Key))
				{
					if(charaTeamPvPTemp[keyVal.Key].team_no != keyVal.Value.team_no)
					{
						return true;
					}

					if(charaTeamPvPTemp[keyVal.Key].member1_chara_no != keyVal.Value.member1_chara_no)
					{
						return true;
					}

					if(charaTeamPvPTemp[keyVal.Key].member2_chara_no != keyVal.Value.member2_chara_no)
					{
						return true;
					}

					if(charaTeamPvPTemp[keyVal.Key].member3_chara_no != keyVal.Value.member3_chara_no)
					{
						return true;
					}

					if(charaTeamPvPTemp[keyVal.Key].main_team_flag != keyVal.Value.main_team_flag)
					{
						return true;
					}
				}
			}

			return false;
		}
		catch(Exception)
		{
			return false;
		}
	}

	// キャラのタワーのチーム開封時テンポラリに退避
	public void CacheCharaTeamTowerData()
	{
		// Unlike the dictionary caches, this allocates a new list each time and keeps teams by
		// position, so order matters in the comparison.
		charaTeamTowerTemp = new List<TowerTeamData> ();

		foreach (TowerTeamData _data in userInfo.towerTeams) {
			TowerTeamData _team = _data;

			TowerTeamData _temp = new TowerTeamData ();

			_temp.teamNo = _team.teamNo;
			_temp.member1CharaNo = _team.member1CharaNo;
			_temp.member2CharaNo = _team.member2CharaNo;
			_temp.member3CharaNo = _team.member3CharaNo;
			_temp.member4CharaNo = _team.member4CharaNo;
			_temp.member5CharaNo = _team.member5CharaNo;
			_temp.member6CharaNo = _team.member6CharaNo;

			charaTeamTowerTemp.Add (_temp);
		}
	}

	// キャラのタワーのチーム開封時からの変更を検知
	public bool ModifiedCharaTeamTowerData()
	{
		if (charaTeamTowerTemp == null || userInfo.towerTeams == null) {
			return false;
		}

		if (charaTeamTowerTemp.Count == 0 && userInfo.towerTeams.Count == 0) {
			return false;
		}

		// Here a different team count is itself a change, unlike the key-based checks. Example: 3
		// cached teams against 4 live ones returns true, while two empty lists returned false just
		// above.
		if (charaTeamTowerTemp.Count != userInfo.towerTeams.Count)
			return true;

		int count = 0;
		foreach (TowerTeamData _data in userInfo.towerTeams) {

			// Pairs teams by index, which the count check keeps in range; the same teams in a
			// different order count as changed.
			TowerTeamData _temp = charaTeamTowerTemp [count];
			TowerTeamData _team = _data;

			if (_temp.teamNo != _team.teamNo) {
				return true;
			}

			if (_temp.member1CharaNo != _team.member1CharaNo) {
				return true;
			}

			if (_temp.member2CharaNo != _team.member2CharaNo) {
				return true;
			}

			if (_temp.member3CharaNo != _team.member3CharaNo) {
				return true;
			}

			if (_temp.member4CharaNo != _team.member4CharaNo) {
				return true;
			}

			if (_temp.member5CharaNo != _team.member5CharaNo) {
				return true;
			}

			if (_temp.member6CharaNo != _team.member6CharaNo) {
				return true;
			}

		count++;
			
		}
		return false;
	}

	// キャラのリアルタイムPVPチーム開封時からの変更を検知
	public bool ModifiedCharaTeamLeagueData()
	{
		try
		{
			if(charaTeamLeagueTemp == null)
			{
				return false;
			}

			if(userInfo.playerData.u_chara_team_rtpvp2 == null)
			{
				return false;
			}

			foreach (KeyValuePair<string, Net.CharaTeamLeagueData> keyVal in userInfo.playerData.u_chara_team_rtpvp2)
			{
				// Compared exactly like the mission teams, with the sixth member added.
				if(charaTeamLeagueTemp.ContainsKey(keyVal.Key))
				{
					if(charaTeamLeagueTemp[keyVal.Key].team_no != keyVal.Value.team_no)
					{
						return true;
					}

					if(charaTeamLeagueTemp[keyVal.Key].member1_chara_no != keyVal.Value.member1_chara_no)
					{
						return true;
					}

					if(charaTeamLeagueTemp[keyVal.Key].member2_chara_no != keyVal.Value.member2_chara_no)
					{
						return true;
					}

					if(charaTeamLeagueTemp[keyVal.Key].member3_chara_no != keyVal.Value.member3_chara_no)
					{
						return true;
					}

					if(charaTeamLeagueTemp[keyVal.Key].member4_chara_no != keyVal.Value.member4_chara_no)
					{
						return true;
					}

					if(charaTeamLeagueTemp[keyVal.Key].member5_chara_no != keyVal.Value.member5_chara_no)
					{
						return true;
					}

					if(charaTeamLeagueTemp[keyVal.Key].member6_chara_no != keyVal.Value.member6_chara_no)
					{
						return true;
					}
					
					if(charaTeamLeagueTemp[keyVal.Key].main_team_flag != keyVal.Value.main_team_flag)
					{
						return true;
					}
				}
			}

			return false;
		}
		catch(Exception)
		{
			return false;
		}
	}

	public bool isMemberChangeConnectSkillAnimFlag{
		get{
			bool _return = _isMemberChangeConnectSkillAnimFlag;
			return _return;
		}
		set{ _isMemberChangeConnectSkillAnimFlag = value;}
	}

	private bool _isMemberChange{ get; set; }
	public bool isMemberChange{
		get {return this._isMemberChange;}
		set {this._isMemberChange = value;}
	}

	///////////////////////////
	//キャラクター選択共通//
	///////////////////////////
	//ベース変更し選択できない組み合わせは、リセットする。
	public bool CheckMixBaseCharaSelectCharaListReset()
    {
        // True means every material fits the current base and false means at least one does not;
        // with no usable base nothing can conflict, so the result is true.
        if (this.selectCharaData == null || this.selectCharaData.chara_id < 1)
	    {
	        return true;
	    }

	    Unit baseUnit = GetUnit(this.selectCharaData.chara_id, GameConfig.BattleMode.Normal);
	    if (baseUnit == null || baseUnit.id < 1)
	    {
	        return true;
	    }
	    
	    foreach (var selectCharaData in this.selectCharaList)
	    {
	        // Empty or unknown material slots are skipped, not treated as conflicts.
	        if (selectCharaData == null || selectCharaData.chara_id < 1)
	        {
	            continue;
	        }

	        Unit materialUnit = GetUnit(selectCharaData.chara_id, GameConfig.BattleMode.Normal);
	        if (materialUnit == null || materialUnit.id < 1)
	        {
	            continue;
	        }
        
			//特殊ミックスを行う場合
			if (baseUnit.IsSpecialMixEnabled)
			{
				//但し、特殊配合キャラ、限界突破キャラ、特化キャラの場合は、特殊素材以外は選択不可能
				switch ((GameConfig.CharaType)materialUnit.type3)
				{
					case GameConfig.CharaType.Plus:
					case GameConfig.CharaType.AbilityUp:
					case GameConfig.CharaType.GrowthCharaType:
                    case GameConfig.CharaType.LuckUp:
						break;
					// Example: base and material both special-mix with the same sameId pass; a
					// special-mix material with a different sameId, or a plain character, returns
					// false.
					case GameConfig.CharaType.Chara:
						//特殊配合素材で同じ系統でなければ、選択できない
						if(!materialUnit.IsSpecialMixEnabled || baseUnit.sameId != materialUnit.sameId )
						{
							return false;
						}
		        
						break;
					default:
						return false;
				}
			}
			else
			{
				//条件が揃わない時は、選択できない
				switch ((GameConfig.CharaType)materialUnit.type3)
				{
					// Without a special-mix base, only a GrowthCharaType material fails; every
					// other type passes.
					case GameConfig.CharaType.GrowthCharaType:
						return false;
				}
			}
	    }

	    return true;
    }

	public int getSelectCharaCost
	{
		get
		{
			// Sums cost only for selected entries the player still owns, fetching each owned
			// record fresh by number so its current values feed GetCostWithAbility.
			int materialTotalCost = 0;
		    foreach (var selectChara in this.selectCharaList)
		    {
			    if (IsExsistCharaData(selectChara.chara_no))
			    {
				    var materialChara = GetPlayerCharaData(selectChara.chara_no);
			        var materialUnit = GetUnit(materialChara.chara_id, GameConfig.BattleMode.Normal);
				    var cost = materialUnit.GetCostWithAbility(materialChara);

				    materialTotalCost += cost;
			    }
		    }

		    return materialTotalCost;
		}
	}

	public List<ulong> selectCharaNoList
	{
		get
		{
			// Keeps only entries with a character number, in selection order, so id-only material
			// entries are dropped.
			var charaNoList = new List<ulong>();

			if (this.selectCharaList != null && this.selectCharaList.Count > 0)
			{
				foreach (var selectCharaData in this.selectCharaList)
				{
					if (selectCharaData != null && selectCharaData.chara_no > 0)
					{
						charaNoList.Add(selectCharaData.chara_no);
					}
				}
			}

		    return charaNoList;
		}
	}

    public Dictionary<string, Net.CharaMaterialData> selectMaterialNoList
    {
        get
        {
            // The counterpart of selectCharaNoList: only entries with an id and no number, keyed
            // by the id string; two such entries with the same id make Add throw.
            var charaNoList = new Dictionary<string,Net.CharaMaterialData>();

            if (this.selectCharaList != null && this.selectCharaList.Count > 0)
            {
                foreach (var selectCharaData in this.selectCharaList)
                {
                    if (selectCharaData != null && selectCharaData.chara_id > 0 && selectCharaData.chara_no == 0)
                    {
                        Net.CharaMaterialData charaMaterialData = new Net.CharaMaterialData();

                        charaMaterialData.chara_id = selectCharaData.chara_id;
                        charaMaterialData.num = selectCharaData.num;
                        charaMaterialData.chara_no = selectCharaData.chara_no;

                        charaNoList.Add(selectCharaData.chara_id.ToString(), charaMaterialData);
                    }
                }
            }

            return charaNoList;
        }
    }

    public List<Net.CharaMaterialData> selectMaterialCharaList
    {
        get
        {
            // Unlike selectMaterialNoList, keeps owned and id-only entries alike, as a list in
            // selection order.
            var charaList = new List<Net.CharaMaterialData>();

            if (this.selectCharaList != null && this.selectCharaList.Count > 0)
            {
                foreach (var selectCharaData in this.selectCharaList)
                {
                    if (selectCharaData != null && selectCharaData.chara_id > 0)
                    {
                        Net.CharaMaterialData charaMaterialData = new Net.CharaMaterialData();

                        charaMaterialData.chara_id = selectCharaData.chara_id;
                        charaMaterialData.num = selectCharaData.num;
                        charaMaterialData.chara_no = selectCharaData.chara_no;

                        charaList.Add(charaMaterialData);
                    }
                }
            }

            return charaList;
        }
    }
    
    public int GetSelectCharaCount()
	{
		var count = 0;

		foreach (var selectCharaData in this.selectCharaList)
		{
			// Sums num instead of counting entries. Example: an owned character with num 1 and a
			// material entry with num 3 give 4.
			count += (int)selectCharaData.num;
		}

		return count;
	}

	public int GetActiveCharaCount
	{
		get
		{
			// Counts entries, not num, and only those with a character number, so stacked id-only
			// materials are left out.
			int count = 0;
		
			foreach (var selectCharaData in this.selectCharaList)
			{
			if (selectCharaData.chara_no > 0)
			{
				count++;
			}
		}

		return count;
	}	
	}

	public int GetSelectCharaIndex(ulong _chara_no)
	{
		var count = 0;

		foreach (var selectCharaData in this.selectCharaList)
		{
			if (selectCharaData != null && selectCharaData.chara_no == _chara_no)
			{
				return count;
			}

			count++;
		}

		// When the number is not found the result equals the list length, one past the last index,
		// so callers must compare against Count to tell the two apart.
		return count;
	}

	/// <summary>
	/// Returns num from the first entry with that id, or 0 when none matches.
	/// </summary>
	public uint GetSelectMaterialNum(ulong _chara_id)
	{
		foreach (var selectCharaData in this.selectCharaList)
		{
			if (selectCharaData != null && selectCharaData.chara_id == _chara_id)
			{
				return selectCharaData.num;
			}
		}
		
		return 0;
	}

	public bool IsLeaderChara(ulong _chara_no)
	{
		try
		{
            // Slot 0 of the current team is compared as the leader; an empty or null team throws
            // and the catch returns false.
            return (this.getCurrentTeamCharaNos[0] == _chara_no);
		}
		catch (Exception)
		{
		}
		
		return false;
	}
	
	public bool IsPvPLeaderChara(ulong _chara_no)
	{
		try
		{
			// Same slot-0 rule as IsLeaderChara, against the PvP team.
			return (this.getCurrentPvPTeamCharaNos[0] == _chara_no);
		}
		catch (Exception){
		}
		
		return false;
	}

	public bool IsLeagueLeaderChara(ulong _chara_no)
	{
		try
		{
			// Same slot-0 rule again, against the league team.
			return (this.currentLeagueTeamCharaNos[0] == _chara_no);
		}
		catch (Exception){
			
		}
		return false;
	}

	/// <summary>
	/// Only the first slot is checked, and an empty list returns false. Example: a first entry with
	/// number 0 returns true.
	/// </summary>
	public bool IsSelectCharaEmpty()
	{
		//0以外は、キャラであり、キャラ番号を持っているか
		return (this.selectCharaList.Count > 0) && (this.selectCharaList[0].chara_no < 1);
	}

	/// <summary>
	/// Treats the first selected slot as the one to compare against the mission team leader; an
	/// empty list returns false.
	/// </summary>
	public bool IsSelectLeaderChara()
	{
		//0以外は、キャラであり、キャラ番号を持っているか
		return (this.selectCharaList.Count > 0) && (IsLeaderChara(this.selectCharaList[0].chara_no));
	}

	public bool IsSelectPvPLeaderChara()
	{
		//0以外は、キャラであり、キャラ番号を持っているか
		return (this.selectCharaList.Count > 0) && (IsPvPLeaderChara(this.selectCharaList[0].chara_no));
	}

	public bool IsSelectLeagueLeaderChara()
	{
		//0以外は、キャラであり、キャラ番号を持っているか
		return (this.selectCharaList.Count > 0) && (IsLeagueLeaderChara(this.selectCharaList[0].chara_no));
	}

	public bool IsExistSelectChara(ulong _chara_no)
	{
		// A number the player does not own returns false before the list is searched.
		Net.CharaData _charaData = this.GetPlayerCharaData (_chara_no);

		if (_charaData == null) {
			return false;
		}

		return IsExistSelectChara (_charaData);
	}

	public bool IsExistSelectChara(UnitIconBase _unitIconBase)
	{
		return IsExistSelectChara(_unitIconBase.id, _unitIconBase.charaNo);
	}

	public bool IsExistSelectChara(Net.CharaData _charaData)
	{
		return IsExistSelectChara(_charaData.chara_id, _charaData.chara_no);
	}

    public bool IsExistSelectChara(uint _chara_id, ulong _chara_no)
	{
		// The key depends on the unit: a battle-capable unit is matched by its owned number, a
		// material only by id, so any entry with that material id counts as selected. An unknown
		// id returns false.
		var _unit = GetUnit (_chara_id, GameConfig.BattleMode.Normal);
		if (_unit == null) {
			return false;
		}

		//戦闘可能キャラは、キャラ番号で検索
		if(_unit.CanBattle)
		{
			return (this.selectCharaList.Find(data => data.chara_no == _chara_no) != null);
		}

		//素材は、キャラIDのみで判定
		return (this.selectCharaList.Find(data => data.chara_id == _chara_id) != null);
	}

	public void RemoveSelectChara(UnitIconBase _unitIconBase)
	{
		RemoveSelectChara(_unitIconBase.id, _unitIconBase.charaNo);
	}

	public void RemoveSelectChara(Net.CharaData _cahraData)
	{
		RemoveSelectChara(_cahraData.chara_id, _cahraData.chara_no);
	}

	public void RemoveSelectChara(uint _chara_id, ulong _chara_no)
	{
		ExternalData.SelectUICharaData removeData = null;
		
		//キャラ番号が存在する場合は、キャラ番号で探す
		if(_chara_no > 0)
		{
			removeData = this.selectCharaList.Find(findData => findData.chara_no == _chara_no);
		}
		
		//無ければキャラＩＤで探す
		if (removeData == null)
		{
			// Also runs when a nonzero number found nothing, so an entry with the same id but a
			// different number can be removed instead.
			removeData = this.selectCharaList.Find(findData => findData.chara_id == _chara_id);
		}
		
		//削除
		if (removeData != null)
		{
			// List.Remove drops only the first matching entry, so a duplicate stays in the
			// selection.
			this.selectCharaList.Remove(removeData);
		}
	}

	public void SubSelectCharaData(UnitIconBase _unitIconBase)
	{
		// Reads the id and number off the icon, the same pair RemoveSelectChara uses.
		SubSelectCharaData(_unitIconBase.id, _unitIconBase.charaNo);
	}

	public void SubSelectCharaData(Net.CharaData _cahraData)
	{
		SubSelectCharaData (_cahraData.chara_id, _cahraData.chara_no);
	}
}
