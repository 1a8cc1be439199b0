/*
 * Holds the player's PvP state and team setup on the shared ExternalData partial class, and gives
 * the numbers the screens show: ranking, stamina, win and lose counts, end-time countdowns,
 * navigator text and tips. Most PvP getters first read getOpenPvPId and return a neutral value (0,
 * 1, null or empty) when it is below 1. Each PvP team is an entry in
 * userInfo.playerData.u_chara_team_pvp, keyed by a team-number string, with three member chara
 * numbers that are resolved against userCharas. The current team is the first entry whose
 * main_team_flag is non-zero, and most team edits act on that entry. Sort and filter state and the
 * mission-team cost and HP totals live here too.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Linq;

public partial class ExternalData : SingleObject<ExternalData>
{
	/// <summary>
	/// PvPランキング数
    /// </summary>
    public int getPvPRanking
    {
        get
        {
            // Reports 0 while no PvP is open, even if userInfo still holds a ranking from an
            // earlier event.
            uint id = getOpenPvPId;
            if (id < 1)
            {
                return 0;
            }
            return userInfo != null ? (int)userInfo.pvpRanking : 0;
        }
    }
	
	/// <summary>
	/// PvPスタミナ更新
	/// </summary>
	/// <param name="u_status">更新値</param>
	/// <param name="isAutoSave">セーブする</param>
	public void SetPvPStaminaData(Net.PlayerStatusData u_status, bool isAutoSave = true)
	{
		// Back-dates the last update by the time already spent toward the next point: with
		// recovery_time 300 and next_recovery_time 120, _pvpLastUpdate becomes now minus 180.
		userInfo._pvpLastUpdate = TimeUtility.GetNowTime() - (int)(u_status.pvp_energy_recovery_time - u_status.pvp_energy_next_recovery_time);
		userInfo.playerData.u_status.pvp_energy = u_status.pvp_energy;
		userInfo.playerData.u_status.pvp_energy_next_recovery_time = u_status.pvp_energy_next_recovery_time;
		userInfo.playerData.u_status.pvp_energy_over = u_status.pvp_energy_over;
		userInfo.playerData.u_status.pvp_energy_recovery_time = u_status.pvp_energy_recovery_time;
		// Passing isAutoSave false lets the caller batch this change with other edits before one
		// Save.
		if( isAutoSave ) userInfo.Save();
	}
	
	/// <summary>
	/// PvPPlayerData更新
	/// </summary>
	/// <param name="_u_pvp"></param>
	public void UpdatePvPPlayerData(Dictionary<string, Net.PlayerPvPData> _u_pvp, int _ranking)
	{
		// Does nothing when no PvP is open, so neither the ranking nor the u_pvp dictionary is
		// stored then.
		uint id = getOpenPvPId;
		if (id < 1)
			return;
		
		if (userInfo != null && userInfo.playerData != null)
		{
			// Replaces the whole u_pvp dictionary rather than merging it, so entries missing from
			// _u_pvp are dropped.
			userInfo.playerData.u_pvp = _u_pvp;
			userInfo.SavePvPRanking((uint)_ranking);
			userInfo.Save();
		}
	}
	
	/// <summary>
	/// pvpNaviChara.td探索
	/// </summary>
	/// <returns>td</returns>
	public Texture2D GetPvPNaviCharaTexture()
	{
		uint id = getOpenPvPId;
		if (id < 1)
			return null;
			
		if (rm.pvpNabiCharas.Count < 1)
			return null;
		
		// Draws from 0 to 255 and reduces it modulo the list size: with 3 textures, a draw of 200
		// gives index 2.
		int rand = UnityEngine.Random.Range(0, 256);
		int no = rand % rm.pvpNabiCharas.Count;
		return rm.pvpNabiCharas[no];
	}
	
	/// <summary>
	/// pvpナビキャラメッセージ
	/// </summary>
	/// <returns></returns>
	public string GetPvPNaviCharaMessage()
	{
		uint id = getOpenPvPId;					// 開催されている対人id
		ArenaData arenaData = GetPvPData(id);	// 選択している対人マスターデータ
		Net.PvPData data = getOpenPvPData;		// 選択している対人データ
		
		// Falls back to the fixed "system_550" text when either the master data or the open event
		// data is missing.
		if( arenaData == null || data == null ){ return GetLanguageData("system_550"); }
		
		string[] splittedMessageLangIds = arenaData.splittedMessageLangId;
		int rand = UnityEngine.Random.Range(0, 256);
		// Picks one of the comma-split message ids in the same way as the navigator texture, by
		// reducing a 0 to 255 draw modulo the count.
		int no = rand % splittedMessageLangIds.Length;
		
		Unit me = GetUnit(arenaData.getCharaId);
		if( me.id != 0 )
		{
			string message = GetLanguageData(splittedMessageLangIds[no]);
			// Only messages that carry both {1} and {2} get the unit's langId2 and langId names.
			// Any other message, or a unit whose id is 0, gets just the end date as {0}.
			if( message.Contains("{1}") && message.Contains("{2}") )
			{
				return string.Format(GetLanguageData(splittedMessageLangIds[no]), // {0}...日付, {1}...シリーズ名, {2}...名前
					TimeUtility.CalcTimeDifference(data.ed_date).ToString(" yyyy/MM/dd\nHH:mm"),
					GetLanguageData(me.langId2),
					GetLanguageData(me.langId));
			}
		}
		
		return string.Format(GetLanguageData(splittedMessageLangIds[no]),			// {0}...日付
				TimeUtility.CalcTimeDifference(data.ed_date).ToString(" yyyy/MM/dd\nHH:mm"));
	}
	
	/// <summary>
	/// Floor別最大Point
	/// </summary>
	/// <param name="_floor"></param>
	/// <returns></returns>
	public uint GetFloorMaxPoint(uint _floor)
	{
		uint id = getOpenPvPId;
		if (id < 1)
			return 0;
			
		// Floors are looked up by their int value. A floor with no entry, or no open PvP, yields
		// 0.
		if (getPvPPointDatas.ContainsKey((int)_floor))
		{
			return (uint)getPvPPointDatas[(int)_floor];
		}
		
		return 0;
	}
	
	/// <summary>
	/// 勝利数
	/// </summary>
	public uint getPvPWinCount { 
		get { 
			uint id = getOpenPvPId;
			if (id < 1)
				return 0;
			
			// Win counts are keyed by the open PvP id as a string, so a record for any other event
			// id is never read.
			if (userInfo != null && userInfo.playerData != null &&
				userInfo.playerData.u_pvp != null && userInfo.playerData.u_pvp.ContainsKey(id.ToString()))
			{
				return userInfo.playerData.u_pvp[id.ToString()].win_count;
			}
			
			return 0;
		}
	}
	
	/// <summary>
	/// 敗北数
	/// </summary>
	public uint getPvPLoseCount { 
		get { 
			uint id = getOpenPvPId;
			if (id < 1)
				return 0;
			
			if (userInfo != null && userInfo.playerData != null &&
				userInfo.playerData.u_pvp != null && userInfo.playerData.u_pvp.ContainsKey(id.ToString()))
			{
				return userInfo.playerData.u_pvp[id.ToString()].lose_count;
			}
			
			return 0;
		}
	}
	
	/// <summary>
	/// 最大Floor数
	/// </summary>
	public uint getPvPFloorMaxCount { 
		get { 
			uint id = getOpenPvPId;
			// Reports at least one floor, both when no PvP is open and when the list data has no
			// valid PvPId.
			if (id < 1)
				return 1;
			
			ArenaList data = GetPvPListData(id);
			if (data != null && data.arenaData != null && data.arenaData.PvPId > 0)
			{
				return (uint)data.arenaData.floorMax;
			}
			
			return 1;
		}
	}
	
	/// <summary>
	/// 左下からランダムででる対人ヒントTips
	/// navigatorLangId
	/// </summary>
	public string getPvPTips {
		get {
			uint id = getOpenPvPId;
			if (id < 1)
				return string.Empty;
		
			//対人マスターデータの取得
			ArenaList arenaList = GetPvPListData(id);
			if (arenaList != null)
			{
				// Each comma-separated entry is a language id for one tip, and the event end date
				// is passed to it as {0}.
				string[] splitLangIds = arenaList.arenaData.navigatorLangId.Split(",".ToCharArray());
				if (splitLangIds.Length < 1)
				    return string.Empty;
				
				try
				{
					//対人開催データの取得
					Net.PvPData pvpData = getOpenPvPData;
					if(pvpData != null)
					{
						// The int overload of Random.Range excludes its upper bound, so every tip
						// id can be picked, and a single id always picks index 0.
						int rand = UnityEngine.Random.Range(0, splitLangIds.Length);
						DateTime arenaEndDate = pvpData.ed_date;
						string endDate = string.Format("{0}/{1}/{2} {3}:{4}",
							arenaEndDate.Year,
							arenaEndDate.Month,
							arenaEndDate.Day,
							arenaEndDate.Hour,
							arenaEndDate.Minute);
						return string.Format(GetLanguageData(splitLangIds[rand]), endDate);
					}
				}
				catch (System.Exception)
				{
					// pass
				}
			}
			
			return string.Empty;
		}
	}
	
	/// <summary>
	/// Rankingタイトルに対人ヒント時間を表示する
	/// </summary>
	/// <param name="ed_date">終了日時</param>
	/// <returns></returns>
	public string GetPvPRemainTime(DateTime ed_date)
	{
		// Shows only the largest non-zero unit: 1 day 3 hours gives the day text with 1, and 0
		// days 0 hours 5 minutes gives the minute text with 5. Once the end has passed every part
		// is negative, so the seconds text is shown with 0.
		TimeSpan remain = ed_date - TimeUtility.GetNow();
		int d = remain.Days;
		string str = string.Empty;
		int h = remain.Hours;
		int m = remain.Minutes;
		int s = remain.Seconds;
		
		if( d > 0 ) str = string.Format(GetLanguageData("system_463"), (int)d );  	// @master
		else if( h > 0 ) str = string.Format(GetLanguageData("system_464"), (int)h );	// @master
		else if( m > 0 ) str = string.Format(GetLanguageData("system_465"), (int)m );  	// @master
		else             str = string.Format(GetLanguageData("common_name_532"), (int)Mathf.Max(0, s) );   	// @master
		
		return str;
	}
	
	/// <summary>
	/// PvPが終了するDateを取得する
	/// </summary>
	/// <returns></returns>
	public DateTime GetPvPEdDate()
	{
		uint id = getOpenPvPId;
		// Unlike the getters below, this does not check for id 0. When the id has no entry it
		// returns the current time, so any remaining time built from it is zero.
		if (!nm.startUpData.m_pvp.ContainsKey(id.ToString()))
		{
			return TimeUtility.GetNow();
		}
		return nm.startUpData.m_pvp[id.ToString()].ed_date;
	}
	
	/// <summary>
	/// 対人イベント終了までの日
	/// </summary>
	public long getPvPCloseDay {
		get{
			uint id = getOpenPvPId;
			if (id < 1)
				return 0;
				
			if (nm.startUpData != null && nm.startUpData.m_pvp != null && nm.startUpData.m_pvp.ContainsKey(id.ToString()))
			{
				long ticks = nm.startUpData.m_pvp[id.ToString()].ed_date.Ticks - TimeUtility.GetNow().Ticks;
				// Divides before clamping: the division truncates toward zero, and a past end date
				// gives a negative count that Math.Max lifts to 0.
				long days = ticks / TimeSpan.TicksPerDay;
				return Math.Max(days, 0);
			}
			
			return 0;
		}
	}
	
	/// <summary>
	/// 対人イベント終了までの時間
	/// </summary>
	public long getPvPCloseHour {
		get{
			uint id = getOpenPvPId;
			if (id < 1)
				return 0;
				
			if (nm.startUpData != null && nm.startUpData.m_pvp != null && nm.startUpData.m_pvp.ContainsKey(id.ToString()))
			{
				long ticks = nm.startUpData.m_pvp[id.ToString()].ed_date.Ticks - TimeUtility.GetNow().Ticks;
				// Clamps ticks before dividing. The result is the total number of whole hours
				// left, not the hours part of a day count: 90 minutes left gives 1 here.
				ticks = Math.Max(ticks, 0);
				long hour = ticks / TimeSpan.TicksPerHour;
				return hour;
			}
			
			return 0;
		}
	}
	
	/// <summary>
	/// 対人イベント終了までの秒
	/// </summary>
	public long getPvPCloseSecond {
		get{
			uint id = getOpenPvPId;
			if (id < 1)
				return 0;
				
			if (nm.startUpData != null && nm.startUpData.m_pvp != null && nm.startUpData.m_pvp.ContainsKey(id.ToString()))
			{
				// Total whole seconds left, so 90 minutes gives 5400.
				long ticks = nm.startUpData.m_pvp[id.ToString()].ed_date.Ticks - TimeUtility.GetNow().Ticks;
				ticks = Math.Max(ticks, 0);
				long second = ticks / TimeSpan.TicksPerSecond;
				return second;
			}
			
			return 0;
		}
	}
	
	/// <summary>
	/// pvp開催終了
	/// </summary>
	public bool isPvPClosed {
		get {
			uint id = getOpenPvPId;
			if (id < 1)
				return false;
			
			// True only once the current time is strictly past ed_date.
			return nm.startUpData.m_pvp[id.ToString()].ed_date.Ticks < TimeUtility.GetNow().Ticks; 
		}
	}
	
	/// <summary>
	/// 対人擦れ違いユーザーリスト
	/// </summary>
	public List<Net.PvPOopponentData> getOpponentDatas
	{
		get {
			// Builds a new list on every call and leaves out null entries. It returns an empty
			// list when no opponent data has arrived.
			List<Net.PvPOopponentData> opponentDatas = new List<Net.PvPOopponentData>();
			if (nm.opponentListData != null && nm.opponentListData.opponent_list != null)
			{
				foreach (var x in nm.opponentListData.opponent_list.Values)
				{
					if (x != null)
					{
						opponentDatas.Add(x);
					}
				}
				return opponentDatas;
			}
			return opponentDatas;
		}
	}
	
	/// <summary>
	/// 対人擦れ違いユーザーデータ
	/// </summary>
	public Net.PvPOopponentData PvPOopponentData { get; set; }

	/// <summary>
	/// 現在選択中の対人チームでのキャラの配置Id(いなければ0)
	/// </summary>
	/// <param name="_chara_no">キャラNo</param>
	public int GetCharaNoPvPLocationId(ulong _chara_no)
	{
		try
		{
			// Returns the 1-based slot. Slots whose chara is not in userCharas read as 0, so a
			// _chara_no of 0 matches the first such slot.
			for (int i = 0; i < 3; i++)
			{
				if (getCurrentPvPTeamCharaNos[i] == _chara_no)
				{
					return i + 1;
				}
			}
			return 0;
		}
		catch (UnityException)
		{
			return 0;
		}
	}

	/// <summary>
	/// 現在選択中の対人チームのキャラ(ユニット)情報
	/// </summary> 
	public Unit[] getCurrentPvPTeamVanguards { 
		get {
			// Keeps slot positions: an empty member leaves its array entry null while no still
			// advances, so a unit always sits at its team position.
			Unit[] units = new Unit[3];
			try 
			{
				List<Net.CharaData> charas = GetPvPTeamCharaDatas((uint)getCurrentPvPTeamNo);
				int no = 0;
				for (int i = 0; i < charas.Count; i++)
				{
					if( charas[i] != null && charas[i].chara_id > 0 )
					{
						units[no] = GetUnit(charas[i].chara_id, paramMode);
					}
					no++;
				}
			}
			catch (UnityException)
			{
				// pass
			}
			return units;
		}
	}

	/// <summary>
	/// 現在選択中の対人チームのキャラ情報(複製)
	/// </summary> 
	public List<Net.CharaData> getCurrentPvPTeamVanguardList { 
		get {
			// Unlike getCurrentPvPTeamVanguards, this skips empty members, so the cloned list is
			// compacted and positions are lost.
			List<Net.CharaData> charas = new List<Net.CharaData>();
			try 
			{
				List<Net.CharaData> _charas = GetPvPTeamCharaDatas((uint)getCurrentPvPTeamNo);
				for (int i = 0; i < _charas.Count; i++)
				{
					if( _charas[i] != null && _charas[i].chara_id > 0 )
					{
						charas.Add(_charas[i].Clone);
					}
				}
			}
			catch (UnityException)
			{
				// pass
			}
			return charas;
		}
	}

	/// <summary>
	/// 現在使用する対人チームを切り替える
	/// </summary>
	/// <param name="_team_no">チームNo</param>
	public void SetCurrentPvPTeam(int _team_no)
	{
		if (userInfo != null && userInfo.playerData != null && userInfo.playerData.u_chara_team_pvp != null)
		{
			// Changes nothing when the target name equals the current one. GetPvPTeamName clamps,
			// so an out-of-range number may resolve to the team already selected.
			if (getCurrentPvPTeamName != GetPvPTeamName(_team_no))
			{
				userInfo.playerData.u_chara_team_pvp[getCurrentPvPTeamName].main_team_flag = 0;
				userInfo.playerData.u_chara_team_pvp[GetPvPTeamName(_team_no)].main_team_flag = 1;
				// Both flags are raised after a real switch so that other code reading them can
				// react to the new members.
				isMemberChangeConnectSkillAnimFlag = isMemberChange = true;
			}
		}
	}

	/// <summary>
	/// 現在選択中の対人チームから指定キャラを外す
	/// </summary>
	/// <param name="_charaNo">キャラNo</param>
	public void DeletePvPTeamCharaData(ulong _charaNo)
	{
		// Chara number 0 marks an empty slot, so it is ignored rather than clearing the first
		// empty slot.
		if (_charaNo < 1)
			return;

		string teamName = getCurrentPvPTeamName;
		// Clears only the first slot that matches, checked in the order member1, member2, member3.
		if (_charaNo == userInfo.playerData.u_chara_team_pvp[teamName].member1_chara_no)
		{
			userInfo.playerData.u_chara_team_pvp[teamName].member1_chara_no = 0;
		}
		else if (_charaNo == userInfo.playerData.u_chara_team_pvp[teamName].member2_chara_no)
		{
			userInfo.playerData.u_chara_team_pvp[teamName].member2_chara_no = 0;
		}
		else if (_charaNo == userInfo.playerData.u_chara_team_pvp[teamName].member3_chara_no)
		{
			userInfo.playerData.u_chara_team_pvp[teamName].member3_chara_no = 0;
		}
	}

	/// <summary>
	/// 現在選択中の対人チームの指定位置にキャラを配置する
	/// </summary>
	/// <param name="_chara_no">キャラNo</param>
	/// <param name="_location_id">配置Id(1～3)</param>
	public void SetPvPTeamLocation(ulong _chara_no, int _location_id)
	{
		string teamName = getCurrentPvPTeamName;
		// Takes a 1-based location (1 to 3) and ignores any other value. AddPvPTeamCharaNo and
		// RemovePvPTeamCharaNo use 0-based locations instead.
		switch (_location_id)
		{
			case 1:
				userInfo.playerData.u_chara_team_pvp[teamName].member1_chara_no = _chara_no;
				break;
			case 2:
				userInfo.playerData.u_chara_team_pvp[teamName].member2_chara_no = _chara_no;
				break;
			case 3:
				userInfo.playerData.u_chara_team_pvp[teamName].member3_chara_no = _chara_no;
				break;
		}
	}

	/// <summary>
	/// 選択中の2キャラの配置を入れ替える
	/// </summary>
	public void ChangePvPTeamLocation()
	{
		if (selectCharaList.Count == 2)
		{
			SelectUICharaData first = selectCharaList[0];
			SelectUICharaData second = selectCharaList[1];
			// Reads second's slot again from the team, while first keeps the location_id already
			// stored on the selection.
			second.location_id = GetCharaNoPvPLocationId(second.chara_no);
			SelectUICharaData movedSecond = new SelectUICharaData(second.chara_no, first.location_id);
			SelectUICharaData movedFirst = new SelectUICharaData(first.chara_no, second.location_id);
			// Both charas are removed before either is placed, so neither write can hit a slot
			// that still holds the other chara. Example: first at 1, second at 3, gives slot 1
			// second and slot 3 first. If second is not on the team its location is 0,
			// SetPvPTeamLocation ignores 0, and first is simply removed while second takes first's
			// slot.
			DeletePvPTeamCharaData(first.chara_no);
			DeletePvPTeamCharaData(second.chara_no);
			SetPvPTeamLocation(movedSecond.chara_no, movedSecond.location_id);
			SetPvPTeamLocation(movedFirst.chara_no, movedFirst.location_id);
		}
	}

	/// <summary>
	/// 選択中のキャラを対人チームから外す
	/// </summary>
	public void DeletePvPTeamLocation()
	{
		if (selectCharaList.Count > 0)
		{
			SelectUICharaData selected = selectCharaList[0];
			DeletePvPTeamCharaData(selected.chara_no);
		}
	}

	/// <summary>
	/// 現在選択中の対人チーム名
	/// </summary>
	public string getCurrentPvPTeamName
	{
		get {
			// Returns the first flagged team in dictionary order, or null when no team is flagged.
			// Callers then index the dictionary with null, and those that catch System.Exception
			// end up with an empty result.
			foreach (KeyValuePair<string, Net.CharaTeamPvPData> team in userInfo.playerData.u_chara_team_pvp)
			{
				if (team.Value.main_team_flag != 0)
				{
					return team.Key;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// 現在選択中のチームのリーダーキャラ情報
	/// </summary>
	public Net.CharaData getCurrentPvPTeamLeaderData
	{
		get {
			try
			{
				// This reads the current PvP team (getCurrentPvPTeamCharaDatas); slot 0 is taken
				// as leader even if it is null.
				List<Net.CharaData> charas = new List<Net.CharaData>(getCurrentPvPTeamCharaDatas);
				// Reached with an empty array only when getCurrentPvPTeamCharaDatas hit an
				// exception, and a blank CharaData is returned instead.
				if (charas.Count < 1)
				{
					return new Net.CharaData();
				}
				return charas[0];
			}
			catch (UnityException)
			{
				// pass
			}
			return new Net.CharaData();
		}
	}

	/// <summary>
	/// 対人チームNoからチーム名を取得する
	/// </summary>
	/// <param name="_team_no">チームNo</param>
	public string GetPvPTeamName(int _team_no)
	{
		return GetPvPTeamName((uint)_team_no);
	}

	/// <summary>
	/// 対人チームNoからチーム名を取得する
	/// </summary>
	/// <param name="_team_no">チームNo</param>
	public string GetPvPTeamName(uint _team_no)
	{
		// Clamps before converting, so 0 gives "1" and 5 gives "3" when there are 3 teams. A
		// negative int cast to uint becomes a very large value and clamps to the last team.
		return Mathf.Clamp((float)_team_no, 1f, (float)getPvPTeamCount).ToString();
	}

	/// <summary>
	/// 現在選択中の対人チームのキャラ情報
	/// </summary> 
	public Net.CharaData[] getCurrentPvPTeamCharaDatas { 
		get {
			// Always three entries, with null for any member number not in userCharas. Any
			// exception, such as there being no current team, leaves an empty array.
			List<Net.CharaData> charas = new List<Net.CharaData>();
			try 
			{
				var tcpData = userInfo.playerData.u_chara_team_pvp[getCurrentPvPTeamName];

				if (userCharas.ContainsKey(tcpData.member1_chara_no.ToString()))
				{
					charas.Add(userCharas[tcpData.member1_chara_no.ToString()]);
				}
				else
				{
					charas.Add(null);
				}

				if (userCharas.ContainsKey(tcpData.member2_chara_no.ToString()))
				{
					charas.Add(userCharas[tcpData.member2_chara_no.ToString()]);
				}
				else
				{
					charas.Add(null);
				}

				if (userCharas.ContainsKey(tcpData.member3_chara_no.ToString()))
				{
					charas.Add(userCharas[tcpData.member3_chara_no.ToString()]);
				}
				else
				{
					charas.Add(null);
				}
				
				
			}
			catch (System.Exception)
			{
				// pass
			}
			
			return charas.ToArray(); 
		}
	}

	/// <summary>
	/// 現在選択中の対人チームのキャラ情報(フレンド用　キャラの間に空白を入れる)
	/// </summary> 
	public Net.CharaData[] getCurrentPvPTeamAddFriendCharaDatas
	{
		get {
			// Puts a null after each member, giving six entries with the members at indices 0, 2
			// and 4.
			List<Net.CharaData> charas = new List<Net.CharaData>();
			try 
			{
				var tcpData = userInfo.playerData.u_chara_team_pvp[getCurrentPvPTeamName];

				if (userCharas.ContainsKey(tcpData.member1_chara_no.ToString()))
				{
					charas.Add(userCharas[tcpData.member1_chara_no.ToString()]);
				}
				else
				{
					charas.Add(null);
				}

				charas.Add(null);

				if (userCharas.ContainsKey(tcpData.member2_chara_no.ToString()))
				{
					charas.Add(userCharas[tcpData.member2_chara_no.ToString()]);
				}
				else
				{
					charas.Add(null);
				}

				charas.Add(null);

				if (userCharas.ContainsKey(tcpData.member3_chara_no.ToString()))
				{
					charas.Add(userCharas[tcpData.member3_chara_no.ToString()]);
				}
				else
				{
					charas.Add(null);
				}

				charas.Add(null);		
			}
			catch (System.Exception)
			{
				// pass
			}
			
			return charas.ToArray();
		}
	}
	
	/// <summary>
	/// 指定されたチームNoの編成キャラ情報を取得する
	/// </summary>
	/// <param name="_team_no">チームNo</param>
	public List<Net.CharaData> GetPvPTeamCharaDatas(uint _team_no)
	{
		// Uses a blank CharaData instead of null for missing members. An exception partway through
		// returns only the entries added so far.
		List<Net.CharaData> charas = new List<Net.CharaData>();

		try
		{
			Net.CharaTeamPvPData tcpData = userInfo.playerData.u_chara_team_pvp[GetPvPTeamName(_team_no)];
			if (userCharas.ContainsKey(tcpData.member1_chara_no.ToString()))
			{
				charas.Add(userCharas[tcpData.member1_chara_no.ToString()]);
			}
			else
			{
				charas.Add(new Net.CharaData());
			}

			if (userCharas.ContainsKey(tcpData.member2_chara_no.ToString()))
			{
				charas.Add(userCharas[tcpData.member2_chara_no.ToString()]);
			}
			else
			{
				charas.Add(new Net.CharaData());
			}

			if (userCharas.ContainsKey(tcpData.member3_chara_no.ToString()))
			{
				charas.Add(userCharas[tcpData.member3_chara_no.ToString()]);
			}
			else
			{
				charas.Add(new Net.CharaData());
			}
		}
		catch (System.Exception)
		{
			// pass
		}

		return charas;
	}
	
	/// <summary>
	/// 現在選択中の対人チームのHPの合計を返す
	/// </summary>
	/// <returns>HP(max)</returns>
	public uint GetPvPTeamTotalHp(uint _team_no)
	{
		// Adds the HP with plus values and abilities for each member found in userCharas. An
		// exception returns the sum reached so far.
		uint totalHp = 0;
		try
		{
			Net.CharaTeamPvPData tcpData = userInfo.playerData.u_chara_team_pvp[GetPvPTeamName(_team_no)];
			if (userCharas.ContainsKey(tcpData.member1_chara_no.ToString()))
			{
				Net.CharaData cd = userCharas[tcpData.member1_chara_no.ToString()];
				var unit = GetUnit(cd.chara_id);
				totalHp += (uint)UnitBase.GetHpWithPlusAndAbility(unit, cd.chara_level, cd);
			}

			if (userCharas.ContainsKey(tcpData.member2_chara_no.ToString()))
			{
				Net.CharaData cd = userCharas[tcpData.member2_chara_no.ToString()];
				var unit = GetUnit(cd.chara_id);
				totalHp += (uint)UnitBase.GetHpWithPlusAndAbility(unit, cd.chara_level, cd);
			}

			if (userCharas.ContainsKey(tcpData.member3_chara_no.ToString()))
			{
				Net.CharaData cd = userCharas[tcpData.member3_chara_no.ToString()];
				var unit = GetUnit(cd.chara_id);
				totalHp += (uint)UnitBase.GetHpWithPlusAndAbility(unit, cd.chara_level, cd);
			}
		}
		catch (System.Exception)
		{
			// pass
		}
		return totalHp;
	}

	/// <summary>
	/// 現在選択中の対人チームのコストを返す
	/// </summary>
	/// <returns>Cost</returns>
	public uint GetPvPTeamTotalCost(uint _team_no)
	{
		uint totalCost = 0;
		try
		{
			Net.CharaTeamPvPData tcpData = userInfo.playerData.u_chara_team_pvp[GetPvPTeamName(_team_no)];
			if (userCharas.ContainsKey(tcpData.member1_chara_no.ToString()))
			{
				Net.CharaData cd = userCharas[tcpData.member1_chara_no.ToString()];
				// Cost includes ability effects for each member found. As with the HP total, a
				// failure returns the partial sum.
				totalCost += (uint)GetUnit(cd.chara_id).GetCostWithAbility(cd);
			}

			if (userCharas.ContainsKey(tcpData.member2_chara_no.ToString()))
			{
				Net.CharaData cd = userCharas[tcpData.member2_chara_no.ToString()];
				totalCost += (uint)GetUnit(cd.chara_id).GetCostWithAbility(cd);
			}

			if (userCharas.ContainsKey(tcpData.member3_chara_no.ToString()))
			{
				Net.CharaData cd = userCharas[tcpData.member3_chara_no.ToString()];
				totalCost += (uint)GetUnit(cd.chara_id).GetCostWithAbility(cd);
			}
		}
		catch (System.Exception)
		{
			// pass
		}
		return totalCost;
	}
	
	/// <summary>
	/// 相手チームの合計コストを返す
	/// <param name="_charas">相手キャラクター一覧</param>
	/// </summary>
	public uint GetPvPOpponentTeamTotalCost(List<Net.CharaData> _charas)
	{
		uint totalCost = 0;
		try
		{
			foreach (Net.CharaData chara in _charas)
			{
				// Units that GetUnit returns as null are skipped and add nothing.
				Unit unit = GetUnit(chara.chara_id);
				if (unit != null)
				{
					totalCost += (uint)unit.GetCostWithAbility(chara);
				}
			}
		}
		catch (System.Exception)
		{
			// pass
		}
		return totalCost;
	}
	
	/// <summary>
	/// 相手の合計HPを返す
	/// <param name="_charas">相手キャラクター一覧</param>
	/// </summary>
	public uint GetPvPOpponentTeamTotalHp(List<Net.CharaData> _charas)
	{
		uint totalHp = 0;
		try
		{
			foreach (Net.CharaData chara in _charas)
			{
				// Skips null and blank entries, such as the padding from getPvPOpponentTeam. Only
				// base HP at the chara's level is counted, without the plus and ability terms used
				// for the player's own team.
				if (chara == null || chara.chara_id < 1)
					continue;
				
				Unit unit = GetUnit(chara.chara_id);
				if (unit != null)
				{
					totalHp += (uint)unit.GetHp(chara.chara_level);
				}
			}
		}
		catch (System.Exception)
		{
			// pass
		}
		return totalHp;
	}

	/// <summary>
	/// 現在選択中の対人チームの編成キャラ情報
	/// </summary>
	private List<ulong> getCurrentPvPTeamCharaNos
	{
		get {
			// Has no exception handler, so a missing current team propagates to the caller.
			// GetCharaNoPvPLocationId only catches UnityException.
			List<ulong> charaNos = new List<ulong>();
			var tcpData = userInfo.playerData.u_chara_team_pvp [getCurrentPvPTeamName];
			if( userCharas.ContainsKey(tcpData.member1_chara_no.ToString()) )
			{
				charaNos.Add(tcpData.member1_chara_no);
			}
			else
			{
				charaNos.Add(0);
			}
			
			if( userCharas.ContainsKey(tcpData.member2_chara_no.ToString()) )
			{
				charaNos.Add(tcpData.member2_chara_no);
			}
			else
			{
				charaNos.Add(0);
			}
			
			if( userCharas.ContainsKey(tcpData.member3_chara_no.ToString()) )
			{
				charaNos.Add(tcpData.member3_chara_no);
			}
			else
			{
				charaNos.Add(0);
			}
			
			return charaNos;
		}
	}
	/// <summary>
	/// 指定されたチームNoの編成キャラ情報
	/// </summary>
	/// <param name="_team_no">チームNo</param>
	public List<ulong> GetPvPTeamCharaNos(uint _team_no)
	{
		try 
		{
			List<ulong> charaNos = new List<ulong>();
			// Gives three chara numbers with 0 for unknown members, or null when a UnityException
			// is raised.
			var tcpData = userInfo.playerData.u_chara_team_pvp [GetPvPTeamName(_team_no)];
			if( userCharas.ContainsKey(tcpData.member1_chara_no.ToString()) )
			{
				charaNos.Add(tcpData.member1_chara_no);
			}
			else
			{
				charaNos.Add(0);
			}
			
			if( userCharas.ContainsKey(tcpData.member2_chara_no.ToString()) )
			{
				charaNos.Add(tcpData.member2_chara_no);
			}
			else
			{
				charaNos.Add(0);
			}
			
			if( userCharas.ContainsKey(tcpData.member3_chara_no.ToString()) )
			{
				charaNos.Add(tcpData.member3_chara_no);
			}
			else
			{
				charaNos.Add(0);
			}
			
			return charaNos;
		}
		catch( UnityException )
		{
			return null;
		}
	}
	/// <summary>
	/// 指定されたチームNoに編成キャラ情報を追加する
	/// </summary>
	/// <param name="_team_no">チームNo</param>
	/// <param name="_chara_no"></param>
	/// <param name="_location_no"></param>
	public void AddPvPTeamCharaNo(uint _team_no, ulong _chara_no, int _location_no)
	{
		try
		{
			Net.CharaTeamPvPData tcpData = userInfo.playerData.u_chara_team_pvp[GetPvPTeamName(_team_no)];
			// Location is 0-based here: 0, 1 and 2 map to member1, member2 and member3. Any other
			// value leaves the team unchanged.
			switch (_location_no)
			{
				case 0:
					tcpData.member1_chara_no = _chara_no;
					break;
					
				case 1:
					tcpData.member2_chara_no = _chara_no;
					break;
					
				case 2:
					tcpData.member3_chara_no = _chara_no;
					break;
			}
			
			// Writes the entry back under the same clamped name it was read from.
			userInfo.playerData.u_chara_team_pvp[GetPvPTeamName(_team_no)] = tcpData;
		}
		catch(UnityException)
		{
			// pass
		}
	}
	/// <summary>
	/// 現在選択中の対人チームに編成キャラ情報を追加する
	/// </summary>
	/// <param name="_location_no">配置No</param>
	/// <param name="_chara_no"></param>
	public void AddPvPTeamCharaNo(int _location_no, ulong _chara_no)
	{
		try
		{
			Net.CharaTeamPvPData tcpData = userInfo.playerData.u_chara_team_pvp[getCurrentPvPTeamName];
			// Same 0-based slot mapping as the team-number overload, but applied to the current
			// team.
			switch (_location_no)
			{
				case 0:
					tcpData.member1_chara_no = _chara_no;
					break;
				case 1:
					tcpData.member2_chara_no = _chara_no;
					break;
				case 2:
					tcpData.member3_chara_no = _chara_no;
					break;
			}

			userInfo.playerData.u_chara_team_pvp[getCurrentPvPTeamName] = tcpData;
		}
		catch(UnityException)
		{
			// pass
		}
	}
	/// <summary>
	/// 指定された対人チームの編成キャラ情報を全部消す
	/// </summary>
	/// <param name="_team_no"></param>
	public void RemoveAllPvPTeamCharaNos(uint _team_no)
	{
		try
		{
			// Clears all three member numbers on the entry read from the dictionary.
			Net.CharaTeamPvPData tcpData = userInfo.playerData.u_chara_team_pvp[GetPvPTeamName(_team_no)];
			tcpData.member1_chara_no = 0;
			tcpData.member2_chara_no = 0;
			tcpData.member3_chara_no = 0;
		}
		catch(UnityException)
		{
			// pass
		}
	}
	/// <summary>
	/// 現在選択中の対人チームの編成キャラ情報を全部消す
	/// </summary>
	public void RemoveAllCurrentPvPTeamCharaNos()
	{
		try
		{
			Net.CharaTeamPvPData tcpData = userInfo.playerData.u_chara_team_pvp[getCurrentPvPTeamName];
			tcpData.member1_chara_no = 0;
			tcpData.member2_chara_no = 0;
			tcpData.member3_chara_no = 0;
		}
		catch(UnityException)
		{
			// pass
		}
	}
	/// <summary>
	/// 指定された対人チームの編成キャラ情報を削除する
	/// </summary>
	/// <param name="_team_no"></param>
	/// <param name="_location_no"></param>
	public void RemovePvPTeamCharaNo(uint _team_no, int _location_no)
	{
		try
		{
			Net.CharaTeamPvPData tcpData = userInfo.playerData.u_chara_team_pvp[GetPvPTeamName(_team_no)];
			// Clears by 0-based slot. An out-of-range location changes nothing.
			switch (_location_no)
			{
				case 0:
					tcpData.member1_chara_no = 0;
					break;
				case 1:
					tcpData.member2_chara_no = 0;
					break;
				case 2:
					tcpData.member3_chara_no = 0;
					break;
			}
			
			userInfo.playerData.u_chara_team_pvp[GetPvPTeamName(_team_no)] = tcpData;	
		}
		catch(UnityException)
		{
			// pass
		}
	}
	/// <summary>
	/// 現在選択中の対人チームの編成キャラ情報を削除する
	/// </summary>
	/// <param name="_chara_no"></param>
	public void RemoveCurrentPvPTeamCharaNo(ulong _chara_no)
	{
		try
		{
			Net.CharaTeamPvPData tcpData = userInfo.playerData.u_chara_team_pvp[getCurrentPvPTeamName];
			// Clears only the first slot that matches, the same as DeletePvPTeamCharaData, except
			// that a _chara_no of 0 is not rejected here.
			if (tcpData.member1_chara_no == _chara_no)
			{
				tcpData.member1_chara_no = 0;
			}
			else if (tcpData.member2_chara_no == _chara_no)
			{
				tcpData.member2_chara_no = 0;
			}
			else if (tcpData.member3_chara_no == _chara_no)
			{
				tcpData.member3_chara_no = 0;
			}

			userInfo.playerData.u_chara_team_pvp[getCurrentPvPTeamName] = tcpData;
		}
		catch(UnityException)
		{
			// pass
		}
	}

	/// <summary>
	/// 相手の現在選択中の対人チーム
	/// </summary> 
	public Net.CharaData[] getPvPOpponentTeam { 
		get {
			List<Net.CharaData> charas = new List<Net.CharaData>();
			if (nm.pvpStartData != null)
			{
				// Order follows the dictionary's enumeration. Null entries or ones with chara_id
				// below 1 become blank CharaData so they keep their place.
				foreach(Net.PvPOopponentCharaData coData in nm.pvpStartData.opponent_chara_list.Values)
				{
					if (coData == null || coData.chara_id < 1)
						charas.Add(new Net.CharaData());
					else
						charas.Add(new Net.CharaData(coData));
				}
			}
			//指定のチームが全部埋まっている保証はない、足りない分は空のデータを返す
			for (int i = charas.Count; i < 3; ++i)
			{
				charas.Add (new Net.CharaData ());
			}
			
			return charas.ToArray(); 
		}
	}
	
	/// <summary>
	/// PVPにキャラを追加する
	/// </summary>
	public void SetUnitPvPAddMultiDeckMembers()
	{
		//全消し
		ClearAllSelectCharaData();

		//UserTeam情報から復元
		var team = getCurrentPvPTeamCharaDatas;
		
		for (int i = 0; i < 3; i++)
		{
			int deckIndex = i+1;
			// Relies on getCurrentPvPTeamCharaDatas returning its full three entries, and skips
			// empty slots and units that cannot be found.
			if (team[i] != null)
			{
				uint unitId = team[i].chara_id;
				
				Unit unit = GetUnit( unitId );
				
				if( unit == null ) { continue; }
				
				uint type = (uint)unit.type3;
				
				ulong charaNo = team[i].chara_no;
				
				// deckIndex is 1-based, so the selection slots line up with the team locations
				// used by SetPvPTeamLocation.
				AddSelectCharaData(unitId, type, charaNo, deckIndex);
			}
		}
	}

	/// <summary>
	/// Sort系かどうか
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	public static bool isTypeSort(SortFilterType type) { return type != SortFilterType.None && (int)type <= 3;  }
    
    /// <summary>
	/// Filter系かどうか
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	public static bool isTypeFilter(SortFilterType type) { return (int)type >= 4; }

	/// <summary>
	/// ソート状態初期化
	/// </summary>
	/// <param name="listType"></param>
	public void LoadPrevSortState(FriendListType listType)
	{
		// Uses the scene the transition is heading to as the transit id.
		this.LoadPrevSortState(transitParam.to, listType);
	}
	
	/// <summary>
	/// ソート状態初期化
	/// </summary>
	public void LoadPrevSortState(uint transit, FriendListType listType = ExternalData.FriendListType.List)
	{
		// From後方支援
		bool isFromSupport = transitParam.scene == SceneList.SceneUnit.ToStringFromEnum();
		// Leaving the unit scene through the material button swaps in the evolution-select id, so
		// that path keeps its own saved state.
		if (isFromSupport && isMaterialButton)
		{
			transit = (uint)SubActCommonNotice.NoticeID.SceneUnitSelectEvo;
		}
		
		
		// Unit-scene states are keyed by transit id and friend lists by list type, for example
		// "Friend_" followed by the enum name.
		string key = isFromSupport ? "Unit_"+transit : "Friend_" + listType;

		bool isSfs = userInfo.sfStates.ContainsKey(key);
		// 前のデータある
		if (isSfs)
		{
			sortFilterState.data = userInfo.sfStates[key];
			// Keep is called after data is assigned, on both branches.
			sortFilterState.Keep();
		}
		else
		{
			InfiniteScrollItemBase.SFState.Data sfs = new InfiniteScrollItemBase.SFState.Data();

			bool isFriend = transitParam.scene == SceneList.SceneFriend.ToStringFromEnum();
			// Defaults apply only the first time a key is seen. The friend list starts with
			// sortType 16 and sortOrder 1, clan selection with 51 and 0, and everything else with
			// 0 and 0.
			if (isFriend && listType == FriendListType.List) {
				sfs.sortOrFilter = 0;
				sfs.sortType = 16;
				sfs.sortOrder = 1;
			}
            else if (transit == (uint)SubActCommonNotice.NoticeID.SceneSelectClan) //クラン
            {
                sfs.sortOrFilter = 0;
                sfs.sortType = 51;
                sfs.sortOrder = 0;
            }
            else {
                sfs.sortOrFilter = 0;
				sfs.sortType = 0;
				sfs.sortOrder = 0;
			}

			sortFilterState.data = sfs;
			sortFilterState.Keep();
			// Stores and saves the default right away, so the next call with this key takes the
			// saved-state branch.
			userInfo.sfStates.Add(key, sfs);
			userInfo.Save();
		}
	}

	/// <summary>
	/// ★＝＝＝＝＝＝1個でコスト比較等で使用
	/// </summary>
	public uint getMaxTeamCost { 
		get {
			try {
				// Reads the cost from the rank table for the player's rank, giving 0 if a
				// UnityException is raised.
				var rt = GetRankTable((int)getPlayerRank);
				return rt.cost;
			}
			catch( UnityException )
			{
			
			}
			return 0;
		}
	}
	/// <summary>
	/// コストを足す
	/// </summary>
	/// <returns></returns>
	public int GetCurrentTeamCost()
	{
		// Forwards to the per-team cost for the current mission team number.
		return GetMissionTeamCost((uint)getCurrentMissionTeamNo);
	}

	/// <summary>
	/// 現在のチームのHP合計数
	/// </summary>
	/// <returns></returns>
	public int GetCurrentTeamHP()
	{
		return GetMissionTeamHP((uint)getCurrentMissionTeamNo);
	}
	
	/// <summary>
	/// 現在選択中のチームのリーダキャラ(ユニット)情報
	/// </summary> 
	public Unit[] getCurrentMissionTeamVanguards { 
		get {
			Unit[] units = new Unit[3];
			try 
			{
				List<Net.CharaData> charas = GetTeamCharaDatas((uint)getCurrentMissionTeamNo);
				int no = 0;
				// Only indices 0, 2 and 4 are read, and the odd entries are skipped. no advances
				// only for those three, so it stays within the three-element array.
				for (int i = 0; i < charas.Count; i++)
				{
					switch( i )
					{
					case 0: break;
					case 2: break;
					case 4: break;
					default: continue;
					}
					if( charas[i] != null && charas[i].chara_id > 0 )
					{
						units[no] = GetUnit(charas[i].chara_id, paramMode);
					}
					no++;
				}
			}
			catch (UnityException)
			{
				// pass
			}
			return units;
		}
	}
	
	/// <summary>
	/// 現在選択中のチームの序列を考慮したキャラ情報
	/// </summary> 
	public List<Net.CharaData> getCurrentMissionTeamVanguardList { 
		get {
			List<Net.CharaData> charas = new List<Net.CharaData>();
			try 
			{
				List<Net.CharaData> _charas = GetTeamCharaDatas((uint)getCurrentMissionTeamNo);
				int no = 0;	
				// Reads the same even indices as getCurrentMissionTeamVanguards, but skips empty
				// members and returns clones.
				for (int i = 0; i < _charas.Count; i++)
				{
					switch( i )
					{
					case 0: break;
					case 2: break;
					case 4: break;
					default: continue;
					}
					if( _charas[i] != null && _charas[i].chara_id > 0 )
					{
						charas.Add(_charas[i].Clone);
					}
					no++;
				}
			}
			catch (UnityException)
			{
				// pass
			}
			return charas;
		}
	}
	
	/// <summary>
	/// ミッションのチームごとの合計コストを返す
	/// </summary>
	/// <param name="_team_no">チームNo</param>
	/// <returns>Cost</returns>
	public int GetMissionTeamCost(uint _team_no)
	{
		try
		{
			List<Net.CharaData> charas = GetTeamCharaDatas(_team_no, false);
			int totalCost = 0;
			foreach( Net.CharaData chara in charas )
			{
				if( chara != null ){
					var unit = GetUnit(chara.chara_id);
					totalCost += unit.GetCostWithAbility(chara);
				}
			}
			return totalCost;
		}
		catch (UnityException)
		{
		}
		return 0;
	}

	/// <summary>
	/// オーバーしてたらデッキ番号
	/// </summary>
	/// <returns>デッキ番号(なければ-1)</returns>
	public int GetTeamCostOverDeckIndex ()
	{
		// Mission teams are checked by number from 1 up to the dictionary's count, and the first
		// one above the cap is returned. With a cap of 50 and costs 40 then 55 this gives 2. A
		// cost exactly equal to the cap does not count as over.
		int maxTeamCost = (int)getMaxTeamCost;
		
		int teamCostCount = userInfo.playerData.u_chara_team_mission.Count;

		for (int i = 1; i <= teamCostCount; ++i)
		{
			int l_cost = GetMissionTeamCost ((uint)i);

			if (l_cost > maxTeamCost)
			{
				return i;
			}
		}

		return -1;
	}
}
