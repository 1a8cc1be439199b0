/*
 * Keeps the player's mission teams and the currently open tower (SRoad) stage on this shared
 * object so that scenes can read them. Each mission team is a record in
 * userInfo.playerData.u_chara_team_mission, keyed by a team-number string and holding five member
 * chara numbers. The record whose main_team_flag is nonzero is the current team, which many
 * getters find through getCurrentTeamName. Member numbers are resolved against userCharas into
 * lists laid out as six slots, where index 4 is reserved for the friend character and index 5
 * holds the fifth member. Cost, HP and luck helpers sum over these lists, and the tower getters
 * all derive their stage, mission, reward and text data from selectedTowerStageId.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Net;
using static GameConfig;

/// <summary>
/// Scene間で情報を受け渡しするためのデータ
/// </summary>
public partial class ExternalData : SingleObject<ExternalData>
{
	/// <summary>
	/// HPの計算.
	/// </summary>
	public int GetMissionTeamHP(uint _team_no)
	{
		// Builds the six-slot list for the team without the friend, so index 4 is a placeholder,
		// then adds each filled slot's HP at its level. If a lookup throws a UnityException, the
		// method returns 0 rather than a partial sum.
		try 
		{
			List<CharaData> charas = GetTeamCharaDatas(_team_no, false);

			int hp = 0;
			foreach(var chara in charas)
			{
				if(chara == null ) continue;

				// Slots with chara_id 0 add no HP, and null entries are skipped just above.
				if (chara.chara_id == 0) continue;

				Unit unit = GetUnit ((uint)chara.chara_id, BattleMode.Normal);
				uint level = chara.chara_level;
				hp += UnitBase.GetHpWithPlusAndAbility (unit, level, chara);
			}

			// The friend character's HP is added separately, and only when friend data is present
			// and the transit destination is one of the listed values. The friend's unit is looked
			// up with paramMode rather than BattleMode.Normal.
			if(userInfo.isFriendData)
			{
				if(transitParam.to == 1501u ||
				   transitParam.to == 1509u ||
				   transitParam.to == 1515u ||
				   transitParam.to == 1516u)
				{
					var unit = GetUnit((uint)userInfo.friendData.GetCharaData().chara_id, paramMode);
					var chara = userInfo.friendData.GetCharaData();
					uint level = chara.chara_level;
					hp += UnitBase.GetHpWithPlusAndAbility(unit, level, chara);
				}
			}

			return hp;
		}catch(UnityException)
		{
		}
		return 0;
	} // GetMissionTeamHP

	/// <summary>
	/// 登録最大コスト.
	/// </summary>
	public int totalCost { get; private set; }

	/// <summary>
	/// プレイヤーの登録済みのコストの範囲.
	/// </summary>
	public int currentCost{ get; private set; }

	/// <summary>
	/// 登録済みのコスト.
	/// </summary>
	public int usedCost{ get; private set; }

    /// <summary>
    /// 現在使用キャラ一覧.
    /// </summary>
    public List<ulong> GetCurrentUseUnits
    {
        // Returns the list captured by SetUpLocationCostInfo, not a fresh read of the team.
        get { return currentUseUnits; }
    } // GetCurrentUseUnits

    /// <summary>
    /// 初期値の登録.
    /// </summary>
    public void SetUpLocationCostInfo()
	{
		// totalCost sums the current six-slot team with the friend included, and currentCost comes
		// from the deck. usedCost is their difference: for example, 30 and 12 give 18.
		totalCost = getCurrentTeamCost;
		currentCost = userInfo.GetDeckCost();
		usedCost = totalCost - currentCost;
		// Snapshots the current team's member numbers, with 0 for empty slots and for the friend
		// slot.
		currentUseUnits = getCurrentTeamCharaNos;
	}

	/// <summary>
	/// チームを切り替えます.
	/// </summary>
	public void SetCurrentMissionTeam(int _team_no)
	{
		// Does nothing when the user data, the player data or the mission team table is missing.
		if(userInfo != null && userInfo.playerData != null)
		if(userInfo.playerData.u_chara_team_mission != null)
		{
			// Both names pass through GetMissionTeamName, so an out-of-range _team_no is clamped
			// to an existing team before the comparison. Choosing the team that is already current
			// changes nothing and leaves the change flags alone.
			if(getCurrentTeamName != GetMissionTeamName(_team_no))
			{
				// The old flag is cleared first because getCurrentTeamName returns the first
				// record with a nonzero flag, so a flag left set could keep the old team current.
				userInfo.playerData.u_chara_team_mission[getCurrentTeamName].main_team_flag = 0;
				userInfo.playerData.u_chara_team_mission[GetMissionTeamName(_team_no)].main_team_flag = 1;
				isMemberChangeConnectSkillAnimFlag = isMemberChange = true;
			}
		}
	} // SetCurrentMissionTeam

	/// <summary>
	/// ミッション保持チーム数.
	/// </summary>
	public int getMissionTeamCount
	{
		get
		{
			// Returns 0 when user or player data is not loaded.
			if(userInfo != null && userInfo.playerData != null)
		{
			return userInfo.playerData.u_chara_team_mission.Count;
		}
			return 0;
		}
	}
	
	/// <summary>
	/// 忍界保持チーム数.
	/// </summary>
	public int getPvPTeamCount
	{
		get
		{
			if(userInfo != null && userInfo.playerData != null)
			{
				return userInfo.playerData.u_chara_team_pvp.Count;
			}

			return 0;
		}
	}

	/// <summary>
	/// 現在のミッションパーティ名.
	/// </summary>
	public string getCurrentTeamName
	{
		get
		{
			// Returns the key of the first record with a nonzero main_team_flag, in the
			// dictionary's enumeration order, or null when no team is flagged.
			foreach(var d in userInfo.playerData.u_chara_team_mission)
			{
				if(d.Value.main_team_flag != 0) return d.Key;
			}
			return null;
		}
	}

	/// <summary>
	/// ミッションパーティ名.
	/// </summary>
	public string GetMissionTeamName(int _team_no)
	{
		return GetMissionTeamName((uint)_team_no);
	} // GetMissionTeamName

	/// <summary>
	/// ミッションパーティ名.
	/// </summary>
	public string GetMissionTeamName(uint _team_no)
	{
		if(userInfo == null)
		{
			return null;
		}

		// A team name is the team number as a string, clamped into 1..getMissionTeamCount. With
		// three teams, 0 maps to "1" and 7 maps to "3".
		return Mathf.Clamp(_team_no, 1, getMissionTeamCount).ToString();
	} // GetMissionTeamName

	/// <summary>
	/// 現在選択中のミッションパーティ.
	/// </summary>
	public int getCurrentMissionTeamNo
	{
		get
		{
			// Defaults to team 1 when no team is flagged. If the flagged key is not numeric,
			// int.TryParse sets n to 0, and that 0 is returned.
			int n = 1;

			foreach(var d in userInfo.playerData.u_chara_team_mission)
			{
				if(d.Value.main_team_flag != 0) 
				{
					int.TryParse(d.Key, out n);
					return n;
				}
			}
			return n;
		}
	} // getCurrentMissionTeamNo

	/// <summary>
	/// 現在選択中の人界ミッションパーティ.
	/// </summary>
	public int getCurrentNinkaiTeamNo
	{
		get
		{
			// Same lookup as getCurrentMissionTeamNo, done over the rtpvp2 team table.
			int n = 1;
			
			foreach(var d in userInfo.playerData.u_chara_team_rtpvp2)
			{
				if(d.Value.main_team_flag != 0) 
				{
					int.TryParse(d.Key, out n);
					return n;
				}
			}
			return n;
		}
	} // getCurrentNinkaiTeamNo

	/// <summary>
	/// 現在選択中のPvPパーティ.
	/// </summary>
	public int getCurrentPvPTeamNo
	{
		get
		{
			// Same lookup as getCurrentMissionTeamNo, done over the PvP team table.
			int n = 1;

			foreach(var d in userInfo.playerData.u_chara_team_pvp)
			{
				if(d.Value.main_team_flag != 0) 
				{
					int.TryParse(d.Key, out n);
					return n;
				}
			}
			return n;
		}
	} // getCurrentPvPTeamNo

	/// <summary>
	/// 現在の隊長.
	/// </summary>
	public CharaData getCurrentTeamLeaderData
	{
		get
		{
			try 
			{
				// The leader is slot 0 of the current five-member list. That slot is null when the
				// first member number is not in userCharas, so this can return null. An empty
				// list, which happens when the team lookup threw, gives a new CharaData instead.
				List<CharaData> leader = new List<CharaData>(getCurrentTeamCharaDatas);
				if(leader.Count < 1)
				{
					return new CharaData();
				}
				return leader[0];
			}catch(UnityException)
			{
			}

			return new CharaData();
		} // getCurrentTeamLeaderData
	}

	/// <summary>
	/// 現在選択中のミッジョンパーティ.
	/// </summary>
	public CharaData[] getCurrentTeamCharaDatas
	{
		get
		{
			// Returns the five members in slot order, with null for numbers missing from
			// userCharas. Any exception, such as when no team is flagged, stops the fill, and the
			// slots gathered so far are returned, possibly none.
			List<CharaData> charas = new List<CharaData>();

			try
			{
				CharaTeamMissionData d = userInfo.playerData.u_chara_team_mission[getCurrentTeamName];

				if(userCharas.ContainsKey (d.member1_chara_no.ToString ()))
				{
					charas.Add(userCharas[d.member1_chara_no.ToString()]);
				}else
				{
					charas.Add(null);
				}
				if(userCharas.ContainsKey(d.member2_chara_no.ToString()))
				{
					charas.Add(userCharas[d.member2_chara_no.ToString()]);
				}else
				{
					charas.Add(null);
				}

				if(userCharas.ContainsKey (d.member3_chara_no.ToString ()))
				{
					charas.Add(userCharas[d.member3_chara_no.ToString()]);
				}else
				{
					charas.Add(null);
				}

				if(userCharas.ContainsKey(d.member4_chara_no.ToString()))
				{
					charas.Add(userCharas[d.member4_chara_no.ToString()]);
				}else
				{
					charas.Add(null);
				}
				
				if(userCharas.ContainsKey(d.member5_chara_no.ToString()))
				{
					charas.Add(userCharas[d.member5_chara_no.ToString()]);
				}else
				{
					charas.Add(null);
				}
			}catch(Exception)
			{
			}
			return charas.ToArray();
		} // getCurrentTeamCharaDatas
	} // getCurrentTeamCharaDatas

	/// <summary>
	/// 現在選択中のミッジョンパーティ.
	/// </summary>
	public CharaData[] getCurrentTeamAddFriendCharaDatas
	{
		get
		{
			// Works like getCurrentTeamCharaDatas but with six slots: members one to four, the
			// friend character at index 4 (null without friend data), then member five at index 5.
			// This layout matches the location numbers that AddTeamCharaNo and RemoveTeamCharaNo
			// take.
			List<CharaData> charas = new List<CharaData>();

			try
			{
				CharaTeamMissionData d = userInfo.playerData.u_chara_team_mission[getCurrentTeamName];
				
				if(userCharas.ContainsKey (d.member1_chara_no.ToString ()))
				{
					charas.Add(userCharas[d.member1_chara_no.ToString()]);
				}else
				{
					charas.Add(null);
				}
				if(userCharas.ContainsKey(d.member2_chara_no.ToString()))
				{
					charas.Add(userCharas[d.member2_chara_no.ToString()]);
				}else
				{
					charas.Add(null);
				}
				
				if(userCharas.ContainsKey (d.member3_chara_no.ToString ()))
				{
					charas.Add(userCharas[d.member3_chara_no.ToString()]);
				}else
				{
					charas.Add(null);
				}
				
				if(userCharas.ContainsKey(d.member4_chara_no.ToString()))
				{
					charas.Add(userCharas[d.member4_chara_no.ToString()]);
				}else
				{
					charas.Add(null);
				}
				
				if(userInfo.isFriendData)
				{
					charas.Add(userInfo.friendData.GetCharaData());
				}else
				{
					charas.Add(null);
				}
				
				if(userCharas.ContainsKey(d.member5_chara_no.ToString()))
				{
					charas.Add(userCharas[d.member5_chara_no.ToString()]);
				}else
				{
					charas.Add(null);
				}
			}catch(Exception)
			{
			}
			return charas.ToArray();
		} // getCurrentTeamAddFriendCharaDatas
	} // getCurrentTeamAddFriendCharaDatas


	/// <summary>
	/// 現在選択中のミッジョンパーティ.
	/// </summary>
	public CharaData[] getCurrentTeamLeaders
	{
		get
		{
			// Returns only the first and third members, with null where a member is missing.
			List<CharaData> charas = new List<CharaData>();
			
			try
			{
				CharaTeamMissionData d = userInfo.playerData.u_chara_team_mission[getCurrentTeamName];
				
				if(userCharas.ContainsKey (d.member1_chara_no.ToString ()))
				{
					charas.Add(userCharas[d.member1_chara_no.ToString()]);
				}else
				{
					charas.Add(null);
				}
				if(userCharas.ContainsKey(d.member3_chara_no.ToString()))
				{
					charas.Add(userCharas[d.member3_chara_no.ToString()]);
				}else
				{
					charas.Add(null);
				}
			}catch(Exception)
			{
			}
			return charas.ToArray();
		} // getCurrentTeamLeaders
	} // getCurrentTeamLeaders

	/// <summary>
	/// 保存チームのキャラ情報.
	/// </summary>
	public List<CharaData> GetTeamCharaDatas(uint _team_no, bool isFriendData = false)
	{
		// Builds the same six-slot layout for a stored team chosen by number, clamped by
		// GetMissionTeamName. Gaps are filled with new CharaData objects instead of null. The
		// friend goes into index 4 only when both isFriendData and userInfo.isFriendData are true,
		// and an exception leaves the list partly filled.
		List<CharaData> charas = new List<CharaData>();

		try 
		{
			CharaTeamMissionData d = userInfo.playerData.u_chara_team_mission[GetMissionTeamName(_team_no)];
			
			if(userCharas.ContainsKey (d.member1_chara_no.ToString ()))
			{
				charas.Add(userCharas[d.member1_chara_no.ToString()]);
			}else
			{
				charas.Add(new CharaData());
			}
			if(userCharas.ContainsKey(d.member2_chara_no.ToString()))
			{
				charas.Add(userCharas[d.member2_chara_no.ToString()]);
			}else
			{
				charas.Add(new CharaData());
			}

			if(userCharas.ContainsKey (d.member3_chara_no.ToString ()))
			{
				charas.Add(userCharas[d.member3_chara_no.ToString()]);
			}else
			{
				charas.Add(new CharaData());
			}

			if(userCharas.ContainsKey(d.member4_chara_no.ToString()))
			{
				charas.Add(userCharas[d.member4_chara_no.ToString()]);
			}else
			{
				charas.Add(new CharaData());
			}
			if(isFriendData && userInfo.isFriendData)
			{
				charas.Add(userInfo.friendData.GetCharaData());
			} else {
				charas.Add(new CharaData());
			}
			if (userCharas.ContainsKey (d.member5_chara_no.ToString ())) {
				charas.Add (userCharas [d.member5_chara_no.ToString ()]);
			} else {
				charas.Add(new CharaData());
			}
		}catch(Exception)
		{
		}

		return charas;
	}

	/// <summary>
	/// 現在選択中のミッジョンパーティのコスト算出.
	/// </summary>
	private int getCurrentTeamCost
	{
		get 
		{ 
			// Sums the ability-adjusted cost of each filled slot in the six-slot current team,
			// including the friend. Null slots and slots with chara_id 0 add nothing.
			int count = 0;
			
			var list = getCurrentTeamAddFriendCharaDatas;
			
			foreach(var chara in list)
			{
				if(chara == null) continue;

				if (chara.chara_id > 0) 
				{
					count += GetUnit((uint)chara.chara_id, BattleMode.Normal).GetCostWithAbility(chara);
				}
			} // chara

			return count;
		} //getCurrentTeamCost
	} // getCurrentTeamCost

    /// <summary>
    /// ミッションパーティの現在の隊長の運.
    /// </summary>
    public uint getCurrentTeamLeaderLuck
    {
        get
        {
            // Returns 0 when the leader slot is null or holds no character.
            var leaderLuck = 0u;
            var leader = getCurrentTeamLeaderData;

            if (leader != null && leader.chara_id > 0)
            {
                leaderLuck += leader.luck;
            }

            return leaderLuck;
        } // getCurrentTeamLeaderLuck
    } // getCurrentTeamLeaderLuck

    /// <summary>
    /// ミッションパーティの現在隊長アイテムドロップ確率を返す
    /// </summary>
    public static int GetLuckDropRate(uint luck)
    {
        // The cast applies to luck * 10 + 2, and the integer division by 3 comes after, so the
        // result rounds down. Luck 0 gives 0, luck 1 gives 4 and luck 5 gives 17.
        return (int)(luck * 10 + 2) / 3;
    }

	/// <summary>
	/// 現在選択中のミッジョンパーティのユニット番号.
	/// </summary>
	private List<ulong> getCurrentTeamCharaNos
	{
		get
		{
			// Uses the same six-slot layout as getCurrentTeamAddFriendCharaDatas but holds chara
			// numbers, with 0 for members missing from userCharas and 0 at friend index 4 in both
			// branches. This getter has no try block, so a failed team lookup reaches the caller,
			// such as SetUpLocationCostInfo.
			List<ulong> charas = new List<ulong>();

			CharaTeamMissionData d = userInfo.playerData.u_chara_team_mission[getCurrentTeamName];
			
			if(userCharas.ContainsKey (d.member1_chara_no.ToString ()))
			{
				charas.Add(d.member1_chara_no);
			}else
			{
				charas.Add(0);
			}
			if(userCharas.ContainsKey(d.member2_chara_no.ToString()))
			{
				charas.Add(d.member2_chara_no);
			}else
			{
				charas.Add(0);
			}
			
			if(userCharas.ContainsKey (d.member3_chara_no.ToString ()))
			{
				charas.Add(d.member3_chara_no);
			}
			else
			{
				charas.Add(0);
			}
			
			if(userCharas.ContainsKey(d.member4_chara_no.ToString()))
			{
				charas.Add(d.member4_chara_no);
			}else
			{
				charas.Add(0);
			}

			if(userInfo.isFriendData)
			{
				charas.Add(0);
			}else
			{
				charas.Add(0);
			}

			if (userCharas.ContainsKey (d.member5_chara_no.ToString ())) {
				charas.Add (d.member5_chara_no);
			} else {
				charas.Add (0);
			}
			
			return charas;
		} // getCurrentTeamCharaNos
	} // getCurrentTeamCharaNos

	/// <summary>
	/// 保存チームのキャラ情報.
	/// </summary>
	public List<ulong> GetTeamCharaNos(uint _team_no)
	{
		try {
			// Returns the six-slot numbers for a stored team, as getCurrentTeamCharaNos does. It
			// returns null only when a UnityException is thrown; any other exception reaches the
			// caller.
			List<ulong> charaNos = new List<ulong> ();
		
			CharaTeamMissionData d = userInfo.playerData.u_chara_team_mission [GetMissionTeamName (_team_no)];
		
			if (userCharas.ContainsKey (d.member1_chara_no.ToString ())) {
				charaNos.Add (d.member1_chara_no);
			} else {
				charaNos.Add (0);
			}
			if (userCharas.ContainsKey (d.member2_chara_no.ToString())) {
				charaNos.Add (d.member2_chara_no);
			} else {
				charaNos.Add (0);
			}
		
			if (userCharas.ContainsKey (d.member3_chara_no.ToString ())) {
				charaNos.Add (d.member3_chara_no);
			} else {
				charaNos.Add (0);
			}
		
			if (userCharas.ContainsKey (d.member4_chara_no.ToString ())) {
				charaNos.Add (d.member4_chara_no);
			} else {
				charaNos.Add (0);
			}

			if (userInfo.isFriendData) {
				charaNos.Add (0);
			} else {
				charaNos.Add (0);
			}
		
			if (userCharas.ContainsKey (d.member5_chara_no.ToString ())) {
				charaNos.Add (d.member5_chara_no);
			} else {
				charaNos.Add (0);
			}
		
			return charaNos;
		}catch (UnityException) {
		}
		return null;
	}

	/// <summary>
	/// 保存チームキャラ番号追加.
	/// </summary>
	public void AddTeamCharaNo(uint _team_no,ulong _chara_no, int _location_no)
	{
		
		try 
		{
			// _location_no follows the six-slot layout: 0 to 3 are members one to four, 4 is the
			// friend slot and is ignored, and 5 is member five. Any other value changes nothing.
			CharaTeamMissionData d = userInfo.playerData.u_chara_team_mission[GetMissionTeamName(_team_no)];

			switch(_location_no)
			{
			case 0:	d.member1_chara_no = _chara_no; break;
			case 1:	d.member2_chara_no = _chara_no; break;
			case 2:	d.member3_chara_no = _chara_no; break;
			case 3:	d.member4_chara_no = _chara_no; break;
			case 4: break;
			case 5:	d.member5_chara_no = _chara_no; break;
			}
			// The record is stored back under the same name, so the edit reaches the table even if
			// CharaTeamMissionData is a value type.
			userInfo.playerData.u_chara_team_mission[GetMissionTeamName(_team_no)] = d;

		}catch(UnityException)
		{
		}
	}

	/// <summary>
	/// キャラNo.
	/// </summary>
	public void AddTeamCharaNo(int _location_no, ulong _chara_no)
	{
		
		try 
		{
			// Applies the same slot mapping as the overload above, here to the current team.
			CharaTeamMissionData d = userInfo.playerData.u_chara_team_mission[getCurrentTeamName];
			
			switch(_location_no)
			{
			case 0:	d.member1_chara_no = _chara_no; break;
			case 1:	d.member2_chara_no = _chara_no; break;
			case 2:	d.member3_chara_no = _chara_no; break;	
			case 3:	d.member4_chara_no = _chara_no; break;
			case 4: break;
			case 5:	d.member5_chara_no = _chara_no;	break;
				
			}
			userInfo.playerData.u_chara_team_mission[getCurrentTeamName] = d;
			
		}catch(UnityException)
		{
		}
	}

	/// <summary>
	/// 保存チームキャラ番号削除.
	/// </summary>
	public void RemoveAllTeamCharaNos(uint _team_no)
	{
		try 
		{
			CharaTeamMissionData d = userInfo.playerData.u_chara_team_mission[GetMissionTeamName(_team_no)];
			d.member1_chara_no = 0;
			d.member2_chara_no = 0;
			d.member3_chara_no = 0;
			d.member4_chara_no = 0;
			d.member5_chara_no = 0;

		}catch(UnityException)
		{
		}
	} // RemoveAllTeamCharaNos

	/// <summary>
	/// 現在の保存チームキャラNoの削除.
	/// </summary>
	public void RemoveAllCurrentTeamCharaNos()
	{
		try 
		{
			CharaTeamMissionData d = userInfo.playerData.u_chara_team_mission[getCurrentTeamName];
			d.member1_chara_no = 0;
			d.member2_chara_no = 0;
			d.member3_chara_no = 0;
			d.member4_chara_no = 0;
			d.member5_chara_no = 0;
			
		}catch(UnityException)
		{
		}
	} // RemoveAllCurrentTeamCharaNos

	/// <summary>
	/// 保存チームキャラNo削除.
	/// </summary>
	public void RemoveTeamCharaNo(uint _team_no, int _location_no)
	{
		try 
		{
			// Clears one slot using the same location mapping as AddTeamCharaNo, so location 4,
			// the friend slot, changes nothing.
			CharaTeamMissionData d = userInfo.playerData.u_chara_team_mission[GetMissionTeamName(_team_no)];

			switch(_location_no)
			{
			case 0:	d.member1_chara_no = 0;	break;
			case 1:	d.member2_chara_no = 0;	break;
			case 2:	d.member3_chara_no = 0;	break;
			case 3:	d.member4_chara_no = 0;	break;
			case 4: break;
			case 5:	d.member5_chara_no = 0;	break;
			}
			userInfo.playerData.u_chara_team_mission[GetMissionTeamName(_team_no)] = d;
		}catch(UnityException)
		{
		}
	} // RemoveTeamCharaNo

	/// <summary>
	/// 現在のもミッションパーティよりキャラNo削除.
	/// </summary>
	public void RemoveCurrentTeamCharaNo(ulong _chara_no)
	{
		try 
		{
			// Clears only the first slot, checked from member one to member five, that holds
			// _chara_no. If no slot matches, the record is written back unchanged.
			CharaTeamMissionData d = userInfo.playerData.u_chara_team_mission[getCurrentTeamName];

			if(d.member1_chara_no == _chara_no)
			{
				d.member1_chara_no = 0;
			}else
			if(d.member2_chara_no == _chara_no)
			{
				d.member2_chara_no = 0;
			}else
			if(d.member3_chara_no == _chara_no)
			{
				d.member3_chara_no = 0;
			}else
			if(d.member4_chara_no == _chara_no)
			{
				d.member4_chara_no = 0;
			}else
			if(d.member5_chara_no == _chara_no)
			{
				d.member5_chara_no = 0;
			}
			userInfo.playerData.u_chara_team_mission[getCurrentTeamName] = d;
		}catch(UnityException)
		{
		}
	} // RemoveCurrentTeamCharaNo

	/// <summary>
	/// 編成変更を行った際にコストオーバーするか.
	/// </summary>
	public bool IsLocationChangeCostOver(int _unitCost)
	{
		// Starts from the player's cost limit minus the current team's cost, then adds back the
		// cost of the first selected character's unit. The result is over cost when the new unit's
		// cost exceeds what remains. For example, a limit of 60, a team of 55, a selected cost of
		// 8 and a unit of 15 give 5 + 8 - 15 = -2, so the method returns true. With nothing
		// selected it returns false.
		int cost = getPlayerTeamCost - GetCurrentTeamCost();

		if(selectCharaList.Count > 0)
		{
			CharaData data = GetPlayerCharaData(selectCharaList[0].chara_no);
			if( data != null && data.chara_id > 0)
			{
				Unit unit = GetUnit((uint)data.chara_id, BattleMode.Normal);
				if( unit != null ) if(unit.id > 0) cost += unit.GetCostWithAbility(data);
			}
			if( cost - _unitCost < 0)
			{
				return true;
			}
		}
		
		return false;
	} // IsLocationChangeCostOver

	/// <summary>
	/// 編成変更を行った際にコストオーバーするか.
	/// </summary>
	public bool IsLocationChangeCostOverMulti(int _unitCost)
	{
		// Starts from the player's cost limit and subtracts the cost of every selected character.
		// For example, a limit of 60 with selections of 10 and 12 leaves 38, so a unit costing 40
		// is over cost and one costing 38 is not.
		int cost = getPlayerTeamCost;
		foreach(var chara in selectCharaList)
		{
			CharaData data = GetPlayerCharaData(chara.chara_no);
			Unit unit = GetUnit((uint)data.chara_id, BattleMode.Normal);
			cost -= unit.GetCostWithAbility(data);
		}

		if( cost - _unitCost < 0)
		{
			return true;
		}
		
		return false;
	} // IsLocationChangeCostOverMulti

	/// <summary>
	/// マルチ機能の際のLuckのデータを返す.
	/// </summary>
	public Dictionary<string, uint> GetCurrentTeamLucks(TransitMode transitMode)
	{
		Dictionary<string, uint> leaderLuck = new Dictionary<string, uint> ();

		// In the multi-play transit modes, luck comes from the host's and each guest's leader,
		// keyed by player id. Every other mode uses only this player's first slot.
		bool isMultiMode = false;

		switch (transitMode)
		{
			case TransitMode.Location_Top_mission_Host_standby:
			case TransitMode.Location_Top_mission_Guest_standby:
			case TransitMode.Location_Top_mission_Guest_mode_standby:
			case TransitMode.Location_SubMission_Mission_Host:
			case TransitMode.Location_SubMission_Mission_Guest:
			case TransitMode.Location_SubMission_Mission_Guest_mode:
				isMultiMode = true;
				break;
		}


		CharaData[] list = getCurrentTeamAddFriendCharaDatas;
		
		if( isMultiMode )
		{
			// Each player's luck is read from the first entry of their u_chara_multi list, and
			// players with an empty list are left out.
			if(multi_player_list.multi_host.u_chara_multi.Count > 0)
			{
				leaderLuck.Add(multi_player_list.multi_host.player_id.ToString(),multi_player_list.multi_host.u_chara_multi[0].luck);
			}
			
			if (multi_player_list.multi_guest != null) 
			{
				foreach(var guest in multi_player_list.multi_guest.Values)
				{
					if(guest.u_chara_multi.Count > 0)
					{
						leaderLuck.Add(guest.player_id.ToString(),guest.u_chara_multi[0].luck);
					}
				}
			}
		}
		else 
		{
			// Outside multi-play, this player's leader luck is added only when slot 0 holds a
			// character.
			if ( list [0] != null && list [0].chara_id != 0 )
			{
				leaderLuck.Add(getPlayerId.ToString(),list[0].luck);
			}
		}

		
		return leaderLuck;
	}


    #region Tower

    /// <summary>
    /// 指定ステージの開催情報.
    /// </summary>
    public Net.StageOpenData GetTowerStageOpenData(uint stageId)
    {
        // Returns the first open record for the stage id. It returns null when the startup data or
        // its open table is missing, or when no record matches.
        if (nm.startUpData != null && nm.startUpData.m_mission_stage_open != null)
        {
            return nm.startUpData.m_mission_stage_open.Values.FirstOrDefault(x => x.mission_stage_id == stageId);
        }
        return null;
    }

    /// <summary>
    /// 指定ステージのデータ.
    /// </summary>
    public StageData GetTowerStageData(uint stageId)
	{
		// A stageId of 0 returns null without searching. Otherwise the stage list of every
		// StageCategory is scanned, and the first stage with that id is returned.
		if( stageId > 0)
		foreach (StageCategory cat in System.Enum.GetValues(typeof(StageCategory)))
		{
            foreach (var stage in stageInfo.stages [(int)cat].stageList)
			{
				if( stage.id == stageId)
				{
					return stage;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// ユーザーの鬼ヶ島(SRoad)情報を更新する.
	/// </summary>
	public void UpdateSRoadInfo (Dictionary<string, SRoadData> _u_sroad)
	{
		// Adds new SRoad entries and overwrites existing ones by key; entries not in _u_sroad are
		// kept.
		foreach (var info in _u_sroad)
		{
			if(!userInfo.playerData.u_sroad.ContainsKey(info.Key))
			{
				userInfo.playerData.u_sroad.Add(info.Key, info.Value);
			} 
			else 
			{
				userInfo.playerData.u_sroad[info.Key] = info.Value;
			}
		}
	} // UpdateSRoadInfo

	/// <summary>
	/// 指定またはミッションの進行状況.
	/// </summary>
	public ushort GetSRoadProgressMax (uint _mission_id)
	{
		// Returns the highest cleared map count for the mission, or 0 when the player has no entry
		// for it.
		if (!userInfo.playerData.u_sroad.ContainsKey (_mission_id.ToString ())) {
			return 0;
		} else {
			return (userInfo.playerData.u_sroad[_mission_id.ToString()].clear_map_max);
		}
	} // GetSRoadProgressMax

	/// <summary>
	/// 選択中の鬼ヶ島の情報データをセット.
	/// </summary>
	public bool SetTowerMissionData()
	{
		// SelectOpenTower must run first, because every selected* getter below reads
		// selectedTowerStageId; the checks and data that follow then describe the open tower.
		SelectOpenTower(); //先に選択中のステージIDセット

		// Returns false when no tower is selected or the selected tower is outside its open
		// period, and selectMissionData is left untouched.
		if(!isExistSelectedTower)
		{
			return false;
		}

		var stageOpenData = selectedTowerStageOpenData;
		var stageData = selectedTowerStageData;
		var mission_id = selectedTowerMissionId;
		var missionInfo = selectedTowerMissionInfo;

        // Stage data is set before mission data, and both are built from the same selected stage
        // and its first mission.
        userInfo.selectMissionData.SetStageData((int)stageOpenData.mission_stage_id, stageData.publicID, stageData.name, GetLanguageData(stageData.langStageNameId), GetStageCategoryId((int)stageOpenData.mission_stage_id));
		userInfo.selectMissionData.SetMissionData((int)mission_id, IsMissionClear(mission_id), stageData.publicID, GetLanguageData(missionInfo.langMissionTitleId), GetSubMissionProgress(mission_id), false);

		return true;
	} // SetTowerMissionData

	/// <summary>
	/// 現在開催中の鬼ヶ島の存在確認.
	/// </summary>
	public bool isExistOpenTower
	{
		get
		{
			// True when GetOpenDateStages reports at least one SRoad stage in its open period;
			// openTowerStageOpenData takes the first of these.
			var roadStages = GetOpenDateStages(StageCategory.SRoad);
			return roadStages.Any();
		}
	}

	/// <summary>
	/// 現在開催中の鬼ヶ島のステージ情報.
	/// </summary>
	public Net.StageOpenData openTowerStageOpenData
	{
		get
		{
			return GetOpenDateStages(StageCategory.SRoad).FirstOrDefault();
		}
	}

	/// <summary>
	/// 現在開催中の鬼ヶ島のステージID.
	/// </summary>
	public uint openTowerStageId
	{
		get
		{
			var open = openTowerStageOpenData;
			if (open != null)
			{
				// 0 means no tower is open, and GetTowerStageData then returns null for it.
				return open.mission_stage_id;
			}
			return 0;
		}
	}

	/// <summary>
	/// 現在開催中の鬼ヶ島のステージのデータ.
	/// </summary>
	public StageData openTowerStageData
	{
		get
		{
			return GetTowerStageData(openTowerStageId);
		}
	}

	/// <summary>
	/// 現在開催中の鬼ヶ島の終了日時.
	/// </summary>
	public DateTime openTowerEdDate
	{
		get
		{
			var open = openTowerStageOpenData;
			// Falls back to the current time when no tower is open, so callers always get a date.
			return open == null ? TimeUtility.GetNow() : open.ed_date;
		}
	}

	/// <summary>
	/// ステージIDを見ないで(選択等がなくても)、現在解放中の鬼ヶ島のステージIDをセットする.
	/// </summary>
	public void SelectOpenTower()
	{
		// Sets the selection to the open tower's id, or to 0 when none is open.
		selectedTowerStageId = openTowerStageId;
	}

	/// <summary>
	/// 選択中の鬼ヶ島のステージ情報.
	/// </summary>
	public Net.StageOpenData selectedTowerStageOpenData
	{
		get
		{
			return GetTowerStageOpenData(selectedTowerStageId);
		}
	}

	/// <summary>
	/// 選択中の鬼ヶ島のステージのデータ.
	/// </summary>
	public StageData selectedTowerStageData
	{
		get
		{
			var stageOpen = selectedTowerStageOpenData;
			// Resolves the stage through the open record's stage id, or returns null when the
			// selection has no open record.
			return (stageOpen != null) ? GetTowerStageData(stageOpen.mission_stage_id) : null;
		}
	}

    /// <summary>
    /// 現在の鬼ヶ島の存在確認.
    /// </summary>
    public bool isExistSelectedTower
    {
        get
        {
            var stageOpen = selectedTowerStageOpenData;
            // The selected tower counts as existing only if its open record is found and the
            // current time falls between op_date and ed_date.
            if (stageOpen != null && IsOpenDateTime(stageOpen.op_date, stageOpen.ed_date))
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// 現在の鬼ヶ島の終了日時.
    /// </summary>
    public DateTime selectedTowerEdDate
    {
        get
        {
            var open = selectedTowerStageOpenData;
            return open == null ? TimeUtility.GetNow() : open.ed_date;
        }
    }

	/// <summary>
	/// 選択中の鬼ヶ島のMISSION_ID.
	/// </summary>
	public uint selectedTowerMissionId
	{
		get
		{
			var stage = selectedTowerStageData;
			if(stage != null)
			{
			    // The tower's mission is the first id in the stage's missionList, and an empty
			    // list yields 0.
			    uint? tmp = stage.missionList.FirstOrDefault();
				if(tmp != null)
				{
					return tmp.Value;
				}
			}
			return 0;
		}
	}

	/// <summary>
	/// 選択中の鬼ヶ島のミッションの情報.
	/// </summary>
	public MissionInfo selectedTowerMissionInfo
	{
		get
		{
			var id = selectedTowerMissionId;
			// Returns null when the mission id, 0 included, has no entry in missionInfoList.
			if(missionInfoList.ContainsKey(id))
			{
				return missionInfoList[id];
			}
			return null;
		}
	}
	
	/// <summary>
	/// 選択中の鬼ヶ島のスタミナ.
	/// </summary>
	public int selectedTowerStamina
	{
		get
		{
			var missionInfo = selectedTowerMissionInfo;
			if(missionInfo != null)
			{
				return missionInfo.stamina;
			}
			return 0;
		}
	}
	
	/// <summary>
	/// 選択中の鬼ヶ島のイベント期限表示テキスト.
	/// </summary>
	public string selectedTowerPeriodText
	{
		get
		{
			var open = selectedTowerStageOpenData;
			// With no open record, or outside the open period, a fixed localized message is shown
			// instead of the end time.
			if (open == null || !IsOpenDateTime(open.op_date, open.ed_date))
			{
				return GetLanguageData("system_742");
			}
			else
			{
				// Otherwise the end date, passed through TimeUtility.CalcTimeDifference, is
				// formatted as year, month, day, hour and minute.
				return string.Format(GetLanguageData("{0}"), TimeUtility.CalcTimeDifference(open.ed_date).ToString(" yyyy/MM/dd HH:mm"));
			}
		}
	}
	
	/// <summary>
	/// 選択中の鬼ヶ島の到達階層(現在)テキスト.
	/// </summary>
	public string selectedTowerArrivedNowText
	{
		get
		{
			// The current progress is the highest cleared map count, followed by a localized
			// suffix.
			return string.Format("{0}{1}", GetSRoadProgressMax(selectedTowerMissionId).ToString(), GetLanguageData("comnon_name_464"));
		}
	}

	/// <summary>
	/// 選択中の鬼ヶ島の到達階層(最大)テキスト.
	/// </summary>
	public string selectedTowerArrivedMaxText
	{
		get
		{
			var info = selectedTowerMissionInfo;
			// The maximum is the mission's map count, or an empty string when no mission info is
			// found.
			if (info != null)
			{
				return string.Format("{0}", info.mapCount.ToString());
			}
			return String.Empty;
		}
	}

    /// <summary>
    /// イベントエリアの鬼ヶ島へ進むボタンで遷移するトップ画面の決定.
    /// </summary>
    public TransitMode towerStartTransitMode
    {
        get
        {
            // When TrimAllTowerTeams(true) returns true, the player goes to the brigade-change
            // warning instead of the tower top screen.
            if (TrimAllTowerTeams(true))
            {
                return TransitMode.Tower_ChangeBrigadeWarning;
            }
            return TransitMode.Tower_Top;
        }
    }

    /// <summary>
    /// 鬼ヶ島解放中のステージの最終報酬.
    /// </summary>
    public Dictionary<int, TowerRewardInfo> selectedTowerCompleteRewards
	{
		get
		{
			var dic = new Dictionary<int,TowerRewardInfo>();

			var stageData = selectedTowerStageData;
			if (stageData != null)
			{
				// Collects the non-empty completion reward of each mission in missionList order,
				// all under the same localized label.
				var tmp = new List<TowerRewardInfo>();

				foreach (var missionId in stageData.missionList)
				{
					var missionInfo = GetMissionInfo(missionId);
					if (missionInfo != null)
					{
						var key = GetLanguageData("system_731");
						var reward = new TowerRewardInfo(TowerRewardInfo.RewardType.Complete, key, missionInfo.missionClearComplete);
						if (!reward.IsEmpty())
						{
							tmp.Add(reward);
						}
					}
				}

				// The list is reversed and then keyed 0, 1, 2 and so on. With missions A, B and C,
				// where B has no reward, key 0 is C and key 1 is A.
				tmp.Reverse();

				var i = 0;
				foreach (var reward in tmp)
				{
					dic.Add(i++, reward);
				}
			}

			return dic;
		}
	}

	/// <summary>
	/// 鬼ヶ島(ミッション)ので取得できるアイテム情報を取得.
	/// </summary>
	public Dictionary<int, TowerRewardInfo> GetSelectedTowerMapRewards(uint selectedMissionId)
	{
        var sortedDic = new SortedDictionary<int, TowerRewardInfo>();

		var stageData = selectedTowerStageData;
		if (stageData != null)
		{
			foreach (var missionId in stageData.missionList)
			{
				// Only the mission matching selectedMissionId in the selected stage contributes;
				// all other missions are skipped.
				if (missionId == selectedMissionId)
				{
					var missionInfo = GetMissionInfo(missionId);
					if (missionInfo != null)
					{
						foreach (var clearReward in missionInfo.mapClearReward)
						{
							var key = GetLanguageData(clearReward.mapClearRewards.langId);
							var reward = new TowerRewardInfo(TowerRewardInfo.RewardType.Map, key, clearReward.mapClearRewards);
							if (!reward.IsEmpty())
							{
								// Each map reward is keyed by the position of its mapId in
								// mapList: with mapList 101, 102, 103, a reward for map 103 gets
								// key 2. Rewards whose map is not in the list are dropped, and two
								// rewards for the same position make Add throw.
								for (var i = 0; i < missionInfo.mapList.Count; i++)
								{
									if (clearReward.mapId == missionInfo.mapList[i])
									{
										sortedDic.Add(i, reward);
										break;
									}
								}
							}
						}
					}
				}
			}
		}

		// The sorted dictionary orders the entries by map position, and the result is copied into
		// a plain Dictionary to match the return type.
		return sortedDic.ToDictionary(x => x.Key, x => x.Value);
	}

    #endregion

}
