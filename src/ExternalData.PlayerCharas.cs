/*
	Data.cs
	外部データクラス
*/
using Net;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class ExternalData : SingleObject<ExternalData> {

    #region 所持キャラ
    /// <summary>
    /// 所持キャラ数を取得
    /// </summary>
    public uint getPlayerCharaCount {
        // Returns 0 when no user or player data has been loaded; otherwise it is the number of
        // entries in the owned-character dictionary, so each individual counts once regardless of
        // its character id.
        get {
            if( userInfo == null || userInfo.playerData == null ) {
                return 0;
            }
            return ( uint )userInfo.playerData.u_chara.Count;
        }
    }

    /// <summary>
    /// 所有キャラデータを取得
    /// </summary>
    public Dictionary<string, CharaData> userCharas {
        // Returns null rather than an empty dictionary when player data is not loaded, so callers
        // must check before iterating. Keys are the decimal string form of each individual number,
        // as GetPlayerCharaData builds them.
        get {
            if( userInfo == null || userInfo.playerData == null ) {
                return null;
            }
            return userInfo.playerData.u_chara;
        }
    }

    /// <summary>
    /// 所有素材キャラデータを取得
    /// </summary>
    public Dictionary<string, CharaMaterialData> userMaterialCharas {
        // Same null rule as userCharas. Entries are keyed by the character id string, because
        // material characters are tracked by id and count rather than as individuals.
        get {
            if( userInfo == null || userInfo.playerData == null ) {
                return null;
            }
            return userInfo.playerData.u_chara_material;
        }
    }

    /// <summary>
    /// キャラ個体データ取得
    /// </summary>
    /// <param name="_chara_no">固体No</param>
    /// <returns>CharaData</returns>
    public CharaData GetPlayerCharaData( ulong _chara_no ) {
        // Looks the individual up by its number turned into a string, so 12345 becomes the key
        // "12345". Null comes back when player data is missing, when the key is absent, or when
        // any exception is raised inside, which is caught and discarded.
        try {
            if( userInfo == null || userInfo.playerData == null ) {
                return null;
            }
            if( userInfo.playerData.u_chara.ContainsKey( _chara_no.ToString() ) == true ) {
                return userInfo.playerData.u_chara[_chara_no.ToString()];
            }
        } catch( Exception ) {

        }
        return null;
    }

    /// <summary>
    /// キャラ素材データ取得
    /// </summary>
    /// <param name="_chara_id">キャラid</param>
    /// <returns>CharaData</returns>
    public CharaMaterialData GetPlayerMaterialCharaData( uint _chara_id ) {
        // Mirrors GetPlayerCharaData but uses the material dictionary, keyed by character id
        // instead of individual number. A missing entry, missing player data or any exception all
        // give null.
        try {
            if( userInfo == null || userInfo.playerData == null ) {
                return null;
            }
            if( userInfo.playerData.u_chara_material.ContainsKey( _chara_id.ToString() ) == true ) {
                return userInfo.playerData.u_chara_material[_chara_id.ToString()];
            }
        } catch( Exception ) {

        }
        return null;
    }

	/// <summary>
	/// キャラ進化先のID取得（※進化素材を除く）
	/// </summary>
	/// <param name="_chara_id">キャラid</param>
	/// <returns>進化先のID</returns>
	public uint GetMaterialNextCharaId( uint _chara_id ) {
		try {
            // Id 0 means no character, so it returns 0 at once without a unit lookup.
            if( _chara_id < 1 )
            {
                return 0;
            }
            // An unknown unit, or any exception in the lookup, also gives 0, so callers cannot
            // tell "no evolution" apart from "no such unit".
            Unit unitData = GetUnit(_chara_id);
			if(unitData == null)
			{
				return 0;
			}

			return unitData.evoId;
		} catch (Exception) {
		}
		// データが存在しない場合
		return 0;
	}

    /// <summary>
    /// True as soon as any owned individual has a character id listed in abilityUpUnits; the scan
    /// stops at the first hit and gives false when nothing matches.
    /// </summary>
    public bool isExistAbilityUpCharaData
    {
        get
        {
            foreach (var item in this.userCharas.Values)
            {
                if (this.abilityUpUnits.Contains(item.chara_id))
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// 所持キャラの中にステータス上昇を持つキャラがいないかチェック
    /// </summary>
    /// <param name="chara">キャラ情報</param>
    /// <param name="cachedUnitData">事前に取得されている場合は指定</param>
    /// <param name="cachedEvoTree">事前に取得されている場合は指定</param>
    /// <returns></returns>
    public bool CheckAbilityUpCharaData(CharaData chara, Unit cachedUnitData = null, List<uint> cachedEvoTree = null)
    {
        try
        {
            // Missing player data means there is nothing to compare with, so the answer is false.
            if (userInfo == null || userInfo.playerData == null)
            {
                return false;
            }

            // Passing cachedUnitData or cachedEvoTree skips the lookups; they must describe the
            // same character as chara, because no check ties them together.
            var unit = cachedUnitData ?? this.GetUnit(chara.chara_id);
            // Only a unit that can hold abilities takes the shortcut of asking whether any owned
            // character is a general ability-up unit.
            if(0 < unit.abilityCount)
            {
                if(isExistAbilityUpCharaData)
                {
                    return true;
                }
            }

            // The evolution ability tree lists the ids that count as ability material for this
            // unit; any other owned individual whose id is in it makes the result true.
            var list = cachedEvoTree ?? rm.evoAbilityTree.Find(unit.id);

            foreach (var item in this.userInfo.playerData.u_chara.Values)
            {
                // The character being checked is skipped by individual number, so it never counts
                // as its own material, while other copies with the same id still count.
                if (item.chara_no == chara.chara_no)
                {
                    continue;
                }

                if (list.Contains(item.chara_id))
                {
                    return true;
                }
            }
        }
        catch (Exception)
        {
        }
        return false;
    }

    /// <summary>
    /// お気に入りフラグ更新
    /// </summary>
    /// <param name="_chara_no">固体No</param>
    /// <param name="_favorite_flag">お気に入りフラグ</param>
    public void SetPlayerCharaDataFavorite( ulong _chara_no, byte _favorite_flag ) {
        // Silently does nothing when player data is missing or the individual is not owned; the
        // flag is written into the stored CharaData entry in place.
        try {
            if( userInfo == null || userInfo.playerData == null ) {
                return;
            }
            if( userInfo.playerData.u_chara.ContainsKey( _chara_no.ToString() ) == true ) {
                userInfo.playerData.u_chara[_chara_no.ToString()].favorite_flag = _favorite_flag;
            }
        } catch( Exception ) {

        }
    }


    #endregion


    #region キャラパーティー
    /// <summary>
    /// 現在のパーティー内の位置を取得（見つからなかった場合は0）
    /// </summary>
    /// <param name="_chara_no"></param>
    public int GetCharaNoLocationId( ulong _chara_no ) {
        // Returns a position from 1 to 5 in the current team. If the individual is in the third
        // entry of getCurrentTeamCharaNos (index 2), the result is 3.
        try {
            // 0 is the value DeleteTeamCharaData writes into a cleared slot, so testing it first
            // keeps an empty slot from being reported as a match.
            if( _chara_no == 0 ) {
                return 0;
            }
            /* 現在のパーティデータを判定 */
            for( int i = 0 ; i < 5 ; i++ ) {
                if( getCurrentTeamCharaNos[i] == _chara_no ) {
                    return ( i + 1 );
                }
            }
            // Not found gives 0, and so does any exception raised while reading the first five
            // entries.
            return 0;
        } catch( Exception ) {

        }
        return 0;
    }

    /// <summary>
    /// キャラ番号が現在のチームのメンバーに存在するかチェック
    /// </summary>
    /// <param name="_chara_no">固体No</param>
    /// <returns>存在しているかどうか</returns>
    public bool IsExsistCurrentTeamMember( ulong _chara_no ) {
        try {
            // Only the current mission team is checked; any exception while reading it is turned
            // into false.
            return getCurrentTeamCharaNos.Contains( _chara_no );
        } catch( Exception ) {
        }
        return false;
    }

    /// <summary>
    /// キャラ番号が現在のPVPのチームメンバーに存在するかチェック
    /// </summary>
    /// <param name="_chara_no">固体No</param>
    /// <returns>存在しているかどうか</returns>
    public bool IsExsistCurrentPvPTeamMember( ulong _chara_no ) {
        try {
            // Same check against the current PvP team numbers.
            return getCurrentPvPTeamCharaNos.Contains( _chara_no );
        } catch( Exception ) {
        }
        return false;
    }

    /// <summary>
    /// キャラ番号が現在のリーグのチームメンバーに存在するかチェック
    /// </summary>
    /// <param name="_chara_no">固体No</param>
    /// <returns>存在しているかどうか</returns>
    public bool IsExsistCurrentLeagueTeamMember( ulong _chara_no ) {
        try {
            // Same check against the current league team numbers.
            return currentLeagueTeamCharaNos.Contains( _chara_no );
        } catch( Exception ) {
        }
        return false;
    }

    /// <summary>
    /// キャラ番号がチームメンバーに存在するかチェック(全チーム)
    /// </summary>
    /// <param name="_chara_no">固体No</param>
    /// <returns>存在しているかどうか</returns>
    public bool IsExsistAllTeamMember( ulong _chara_no ) {
        try {
            // All three team dictionaries must be present; if any is null the answer is false even
            // when the individual sits in one of the others.
            if( userInfo != null && userInfo.playerData != null && userInfo.playerData.u_chara_team_mission != null && userInfo.playerData.u_chara_team_pvp != null && userInfo.playerData.u_chara_team_rtpvp2 != null ) {
                // While isMaterialButton is set, every individual is reported as not in any team,
                // whatever the team data holds.
                if(this.isMaterialButton)
                {
                    return false;
                }
                // Every saved mission team is searched, not just the current one; mission teams
                // have five member slots.
                foreach( CharaTeamMissionData data in userInfo.playerData.u_chara_team_mission.Values ) {
                    if( data.member1_chara_no == _chara_no ) {
                        return true;
                    }
                    if( data.member2_chara_no == _chara_no ) {
                        return true;
                    }
                    if( data.member3_chara_no == _chara_no ) {
                        return true;
                    }
                    if( data.member4_chara_no == _chara_no ) {
                        return true;
                    }
                    if( data.member5_chara_no == _chara_no ) {
                        return true;
                    }
                }
                // PvP teams have three member slots.
                foreach( CharaTeamPvPData data in userInfo.playerData.u_chara_team_pvp.Values ) {
                    if( data.member1_chara_no == _chara_no ) {
                        return true;
                    }
                    if( data.member2_chara_no == _chara_no ) {
                        return true;
                    }
                    if( data.member3_chara_no == _chara_no ) {
                        return true;
                    }
                }
                // League teams from u_chara_team_rtpvp2 have six member slots.
                foreach( CharaTeamLeagueData data in userInfo.playerData.u_chara_team_rtpvp2.Values ) {
                    if( data.member1_chara_no == _chara_no ) {
                        return true;
                    }
                    if( data.member2_chara_no == _chara_no ) {
                        return true;
                    }
                    if( data.member3_chara_no == _chara_no ) {
                        return true;
                    }
                    if( data.member4_chara_no == _chara_no ) {
                        return true;
                    }
                    if( data.member5_chara_no == _chara_no ) {
                        return true;
                    }
                    if( data.member6_chara_no == _chara_no ) {
                        return true;
                    }
                }
                return false;
            }
            return false;
        } catch( Exception ) {
        }
        return false;
    }
    #endregion

    #region キャラ選択画面用データ＆メソッド
    /// <summary>
    /// キャラを抜く
    /// 強化・合成のとき、2体以上選択したキャラを解除をする
    /// </summary>
    /// <param name="_chara_no">固体No</param>
    public void SubSelectCharaData( uint _chara_id, ulong _chara_no ) {
        // Battle characters are stored one entry per individual, so a match on individual number
        // removes that whole entry.
        SelectUICharaData data = selectCharaList.Find( delegate( SelectUICharaData findData ) { return findData.chara_no == _chara_no; } );
        if( data != null ) {
            selectCharaList.Remove( data );
        } else {
            // Otherwise the entry is a counted material matched by character id. It must already
            // be in the list, since the decrement on the next line needs a found entry.
            data = selectCharaList.Find( delegate( SelectUICharaData findData ) {
                return findData.chara_id == _chara_id;
            } );
            data.num--;
            // A count of 3 drops to 2 and the entry stays; a count of 1 drops to 0 and the entry
            // is removed, reversing AddSelectCharaData.
            if( data.num <= 0 ) {
                selectCharaList.Remove( data );
            }
        }
    }

    /// <summary>
    /// ［キャラ選択UI用］キャラを加える
    /// </summary>
    /// <param name="_unitIconBase">ユニットアイコン</param>
    /// <param name="_location_id">位置</param>
    public void AddSelectCharaData(UnitIconBase _unitIconBase, int _location_id)
    {
        // Takes the id, character type and individual number from the icon and passes them on
        // unchanged with the given location.
        AddSelectCharaData(_unitIconBase.id, _unitIconBase.charaType, _unitIconBase.charaNo, _location_id);
    }

    /// <summary>
    /// ［キャラ選択UI用］キャラを加える
    /// </summary>
    /// <param name="_chara_id">キャラid</param>
    /// <param name="_chara_type">キャラタイプ(素材所持数等で使用)</param>
    /// <param name="_chara_no">固体No</param>
    public void AddSelectCharaData( uint _chara_id, uint _chara_type, ulong _chara_no, int _location_id) {
        // An unknown unit id adds nothing. Battle-capable units get one entry per individual with
        // a count of 1, and other units share one entry per character id whose count goes up.
        Unit unitData = GetUnit(_chara_id);
		if(unitData == null)
			return;

        // バトルキャラか否か
        if (unitData.CanBattle) {
            // バトルキャラは広げられない(個体が必ず存在しているはず)
            CharaData data = this.GetPlayerCharaData( _chara_no );
            // An individual that is not owned is added without a duplicate check, so repeated
            // calls can add it more than once.
            if( data == null ) {
                selectCharaList.Add(new SelectUICharaData(_chara_id, _chara_type, 1, _chara_no, _location_id));
            } else if( selectCharaList.Exists( delegate ( SelectUICharaData arg ) { return arg.chara_no == _chara_no; } ) == false ) {
                //存在していない時だけ、データを入れる
                selectCharaList.Add(new SelectUICharaData(_chara_id, _chara_type, 1, _chara_no, _location_id));
            }
        } else {
            // バトルキャラ以外なので数で管理
            // 同じキャラが存在していたら
            if( selectCharaList.Exists( delegate ( SelectUICharaData arg ) { return arg.chara_id == _chara_id; } ) == true ) {
                // Adding the same material id twice leaves one entry with num 2. The first call's
                // individual number and location stay on that entry.
                selectCharaList.Find( delegate ( SelectUICharaData arg ) { return arg.chara_id == _chara_id; } ).num += 1;
            } else {
                //存在していない 新たに登録
                selectCharaList.Add( new SelectUICharaData( _chara_id, _chara_type, 1, _chara_no, _location_id) );
            }
        }
    }



    /// <summary>
    /// 現在のチームデータから、キャラを探して、存在してたら削除
    /// </summary>
    /// <param name="_chara_no"></param>
    public void DeleteTeamCharaData(ulong _charaNo)
    {
        // 0 marks an empty slot and is never cleared.
        if (_charaNo == 0)
        {
            return;
        }

        // The current team name must exist in u_chara_team_mission, because the indexer is used
        // directly and is not inside a try block.
        var teamData = userInfo.playerData.u_chara_team_mission[getCurrentTeamName];
        // The else-if chain clears only the first slot holding the number, checking from member1
        // to member5; a second slot with the same number would keep it.
        if (_charaNo == teamData.member1_chara_no)
        {
            teamData.member1_chara_no = 0;
        }
        else if (_charaNo == teamData.member2_chara_no)
        {
            teamData.member2_chara_no = 0;
        }
        else if (_charaNo == teamData.member3_chara_no)
        {
            teamData.member3_chara_no = 0;
        }
        else if (_charaNo == teamData.member4_chara_no)
        {
            teamData.member4_chara_no = 0;
        }
        else if (_charaNo == teamData.member5_chara_no)
        {
            teamData.member5_chara_no = 0;
        }

    }

    /// <summary>
    /// 現在のチームデータをセットする
    /// </summary>
    /// <param name="_chara_no"></param>
    /// <param name="_location_id"></param>
    public void SetMissionTeamLocation(ulong _chara_no, int _location_id)
    {
        // The team is looked up by the current team name through the indexer, so the name must
        // exist.
        var teamData = userInfo.playerData.u_chara_team_mission[getCurrentTeamName];
        // Locations 1 to 4 write member1 to member4 and location 6 writes member5. Location 5 and
        // any other value leave the team unchanged.
        switch (_location_id)
        {
            case 1:
                teamData.member1_chara_no = _chara_no;
                break;
            case 2:
                teamData.member2_chara_no = _chara_no;
                break;
            case 3:
                teamData.member3_chara_no = _chara_no;
                break;
            case 4:
                teamData.member4_chara_no = _chara_no;
                break;
            case 5:
                break;
            case 6:
                teamData.member5_chara_no = _chara_no;
                break;

        }
    }

    public void ChangeMissionTeamLocation()
    {
        // Swaps two team positions, and only when exactly two characters are selected; any other
        // count does nothing.
        if (selectCharaList.Count == 2)
        {

            SelectUICharaData firstCharaList = selectCharaList[0];
            SelectUICharaData secondCharaList = selectCharaList[1];

            // The first character's position comes from its selection entry as it was stored.
            int firstLocationId = firstCharaList.location_id;

            // チームになっているキャラを二体選択したら変更する時使う
            var secondLocationId = GetCharaNoLocationId(secondCharaList.chara_no);
            if(secondLocationId !=0)
            {
                secondCharaList.location_id = secondLocationId;
            }
            int secondIdLocation = secondCharaList.location_id;


            /* 位置を変更した時を考え、artbattledata位置のID値を変更した位置のIDに変更する */
            SelectUICharaData firstCharaListSetData = new SelectUICharaData(secondCharaList.chara_no, firstLocationId);
            SelectUICharaData secondCharaListSetData = new SelectUICharaData(firstCharaList.chara_no, secondIdLocation);


            // 現在のチームのListにある、キャラを削除
            DeleteTeamCharaData(firstCharaList.chara_no);
            DeleteTeamCharaData(secondCharaList.chara_no);

            // 設定する
            SetMissionTeamLocation(firstCharaListSetData.chara_no, firstCharaListSetData.location_id);
            SetMissionTeamLocation(secondCharaListSetData.chara_no, secondCharaListSetData.location_id);
        }
    }

    /// <summary>
    /// 現在設定されていチームのデータを削除する
    /// </summary>
    public void DeleteMissionTeamLocation()
    {
        // Removes only the first selected character from the current team; an empty selection does
        // nothing.
        if (selectCharaList.Count > 0)
        {
            SelectUICharaData selectCharaCacheData = selectCharaList[0];

            // 現在のチームのListにある、キャラを削除
            DeleteTeamCharaData(selectCharaCacheData.chara_no);
        }
    }

    /// <summary>
    /// ［キャラ選択UI用］キャラを全て消す
    /// </summary>
    public void ClearAllSelectCharaData() {
        // Empties the selection that AddSelectCharaData builds and the cost, exp and sell getters
        // read.
        selectCharaList.Clear();
    }

    /// <summary>
    /// 最後に選んだユニットを消す
    /// </summary>
    public void ClearLastSelectUnitIconBase() {
        // Removes the most recently added icon and does nothing on an empty list.
        if (_unitIconBases.Count > 0) {
            _unitIconBases.RemoveAt(_unitIconBases.Count - 1);
        }
    }

    public bool IsExsistCharaData(ulong _seqNo)
    {
       // Checks ownership by the string key of the individual number, the same key used by
       // GetPlayerCharaData.
       return this.userCharas.ContainsKey(_seqNo.ToString());
    }
    #endregion


    #region キャラデータ取得＆判定用
    /// <summary>
    /// 現在のチームのキャラを選択キャラとして設定する
    /// </summary>
    public void SetUnitAddMultiDeckMembers()
    {
        // 合成するキャラの選択をリセットする
        this.ClearAllSelectCharaData();

        // The selection is cleared first, so after this call it holds exactly the current team.
        // Slot index i becomes location i + 1, so the first member gets location 1.
        CharaData[] datas = getCurrentTeamCharaDatas;

        for (int i = 0; i < 5; i++)
        {
            var addNum = i + 1;
            // Empty slots and unknown units are skipped, so the selection can hold fewer than five
            // entries.
            if (datas[i] != null)
            {
                uint id = datas[i].chara_id;

                Unit unit = this.GetUnit(id);
                if (unit == null)
                    continue;
                // The unit's type3 value is passed as the character type stored on the selection
                // entry.
                uint type = (uint)unit.type3;
                ulong charaNo = datas[i].chara_no;
                AddSelectCharaData(id, type, charaNo, addNum);
            }
        }
    }

    #endregion

    /// <summary>
    /// 合成対象と選択したキャラが存在しているか
    /// </summary>
    /// <returns>存在しているかどうか</returns>
    public bool IsExsistMixChara() {
        // The base character must be set and must pass IsExistSelectChara. Every selected number
        // must pass it as well, and an empty list of numbers still gives true.
        if( selectCharaData == null || IsExistSelectChara( selectCharaData ) == false ) {
            return false;
        }
        foreach( ulong chara_no in selectCharaNoList ) {
            if( IsExistSelectChara( chara_no ) == false ) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 進化対象と選択したキャラが存在しているか
    /// </summary>
    /// <returns>存在しているかどうか</returns>
    public bool IsExsistEvolveChara() {
        // Unlike the mix check, the selected numbers here only need to be owned, tested through
        // GetPlayerCharaData.
        if( selectCharaData == null || IsExistSelectChara( selectCharaData ) == false ) {
            return false;
        }
        foreach( ulong chara_no in selectCharaNoList ) {
            if( GetPlayerCharaData( chara_no ) == null ) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 選択したキャラの中に該当するキャラがいるか
    /// </summary>
    /// <returns>いるかどうか</returns>
    public bool IsExsistSameNo() {
        // True if any selected number passes IsExistSelectChara; an empty list gives false.
        foreach( ulong chara_no in selectCharaNoList ) {
            if( IsExistSelectChara( chara_no ) ) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 売却ゴールド
    /// </summary>
    /// <returns></returns>
    public uint getSellCoin {
        // Each owned individual adds unit price times its level, while counted materials
        // (individual number 0) add price times count. Price 50 at level 10 adds 500, and a
        // material priced 20 with count 3 adds 60, for 560 in all. Individuals that are not owned
        // add nothing.
        get {
            uint coin = 0;
            foreach( SelectUICharaData select in selectCharaList ) {
                if( select.chara_no > 0 ) {
                    CharaData charaData = GetPlayerCharaData( select.chara_no );
                    if( charaData != null ) {
                        Unit unit = this.GetUnit(charaData.chara_id);
                        coin += unit.price * charaData.chara_level;
                    }
                } else {
                    Unit unit = this.GetUnit(select.chara_id);
                    coin += unit.price * select.num;
                }
            }
            return coin;
        }
    }
    /// <summary>
    /// Values only owned individuals, each as unit price times level; numbers not owned add nothing
    /// and an empty list gives 0.
    /// </summary>
    public uint GetSellCoin(List<ulong> _sendSellList) {
        uint coin = 0;
        foreach(ulong select in _sendSellList) {
            CharaData charaData = GetPlayerCharaData( select );
            if( charaData != null ) {
                Unit unit = this.GetUnit(charaData.chara_id);
                coin += unit.price * charaData.chara_level;
            }
        }
        return coin;
    }

    /// <summary>
    /// (ユニット合成)合成費用
    /// </summary>
    /// <returns></returns>
    public uint getMixCost {
		// Cost is 100 times the base level times the material count times the campaign factor,
		// truncated to uint. Level 20, 3 materials and a factor of 0.8 give 4800. With no base
		// character the cost is 0.
		get {
            uint cost = 0;
            CharaData data = this.selectCharaData;

			// 素材数算出
			int mCount = 0;
			// Each owned individual counts as one material and each counted entry adds its num;
			// selected individuals that are no longer owned are not counted.
			foreach (SelectUICharaData select in selectCharaList) {
				if (select.chara_no > 0) {
					CharaData charaData = GetPlayerCharaData(select.chara_no);
					if (charaData != null) {
                        mCount ++;
                    }
                } else {
                    mCount += (int)select.num;
                }
			}

            if( data != null ) {
                // 合成キャンペーンの値を反映
                float value = getOpenGrowthCampaignValue( GameConfig.GrowthCampaignType.CostCutCampaign );
                cost = (uint)( 100 * data.chara_level * mCount * value );
            }
            return cost;
        }
    }

    /// <summary>
    /// 進化・升華・還元費用
    /// </summary>
    /// <returns></returns>
    public uint getEvolveCost(GameConfig.EvolveType type) {
        // Cost is 100 times a base value times the number of non-zero recipe ids. Evolve uses the
        // unit's max level for this individual as the base, while Blazing and Revert use 100. A
        // max level of 60 with recipe {a, b, 0, c, 0} gives 100 * 60 * 3 = 18000. No selected
        // character gives 0.
        uint cost = 0;
		CharaData data = this.selectCharaData;

        if (data != null) {
            var unit = SingleObject<ExternalData>.instance.GetUnit(data.chara_id);
            // 素材情報取得
            uint[] recipe = null;
            var list = new List<uint>();
            uint addCoinBase = 1;
            switch (type)
            {
                case GameConfig.EvolveType.Evolve:
                    recipe = unit.GetRecipe();
                    addCoinBase = unit.GetMaxLevel(data);
                    break;
                case GameConfig.EvolveType.Blazing:
                    recipe = unit.GetRecipe2();
                    addCoinBase = 100;
                    break;
                case GameConfig.EvolveType.Revert:
                    recipe = unit.GetRecipe3();
                    addCoinBase = 100;
                    break;
            }
            // Zero ids are empty recipe slots and are not counted.
            foreach (uint id in recipe)
            {
                if (id < 1)
                {
                    continue;
                }
                list.Add(id);
            }
            cost = (uint)(100 * addCoinBase * list.Count);
        }
		return cost;
	}

    /// <summary>
    /// 限界突破費用
    /// </summary>
    /// <returns></returns>
    public uint getExceedLimitCost
    {
        // Cost is the max level after one more limit break, times the unit's rarity, times the
        // summed material price. Max level 80, rarity 5 and price 300 give 120000. No selected
        // character gives 0.
        get
        {
			uint cost = 0;
			CharaData data = this.selectCharaData;

			if (data != null)
			{
                var unit = this.GetUnit(data.chara_id);

                // The recipe depends on this individual's current state, so the same unit can need
                // different materials at each limit-break step.
                var exLimitRecipe = unit.GetExLimitRecipe(data);
                // Zero ids and ids with no unit are dropped, and only units that report
                // IsExLimitMaterial are priced.
                var materials = exLimitRecipe.Where(id => id != 0).Select(id => this.GetUnit(id)).Where(mat => mat != null && mat.IsExLimitMaterial()).ToArray();

                // The next step's max level is used, so a character with exlimit_count 1 is priced
                // at the level cap for count 2.
                var maxLevel = unit.GetMaxLevel((uint)(data.exlimit_count + 1));
				var price = this.CalcExlimitMaterialPrice(materials);
                cost = (uint)(maxLevel * unit.rare * price);
			}
			return cost;
		}
	}

    /// <summary>
    /// 限界突破素材の価格を算出
    /// </summary>
    /// <returns>素材の価格</returns>
    private uint CalcExlimitMaterialPrice(Unit[] exLimitMaterials)
    {
        // Each material adds the number from the first table record with the same rarity times the
        // table's unit price; a rarity with no record adds nothing. With a price of 10 and two
        // rarity-4 materials whose record number is 3, the total is 30 + 30 = 60.
        var table = this.playerParamInfo.exLimitMatTable;
        var recordList = table.table;

		var price = 0u;
		foreach(var mat in exLimitMaterials)
		{
	        var record = recordList.Find(tbl => tbl.rare == mat.rare);
            if (record != null)
            {
                price += (uint)(record.number * table.price);
            }
		}

		return price;
	}

    public bool IsExLimitTarget(Unit unit)
    {
        // True if any unit in the evolution ability tree can be limit-broken, so a unit counts
        // when one of its linked forms allows it. An empty tree gives false.
        List<uint> evolutionAbilityTree = this.GetEvolutionAbilityTree(unit);
        foreach (var id in evolutionAbilityTree)
        {
            var tree = this.rm.ed.GetUnit(id);
            if (tree.IsExLimitEnabled())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// (ユニット合成)増加値
    /// </summary>
    /// <returns></returns>
    public uint getMixAddExp {
        // Needs a selected base character with a known unit; otherwise the result is 0.
        get {
            uint exp = 0;
            CharaData data = this.selectCharaData;
            // exp算出
            if (data != null) {
                Unit unit = GetUnit(data.chara_id);
                if (unit != null) {
                    foreach (SelectUICharaData select in selectCharaList) {
                        if (select.chara_no > 0) {
                            CharaData charaData = GetPlayerCharaData(select.chara_no);
                            if (charaData != null) {
                                Unit baseUnit = GetUnit(charaData.chara_id);
                                if (baseUnit != null) {
                                    // A material adds exp only when both the base and the material
                                    // have a non-zero attr; otherwise it adds nothing.
                                    if (unit.attr > 0 && baseUnit.attr > 0) {
                                        // A matching attr multiplies the exp by 1.5 and a
                                        // different one by 1.0.
                                        float rareVal = unit.attr != baseUnit.attr ? 1.0f : 1.5f;
                                        float expPercent = !baseUnit.IsMaterialUnit() ? 0.25f : 1.0f;
                                        float baseVal = (float)baseUnit.mixExp;
                                        float rVal = (float)charaData.chara_level;
                                        // Exp is mixExp * (1 + (level - 1) * rate), where the rate
                                        // is 1.0 for material units and 0.25 for others. mixExp
                                        // 100 at level 5 on a non-material unit gives 100 + 100 *
                                        // 1 = 200, and with a matching attr 300. Each entry is
                                        // rounded up before it is added.
                                        float totalExp = (baseVal + (baseVal * ((rVal - 1) * expPercent))) * rareVal;
                                        exp += (uint)Mathf.CeilToInt(totalExp);
                                    }
                                }
                            }
                        } else {
                            Unit baseUnit = GetUnit(select.chara_id);
                            if (baseUnit != null) {
                                if (unit.attr > 0 && baseUnit.attr > 0) {
                                    float rareVal = unit.attr != baseUnit.attr ? 1.0f : 1.5f;
                                    float expPercent = !baseUnit.IsMaterialUnit() ? 0.25f : 1.0f;
                                    float baseVal = (float)baseUnit.mixExp;
                                    // Counted materials have no level, so level 1 is used and the
                                    // formula reduces to mixExp times the attr multiplier.
                                    float rVal = 1.0f;
                                    float totalExp = (baseVal + (baseVal * ((rVal - 1) * expPercent))) * rareVal;
                                    // The count is applied before rounding up, so three materials
                                    // worth 50.5 each add ceil(151.5) = 152 and not 3 * 51.
                                    totalExp = totalExp * select.num;
                                    exp += (uint)Mathf.CeilToInt(totalExp);
                                }
                            }
                        }
                    }
                }
            }
            return exp;
        }
    }

    #region キャラレベルステータス用条件判定
    /// <summary>
    /// 素材以外はプラスできるか(レアリティMAXの場合プラスが付けられるか)
    /// </summary>
    /// <returns>付けられるかどうか</returns>
    public bool IsPlusSMax( ulong _chara_no ) {
        // Individuals that are not owned report false. Otherwise plus_s is compared with the cap
        // for the unit's rarity, taken from rarePlusSValues by index, so reaching the cap exactly
        // counts as max.
        if( IsExsistCharaData( _chara_no ) == false ) {
            return false;
        }
        var data = GetPlayerCharaData( _chara_no );
        Unit unit = GetUnit(data.chara_id);
        return data.plus_s >= GameConfig.rarePlusSValues[unit.rare];
    }

    /// <summary>
    /// プラスが付けられるか
    /// </summary>
    /// <returns>付けられるかどうか</returns>
    public bool IsPlusAMax( ulong _chara_no ) {
        // Same rule for plus_a against rarePlusAValues.
        if( IsExsistCharaData( _chara_no ) == false ) {
            return false;
        }
        var data = GetPlayerCharaData( _chara_no );
        Unit unit = GetUnit(data.chara_id);
        return data.plus_a >= GameConfig.rarePlusAValues[unit.rare];
    }

    /// <summary>
    /// プラスが付けられるか
    /// </summary>
    /// <returns>付けられるかどうか</returns>
    public bool IsPlusDMax( ulong _chara_no ) {
        // Same rule for plus_d against rarePlusDValues.
        if( IsExsistCharaData( _chara_no ) == false ) {
            return false;
        }
        var data = GetPlayerCharaData( _chara_no );
        Unit unit = GetUnit(data.chara_id);
        return data.plus_d >= GameConfig.rarePlusDValues[unit.rare];
    }

    /// <summary>
    /// プラスが付けられるか
    /// </summary>
    /// <returns>付けられるかどうか</returns>
    public bool IsPlusSPMax( ulong _chara_no ) {
        // Same rule for plus_sp against rarePlusSPValues.
        if( IsExsistCharaData( _chara_no ) == false ) {
            return false;
        }
        var data = GetPlayerCharaData( _chara_no );
        Unit unit = GetUnit(data.chara_id);
        return data.plus_sp >= GameConfig.rarePlusSPValues[unit.rare];
    }

    /// <summary>
    /// ステータスMAXだが覚醒経験値が付けられるかどうか
    /// </summary>
    /// <param name="_chara_no"></param>
    /// <returns></returns>
    public bool IsOverPlusValue( ulong _chara_no, out bool isOverS, out bool isOverA, out bool isOverD, out bool isOverSP ) {
        // The target is read without an ownership check, so it must be owned before this is
        // called.
        CharaData targetChara = GetPlayerCharaData( _chara_no );

        uint totalPlusS = targetChara.plus_s;
        uint totalPlusA = targetChara.plus_a;
        uint totalPlusD = targetChara.plus_d;
        uint totalPlusSP = targetChara.plus_sp;

        ulong[] selectedCharaNos = selectCharaNoList.ToArray();
        // Each selected individual that is still owned adds its own plus values; numbers that are
        // not owned are skipped.
        foreach( ulong chara_no in selectedCharaNos ) {
            CharaData charaData = GetPlayerCharaData( chara_no );
            if( charaData != null ) {
                totalPlusS += charaData.plus_s;
                totalPlusA += charaData.plus_a;
                totalPlusD += charaData.plus_d;
                totalPlusSP += charaData.plus_sp;
            }
        }

        CharaMaterialData[] selectMaterialCharas = selectMaterialCharaList.ToArray();
        // Each selected material adds its unit's dropPlus values times its count. A material
        // giving 5 with count 3 adds 15.
        foreach( CharaMaterialData materialChara in selectMaterialCharas ) {
            Unit unit = GetUnit(materialChara.chara_id);
            if( unit != null ) {
                totalPlusS += unit.dropPlus_s * materialChara.num;
                totalPlusA += unit.dropPlus_a * materialChara.num;
                totalPlusD += unit.dropPlus_d * materialChara.num;
                totalPlusSP += unit.dropPlus_sp * materialChara.num;
            }
        }
        Unit targetUnit = GetUnit(targetChara.chara_id);
        bool ret = false;
        // Each flag uses a strict comparison with the cap for the target's rarity. With a cap of
        // 100, 60 + 30 + 15 = 105 sets isOverS, while exactly 100 does not. The return value is
        // true if any flag is set.
        isOverS = totalPlusS > GameConfig.rarePlusSValues[targetUnit.rare];
        isOverA = totalPlusA > GameConfig.rarePlusAValues[targetUnit.rare];
        isOverD = totalPlusD > GameConfig.rarePlusDValues[targetUnit.rare];
        isOverSP = totalPlusSP > GameConfig.rarePlusSPValues[targetUnit.rare];
        if( isOverS || isOverA || isOverD || isOverSP ) {
            ret = true;
        }
        return ret;
    }

    /// <summary>
    /// 素材加算後のアビリティ値が上限を越えるかどうか
    /// </summary>
    /// <param name="_chara_no"></param>
    /// <returns></returns>
    public bool IsOverAbilityValue( ulong _chara_no ) {
        // Individuals that are not owned report false.
        if( IsExsistCharaData( _chara_no ) == false ) {
            return false;
        }
        var target = GetPlayerCharaData( _chara_no );
        var targetUnit = GetUnit(target.chara_id);

        int abilityCount = (int)target.ability_count;

        // The tree is looked up by the target's character id, and only selected materials are
        // added here; selected individuals are not counted.
        var list = rm.evoAbilityTree.Find(target.chara_id);

        var materialCharas = this.selectMaterialCharaList.ToArray();
        foreach (CharaMaterialData item in materialCharas)
        {
            var unit = GetUnit(item.chara_id);
            if(unit == null)
            {
                continue;
            }
            // evoAbilityTree に含まれていたら
            if (list.Contains(unit.id) )
            {
                abilityCount += (int)item.num;
            }
            else if(unit.IsAbilityUpUnit(targetUnit.albumId))
            {
                // ラウヴァとペニヴァは進化ツリーを持ってないけど、ラウヴァをペニヴァに食べさせた時にMAXを超えないかチェック
                abilityCount += (int)item.num;
            }
        }

        // Strict comparison: reaching the cap exactly is not over it.
        return abilityCount > targetUnit.abilityCount;
    }

    /// <summary>
    /// キャラレベルがMAXか
    /// </summary>
    /// <returns>MAXかどうか</returns>
    public bool IsLevelMax( ulong _chara_no ) {
        // Individuals that are not owned report false; otherwise level is compared with the max
        // level for this individual, so reaching it exactly counts as max.
        if( IsExsistCharaData( _chara_no ) == false ) {
            return false;
        }
        var data = GetPlayerCharaData( _chara_no );
        Unit unit = GetUnit(data.chara_id);
        return data.chara_level >= unit.GetMaxLevel(data);
    }

    /// <summary>
    /// キャラ運がMAXか
    /// </summary>
    /// <returns>MAXかどうか</returns>
    public bool IsLuckMax( ulong _chara_no ) {
        // Compares luck with the cap for the unit's rarity; reaching it exactly counts as max.
        if( IsExsistCharaData( _chara_no ) == false ) {
            return false;
        }
        var data = GetPlayerCharaData( _chara_no );
        Unit unit = GetUnit(data.chara_id);
        return data.luck >= GameConfig.rareLuckValues[unit.rare];
    }

    /// <summary>
    /// アビリティがMAXか
    /// </summary>
    /// <returns>MAXかどうか</returns>
    public bool IsAbilityMax( ulong _chara_no ) {
        // Compares the held ability count with the unit's abilityCount cap.
        if( IsExsistCharaData( _chara_no ) == false ) {
            return false;
        }
        var data = GetPlayerCharaData( _chara_no );
        Unit unit = GetUnit(data.chara_id);
        return data.ability_count >= unit.abilityCount;
    }

    /// <summary>
    /// 各素材加算後の運値を元にキャラ運MAX値を越えるか
    /// </summary>
    /// <param name="_chara_no"></param>
    /// <returns></returns>
    public bool IsOverLuck( ulong _chara_no ) {
        // The target is read without an ownership check, so it must be owned.
        CharaData chara_data = this.GetPlayerCharaData( _chara_no );
        Unit unit = GetUnit(chara_data.chara_id);
        uint totalLuck = chara_data.luck;
        foreach( ulong chara_no in this.selectCharaNoList ) {
            CharaData charaData = this.GetPlayerCharaData( chara_no );
            if( charaData == null ) {
                continue;
            }
            Unit allUnit = GetUnit(charaData.chara_id);
            if( allUnit == null ) {
                continue;
            }
            // 同シリーズの進化区別なし同キャラのみ加算値を計算
            if( allUnit.sameId == unit.sameId && allUnit.langId2 == unit.langId2 ) {
                totalLuck += charaData.luck;
            }
        }
        // 運パネルアイテムの値を取得
        foreach( CharaMaterialData item in this.selectMaterialNoList.Values ) {
            Unit itemUnit = GetUnit(item.chara_id);
            if( itemUnit != null ) {
                uint luckValue = playerParamInfo.m_luckUpItem.GetLuckUpItemValue( itemUnit.id );
                totalLuck += luckValue * item.num;
            }
        }
        Unit targetUnit = GetUnit(chara_data.chara_id);
        // Strict comparison with the rarity cap, so reaching the cap exactly is not over it.
        return totalLuck > GameConfig.rareLuckValues[targetUnit.rare];
    }
    #endregion

    #region 選択素材レアリティ数
    #region キャラ合成素材取得
    /// <summary>
    /// 選ばれた素材のキャラ固体No配列を取得
    /// </summary>
    /// <param name="_rare"></param>
    /// <returns></returns>
    public List<ulong> GetSelectRareCharas( uint _rare = 0 ) {
        // Keeps owned selected individuals whose unit rarity is at least _rare, in selection
        // order; the default of 0 keeps every owned one.
        List<ulong> list = new List<ulong>();
        foreach( ulong targets in selectCharaNoList ) {
            var data = GetPlayerCharaData( targets );
            if( data != null ) {
                Unit unit = GetUnit(data.chara_id);
                if( unit.rare >= _rare ) {
                    list.Add( targets );
                }
            }
        }
        return list;
    }

    /// <summary>
    /// 選ばれた素材のキャラ素材群を取得
    /// </summary>
    /// <param name="_rare"></param>
    /// <returns></returns>
    public List<CharaMaterialData> GetSelectRareMaterials( uint _rare = 0 ) {
        // Same rarity filter over the selected materials; each material's id must resolve to a
        // unit.
        List<CharaMaterialData> list = new List<CharaMaterialData>();
        foreach( CharaMaterialData targets in selectMaterialCharaList ) {
            Unit unit = GetUnit(targets.chara_id);
            if( unit.rare >= _rare ) {
                list.Add( targets );
            }
        }
        return list;
    }
    /// <summary>
    /// 選ばれた素材のキャラ固体No配列を取得
    /// </summary>
    /// <returns></returns>
    public List<ulong> GetSelectFavoriteCharas() {
        // Keeps selected individuals that are owned and have a non-zero favorite flag.
        List<ulong> list = new List<ulong>();
        foreach( ulong targets in selectCharaNoList ) {
            var data = GetPlayerCharaData( targets );
            if( data != null && data.favorite_flag > 0 ) {
                list.Add( targets );
            }
        }
        return list;
    }
    #endregion
    #endregion

    /// <summary>
    /// 最終進化先のIDを取得
    /// </summary>
    /// <param name="charaId">キャラid</param>
    /// <returns>最終進化先のID（進化しない場合は0）</returns>
    public uint GetMaxEvoId( uint charaId ) {
        // Follows evoId links until one is 0 and returns the last non-zero id. For 10 -> 11 -> 12
        // -> 0 the result is 12. A character with no evolution, or id 0, gives 0.
        uint maxEvoId = 0;
        uint nextId = charaId;
        while( nextId != 0 ) {
            nextId = GetUnit(nextId).evoId;
            if( nextId != 0 ) {
                maxEvoId = nextId;
            }
        }
        return maxEvoId;
    }

    /// <summary>
    /// 最終進化先のレアリティを取得
    /// </summary>
    /// <param name="charaId">キャラid</param>
    /// <returns>レアリティ</returns>
    public int GetMaxEvoRareValue( uint charaId ) {
        // A result of 0 means no evolution, so the character's own rarity is used.
        uint maxEvoId = GetMaxEvoId( charaId );
        if( maxEvoId == 0 ) {
            return GetUnit(charaId).rare;
        }
        return GetUnit(maxEvoId).rare;
    }

    /// <summary>
    /// 選ばれた素材のキャラ素材群を取得
    /// </summary>
    /// <param name="_rare"></param>
    /// <returns></returns>
    public List<CharaMaterialData> GetEvolveRareMaterialCharas( uint _baseCharaId, GameConfig.EvolveType _type, uint _rare) {
		// Keeps recipe materials whose unit rarity is at least _rare, skipping id 0 and unknown
		// units.
		Dictionary<string, CharaMaterialData> evolveRecipes = GetEvolveRecipeMaterials( _baseCharaId, _type);
        List<CharaMaterialData> list = new List<CharaMaterialData>();
		foreach (CharaMaterialData targets in evolveRecipes.Values) {
            if (targets.chara_id > 0) {
                Unit unit = GetUnit(targets.chara_id);
                if(unit == null)
                {
                    continue;
                }
                if( unit.rare >= _rare ) {
                    list.Add( targets );
                }
            }
		}
		return list;
	}

    /// <summary>
    /// 進化素材の一覧を取得（所持数付き）（素材ID ⇒ 所持数）
    /// </summary>
    /// <param name="_baseCharaId">進化対象</param>
    /// <returns></returns>
    public Dictionary<string, CharaMaterialData> GetEvolveRecipeMaterials( uint _baseCharaId, GameConfig.EvolveType _type ) {
        // Returns an empty dictionary for an unknown unit or id 0. Keys are the material id as a
        // string.
        Dictionary<string, CharaMaterialData> list = new Dictionary<string, CharaMaterialData>();
        Unit unit = this.GetUnit(_baseCharaId);

        if ( unit != null && unit.id > 0) {
            /* 素材データセット */
            List<uint> recipeList = new List<uint>();
            uint[] charaIds = null;
            // Evolve, Blazing and Revert each select a different recipe, the same choice
            // getEvolveCost makes.
            switch (_type) {
                case GameConfig.EvolveType.Evolve:
                    charaIds = unit.GetRecipe();
                    break;
                case GameConfig.EvolveType.Blazing:
                    charaIds = unit.GetRecipe2();
                    break;
                case GameConfig.EvolveType.Revert:
                    charaIds = unit.GetRecipe3();
                    break;
            }
            foreach (uint id in charaIds)
            {
                if (id < 1)
                {
                    continue;
                }
                // バトルキャラ以外のみ素材として扱う
                Unit recipeUnit = GetUnit(id);
                // Battle-capable recipe entries are left out, so only counted materials are
                // listed.
                if (!recipeUnit.CanBattle)
                {
                    recipeList.Add(id);
                }
            }

            /* 重複に素材を取得 */
            foreach(uint item in recipeList) {
                // Materials the player does not own are left out entirely. num counts how often
                // the id appears in the recipe: {7, 7, 9} with both owned gives "7" with 2 and "9"
                // with 1.
                CharaMaterialData materials = GetPlayerMaterialCharaData(item);
                if (materials != null) {
                    if (list.ContainsKey(materials.chara_id.ToString())) {
                        list[materials.chara_id.ToString()].num++;
                    } else {
                        list.Add(materials.chara_id.ToString(), new CharaMaterialData(item, 1));
                    }
                }
            }
        }
        return list;
    }

    /// <summary>
    /// 選ばれた素材のキャラ素材群を取得
    /// </summary>
    /// <param name="_rare"></param>
    /// <returns></returns>
    public List<CharaMaterialData> GetExLimitRareMaterialCharas(CharaData _baseCharaData, uint _rare)
    {
        // Keeps limit-break materials whose unit rarity is at least _rare; null entries in the
        // dictionary are skipped.
        Dictionary<string, CharaMaterialData> exLimitMaterials = GetExLimitMaterialCharas(_baseCharaData);
        List<CharaMaterialData> list = new List<CharaMaterialData>();
        foreach (CharaMaterialData targets in exLimitMaterials.Values)
        {
            if (targets == null)
            {
                continue;
            }
            Unit unit = GetUnit(targets.chara_id);
            if (unit.rare >= _rare)
            {
                list.Add(targets);
            }
        }
        return list;
    }
}
