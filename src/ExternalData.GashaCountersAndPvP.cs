/*
 * Computes player-state answers from the cached user record (userInfo) and the startup master data
 * (nm.startUpData). It covers which present-box entries can be claimed in one batch, birthday
 * input checks, unit counts, gasha play counters and limits, point holdings with and without caps,
 * and PvP tables looked up by the currently open PvP id. Gasha counters live in
 * userInfo.playerData dictionaries keyed by id strings: the Add methods upsert server results into
 * them, and the Get and isPlay methods read them back, with daily types counting only entries
 * updated today. SetPvPListData must fill the PvP maps before the PvP getters are used, and those
 * getters all choose their per-id map through getOpenPvPId. Damage totals build up through
 * property setters and are emptied when read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using CYSAREX;

/// <summary>
/// 非同期 or キャッシュファイルが存在する時に利用するデータ
/// </summary>
public partial class ExternalData : SingleObject<ExternalData>
{
	/// <summary>
	/// プレゼントボックスを全て入手する
	/// 配布時に上限を超えるものが含まれていたため処理を変更
	/// </summary>
	public GetAllPresentBoxData getAllPresentBoxList
	{
		// Builds a new result on every read without changing userInfo, so callers should read it
		// once and keep the returned object.
		get
		{	
			GetAllPresentBoxData ret = new GetAllPresentBoxData();
			// With no user or no box list, the result stays empty and has no error text.
			if( userInfo == null || userInfo.boxListData == null )
				return ret;

			//上限取得
			uint friendPoint = getFriendPoint;
			// friendPoint starts at current holdings and grows with each accepted friend-point
			// box, so every later box is checked against the running total, not the stored value.
			// The two counters choose the friend-point message after the loop.
			uint friendPointReceiveCnt = 0;
			uint friendPointNotReceiveCnt = 0;

			//チケット
			Dictionary<uint, uint> writtenTicketNum = new Dictionary<uint, uint> ();
			// gashaTicketNum adds up every ticket box seen, accepted or not, and is compared at
			// the end with the accepted total kept in itemLst.
			uint gashaTicketNum = 0;
			uint gashaTicketLimit = 0;

			// writtenGetNum holds, per gem type, the amount of every gem box seen, including
			// refused ones. writtenGemNum does the same per limited-gem id.
			Dictionary<uint, uint> writtenGetNum = new Dictionary<uint, uint> ();
			Dictionary<uint, uint> writtenGemNum = new Dictionary<uint, uint> ();

			//GetList.
			Dictionary<uint, uint> charaLst = ret.charas;
			// These are references to the result's own collections, so filling them fills ret.
			Dictionary<uint, uint> itemLst = ret.items;
			Dictionary<uint, uint> gemLst = ret.gems;
			List<ulong> retLst = ret.getList;
			StringBuilder error = ret.error;

			foreach(var box in userInfo.boxListData.u_box.Values){

				//Max分回収したら処理終了.
				if( retLst.Count >= 80 )
				{
					// Only boxes actually added to retLst count toward the 80 cap; refused boxes
					// are passed over and the scan goes on.
					break;
				}

				//リストに入ってたら次の処理。
				if(retLst.Contains(box.box_no)){
					// A box number already collected is not taken again.
					continue;
				}

				//回収.
                uint	getBoxType = box.type;
                // A continue inside this switch moves to the next box, which skips both the reward
                // step and the box_no record, so the box stays unclaimed.
                switch( getBoxType )
                {
                case (uint)GameConfig.PresentItemType.Charactor://キャラ.
							// Character amounts are summed per chara_id and kept out of itemLst by
							// the second switch.
							if(!charaLst.ContainsKey(box.chara_id)){
								charaLst.Add(box.chara_id, box.num );
							}else{
								charaLst[box.chara_id] += box.num;
							}
							break;
				case (uint)GameConfig.PresentItemType.FriendPoint://フレンドポイント.
							// The check sees the running total, so of two boxes that each fit
							// alone, the second can be refused once the first is counted.
							if(isGetPresentFriendPoint(box,friendPoint)){
								friendPoint += box.num;
								friendPointReceiveCnt++;
							}else{
								friendPointNotReceiveCnt++;
								continue;
							}
							break;
				case (uint)GameConfig.PresentItemType.GashaTicket://ガチャチケット.
							uint gashaTicketID = box.g_ticket_id;
							gashaTicketNum += box.Num;

							//既に同じキーで入っていたら. 
							if( !writtenTicketNum.ContainsKey(gashaTicketID) )
							{
								// Each ticket id is seeded once with the player's current
								// possession of that ticket, then raised by each accepted box of
								// that id.
								writtenTicketNum.Add(gashaTicketID, GetGashaTicketPossess(gashaTicketID) );
							}

							gashaTicketLimit = writtenTicketNum[gashaTicketID];
							// gashaTicketLimit is the running possession for this ticket id, not a
							// fixed limit.
							if(isGetPresentGashaTicket(box,gashaTicketLimit)){
								writtenTicketNum[gashaTicketID] += box.Num;
							}else{
								continue;
							}
							break;
				case (uint)GameConfig.PresentItemType.Gem:
				case (uint)GameConfig.PresentItemType.Gem_Rare:
				case (uint)GameConfig.PresentItemType.Gem_Special:
							//既に同じキーで入っていたら.
							if( !writtenGetNum.ContainsKey(box.type) )
				{
					writtenGetNum.Add(box.type, 0);
				}
							// The check sees the amount of earlier gem boxes of this type,
							// accepted or refused, starting from 0. The counter is raised before a
							// refusal is acted on, so it ends as the total requested.
							bool canGetGem = isGetGem(box, writtenGetNum[box.type] );
							writtenGetNum[box.type] += box.num;

							if(!canGetGem)
								continue;
							break;
				case (uint)GameConfig.PresentItemType.Gem_Limited://期間限定.
							//既に同じキーで入っていたら.
							if( !writtenGemNum.ContainsKey(box.id) )
				{
					writtenGemNum.Add(box.id, 0);
				}
							// Same rule per limited-gem id; accepted amounts go to gemLst keyed by
							// id, not by type.
							bool canGetGemLimited = isGetGemLimited(box, writtenGemNum[box.id] );
							writtenGemNum[box.id] += box.num;
							if(canGetGemLimited){
								if(!gemLst.ContainsKey(box.id))	{
									gemLst.Add(box.id, box.num );
								}else{
									gemLst[box.id] += box.num;
								}
							}else{
								continue;
							}
							break;
				}

				//報酬追加.
				switch( box.type )
				{
				// Characters and limited gems already have their own lists. Every other type,
				// including types the first switch does not handle (which pass through unchecked),
				// is summed into itemLst under its type value.
				case (uint)GameConfig.PresentItemType.Charactor:
				case (uint)GameConfig.PresentItemType.Gem_Limited:
							break;
				default:
							//【消費アイテム進化関連】ボックス受取時に別プロパティで保存する
							if(!itemLst.ContainsKey(box.type)){
								itemLst.Add(box.type, box.num );
							}else{
								itemLst[box.type] += box.num;
							}
							break;
				}

				// Reached only when the box was accepted.
				retLst.Add(box.box_no);
			}


			// A mix of accepted and refused friend-point boxes yields the limit message; refusing
			// all of them yields the not-received message; accepting all yields nothing.
			if(friendPointReceiveCnt > 0 && friendPointNotReceiveCnt > 0){
				SetPresentStringLimit(error, GameConfig.PresentItemType.FriendPoint);
			}else if(friendPointReceiveCnt == 0 && friendPointNotReceiveCnt > 0){
				SetPresentStringNotReceive(error, GameConfig.PresentItemType.FriendPoint);
			}

			//アイテムが書き込んであるか.
			foreach (uint key in writtenGetNum.Keys)
			{
				uint getNum = 0;
				// Example: gem boxes of 100 and 50 of one type with only the 100 accepted give
				// requested 150 against received 100, so the limit message is added. With neither
				// accepted, received is 0 and the not-received message is added instead.
				if(writtenGetNum[key] > 0 )
				{

					getNum = !itemLst.ContainsKey(key) ?0:itemLst[(uint)key];

					if(getNum == 0)
					{
						SetPresentStringNotReceive( error, (GameConfig.PresentItemType)key );
					}else if(writtenGetNum[key] != itemLst[key]){
						SetPresentStringLimit( error, (GameConfig.PresentItemType)key );
					}
				}
			}

			//ガチャチケットが書き込んであるか.
			if(gashaTicketNum > 0 ){

				// Same comparison for tickets, summed over all ticket ids, using the accepted
				// total stored under the GashaTicket type in itemLst.
				uint pos = (uint)GameConfig.PresentItemType.GashaTicket;
				uint getNum = !itemLst.ContainsKey(pos) ?0:itemLst[pos];

				if(getNum == 0)
				{
					SetPresentStringNotReceive(error, GameConfig.PresentItemType.GashaTicket);
				}else if(gashaTicketNum != getNum){
					SetPresentStringLimit(error, GameConfig.PresentItemType.GashaTicket);
				}
			}
			return ret;
		}
	}

    /// <summary>
    /// Appends a blank line, then two localized lines each formatted with the item type's display
    /// name.
    /// </summary>
    private void SetPresentStringLimit( StringBuilder str, GameConfig.PresentItemType type ) 
    {
        var name = GetItemLanguage( (uint)type, 0 );
        str.AppendLine(string.Empty);
		str.AppendLine(string.Format(GetLanguageData("system_274"), name));
		str.AppendLine(string.Format(GetLanguageData("system_275"), name));
    }

    /// <summary>
    /// Same layout as SetPresentStringLimit, using the other pair of language keys.
    /// </summary>
    private void SetPresentStringNotReceive( StringBuilder str, GameConfig.PresentItemType type ) 
    {
        string name = GetItemLanguage( (uint)type , 0 );
        str.AppendLine(string.Empty);
		str.AppendLine(string.Format(GetLanguageData("system_276"), name));
		str.AppendLine(string.Format(GetLanguageData("system_277"), name));
    }

	/// <summary>
	/// 誕生日のチェック
	/// </summary>
	public bool checkBirthday(string inputDate)
	{
		//======================================================
		// 入力値チェック
		//======================================================
		// 半角数字のみ
		int result;
		// Input must be non-null and exactly eight digits in yyyyMMdd form; result keeps the whole
		// date as one integer for the range check below.
		if (inputDate.Length != 8) return false;
		if (!int.TryParse(inputDate, out result)) return false;
		// 月の値が1～12以内
		int month = int.Parse(inputDate.Substring(4, 2));
		if (month < 1 || 12 < month)
		{
			return false;
		}
		// その月の日数
		int day = int.Parse(inputDate.Substring(6, 2));
		// lastDays is indexed by month number 1 to 12, so it needs at least 13 entries.
		if (day < 1 || lastDays[month] < day)
		{
			return false;
		}
		// 誕生日が未来日
		int today;
		// Today as a yyyyMMdd integer, so that plain integer comparison orders dates.
		today = int.Parse(TimeUtility.GetNow().ToString("yyyyMMdd"));
		// Subtracting 1000000 lowers the year part by 100, so dates more than a century back, as
		// well as dates after today, are rejected.
		if (result < today - 1000000 || today < result)
		{
			return false;
		}
		// 誕生日２月２９日で４で割り切れない年
		int year = int.Parse(inputDate.Substring(0, 4));
		// A day of 29 in February passes only when lastDays allows it, and then only in years
		// DateTime.IsLeapYear accepts.
		if(month == 2 && day == 29)
		{
			if(System.DateTime.IsLeapYear(year))
				return true;
			else
				return false;
		}

		return true;
	}
	
	//キャラのLv1の個数.
	public int GetUnitQuantity(uint _charaId, bool favorite = true )
	{
		// Counts owned units of one chara_id plus the stacked amounts of material units with that
		// id.
		int result = 0;
		foreach (var chara in userCharas.Values)
		{
			if (chara.chara_id == _charaId)
			{
				// With favorite false, units with a nonzero favorite_flag are left out; with true,
				// all matching units count. The selected unit (selectCharaData) is never counted.
				if (chara.favorite_flag == 0 || favorite)
				{
					// お気に入りがOFF or 同キャラチェックあり
					if (selectCharaData != null && chara.chara_no == selectCharaData.chara_no)
					{
						// リーダーは除外
						continue;
					}
					result++;
				}
			}
		}
		foreach (var chara in userMaterialCharas.Values
		)
		{
			if (chara.chara_id == _charaId)
			{
				// Material entries add their num, not 1.
				result += (int)chara.num;
			}
		}
		return result;
	}

	/// <summary>
	/// ガチャデータのリミテッド数が存在するかチェック.
	///　trueがプレイ可.
	///　falseがプレイ不可.
	/// </summary>
	public bool isPlayRareLimitGasha(Net.GashaRareData _rareGashaData ){

		// A null gasha record is treated as not playable.
		if(_rareGashaData == null )
			return false;

		// Only single, event one-multi and step-up types have a total play limit. Every other type
		// can always be played here.
		if( _rareGashaData.gasha_rare_type != (ushort)SelectGashaData.GashaType.Single &&
			_rareGashaData.gasha_rare_type != (ushort)SelectGashaData.GashaType.EventOneMulti && 
				_rareGashaData.gasha_rare_type != (ushort)SelectGashaData.GashaType.Stepup ){
			// Other types have no total cap in this check; daily types are checked by
			// isPlayRareDayliyGasha.
			return true;
		}

		// For the three capped types GetRareGashaCounterEach returns counter_all, the lifetime
		// play count.
		uint rarePlayCount = GetRareGashaCounterEach( _rareGashaData.gasha_rare_id, _rareGashaData.gasha_rare_type );
		// Example: continuity_count 10 and continuity_count_limit 3 give a limit of 30, so 20
		// plays so far is playable and 30 is not.
		if( GetPlayRareLimitGashaCount(_rareGashaData) > (ushort)rarePlayCount )
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// 引ける回数を取得
	/// </summary>
	/// <returns>The play rare limit gasha count.</returns>
	/// <param name="_rareGashaData">Rare gasha data.</param>
	public ushort GetPlayRareLimitGashaCount( Net.GashaRareData _rareGashaData )
	{
		// The total allowed is pulls per play times the number of plays, cast to ushort.
		ushort nLimitCount = (ushort)(_rareGashaData.continuity_count * _rareGashaData.continuity_count_limit);

		// Ver.0.80.0000 ガチャステップアップ仕様変更.
		if( _rareGashaData.gasha_rare_type == (ushort)SelectGashaData.GashaType.Stepup )
		{
			// Step-up gashas use continuity_count_limit alone as the total.
			nLimitCount = _rareGashaData.continuity_count_limit;
		}

		return nLimitCount;
	}

	/// <summary>
	/// ガチャデータのデイリー数が存在するかチェック.
	///　trueがプレイ可.
	///　falseがプレイ不可.
	/// </summary>
	public bool isPlayRareDayliyGasha(Net.GashaRareData _rareGashaData ){

		if(_rareGashaData == null )
			return false;

		switch ((SelectGashaData.GashaType)_rareGashaData.gasha_rare_type )
		{
			//日数上限制.
			case SelectGashaData.GashaType.DailySingle:
			case SelectGashaData.GashaType.DailyEventOneMulti:
				// Daily types are playable while today's remaining count is above 0.
				return isPlayRareDayliyGashaCount(_rareGashaData) > 0;
		}

		return true;
	}


	/// <summary>
	/// ガチャデータの引ける残り回数for表示用
	///  1/3人のキャラが引ける状態だったら1（引ける回数を10回で割る）
	/// </summary>
	public int isPlayRareLimitGashaCount(Net.GashaRareData _rareGashaData ){
		// No null check here, unlike isPlayRareLimitGasha, so the record must be non-null.
		uint rarePlayCount = GetRareGashaCounterEach( _rareGashaData.gasha_rare_id, _rareGashaData.gasha_rare_type );
		if( _rareGashaData.continuity_count > 0 )
		{
			// Integer division gives whole plays left; example: limit 30, 10 pulls done,
			// continuity_count 10 gives 2. The ushort operands are promoted to int, so the result
			// goes negative if the count passes the limit.
			return (GetPlayRareLimitGashaCount(_rareGashaData) - (ushort)rarePlayCount ) / _rareGashaData.continuity_count;
		}
		return GetPlayRareLimitGashaCount(_rareGashaData) - (ushort)rarePlayCount;
		
	}

	/// <summary>
	/// ガチャデータの残回数for表示用
	/// </summary>
	public int isPlayRareDayliyGashaCount(Net.GashaRareData _rareGashaData ){
		uint rarePlayCount = GetRareGashaCounterEach( _rareGashaData.gasha_rare_id, _rareGashaData.gasha_rare_type );
		// For daily types the counter is today's, or 0 when the entry was last updated on another
		// day, so this is the limit minus today's plays.
		return _rareGashaData.continuity_count_limit - (ushort)rarePlayCount;

	}

	/// <summary>
	/// localstorageで反映してない分を減らす用
	/// </summary>
	public bool isPlayFreeGasha(Net.GashaFreeData _fData ){
		// Both the base and the changed gasha ids are checked.
		List<uint> ids = new List<uint> ();
		ids.Add((uint)_fData.base_gasha_rare_id);
		ids.Add((uint)_fData.change_gasha_rare_id);

		foreach(var id in ids){
			//ガチャ履歴に保存されて、かつLastPlayDateが今日で回転数が0以上だったら、使用済みにする.
			if (userInfo.playerData.u_gasha_rare_counter_each.ContainsKey (id.ToString ())) { // 今日だったら
				var nowTime = userInfo.playerData.u_gasha_rare_counter_each [id.ToString()].up_date;
				var nowDate = TimeUtility.GetNow().Date;
				// Returns false as soon as either id's counter entry has an up_date equal to
				// today's date at midnight.
				if (nowDate.CompareTo (nowTime) == 0) {
					return false;
				}
			}
		}

		return true;
	}



	public void AddProductSaleCount( Dictionary<string, Net.ProductSaleData> u_product_sale )
	{

		// Null or empty input leaves the stored sales unchanged.
		if( u_product_sale == null || u_product_sale.Count < 1 )
			return;


		foreach ( var row in u_product_sale )
		{
			// Upsert: server rows replace stored rows whole, and keys not sent are kept.
			if( !userInfo.playerData.u_product_sale.ContainsKey(row.Key) )
			{
				userInfo.playerData.u_product_sale.Add ( row.Key, row.Value );
			}else{
				userInfo.playerData.u_product_sale[row.Key] = row.Value;
			}
		}
	}


	/// <summary>
	/// Returns 0 when the user data chain is missing, when there is no entry for the id, or for a
	/// daily type last updated on another day.
	/// </summary>
	public uint GetRareGashaCounterEach( int _rare_gasha_id, ushort _gasha_rare_type )
	{
		if( userInfo != null && userInfo.playerData != null && userInfo.playerData.u_gasha_rare_counter_each != null )
		{
			switch ( (SelectGashaData.GashaType)_gasha_rare_type )
			{
			//日数上限制のセット.
			case SelectGashaData.GashaType.DailySingle:
			case SelectGashaData.GashaType.DailyEventOneMulti:

				if( userInfo.playerData.u_gasha_rare_counter_each.ContainsKey(_rare_gasha_id.ToString()) )
				{
					var selectTime = userInfo.playerData.u_gasha_rare_counter_each[_rare_gasha_id.ToString()].up_date; //server lt
					var nowDate = TimeUtility.GetNow().Date;	//local t
					// CompareTo returns 0 only when up_date equals today's midnight exactly, so
					// up_date must hold a date with no time part.
					int	dayCmp = nowDate.CompareTo(selectTime);

					if( dayCmp == 0 )
					{
						return userInfo.playerData.u_gasha_rare_counter_each[_rare_gasha_id.ToString()].counter_daily;
					}else{
						return 0;
					}
				}
				break;
			default:
				//日数上限制以外.
				if( userInfo.playerData.u_gasha_rare_counter_each.ContainsKey(_rare_gasha_id.ToString()) )
				{
					// Non-daily types use the lifetime counter with no date check.
					return userInfo.playerData.u_gasha_rare_counter_each[_rare_gasha_id.ToString()].counter_all;
				}
				break;
			}
		}
		return 0;
	}


	/// <summary>
	/// Input must be non-null; rows are upserted by key the same way as in AddProductSaleCount.
	/// </summary>
	public void AddRareGashaCounterEach( Dictionary<string, Net.GashaRareCounterEachData> _u_gasha_rare_counter_each )
	{
		
		foreach ( var row in _u_gasha_rare_counter_each )
		{
			if( !userInfo.playerData.u_gasha_rare_counter_each.ContainsKey(row.Key) )
			{
				userInfo.playerData.u_gasha_rare_counter_each.Add ( row.Key, row.Value );
			}else{
				userInfo.playerData.u_gasha_rare_counter_each[row.Key] = row.Value;
			}
		}
	}





	/// <summary>
	/// ガチャステップアップ取得
	/// </summary>
	/// <param name="_gasha_stepup_id">Gasha stepup identifier.</param>
	public ushort GetGashaUserStepupData( ushort _gasha_stepup_id )
	{
		// Any missing link or missing id yields 0 steps.
		if (userInfo == null)return 0;
		if (userInfo.playerData == null) return 0;
		if( userInfo.playerData.u_gasha_stepup == null) return 0;
		if (!userInfo.playerData.u_gasha_stepup.ContainsKey(_gasha_stepup_id.ToString()))
			return 0;
		
		return userInfo.playerData.u_gasha_stepup [_gasha_stepup_id.ToString()].stepup_count;
		
	}

	/// <summary>
	/// ガチャ割引回転数取得
	/// </summary>
	/// <returns>The free gasha user rotation number.</returns>
	/// <param name="_gasha_free_id">Gasha free identifier.</param>
	public ushort GetFreeGashaUserRotationNum( ushort _gasha_free_id )
	{
		// Any missing link or missing id yields a rotation count of 0.
		if (userInfo == null)return 0;
		if (userInfo.playerData == null) return 0;
		if( userInfo.playerData.u_gasha_free == null) return 0;
		if (!userInfo.playerData.u_gasha_free.ContainsKey(_gasha_free_id.ToString()))
			return 0;
		
		return userInfo.playerData.u_gasha_free [_gasha_free_id.ToString()].counter;
		
	}

	/// <summary>
	/// ガチャステップアップ更新
	/// </summary>
	/// <param name="u_gasha_stepup">U gasha stepup.</param>
	public void AddGashaUserStepupData( Dictionary<string,Net.GashaUserStepupData> u_gasha_stepup )
	{
		// Input and u_gasha_stepup must be non-null; rows are upserted by key.
		foreach ( var row in u_gasha_stepup )
		{
			if( !userInfo.playerData.u_gasha_stepup.ContainsKey(row.Key) )
			{
				userInfo.playerData.u_gasha_stepup.Add ( row.Key, row.Value );
			}else{
				userInfo.playerData.u_gasha_stepup[ row.Key ] = row.Value;
			}
		}
	}

	/// <summary>
	/// ガチャ割引更新
	/// </summary>
	/// <param name="u_gasha_free">U gasha free.</param>
	public void AddGashaUserFreeData( Dictionary<string,Net.GashaUserFreeData> u_gasha_free )
	{
		// Input and u_gasha_free must be non-null; rows are upserted by key.
		foreach ( var row in u_gasha_free )
		{
			if( !userInfo.playerData.u_gasha_free.ContainsKey(row.Key) )
			{
				userInfo.playerData.u_gasha_free.Add ( row.Key, row.Value );
			}else{
				userInfo.playerData.u_gasha_free[ row.Key ] = row.Value;
			}
		}
	}

	public string ConvertMailMessage( string _messageIdText )
	{
		string converText = string.Empty;
		// ","[0] is the char ',', so the text is split on commas.
		string[] datas = _messageIdText.Split ( "," [0] );
		foreach ( var row in datas ) {
			int id = 0;
			// Tokens that do not parse, or are not below the list count, are skipped. The texts
			// found are joined with no separator.
			if ( int.TryParse ( row, out id ) && playerParamInfo.mailMessageList.Count > id ) {
				converText += GetLanguageData ( playerParamInfo.mailMessageList [id] );
			}
		}

		return converText;
	}

	// ストーリー関連.

	/// <summary>
	/// ストーリープレイ中か
	///  外部 現在ストーリー中か？
	/// </summary>
	public bool IsStoryPlay { 
		// Reports false when there is no user record.
		get { 
			if( userInfo == null )
				return false;

			return userInfo.isStoryPlay; 
		} 
	}

	/// <summary>
	/// ポイント獲得依存しないポイント所持上限で見る。
	/// </summary>
	/// <returns>The unlimit point.</returns>
	/// <param name="type">Type.</param>
	public uint getPlayerConsumePointUnlimit(GameConfig.PresentItemType pointType, uint internalId = 0){
		// Returns raw holdings with no display cap; for tickets and limited gems internalId
		// selects which one.
		switch (pointType) {
			case GameConfig.PresentItemType.Jewel:
				if(userInfo == null || userInfo.playerData == null || userInfo.playerData.u_status == null )
					return 0;
				// Jewels are the sum of purchased and free stones.
				return userInfo.playerData.u_status.stone_purchase + userInfo.playerData.u_status.stone_free;
			case GameConfig.PresentItemType.Gem://ネコバー.
				return getPlayerNekobaaPoint;
			case GameConfig.PresentItemType.Gem_Rare:
				return getPlayerTrialPoint;
			case GameConfig.PresentItemType.Gem_Special:
				return getPlayerLeaguePoint;
			case GameConfig.PresentItemType.Coin:
				return getPlayerCoin_Unlimit;
			case GameConfig.PresentItemType.FriendPoint:
				return getFriendPoint;
			case GameConfig.PresentItemType.GashaTicket:
				return GetGashaTicketPossess(internalId);
			case GameConfig.PresentItemType.Gem_Limited:
				return getPlayerGemLimited (internalId);
		}
		return 0;
	}
	/// <summary>
	/// Same sources as getPlayerConsumePointUnlimit, but the values are capped. Gem-type points and
	/// limited gems are capped at 99999999, friend points and tickets at their limit getters.
	/// Jewels and coins come from their own getters.
	/// </summary>
	public uint getPlayerConsumePointMaxCap(GameConfig.PresentItemType pointType, uint internalId = 0){
		switch (pointType) {
		case GameConfig.PresentItemType.Jewel:
			return getPlayerJewel;
		case GameConfig.PresentItemType.Gem://ネコバー.
			uint nekoVar = getPlayerNekobaaPoint;
			if( nekoVar >= (uint)99999999 )
				nekoVar = (uint)99999999;
			return nekoVar;
		case GameConfig.PresentItemType.Gem_Rare:
			uint trial = getPlayerTrialPoint;
			if( trial >= (uint)99999999 )
				trial = (uint)99999999;
			return trial;
		case GameConfig.PresentItemType.Gem_Special:
			uint league = getPlayerLeaguePoint;
			if( league >= (uint)99999999 )
				league = (uint)99999999;
			return league;
		case GameConfig.PresentItemType.Coin:
			return getPlayerCoin;
		case GameConfig.PresentItemType.FriendPoint:
			uint friendPoint = getFriendPoint;
			uint friendPointLimit = getFriendPointLimit;
			if( friendPoint >= friendPointLimit )
				friendPoint = friendPointLimit;
			return friendPoint;
		case GameConfig.PresentItemType.GashaTicket:
			uint ticket =  GetGashaTicketPossess(internalId);
			uint ticketLimit = getGashaTicketLimit;
			if( ticket >= ticketLimit )
				ticket = ticketLimit;
			return ticket;
		case GameConfig.PresentItemType.Gem_Limited:
			uint gem = getPlayerGemLimited (internalId);
			if( gem >= (uint)99999999 )
				gem = (uint)99999999;
			return gem ;
		}
		return 0;
	}

	/// <summary>
	/// Returns the num of the first u_jewel_limited entry whose id matches, or 0 when there is none
	/// or the data chain is missing.
	/// </summary>
	public uint getPlayerGemLimited( uint limitedGemId ){
		if (userInfo == null || userInfo.playerData == null || userInfo.playerData.u_jewel_limited == null)
			return 0;
		foreach(var gem in userInfo.playerData.u_jewel_limited.Values){
			if(gem.jewel_limited_id == limitedGemId){
				return gem.num;
			}
		}
		return 0;
	}


	/// <summary>
	/// 初心者ミッション
	/// 
	/// true : 初心者ミッション中(新クエストは解放されない)
	/// false: 通常
	/// </summary>
	public bool IsBeginnerAchievement { 
		// With no user record this reports true.
		get { 
			if( userInfo != null )
				return userInfo.isBeginnerAchievement;

			return true;
		} 
	}


	/// <summary>
	/// チュートリアルの情報更新
	/// </summary>
	public void SetBeginnerAchievement()
	{	
		//チュートリアル中だったらスルー.
		if( isTutorialOpen )
			return;

		// Skipped while isTutorialOpen; otherwise the flag is set and saved at once.
		if (userInfo != null) {
			userInfo.isBeginnerAchievement = true;
			userInfo.Save ();
		}
	}

	public void ResetBeginnerAchievement()
	{
		if (userInfo != null) {
			// Clears the flag and saves it at once.
			userInfo.isBeginnerAchievement = false;
			userInfo.Save ();
		}
	}

	public void ResetStartAchievementRank()
	{
		if (userInfo != null) {
			// Resets the start rank through userInfo, then saves.
			userInfo.DebugResetStartAchievementRank ();
			userInfo.Save ();
		}
	}

	public void ResetRuleViewData()
	{
		if (userInfo != null) {
			// Resets the rule-view data through userInfo, then saves.
			userInfo.DebugResetRuleViewData ();
			userInfo.Save ();
		}
	}

	public uint getLeagueTitleIdInPlayerData{
		get{
			// Always yields 0.
			return 0;
		}
	}


	/// <summary>
	/// Set only by SetPvPParamData.
	/// </summary>
	public ArenaParamData PvPParamData{
		get;
		private set;
	}

	
	/// <summary> 与ダメージ </summary>
	public int damageTo {
		// Reading returns the total built up since the last read and resets it to 0, so each total
		// can be read only once.
		get {
			int data = _damageTo;
			_damageTo = 0;
			//マイナスにならないように調整
			return Mathf.Clamp( data, 0, int.MaxValue);
		}

		// Assigning adds to the total rather than replacing it.
		set { _damageTo += value; }
	}

	/// <summary> 被ダメージ </summary>
	public int damageFrom {
		get 
		{
			int data = _damageFrom;
			_damageFrom = 0;
			//マイナスにならないように調整
			return Mathf.Clamp( data, 0, int.MaxValue);
		}
		// Assigning adds to the total; reading returns it clamped to at least 0 and resets it.
		set { _damageFrom += value; }
	}

	/// <summary> ダメージのリセット </summary>
	public void DamageReset()
	{
		// Clears both local totals and the copy held by Net.BattleInterruptedData.
		_damageFrom = _damageTo = 0;
		Net.BattleInterruptedData.ResetDamage();
	}

	/// <summary> クエストを終了したらダメージを記録する </summary>
	public void RecordTotalDamage()
	{
		// Passes the raw totals without resetting them, unlike the property getters.
		Net.BattleInterruptedData.RecordDamage( _damageFrom, _damageTo );
	}
	
	/// <summary> ダメージを反映する </summary>
	public void ReflectTotalDamage()
	{
		// Overwrites both local totals with the values held by Net.BattleInterruptedData.
		Net.BattleInterruptedData.ReflectDamage( out _damageFrom, out _damageTo );
	}

	/// <summary>
	/// 基準ポイント用クラス
	/// </summary>
	public void SetPvPListData(UnityEngine.Object asset){
		// Loads synchronously, then clears and rebuilds all five PvP maps, so data from an earlier
		// load never mixes in.
		List<ArenaList> pvpListData = rm.LoadPvPListData (asset);
		PvPListDatas.Clear ();

		CYSAREX.Utility.ClearDictionary (ref PvPPointDatas);
		CYSAREX.Utility.ClearDictionary (ref PvPFloorRewards);
		CYSAREX.Utility.ClearDictionary (ref PvPRankingRewards);
		CYSAREX.Utility.ClearDictionary (ref PvPRankingTable);

		foreach (var arenaList in pvpListData) {
			var pvpId = (uint)arenaList.arenaData.PvPId;
			// When two lists share a PvPId, the first one wins and later ones are ignored.
			if (!PvPListDatas.ContainsKey (pvpId)) {

				PvPListDatas.Add (pvpId, arenaList);

				PvPPointDatas.Add (pvpId, new Dictionary<int, int> ());
				foreach (var arenaPoint in arenaList.arenaPoints) {
					// Within one PvP, the first point row and the first floor reward for each
					// floor win.
					if (!PvPPointDatas [pvpId].ContainsKey (arenaPoint.floor)) {
						PvPPointDatas [pvpId].Add (arenaPoint.floor, arenaPoint.apt);
					}
				}

				PvPFloorRewards.Add (pvpId, new Dictionary<int, ArenaFloorReward> ());
				foreach (var floor in arenaList.arenaFloorRewards) {
					if (!PvPFloorRewards [pvpId].ContainsKey (floor.floor)) {
						PvPFloorRewards [pvpId].Add (floor.floor, floor);
					}
				}

				// Ranking rewards have no natural key, so they are numbered 0, 1, 2 in list order.
				// PvPRankingTable uses the same index for that reward's start and end range.
				int rankingcount = 0;
				PvPRankingRewards.Add (pvpId, new Dictionary<int, ArenaRankingReward> ());
				PvPRankingTable.Add (pvpId, new Dictionary<int, RankingTableData> ());
				foreach (var ranking in arenaList.arenaRankingRewards) {
					PvPRankingRewards [pvpId].Add (rankingcount, ranking);
					// usePvPGlobalRankingReward chooses which rank range each reward gets.
					PvPRankingTable [pvpId].Add (rankingcount, new RankingTableData (ranking.GetRankingStart(playerParamInfo.usePvPGlobalRankingReward), ranking.GetRankingEnd(playerParamInfo.usePvPGlobalRankingReward)));
					rankingcount++;
				}

			}
		}
	}

	/// <summary>
	/// 基準ポイント用クラス
	/// </summary>
	public void SetPvPListData(UnityEngine.Object asset ,System.Action finished ){

		// Same rebuild as the synchronous overload, but run inside the load callback. The maps
		// keep their old contents until it fires, and finished is invoked only after the rebuild.
		rm.LoadPvPListData ( asset, ( List<ArenaList> dataList ) => {
				PvPListDatas.Clear();

				CYSAREX.Utility.ClearDictionary( ref PvPPointDatas );
				CYSAREX.Utility.ClearDictionary( ref PvPFloorRewards );
				CYSAREX.Utility.ClearDictionary( ref PvPRankingRewards );
				CYSAREX.Utility.ClearDictionary( ref PvPRankingTable );

				foreach ( var arenaList in dataList ) {
					var pvpId = (uint)arenaList.arenaData.PvPId;
					if ( !PvPListDatas.ContainsKey(pvpId) ) {

						PvPListDatas.Add ( pvpId, arenaList );

						PvPPointDatas.Add ( pvpId, new Dictionary<int, int>() );
						foreach ( var arenaPoint in arenaList.arenaPoints ) {
							if ( !PvPPointDatas[pvpId].ContainsKey(arenaPoint.floor) ) {
								PvPPointDatas[pvpId].Add( arenaPoint.floor, arenaPoint.apt );
							}
						}

						PvPFloorRewards.Add ( pvpId, new Dictionary<int, ArenaFloorReward>() );
						foreach ( var floor in arenaList.arenaFloorRewards ) {
							if ( !PvPFloorRewards[pvpId].ContainsKey(floor.floor) ) {
								PvPFloorRewards[pvpId].Add( floor.floor, floor );
							}
						}


						int rankingcount = 0;
						PvPRankingRewards.Add ( pvpId, new Dictionary<int, ArenaRankingReward>() );
						PvPRankingTable.Add( pvpId, new Dictionary<int, RankingTableData>() );
						foreach ( var ranking in arenaList.arenaRankingRewards ) {
							PvPRankingRewards[pvpId].Add( rankingcount, ranking );
							PvPRankingTable[pvpId].Add( rankingcount, new RankingTableData(ranking.GetRankingStart(playerParamInfo.usePvPGlobalRankingReward),ranking.GetRankingEnd(playerParamInfo.usePvPGlobalRankingReward)) );
							rankingcount++;
						}
					}
				}
				// finished must be non-null.
				finished.Invoke();
			});
	}

	/// <summary>
	/// Returns the index of the first range in the open PvP's table that holds _ranking, bounds
	/// inclusive. No open PvP, an empty table and no match all return 0, the same as a match on
	/// index 0.
	/// </summary>
	public int GetRankingTableIndex(uint _ranking){
		var pvpId = getOpenPvPId;
		if(PvPRankingTable.ContainsKey (pvpId)){
			if(PvPRankingTable[pvpId].Count < 1){ return 0; }
			foreach(var table in PvPRankingTable[pvpId]){
				if(table.Value.start <= _ranking && _ranking <= table.Value.end){
					return table.Key;
				}
			}
		}
		return 0;
	}

	public ArenaData GetPvPData(uint _pvpId){
		if (PvPListDatas.ContainsKey (_pvpId)) {
			return PvPListDatas [_pvpId].arenaData;
		}else{
			return null;
		}
	}
	public ArenaList GetPvPListData(uint _pvpId){
		if (PvPListDatas.ContainsKey (_pvpId)) {
			return PvPListDatas [_pvpId];
		}else{
			return null;
		}
	}

	/// <summary>
	/// _floor must be a key in the open PvP's floor-reward map; null is returned only when that map
	/// is empty.
	/// </summary>
	public ArenaFloorReward GetPvPFloorReward(int _floor){
		if (getPvPFloorRewards.Count > 0) {
			return getPvPFloorRewards [_floor];
		} else {
			return null;
		}
	}

	/// <summary>
	/// Returns the stored map of the open PvP, so changes to it change the stored data. With no
	/// open PvP it returns a new empty map.
	/// </summary>
	public Dictionary<int,ArenaFloorReward> getPvPFloorRewards{
		get{
			var pvpId = getOpenPvPId;
			if (PvPFloorRewards.ContainsKey (pvpId)) {
				return PvPFloorRewards [pvpId];
			}else{
				return new Dictionary<int, ArenaFloorReward>();
			}
		}
	}

	public bool IsExistTargetPvPFloorReward( GameConfig.PresentItemType _presentItemType, uint _value = 0){
		var pvpId = getOpenPvPId;
		if (PvPFloorRewards.ContainsKey (pvpId)) {
			foreach (var floorReward in PvPFloorRewards [pvpId]) {
				// Only floors above the player's current floor are checked, so rewards already
				// reached are ignored.
				if (getPlayerPvPFloorCount >= floorReward.Value.floor) { continue; }
				var rewardItems = floorReward.Value.GetRewardItemTypes ();
				var targetItemTypes = rewardItems.FindAll (data => data.itemType == (uint)_presentItemType);

				// キャラ以外
				if (_presentItemType != GameConfig.PresentItemType.Charactor) {
					// For non-character types, any reward item of that type with a nonzero value
					// counts.
					if (targetItemTypes.Exists (data => data.value != 0)) { return true; }
					continue;
				}

				// キャラ
				if (targetItemTypes.Exists (data => data.value == _value)) { return true; }
			}
		}
		return false;
	}
	/// <summary>
	/// Same matching as IsExistTargetPvPFloorReward, but over every ranking reward of the open PvP
	/// with no floor filter.
	/// </summary>
	public bool IsExistTargetPvPRankingReward( GameConfig.PresentItemType _presentItemType, uint _value = 0){
		var pvpId = getOpenPvPId;
		if (PvPRankingRewards.ContainsKey (pvpId)) {
			foreach (var rankingReward in PvPRankingRewards [pvpId]) {
				var rewardItems = rankingReward.Value.GetRewardItemTypes ();
				var targetItemTypes = rewardItems.FindAll (data => data.itemType == (uint)_presentItemType);

				// キャラ以外
				if (_presentItemType != GameConfig.PresentItemType.Charactor) {
					if (targetItemTypes.Exists (data => data.value != 0)) { return true; }
					continue;
				}

				// キャラ
				if (targetItemTypes.Exists (data => data.value == _value)) { return true; }
			}
		}
		return false;
	}

	/// <summary>
	/// _floor is the index numbering from SetPvPListData, not a floor number, and it must exist in
	/// the map.
	/// </summary>
	public ArenaRankingReward GetPvPRankingReward(int _floor){
		if (getPvPRankingRewards.Count > 0) {
			return getPvPRankingRewards [_floor];
		} else {
			return null;
		}
	}

	/// <summary>
	/// Returns the stored map for the open PvP, or a new empty one when none exists.
	/// </summary>
	public Dictionary<int,ArenaRankingReward> getPvPRankingRewards{
		get{
			var pvpId = getOpenPvPId;
			if (PvPRankingRewards.ContainsKey (pvpId)) {
				return PvPRankingRewards [pvpId];
			}else{
				return new Dictionary<int,ArenaRankingReward>();
			}
		}
	}

	/// <summary>
	/// Gets the pv p point datas.
	/// プレイヤーのAポイントから所在フロアを算出するためのデータ。プレイヤーは自分がどこのフロアか知っているので、報酬を設定している部分に利用する。
	/// </summary>
	/// <value>The pv p point datas.</value>
	public Dictionary<int,int> getPvPPointDatas{
		// Maps each floor to its point threshold for the open PvP, or returns a new empty map.
		get{ 
			var pvpId = getOpenPvPId;
			if (PvPPointDatas.ContainsKey (pvpId)) {
				return PvPPointDatas [pvpId];
			}else{
				return new Dictionary<int,int>();
			}
		}
	}

	/// <summary>
	/// リソースロード用PvP用パラム.
	/// </summary>
	/// <param name="asset">Asset.</param>
	public void SetPvPParamData( UnityEngine.Object asset ){
		// Replaces PvPParamData with whatever rm loads from the asset.
		PvPParamData = rm.LoadPvPParamData (asset);
	}

	/// <summary>
	/// 開催中のPvPIDがあるかどうか。
	/// </summary>
	/// <value><c>true</c> if is exsist open pv p; otherwise, <c>false</c>.</value>
	public bool isExsistOpenPvP {
		get {
			// Unlike getOpenPvPId, this does not check startUpData for null, so it must be loaded
			// first.
			foreach(var pvp in nm.startUpData.m_pvp.Values){
				if(IsOpenDateTime(pvp.op_date,pvp.ed_date)){
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// 開催中のPvPID。
	/// それに依存をして基準ポイントが変わる。
	/// 1以上じゃない場合: 完全にどのPvPも開催されていない。
	/// </summary>
	/// <value>The open pv p identifier.</value>
	public uint getOpenPvPId {
		// Returns the pvp_id of the first open entry in m_pvp, or 0 when none is open or
		// startUpData is missing.
		get { 
			if(nm.startUpData == null){
				return 0;
			}

			foreach(var pvp in nm.startUpData.m_pvp.Values){
				if(IsOpenDateTime(pvp.op_date,pvp.ed_date)){
					return pvp.pvp_id;
				}
			}
			return 0;
		}
	}

	public Net.PvPData getOpenPvPData {
		get {
			if (nm.startUpData != null && nm.startUpData.m_pvp != null ) {
				// Looks up the m_pvp entry by the open id as a string; returns null with no
				// startup data or no open PvP.
				if( nm.startUpData.m_pvp.ContainsKey( getOpenPvPId.ToString() ) )
					return nm.startUpData.m_pvp[getOpenPvPId.ToString()];
			}
			return null;
		}
	}
	/// <summary>
	/// 現在手に入れているAPからどの層まで攻略しているか。
	/// </summary>
	/// <value>The player pv p floor count.</value>
	public uint getPlayerPvPFloorCount {
		get {
			var pvpId = getOpenPvPId;
			// Without an open PvP, or without a u_pvp record for it, the player is treated as
			// being on floor 1.
			if (pvpId < 1) {
				return 1;
			}

			if (userInfo!=null && userInfo.playerData != null && userInfo.playerData.u_pvp != null && userInfo.playerData.u_pvp.ContainsKey (pvpId.ToString ())) {
				int fixedNumber = 0;
				// Returns the first floor, in map order, whose threshold is above the player's
				// points. Example: thresholds 1:0, 2:100, 3:300 with 150 points pass floors 1 and
				// 2 and return 3.
				foreach (var point in getPvPPointDatas) {
					if (point.Value > getPlayerPvPPoint) {
						return (uint)point.Key;
					}
					fixedNumber = point.Value;
				}
				if (getPlayerPvPPoint >= fixedNumber) {
					return (uint)getPvPFloorMaxCount;
				}
				// When no threshold is above the points, the player is on getPvPFloorMaxCount.
				return (uint)getPvPFloorMaxCount;
			}
			return 1;
		}
	}

	/// <summary>
	/// The player's pvp_point for the open PvP, or 0 when no PvP is open or the player has no
	/// record for it.
	/// </summary>
	public uint getPlayerPvPPoint {
		get {
			var pvpId = getOpenPvPId;
			if (pvpId < 1) {
				return 0;
			}

			if (userInfo!=null && userInfo.playerData != null && userInfo.playerData.u_pvp != null && userInfo.playerData.u_pvp.ContainsKey (pvpId.ToString ())) {
				return userInfo.playerData.u_pvp [pvpId.ToString ()].pvp_point;
			}
			return 0;
		}
	}
}
