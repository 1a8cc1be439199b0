/*
 * Keeps tower-mode data on ExternalData: it builds the first-clear reward table for a tower
 * mission and keeps the tower teams in userInfo.towerTeams (six member slots each) in step with
 * the user's owned characters in userCharas, which is keyed by the character number as text. Team
 * numbers are 1-based and become array indexes by subtracting one, and the loops here cover teams
 * 1 to 3. Most readers go through GetTowerTeamCharaDatas, which gives one entry per slot with null
 * for an empty or unowned slot. Slot edits pass through selectCharaList: a selection is added,
 * ChangeTowerTeamLocation swaps two selected characters, and the list is cleared afterwards.
 * Used-team tracking and boss-boost text built from language-data format strings round out the
 * tower screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

/// <summary>
/// 主にTS.Databaseから渡してもらった値を保持しておくためのクラス
/// </summary>
public partial class ExternalData : SingleObject<ExternalData> {

	#region Tower
	/// <summary>
	/// 選択中のタワーの初回クリア報酬を取得する
	/// </summary>
	public Dictionary<int, TowerRewardInfo> GetSelectedTowerFirstClearRewards(uint selectedMissionId)
	{
		// A SortedDictionary keeps the map indexes in order while rewards are collected; it is
		// copied into a plain Dictionary on return.
		var result = new SortedDictionary<int, TowerRewardInfo>();

		var towerMissionInfo = GetMissionInfo(selectedMissionId);
		var firstClear = GetSRoadMapClearRewardDataList(selectedMissionId);
		if (firstClear != null)
		{
			foreach (var clearRewards in firstClear.rewardList)
			{
				// Linear search turns the reward's mapId into its position in the mission's
				// mapList; rewards for maps missing from the list are dropped below.
				int mapIndex = -1;
				for (int i = 0; i < towerMissionInfo.mapList.Count; ++i)
				{
					if (towerMissionInfo.mapList[i] != clearRewards.mapId)
					{
						continue;
					}
					else
					{
						mapIndex = i;
						break;
					}
				}
				if (mapIndex < 0)
				{
					continue;
				}

				foreach (var reward in clearRewards.reward)
				{
					var desc = GetLanguageData(reward.langId);
					var rewardInfo = new TowerRewardInfo(TowerRewardInfo.RewardType.FirstCler, desc, new SubMissionReward(reward));

					if (rewardInfo.reward == null || rewardInfo.IsEmpty())
					{
						continue;
					}

					// Only the first non-empty reward for a map index is kept, because the
					// ContainsKey check skips every later add. For example, a map at mapList
					// position 2 with two valid rewards gives one entry, key 2, holding the first
					// reward.
					for (int i = 0; i < clearRewards.reward.Count; ++i)
					{
						if (result.ContainsKey(mapIndex))
						{
							continue;
						}
						result.Add(mapIndex, rewardInfo);
					}
				}
			}
		}

		return result.ToDictionary(x => x.Key, x => x.Value);
	}

	/// <summary>
	/// 選択中のタワーの全クリア報酬を受け取っているかどうか
	/// </summary>
	public bool isGetSelectedTowerCompleteRewards
	{
		get
		{
			// Complete means the stored road progress for the selected mission equals its map
			// count; with no selected mission info the answer is false.
			var roadProgressMap = GetSRoadProgressMax(selectedTowerMissionId);
			var towerData = selectedTowerMissionInfo;
			return towerData != null ? towerData.mapCount == roadProgressMap : false;
		}
	}

	/// <summary>
	/// タワー画面から各画面に遷移する際に経緯していた画面
	/// </summary>
	public TowerReturnTransitMode towerReturnTransitMode
	{
		set { this._towerReturnTransitMode = value; }
		get { return this._towerReturnTransitMode; }
	}

	/// <summary>
	/// Negative numbers wrap when cast to uint and then clamp to 3, so -1 gives "3".
	/// </summary>
	public string GetTowerTeamName(int _teamNo) { return GetTowerTeamName((uint)_teamNo); }
	public string GetTowerTeamName(uint _teamNo)
	{
		if(this.userInfo == null) { return null; }
		// The name is the team number clamped to 1..3 as text, so 0 gives "1" and 5 gives "3".
		return Mathf.Clamp(_teamNo, 1f, 3f).ToString();
	}
	/// <summary>
	/// Every slot whose character number is not in userCharas is set to 0, and all six slots are
	/// written back. Returns true only if a nonzero slot was cleared; slots already at 0 don't
	/// count.
	/// </summary>
	public bool TrimTowerTeam(uint _teamNo, bool _isAutoSave = true)
	{
		int index = (int)_teamNo - 1;
		bool isFixed = false;

		// ユーザーが所持しているキャラクタのみ登録する
		var charaNos = new List<ulong>();

		// try で括っているのは NullReferenceException を拾うため
		try{
			var towerTeams = this.userInfo.towerTeams[index];
			ulong no_1 = towerTeams.member1CharaNo;
			string key_1 = no_1.ToString();
			bool exist_1 = this.userCharas.ContainsKey(key_1);

			ulong no_2 = towerTeams.member2CharaNo;
			string key_2 = no_2.ToString();
			bool exist_2 = this.userCharas.ContainsKey(key_2);

			ulong no_3 = towerTeams.member3CharaNo;
			string key_3 = no_3.ToString();
			bool exist_3 = this.userCharas.ContainsKey(key_3);

			ulong no_4 = towerTeams.member4CharaNo;
			string key_4 = no_4.ToString();
			bool exist_4 = this.userCharas.ContainsKey(key_4);

			ulong no_5 = towerTeams.member5CharaNo;
			string key_5 = no_5.ToString();
			bool exist_5 = this.userCharas.ContainsKey(key_5);

			ulong no_6 = towerTeams.member6CharaNo;
			string key_6 = no_6.ToString();
			bool exist_6 = this.userCharas.ContainsKey(key_6);
		
			charaNos.Add(exist_1 ? no_1 : 0);
			if(!exist_1 && (no_1 > 0)) { isFixed = true; }
			charaNos.Add(exist_2 ? no_2 : 0);
			if(!exist_2 && (no_2 > 0)) { isFixed = true; }
			charaNos.Add(exist_3 ? no_3 : 0);
			if(!exist_3 && (no_3 > 0)) { isFixed = true; }
			charaNos.Add(exist_4 ? no_4 : 0);
			if(!exist_4 && (no_4 > 0)) { isFixed = true; }
			charaNos.Add(exist_5 ? no_5 : 0);
			if(!exist_5 && (no_5 > 0)) { isFixed = true; }
			charaNos.Add(exist_6 ? no_6 : 0);
			if(!exist_6 && (no_6 > 0)) { isFixed = true; }
		}catch(Exception ){}

		// Writes back, and saves when asked, even if nothing was cleared.
		SetTowerTeamCharaDatas(charaNos, _teamNo, _isAutoSave);

		return isFixed;
	}
	/// <summary>
	/// Each team is trimmed without its own save, so the user data is saved at most once, after all
	/// three.
	/// </summary>
	public bool TrimAllTowerTeams(bool _isAutoSave = true)
	{
		bool isFixed = false;

		for (uint i = 0; i < 3; ++i)
		{
			if(TrimTowerTeam(i + 1, false)) { isFixed = true; }
		}

		if(_isAutoSave)	{ userInfo.Save(0); }
		
		return isFixed;
	}
	/// <summary>
	/// True as soon as any slot resolves to an owned character.
	/// </summary>
	public bool ExistCharacterInTowerTeam(uint _teamNo)
	{
		List<Net.CharaData> charaDatas = this.GetTowerTeamCharaDatas(_teamNo);
		foreach(Net.CharaData data in charaDatas)
		{
			if(data != null)
			{
				return true;
			}
		}
		return false;
	}
	public bool ExistCharacterInOneOfTowerTeams()
	{
		for(int i=0; i<3; ++i)
		{
			if(this.ExistCharacterInTowerTeam((uint)(i+1))) { return true; }
		}
		return false;
	}
	/// <summary>
	/// Returns six entries in slot order, or none when the team or userCharas can't be read. A slot
	/// number not found in userCharas, including 0 unless that key exists, gives null.
	/// </summary>
	public List<Net.CharaData> GetTowerTeamCharaDatas(uint _teamNo) {
		int index = (int)_teamNo-1;
		var charaDatas = new List<Net.CharaData>();
		
		// try で括っているのは NullReferenceException を拾うため
		try{
			var towerTeams = this.userInfo.towerTeams[index];
			charaDatas.Add( !this.userCharas.ContainsKey(towerTeams.member1CharaNo.ToString()) ? null : this.userCharas[ towerTeams.member1CharaNo.ToString() ] );
			charaDatas.Add( !this.userCharas.ContainsKey(towerTeams.member2CharaNo.ToString()) ? null : this.userCharas[ towerTeams.member2CharaNo.ToString() ] );
			charaDatas.Add( !this.userCharas.ContainsKey(towerTeams.member3CharaNo.ToString()) ? null : this.userCharas[ towerTeams.member3CharaNo.ToString() ] );
			charaDatas.Add( !this.userCharas.ContainsKey(towerTeams.member4CharaNo.ToString()) ? null : this.userCharas[ towerTeams.member4CharaNo.ToString() ] );
			charaDatas.Add( !this.userCharas.ContainsKey(towerTeams.member5CharaNo.ToString()) ? null : this.userCharas[ towerTeams.member5CharaNo.ToString() ] );
			charaDatas.Add( !this.userCharas.ContainsKey(towerTeams.member6CharaNo.ToString()) ? null : this.userCharas[ towerTeams.member6CharaNo.ToString() ] );
		}catch(Exception ){}

		return charaDatas;
	}
	/// <summary>
	/// Unowned character numbers are reported as 0 here, not as the raw slot value.
	/// </summary>
	public List<ulong> GetTowerTeamCharaNos(uint _teamNo) {
		var charaNos = new List<ulong>();
		var charaDatas = GetTowerTeamCharaDatas(_teamNo);
		foreach(var data in charaDatas)
		{
			charaNos.Add(data == null ? 0 : data.chara_no);
		}
		return charaNos;
	}
	/// <summary>
	/// Team 1's six entries come first, then teams 2 and 3, giving 18 when all teams are readable.
	/// </summary>
	public List<Net.CharaData> GetTowerTeamAllCharaDatas() {
		var charaDatas = new List<Net.CharaData>();
		for(int i=0; i<3; ++i)
		{
			uint no = (uint)(i+1);
			charaDatas.AddRange(GetTowerTeamCharaDatas(no));
		}
		return charaDatas;
	}
	/// <summary>
	/// Joins all teams' numbers with commas. Separators between teams come only after teams 1 and
	/// 2, so three full teams give 18 comma-separated numbers such as "5,0,0,0,0,0,...".
	/// </summary>
	public string GetTowerTeamAllCharaNos() {
		StringBuilder sb = CYSAREX.Utility.getBuilderInstance();
		for(int i=0; i<3; ++i)
		{
			uint no = (uint)(i+1);
			var charaNos = GetTowerTeamCharaNos(no);
			for(int n=0; n<charaNos.Count; ++n)
			{
				ulong charaNo = charaNos[n];
				sb.Append(charaNo.ToString());
				if(n < (charaNos.Count-1))
				{
					sb.Append(",");
				}
			}
			if(i < 2)
			{
				sb.Append(",");
			}
		}
		return sb.ToString();
	}
	/// <summary>
	/// Sums HP over slots with an owned character whose chara_id is 1 or more and whose Normal-mode
	/// unit exists; any exception gives 0.
	/// </summary>
	public int GetTowerTeamHP(uint _teamNo)
	{		
		try{
			int hp = 0;
			var charaDatas = GetTowerTeamCharaDatas(_teamNo);
			foreach(var chara in charaDatas)
			{
				if(chara != null)
				{
					if(chara.chara_id < 1) { continue; }
				
					Unit unitData = GetUnit(chara.chara_id, GameConfig.BattleMode.Normal);

					if(unitData != null)
					{
						uint level = chara.chara_level;
						hp += UnitBase.GetHpWithPlusAndAbility(unitData, level, chara);
					}
				}
			}
			return hp;
		}catch(Exception ){}

		return 0;
	}
	/// <summary>
	/// Finds which team (1–3) and slot (1–6) hold the given character number and returns a copy
	/// with those set. The input comes back unchanged for number 0, for a number in no team, or
	/// when a read fails, for example a team list shorter than six.
	/// </summary>
	private TowerSelectCharaData GetTowerSelectCharaData(TowerSelectCharaData _selectCharaData)
	{
		try{
			if(_selectCharaData.chara_no > 0)
            {
				for(int i=0; i<3; ++i)
				{
					uint teamNo = (uint)(i+1);
                	List<ulong> charaNos = this.GetTowerTeamCharaNos(teamNo);
					for(int n=0; n<6; ++n)
					{
						ulong charaNo = charaNos[n];
						if(charaNo == _selectCharaData.chara_no)
						{
							return new TowerSelectCharaData(_selectCharaData.chara_no, n+1, teamNo);
						}
					}
                }
            }
        	return _selectCharaData;
		}catch(Exception ){ return _selectCharaData; }
	}
	/// <summary>
	/// Clears only the first matching slot, searching team 1 slots 1–6 before team 2. Number 0 is
	/// ignored so empty slots are left alone. Nothing is saved here.
	/// </summary>
	public void RemoveTowerTeamCharaData(ulong _charaNo)
	{
		if(_charaNo < 1) { return; }

		for(int i=0; i<3; ++i)
		{
			if(this.userInfo.towerTeams[i].member1CharaNo == _charaNo)
			{
				this.userInfo.towerTeams[i].member1CharaNo = 0;
				return;
			}
			else if(this.userInfo.towerTeams[i].member2CharaNo == _charaNo)
			{
				this.userInfo.towerTeams[i].member2CharaNo = 0;
				return;
			}
			else if(this.userInfo.towerTeams[i].member3CharaNo == _charaNo)
			{
				this.userInfo.towerTeams[i].member3CharaNo = 0;
				return;
			}
			else if(this.userInfo.towerTeams[i].member4CharaNo == _charaNo)
			{
				this.userInfo.towerTeams[i].member4CharaNo = 0;
				return;
			}
			else if(this.userInfo.towerTeams[i].member5CharaNo == _charaNo)
			{
				this.userInfo.towerTeams[i].member5CharaNo = 0;
				return;
			}
			else if(this.userInfo.towerTeams[i].member6CharaNo == _charaNo)
			{
				this.userInfo.towerTeams[i].member6CharaNo = 0;
				return;
			}
		}
	}
	/// <summary>
	/// Clears all six slots of one team without saving.
	/// </summary>
	public void RemoveAllTowerTeamCharaNos(uint _teamNo)
	{
		// try で括っているのは NullReferenceException を拾うため
		try{
			int index = (int)_teamNo-1;
			var towerTeam = this.userInfo.towerTeams[index];
			towerTeam.member1CharaNo = 0;
			towerTeam.member2CharaNo = 0;
			towerTeam.member3CharaNo = 0;
			towerTeam.member4CharaNo = 0;
			towerTeam.member5CharaNo = 0;
			towerTeam.member6CharaNo = 0;
		}catch(Exception ){}
	}
	/// <summary>
	/// Only the first selected character is taken out of its team.
	/// </summary>
	public void RemoveTowerTeamSelectCharaData()
	{
		if(this.selectCharaList.Count > 0)
		{
			SelectUICharaData data = this.selectCharaList[0];
			RemoveTowerTeamCharaData(data.chara_no);
		}
	}
	/// <summary>
	/// A location outside 1–6 changes nothing. Nothing is saved here.
	/// </summary>
	public void SetTowerTeamCharaData(ulong _charaNo, int _locationId, uint _teamNo)
	{
		int index = (int)_teamNo-1;
		switch(_locationId)
		{
		case 1:
			this.userInfo.towerTeams[index].member1CharaNo = _charaNo;
			break;
		case 2:
			this.userInfo.towerTeams[index].member2CharaNo = _charaNo;
			break;
		case 3:
			this.userInfo.towerTeams[index].member3CharaNo = _charaNo;
			break;
		case 4:
			this.userInfo.towerTeams[index].member4CharaNo = _charaNo;
			break;
		case 5:
			this.userInfo.towerTeams[index].member5CharaNo = _charaNo;
			break;
		case 6:
			this.userInfo.towerTeams[index].member6CharaNo = _charaNo;
			break;
		}
	}
	/// <summary>
	/// Slots are written in order, so a list shorter than six fills the leading slots before the
	/// read fails. For example, three numbers set slots 1–3 and leave 4–6 as they were. The save
	/// still runs after such a failure.
	/// </summary>
	public void SetTowerTeamCharaDatas(List<ulong> _charaNos, uint _teamNo, bool _isAutoSave = true)
	{
		try
		{
			int index = (int)_teamNo-1;
			this.userInfo.towerTeams[index].member1CharaNo = _charaNos[0];
			this.userInfo.towerTeams[index].member2CharaNo = _charaNos[1];
			this.userInfo.towerTeams[index].member3CharaNo = _charaNos[2];
			this.userInfo.towerTeams[index].member4CharaNo = _charaNos[3];
			this.userInfo.towerTeams[index].member5CharaNo = _charaNos[4];
			this.userInfo.towerTeams[index].member6CharaNo = _charaNos[5];
		}catch(Exception ){} 
		if(_isAutoSave) { userInfo.Save(0); }
	}
	/// <summary>
	/// Swaps two selected characters. sel1 is built from the first selection with the current team
	/// number, while sel2 is looked up across the teams for its real team and slot. Both characters
	/// are removed from their old slots before either is set, so neither stays in two places. For
	/// example, if B sits in team 2 slot 5, A lands in team 2 slot 5 and B takes sel1's team and
	/// slot.
	/// </summary>
	public void ChangeTowerTeamLocation()
	{
		if(this.selectCharaList.Count == 2)
		{
			var sel1 = new TowerSelectCharaData(this.selectCharaList[0], this.currentTowerTeamNo);
			var sel2 = new TowerSelectCharaData(this.selectCharaList[1], this.currentTowerTeamNo);
			sel2 = this.GetTowerSelectCharaData(sel2);
			var new1 = new TowerSelectCharaData(sel2.chara_no, sel1.location_id, sel1.team_no);
			var new2 = new TowerSelectCharaData(sel1.chara_no, sel2.location_id, sel2.team_no);
			this.RemoveTowerTeamCharaData(new1.chara_no);
			this.RemoveTowerTeamCharaData(new2.chara_no);
			this.SetTowerTeamCharaData(new1.chara_no, new1.location_id, new1.team_no);
			this.SetTowerTeamCharaData(new2.chara_no, new2.location_id, new2.team_no);
		}
	}

	/// <summary>
	/// Returns the first team (1–3) that contains the number, else 0. Passing 0 matches any team
	/// with an empty or unowned slot, since those read back as 0.
	/// </summary>
	public int GetTowerTeamContainsCharacter(ulong _charaNo)
	{
		try
		{
			for(int i=0; i<3; ++i)
			{
				int teamNo = i+1;
				List<ulong> charaNos = this.GetTowerTeamCharaNos((uint)teamNo);
				if(charaNos.Contains(_charaNo))
				{
					return teamNo;
				}
			}
			return 0;
		}catch(Exception ){}

		return 0;
	}
	/// <summary>
	/// Rebuilds the selection from the current team, with location ids 1–6 following the slot
	/// order. Slots whose unit can't be found are skipped.
	/// </summary>
	public void SelectTowerTeamAllCharacterDatas()
	{
		this.ClearAllSelectCharaData();
		var charaDatas = this.GetTowerTeamCharaDatas(this.currentTowerTeamNo);
		for(int i=0; i<6; ++i)
		{
			int locationId = i+1;
			if(charaDatas[i] != null)
			{
				var unitId = charaDatas[i].chara_id;
				var unitData = this.GetUnit(unitId, GameConfig.BattleMode.Normal);
				if(unitData == null) { continue; }
				var unitType = (uint)unitData.type3;
				var charaNo = charaDatas[i].chara_no;
				this.AddSelectCharaData(unitId, unitType, charaNo, locationId);
			}
		}
	}
	/// <summary>
	/// The swap only happens if the list holds exactly two entries after the add. The list is
	/// cleared on every call either way, and the member-change flags are set even when nothing
	/// moved.
	/// </summary>
	public bool SelectTowerTeamCharacterData(UnitIconBase _unitIconBase, int _locationId)
	{
		var isSelected = true;

		if(!_unitIconBase.isDelete)
		{
			this.AddSelectCharaData(_unitIconBase, _locationId);
			this.ChangeTowerTeamLocation();
		} else {
			this.RemoveTowerTeamSelectCharaData();
			isSelected = false;
		}
		this.ClearAllSelectCharaData();

		this.isMemberChangeConnectSkillAnimFlag = this.isMemberChange = true;
		return isSelected;
	}
	/// <summary>
	/// 現在選択中のタワーチームの前衛ユニットを表示順で取得
	/// </summary>
	public Unit[] getCurrentTowerTeamVanguards {
		// The vanguard slots are 1, 3 and 5 (indexes 0, 2 and 4) and fill ret[0..2]. An empty slot
		// leaves null but still advances j, so positions stay aligned with the formation. The
		// lookup uses paramMode, and only UnityException is caught.
		get {
			Unit[] ret = new Unit[3];
			try{
				// チーム情報をロード
				var towerTeamInfo = this.GetTowerTeamCharaDatas(this.currentTowerTeamNo);

				// フォーメーション
				int j = 0;
				for(int i=0;i<towerTeamInfo.Count; ++i) {
					switch(i) {
						case 0:break;
						case 2:break;
						case 4:break;
						default:
							continue;
					}

					//Unit
					if(towerTeamInfo[i] != null && towerTeamInfo[i].chara_id > 0) {
						ret[j] = GetUnit(towerTeamInfo[i].chara_id, paramMode);
					}
					j++;
				}
			}catch(UnityException ){}

			return ret;
		}
	}
	/// <summary>
	/// Same vanguard slots as above, but empty ones are skipped, so the list is compacted and holds
	/// clones rather than the stored entries.
	/// </summary>
	public List<Net.CharaData> getCurrentTowerTeamVanguardList {
		get {
			var ret = new List<Net.CharaData>();
			try{
				// チーム情報
				var towerTeamInfo = GetTowerTeamCharaDatas(currentTowerTeamNo);

				// フォーメーション
				for(int i = 0; i < towerTeamInfo.Count; ++i)
				{
					switch(i)
					{
						case 0:
						case 2:
						case 4:
							break;
						default:
							continue;
					}

					if(towerTeamInfo[i] != null && towerTeamInfo[i].chara_id > 0)
					{
						ret.Add(towerTeamInfo[i].Clone);
					}
				}
			} catch(UnityException ) { }

			return ret;
		}
	}
	/// <summary>
	/// An unselected icon takes the lowest location from 1 to 6 not yet used in selectCharaList. If
	/// all six are taken, _locationId keeps the caller's value. An already-selected icon is
	/// deselected instead, and the tower list UI is refreshed on every call.
	/// </summary>
	public bool SelectTowerTeamCharacterData(UnitIconBase _unitIconBase, ref int _locationId)
	{
		var isSelected = true;

		if(!this.IsExistSelectChara(_unitIconBase))
		{
			for(int i=0; i<6; ++i)
			{
				if(!this.selectCharaList.Exists(p=>p.location_id == (i+1)))
				{
					_locationId = i+1;
					break;
				}
			}
			this.AddSelectCharaData(_unitIconBase, _locationId);
		} else {
			this.RemoveSelectChara(_unitIconBase);
			isSelected = false;
		}
		
		UIManager.instance.RefreshUnitTowerList(SceneList.SceneUnit);

		return isSelected;
	}

	/// <summary>
	/// Clears the used-team record to TOWER_TEAM_MAX zeros and restarts the defeat index at 0.
	/// </summary>
	public void ResetUsedTowerTeams() {
		this.userInfo.towerUsedTeams = new uint[GameConfig.TOWER_TEAM_MAX];
		this.userInfo.towerDefeat = 0;
	}

	/// <summary>
	/// The flag is consumed by the next UpdateUsedTowerTeam call.
	/// </summary>
	public void DefeatUsedTowerTeam() {
		this.isDefeatTowerTeam = true;
	}

	/// <summary>
	/// towerDefeat is the write index into towerUsedTeams. After a defeat it steps forward, capped
	/// at 2; otherwise the current entry is overwritten. Example: from 0, Update(2) gives [2,0,0],
	/// then a defeat and Update(3) give index 1 and [2,3,0].
	/// </summary>
	public void UpdateUsedTowerTeam(uint _teamNo) {
		if(this.isDefeatTowerTeam) {
			this.userInfo.towerDefeat = Math.Min(this.userInfo.towerDefeat+1, 2u);
			this.userInfo.towerUsedTeams[this.userInfo.towerDefeat] = _teamNo;

			this.isDefeatTowerTeam = false;
		} else {
			this.userInfo.towerUsedTeams[this.userInfo.towerDefeat] = _teamNo;
		}
	}

	/// <summary>
	/// An empty record is recreated and seeded with the first team that passes ValidTeam. Output
	/// stops at the first 0, so [2,3,0] gives "2,3".
	/// </summary>
	public string GetUsedTowerTeam() {
		var teams = new List<String>();

		// チームを一つも使っていない場合
		if(this.userInfo.towerUsedTeams.Length == 0) {
			this.userInfo.towerUsedTeams = new uint[GameConfig.TOWER_TEAM_MAX];
			foreach(var teamData in this.userInfo.towerTeams) {
				if(teamData.ValidTeam()) {
					UpdateUsedTowerTeam(teamData.teamNo);
					break;
				}
			}
		}

		foreach(var team in this.userInfo.towerUsedTeams) {
			if(team == 0) {
				break;
			}
			teams.Add(team.ToString());
		}

		return string.Join(",", teams.ToArray());
	}

	/// <summary>
	/// Always returns an empty string.
	/// </summary>
	public string GetTowerAnalysis() {
		return string.Empty;
	}

	/// <summary>
	/// A null boost or an unlisted type gives an empty string; isReturn picks between two format
	/// keys per type. MultiplyDamage turns a percentage into a multiplier, so a boostParam1 of 50
	/// shows as 1.5. Barrier passes the raw boostTurn rather than GetTurnString.
	/// </summary>
	public string GetBossBoostText(BossBoost _bossBoost, bool isReturn) {
		var text = string.Empty;

		if(_bossBoost != null) {
			switch(_bossBoost.boostType)
			{
				case BossBoost.BoostType.NoUseChakra:
					{
						text = string.Format(this.GetLanguageData(isReturn ? "common_name_579" : "common_name_594" ), new object[] { this.GetTurnString(_bossBoost)});
						break;
					}

				case BossBoost.BoostType.HealHp:
					{
						text = string.Format(this.GetLanguageData(isReturn ? "common_name_580" : "common_name_595"), this.GetTurnString(_bossBoost), _bossBoost.boostParam1);
						break;
					}

				case BossBoost.BoostType.ImmuneDebuff:
					{
						// Each immune type whose bit is set in boostParam1 adds its text, and the
						// texts are joined with " / ". The trailing space is passed only when the
						// list is non-empty, and the extra empty arguments fill the remaining
						// placeholders.
						List<string> list = new List<string>();
						foreach (BossBoost.ImmuneType immuneType in Enum.GetValues(typeof(BossBoost.ImmuneType)))
						{
							string immuneDebuffString = this.GetImmuneDebuffString(_bossBoost, immuneType);
							if (!string.IsNullOrEmpty(immuneDebuffString))
							{
								list.Add(immuneDebuffString);
							}
						}
						text = string.Format(this.GetLanguageData(isReturn ? "common_name_581" : "common_name_596"), new object[]
                        {
							this.GetTurnString(_bossBoost), 
							string.Join(" / ", list.ToArray()), 
                            list.Any() ? " " : string.Empty, 
							string.Empty, 
							string.Empty, 
							string.Empty,
							string.Empty,
							string.Empty
						});
						break;
					}

				case BossBoost.BoostType.DoubleHealChakra:
					{
						text = string.Format(this.GetLanguageData(isReturn ? "common_name_582" : "common_name_597"), this.GetTurnString(_bossBoost));
						break;
					}

				case BossBoost.BoostType.MultiplyDamage:
					{
						text = string.Format(this.GetLanguageData(isReturn ? "common_name_583" : "common_name_598"), this.GetTurnString(_bossBoost), 1f + _bossBoost.boostParam1/100f);
						break;
					}

				case BossBoost.BoostType.Barrier:
					{
						text = string.Format(this.GetLanguageData(isReturn ? "common_name_584" : "common_name_599"), _bossBoost.boostParam1, _bossBoost.boostTurn);
						break;
					}

				case BossBoost.BoostType.FullHeal:
					{
						text = string.Format(this.GetLanguageData(isReturn ? "common_name_585" : "common_name_600"));
						break;
					}

				case BossBoost.BoostType.FullChakra:
					{
						text = string.Format(this.GetLanguageData(isReturn ? "common_name_586" : "common_name_601"));
						break;
					}
			}
		}

		return text;
	}

	/// <summary>
	/// Empty for boost types that are not turn-based. A negative turn count uses a language entry
	/// instead of a number.
	/// </summary>
	private string GetTurnString(BossBoost _bossBoost) {
		var text = string.Empty;
		if (_bossBoost.IsBoostTypeAtTurn()) {
			if (_bossBoost.boostTurn < 0) {
				text = this.GetLanguageData("common_name_553");
			} else {
				text = _bossBoost.boostTurn.ToString();
			}
		}

		return text;
	}

	/// <summary>
	/// ImmuneLangIds is indexed by the enum's value; a value past the end of the array gives empty
	/// text.
	/// </summary>
	private string GetImmuneDebuffString(BossBoost _bossBoost, BossBoost.ImmuneType _immuneType) {
		var text = string.Empty;

		if(_bossBoost != null && 
			_bossBoost.boostType == BossBoost.BoostType.ImmuneDebuff &&
			(_bossBoost.boostParam1 & BossBoost.GetImmuneMask(_immuneType)) > 0) {
				var immuneTypeIndex = (int)_immuneType;
				if(immuneTypeIndex < BossBoost.Utility.ImmuneLangIds.Length) {
					text = this.GetLanguageData(BossBoost.Utility.ImmuneLangIds[immuneTypeIndex]);
				}
		}

		return text;
	}
	#endregion // Tower
}
