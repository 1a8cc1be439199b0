/*
 * Gathers gameplay helpers on the ExternalData singleton that read server startup data
 * (nm.startUpData), master resources (rm) and saved user state (userInfo). Drop and gacha results
 * become DropResultData entries, and present lists are merged by character. Gem-limited master
 * data is looked up here, and once-per-day expiry alerts are gated by dates stored per gem.
 * Language ids are resolved to text, with "%d" markers turned into string.Format placeholders that
 * the format overloads and the item-name helpers build on. A matching graph for the real-time PvP
 * championship is walked to build matching ranges, and league rankings are read and league caches
 * are cleared.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using Net;

public partial class ExternalData : SingleObject<ExternalData>
{
#region log
	/// <summary>
	/// ガシャチケットの有効期限をチェック.
	/// </summary>
	[System.Diagnostics.Conditional("DEBUG_ROM")]
	[System.Diagnostics.Conditional("CHECK_ROM")]
	[System.Diagnostics.Conditional("STAGING_ROM")]
	public void CheckAlertGashaTicketExipireDate() {
		// Calls to this method compile only when DEBUG_ROM, CHECK_ROM or STAGING_ROM is defined;
		// it returns at once before startup data exists, since both tables below come from it.
		if(null == nm.startUpData) 
		{
			return;
		}

		// Both dictionaries are flattened to lists so each ticket id can be searched with Find.
		List<GashaTicketExpireData> exipireData = nm.startUpData.m_g_ticket_expire.Values.ToList();
		List<GashaTicketOpenData> openData = nm.startUpData.m_gasha_g_ticket.Values.ToList();

		foreach(GashaTicketOpenData open in openData) {
			List<GashaTicketSheet> sheetList = open.GetSheets();
			// Collects the ticket id of every sheet of this gacha; these are matched against the
			// expire table below.
			IEnumerable<uint> gTicketList = sheetList.Select(sheet => sheet.type_g_ticket_id);

			DateTime endTime = open.ed_date;
			foreach(uint id in gTicketList) {
				// Linear search by ticket id; tickets with no expire row are skipped.
				GashaTicketExpireData closeTicket = exipireData.Find(_ticket => _ticket.g_ticket_id == id);
				if(null == closeTicket) {
					continue;
				}

				// A negative value means the ticket expires before the gacha ends, e.g. expire on
				// day 10 and gacha end on day 12 gives minus two days in ticks.
				long ticks = (closeTicket.expire_date - endTime).Ticks;
				if(ticks < 0) {
					// ガシャの終了時間がガシャチケットの有効期限を過ぎています
				}

			}

		}


	}
#endregion log

#region gasha_addition_info
	/// <summary>
	/// Only reports whether extra event info is waiting; unlike the getter below it does not
	/// consume it.
	/// </summary>
	public bool isGachaAddtionEventInfoData
	{
		get { return gacha_addtion_event_info.Count > 0; }
	}

	public Dictionary<string, EventInfoData> GachaAddtionEventInfoData
	{
		// The getter is a read-and-clear: it returns a copy and resets the stored dictionary to
		// empty, so a second read returns an empty dictionary until the setter stores new data.
		get 
		{
			// A null or empty field is replaced with a new empty dictionary, so later Count checks
			// see a non-null value.
			if(null == gacha_addtion_event_info || gacha_addtion_event_info.Count < 1)
			{
				gacha_addtion_event_info = new Dictionary<string, EventInfoData>();
				return new Dictionary<string, EventInfoData>();
			}
			
			Dictionary<string, EventInfoData> result = new Dictionary<string, EventInfoData>(gacha_addtion_event_info);
			gacha_addtion_event_info = new Dictionary<string, EventInfoData>();
			return result;
		}
		set { gacha_addtion_event_info = value; }
	}

#endregion gasha_addition_info

#region gasha_event

	/// <summary>
	/// Sets the chara drop result datas.
	/// </summary>
	/// <param name="item_save_info">Item save info.</param>
	/// <param name="drop_event_info">Drop event info.</param>
	/// <param name="drop_luck_event_info">キャラがラックイベントに該当場合はこちらにも情報が入ります</param>
	public void SetCharaDropResultDatas(ItemSaveInfoData item_save_info , Dictionary<string, EventInfoData> drop_event_info, bool isGasha, Dictionary<string, EventInfoData> drop_luck_event_info = null)
	{
		// Only entries with chara_id of 1 or more become CharaData; the others are dropped, and
		// order follows the dictionary's enumeration.
		List<CharaData> charaList = new List<CharaData>();
		foreach(EventInfoData eventInfo in drop_event_info.Values)
		{
			if(eventInfo.chara_id < 1)
				continue;
			
			CharaData chara = new CharaData(eventInfo.chara_id);
			chara.chara_level		= eventInfo.chara_level;
			chara.skill_level		= eventInfo.skill_level;
			chara.ability_count		= eventInfo.ability_count;
			chara.luck				= eventInfo.luck;
			chara.plus_s			= eventInfo.plus_s;
			chara.plus_a			= eventInfo.plus_a;
			chara.plus_d			= eventInfo.plus_d;
			chara.exlimit_count		= eventInfo.exlimit_count;
			chara.grade				= eventInfo.grade;

			charaList.Add(chara);
			
		}
		
		// Both flags stay false when isGasha is false or no character was found; one character
		// counts as a single pull, two or more as a multi pull.
		isOneTimeGasha = (isGasha && charaList.Count == 1);
		isMultiGasha = (isGasha && charaList.Count > 1);
		
		// The shared result list is rebuilt from scratch on every call.
		dropResultDataList.Clear();
		
		// originList holds ids already marked first in this batch; abilityleadList gathers ids
		// from the evolution ability trees of earlier characters.
		List<uint> originList = new List<uint>();
		List<uint> abilityleadList = new List<uint>();
		foreach(CharaData charaData in charaList)
		{
			DropResultData resultData = new DropResultData();
			resultData.charaData = charaData;
			resultData.unit = GetUnit(charaData.chara_id);
			resultData.isNew = (IsGetAlbumChara(charaData.chara_id) == false);
			bool isLinnkage = (abilityleadList.Contains(charaData.chara_id)) == true;
			List<uint> linkage = rm.evoAbilityTree.Find(charaData.chara_id);
			// A character found in an earlier character's tree gets isExpress equal to isGasha
			// without the ability check; any other needs isGasha and CheckAbilityUpCharaData to
			// pass.
			resultData.isExpress = (isLinnkage == true) ? isGasha : isGasha && CheckAbilityUpCharaData(charaData, resultData.unit, linkage);
			// isFirst marks the first copy of a character not yet in the album, or every result in
			// a single pull; e.g. a multi pull with the same new character twice marks only the
			// first.
			if((originList.Contains(charaData.chara_id) == false && resultData.isNew) || isOneTimeGasha)
			{
				resultData.isFirst = true;
				originList.Add(charaData.chara_id);
				
			}else {
				resultData.isFirst = false;
			}
			
			#region abilitylead check
			// The tree is merged after the current character is judged, so it only affects
			// characters later in the list.
			foreach(uint tree in linkage) {
				if(false == abilityleadList.Contains(tree)) {
					abilityleadList.Add(tree);
				}
			}
			#endregion
			
			dropResultDataList.Add( resultData );
		}
	}
#endregion gasha_event
	
	public string GetFixTimeText( DateTime _dateTime )
	{
		// Passes three localized strings from the language table to TimeUtility.GetFixDate for
		// formatting.
		return TimeUtility.GetFixDate( _dateTime,GetLanguageData("system_463"),GetLanguageData("system_464"),GetLanguageData("system_465"));
	}
	

	public string GetLastTimeText( DateTime _dateTime )
	{
		// Passes four localized strings to TimeUtility.GetDifferenceDate, which builds the
		// remaining-time text.
		return  TimeUtility.GetDifferenceDate( _dateTime,
		                                      GetLanguageData("common_name_510"),
				                              GetLanguageData("common_name_500"),
					                          GetLanguageData("comnon_name_483"),
						                      GetLanguageData("common_name_512"));
	}



	
	#region 
	/// <summary>
	/// プレゼントの表示をまとめる
	/// </summary>
	/// <returns>The present.</returns>
	/// <param name="presents">Presents.</param>
	public static List<BoxData> BatchingPresent(List<BoxData> presents)
	{
		// Works on a copy of the list, so the caller's list keeps its length and order.
		List<BoxData> resultData = new List<BoxData>();
		resultData.AddRange(presents.ToArray());

		// Only entries whose type equals 1 are merged; all others pass through unchanged.
		int totalItemType = 1;

		// Walks from the end, so the last entry of each chara_id survives and earlier entries with
		// the same chara_id are folded into it.
		for(int i = resultData.Count - 1; i >= 0; i--)
		{
			BoxData presentData = resultData[i];
			if(presentData.type != totalItemType)
				continue;
			
			List<int> pastDataList = new List<int>();
			for(int j = i - 1; j >= 0; j--)
			{
				BoxData data = resultData[j];
				if(data.type != totalItemType)
					continue;
				
				if(data.chara_id == presentData.chara_id)
				{
					// Indices are collected in falling order because j counts down, so each
					// RemoveAt leaves the indices still to be removed in place.
					pastDataList.Add(j);
					presentData.num += data.num;
					
				}
			}
			
			foreach(int removeIndex in pastDataList)
			{
				resultData.RemoveAt(removeIndex);
			}
			
			// Removed entries all lay before i, so the current entry moved left by that count;
			// e.g. entries at 0 and 2 sharing a chara_id: index 0 is removed, i becomes 1, and the
			// loop goes on at 0.
			i = i - pastDataList.Count;
		}
		
		return resultData;
	}
	#endregion

	#region gem_limit
	/// <summary>
	/// jewel_limited.xlsx に記載されているデータを取得
	/// </summary>
	/// <returns>
	/// jewel_limited.xlsxに記載されているデータ。
	/// jewel_limited.xlsxに記載がない場合は空データを返します
	/// </returns>
	/// <param name="gemLimitedId">
	/// ジェム限定ID
	/// </param>
	public GemLimitedData GetGemLimitedMasterData(uint gemLimitedId)
	{
		// The uint id is cast to int for the master list key; a missing entry yields a fresh
		// GemLimitedData for the id, so the name and icon getters below never get null.
		GemLimitedData gemLimited = rm.gemLimitedList.Find((int)gemLimitedId);
		if(null == gemLimited)
		{
			return new GemLimitedData(gemLimitedId);
		}
		return gemLimited;
	}
	
	/// <summary>
	/// ジェム限定IDに該当するジェム名を取得
	/// </summary>
	/// <returns>
	/// ジェム名
	/// ジェム限定IDが存在しない場合は空文字
	/// </returns>
	/// <param name="gemLimitedId">Gem limited identifier.</param>
	public string GetGemLimitedName(uint gemLimitedId)
	{
		GemLimitedData limiteMaster = GetGemLimitedMasterData(gemLimitedId);
		// The name goes through rm.ed's language lookup using the master's language id.
		return rm.ed.GetLanguageData(limiteMaster.GetNameLangId());
	}
	
	/// <summary>
	/// ジェム限定IDに該当するジェムのアイコンIDを取得
	/// </summary>
	/// <returns>
	/// ジェムのアイコンID
	/// ジェム限定IDに記載がない場合は、ジェムのアイコンIDは0を返します。
	/// </returns>
	/// <param name="gemLimitedId">Gem limited identifier.</param>
	public int GetGemLimitedIconId(uint gemLimitedId)
	{
		GemLimitedData limiteMaster = GetGemLimitedMasterData(gemLimitedId);
		// The master's icon id is cast to int for callers.
		return (int)limiteMaster.GetIconId();
	}
	
	public void ResetCloseToExpireGemLimitedAlertDate(uint limited_id, DateTime alertDate)
	{
		DateTime first3AMDateTime;
		DateTime now = TimeUtility.GetNow();
		// The reference is midnight at the start of today by TimeUtility.GetNow, whatever the
		// variable name says.
		first3AMDateTime = new DateTime(now.Year,now.Month,now.Day,0,0,0);
		
		// Except at exactly midnight, today's midnight is stored; e.g. at 14:30 on day 5 the
		// stored date is 00:00 on day 5, so the next alert can pass from 00:00 on day 6.
		if( now > first3AMDateTime )
		{
			userInfo.SetAlertGemLimitedDate(limited_id, first3AMDateTime);
		}else
		{
			userInfo.SetAlertGemLimitedDate(limited_id, first3AMDateTime.AddDays(-1));
		}
	}

	/// <summary>
	/// Same day rounding as the gem version above, but writes to the caller's variable instead of
	/// user info.
	/// </summary>
	public void ResetCloseToExpireAlertDate( ref DateTime alertDate )
	{
		DateTime first3AMDateTime;
		DateTime now = TimeUtility.GetNow();
		first3AMDateTime = new DateTime(now.Year,now.Month,now.Day,0,0,0);
		
		if( now > first3AMDateTime )
		{
			alertDate = first3AMDateTime;
		}else
		{
			alertDate = first3AMDateTime.AddDays(-1);
		}
	}
	
	public bool CheckCloseToExpireAlertDate( ref DateTime alertDate )
	{
		TimeSpan ts = TimeUtility.GetNow() - alertDate;
		//1日＝60秒*60分*24時間＝86400秒
		if( ts.TotalSeconds > 86400 )
		{
			ResetCloseToExpireAlertDate(ref alertDate);

			return true;
		}

		return false;
	}
	
	public bool CheckCloseToExpireAlertDate( uint _limited_id )
	{
		DateTime nowTime = TimeUtility.GetNow();
		// now minus one day is passed as the fallback date; if it comes back, the gap is exactly
		// 86400 seconds and the inclusive test below passes.
		TimeSpan ts = nowTime - userInfo.GetAlertGemLimitedDate( _limited_id ,nowTime.AddDays(-1));
		//1日＝60秒*60分*24時間＝86400秒
		if( ts.TotalSeconds >= 86400 )
		{
			// A passing check stores today's midnight at once, so the alert for this id passes at
			// most once per day.
			ResetCloseToExpireGemLimitedAlertDate( _limited_id , userInfo.GetAlertGemLimitedDate( _limited_id, nowTime) );
			return true;
		}
		return false;
	}

	public JewelLimitedMasterData getReleaseGemLimitedOpenData( uint limitedGemId )
	{
		// Linear scan of the open table; the first row with this id whose op_date to expire_date
		// window IsOpenDateTime accepts is returned, else null.
		foreach(JewelLimitedMasterData foundGemLimited in nm.startUpData.m_jewel_limited_open.Values.ToArray())
		{
			if(foundGemLimited.jewel_limited_id == limitedGemId)
			{	//最終使用期限チェック
				if(IsOpenDateTime(foundGemLimited.op_date, foundGemLimited.expire_date ))
				{
					return foundGemLimited;
				}
			}
		}
		return null;
	}

	public List<uint> getReleaseGemLimitedOpenList
	{
		get
		{
			// Returns the ids of all rows in their open window; missing player or startup data
			// gives an empty list rather than null.
			List<uint> openLimited = new List<uint>();
			if((userInfo==null)  || (userInfo.playerData==null) || (userInfo.playerData.u_jewel_limited==null))
				return openLimited;

			if( (nm==null)  ||	(nm.startUpData==null) ||(nm.startUpData.m_jewel_limited_open==null))
				return openLimited;
			
			foreach(JewelLimitedMasterData foundGemLimited in nm.startUpData.m_jewel_limited_open.Values.ToArray())
			{	//最終使用期限チェック，それ以上なら配列へ追加
				if(IsOpenDateTime(foundGemLimited.op_date, foundGemLimited.expire_date ))
				{
					openLimited.Add((uint)foundGemLimited.jewel_limited_id);
				}
			}
			return openLimited;
		}
	}

	public bool CheckCloseToExpireGemLimited( uint _limited_id )
	{
		if( (userInfo==null)  || (userInfo.playerData==null)  || (userInfo.playerData.u_jewel_limited==null) )
		    return false;

		if( (nm==null) || (nm.startUpData==null) ||	(nm.startUpData.m_jewel_limited_open==null) )
		    return false;
		
		// The daily gate runs first and already stores today's date when it passes, so the day's
		// alert is used up even if no gem below is near expiry.
		if( !CheckCloseToExpireAlertDate(_limited_id) )
			return false;
		
		//ユーザー所持中の限定母石を取得
		IEnumerable<uint> existGemLimitedIds = 	userInfo.playerData.u_jewel_limited.Values.ToArray().Where(gemLimited=>gemLimited.jewel_limited_id != 0).Select(gemId=>gemId.jewel_limited_id);
		
		//限定母石のオープンデータを配列へ変換
		JewelLimitedMasterData[] openLimiteds = nm.startUpData.m_jewel_limited_open.Values.ToArray();
		int expireCaution = nm.ed.playerParamInfo.gemLimitedExpireCaution;
		DateTime now = TimeUtility.GetNow();
		foreach(uint gemLimitedId in existGemLimitedIds)
		{
			//ユーザーが所持している限定母石をリストから検索して
			JewelLimitedMasterData foundGemLimited = ArrayExtension.Find(openLimiteds, gem=>gem.jewel_limited_id==gemLimitedId);
			if(foundGemLimited == null)
				continue;//オープンデータ通知クルーのに個の限定母石がなかった
			
			//限定母石の使用期限を判定，戻り値はキャスト済み double
			double enableExpireAlert = (foundGemLimited.expire_date - now).TotalSeconds;
			// True only for a gem not yet expired and within the caution window; e.g. a caution of
			// 259200 with 172800 seconds left returns true.
			if(enableExpireAlert > 0 && enableExpireAlert < expireCaution)
			{
				return true;
			}
		}
		
		return false;
	}
	#endregion
	
	#region LANGUAGE

	public LanguageStringParams.LANGUAGE language
	{
		// The language is stored as an int in userInfo and cast to and from the enum.
		get { return (LanguageStringParams.LANGUAGE)userInfo.language; }
		set { userInfo.language = (int) value; }
	}
	
	public bool IsExistLanguageData(string _languageId)
	{
		// Checks only that the key exists, with no placeholder conversion.
		return rm.getLanguageString.ContainsKey( _languageId );
	}
	

	public string GetLanguageData( string _languageId )
	{
		string _languageString;

		// A missing id returns the id itself, so absent keys show as their raw id text.
		if(!rm.getLanguageString.TryGetValue( _languageId, out _languageString ))
		{
			return _languageId;
		}

		// Each "%d" becomes a numbered placeholder, e.g. "Get %d of %d" splits into "Get ", " of
		// ", "" and becomes "Get {0} of {1}"; this runs on every call and is not cached.
		if(_languageString.Contains("%d"))
		{
			string[] tmp_splitString = {"%d"};
			string[] splitLanguageStringArray= _languageString.Split( tmp_splitString, StringSplitOptions.None);
			
			StringBuilder sb = CYSAREX.Utility.getBuilderInstance();
			int count =0;
			for(int i=0;i<splitLanguageStringArray.Length;++i)
			{
				if(i != 0 )
				{
					sb.Append("{");
					sb.Append( count.ToString() );
					sb.Append("}");
					count++;
				}
				
				sb.Append( splitLanguageStringArray[i]);
			}

			return sb.ToString();
		}

		return _languageString;
	}

	public string GetLanguageData( string _languageId,params object[] arg0)
	{
		// Formats the converted text, so "%d" entries and existing {n} entries both take the
		// arguments in order.
		return string.Format(GetLanguageData( _languageId ), arg0 );
	}

	public string GetUnitNameLanguageData( uint _unitId )
	{
		Unit unit = GetUnit( _unitId );
		if( unit  == null )
			return string.Empty;

		string _string;

		// Uses the unit's langId and returns an empty string when missing, unlike GetLanguageData,
		// which returns the id.
		if(!rm.getLanguageString.TryGetValue( unit.langId, out _string ))
		{
			return string.Empty;
		}

		return _string;
	}
	
	public string GetUnitCodeNameLanguageData( uint _unitId )
	{
		Unit unit = GetUnit( _unitId );
		if( unit  == null )
			return string.Empty;
		
		string _string;
		
		// Same lookup as GetUnitNameLanguageData, but through the unit's langId2.
		if(!rm.getLanguageString.TryGetValue( unit.langId2, out _string ))
		{
			return string.Empty;
		}
		
		return _string;
	}

	public string GetItemExpireLanguage( BoxData[] expire_box_data )
	{
		// One line per distinct item type; no internal id is passed, so the names are the generic
		// ones, and a character type gives an empty name.
		IEnumerable<uint> itemTypes = expire_box_data.Select( box => box.type).Distinct();
		StringBuilder sb = CYSAREX.Utility.getBuilderInstance();
		string format = GetLanguageData("system_661");
		foreach( uint itemType in itemTypes )
		{
			sb.AppendLine(string.Format(format, GetItemLanguage(itemType)));
		}
		
		return sb.ToString();
	}

	/// <summary>
	/// ジェム交換できるのかどうか
	/// </summary>
	/// <value><c>true</c> if isnekobaa sho p_ trade jewel; otherwise, <c>false</c>.</value>
	public bool isNekobaaShop_TradeJewel
	{
		get
		{
			// The product list is requested with argument 1; true means at least one product
			// consumes type 2 items with a count of 1 or more.
			List<JewelShopListData> nekobaaJewelList = NetworkManager.instance.GetNekobaaProductList(1);
			foreach( JewelShopListData jewelList in nekobaaJewelList ){
				// Each product's consume_item_package is deserialized into its item packages
				// before they are checked.
				ItemPackageData[] tagetItemList = StringUtil.Deserialize<ItemPackageData[]>(jewelList.consume_item_package, true);

				foreach( ItemPackageData tagetItem in tagetItemList)
				{
					if( tagetItem.type != 2 )
						continue;

					if(tagetItem.Num < 1){
						continue;
					}

					return true;
				}
			}

			return false;
		}
	}


	//プレゼント配布アイテムの名称を取得する
	public string GetItemLanguage( uint _item_type , uint internalId = 0)
	{
		// The raw type is cast to the enum; an unknown value hits default and returns an empty
		// string.
		switch( (GameConfig.PresentItemType)_item_type)
		{
		case GameConfig.PresentItemType.Charactor:
			// A character name needs an internal unit id greater than zero; otherwise, or when the
			// unit is missing, the name is empty.
			if(internalId > 0) {
				Unit unit = GetUnit(internalId);
				if(null == unit) {
					return string.Empty;
				}
				return GetLanguageData( unit.langId );
			} else {
				return string.Empty;				
			}

		case GameConfig.PresentItemType.Coin:
			return GetLanguageData("common_name_72");
		case GameConfig.PresentItemType.FriendPoint:
			return GetLanguageData("common_name_79");
		case GameConfig.PresentItemType.Gem:
			return GetLanguageData("common_name_555");
		case GameConfig.PresentItemType.Gem_Rare:
			return GetLanguageData( "common_name_616" );
		case GameConfig.PresentItemType.Gem_Special:
			return GetLanguageData( "common_name_750" );
		case GameConfig.PresentItemType.Jewel:
			return GetLanguageData("common_name_73");
		case GameConfig.PresentItemType.GashaTicket:
			// For this case and the two below, an internal id of 0 gives the generic name, and any
			// other id gives the specific ticket or gem name.
			return internalId == 0 ? GetLanguageData("common_name_545") : GetGashaTicketName(internalId);
		case GameConfig.PresentItemType.Gem_Limited:
			return internalId == 0 ? GetLanguageData("common_name_625") : GetGemLimitedName(internalId);
		case GameConfig.PresentItemType.LotteryTicket:
			return internalId == 0 ? GetLanguageData("common_name_802") : GetLotteryTicketName(internalId);
		default:
			return string.Empty;
		}
	}

	public string GetItemLanguage( BoxData _box_data )
	{
		// Gem-limited and lottery entries use the box's id, gacha tickets use g_ticket_id instead,
		// and characters always give an empty name.
		switch( _box_data.ItemType )
		{
		case GameConfig.PresentItemType.Gem_Limited:
		case GameConfig.PresentItemType.LotteryTicket:
			return GetItemLanguage( _box_data.type, _box_data.id );
		case GameConfig.PresentItemType.Charactor:
			return string.Empty;
		case GameConfig.PresentItemType.GashaTicket:
			return GetGashaTicketName( _box_data.g_ticket_id );
		}
		// Every other type falls back to the type-only name with no internal id.
		return GetItemLanguage( _box_data.type );
	}

	/// <summary>
	/// ロード画面内言語テクスチャのリストを作成
	/// </summary>
	public void	SetBootLanguageTextureList(List<AssetBundleAssetData> assetBundleList)
	{
		// The list is cleared and refilled with asset names whose path matches
		// bootStringTextureParams.
		bootLanguageStrings.Clear();
		
		foreach(AssetBundleAssetData assetData in assetBundleList)
		{
			if(AssetBundleResource.ABRManager.IsContainedAssetBundlePath( assetData.asset_path,bootStringTextureParams))
			{
				bootLanguageStrings.Add(assetData.asset_name);
			}
		}
	}
	
	/// <summary>
	/// ダウンロード言語テクスチャのリストを作成
	/// </summary>
	public void	SetDownloadLanguageTextureList(List<AssetBundleAssetData> assetBundleList)
	{
		// The list is cleared and refilled with asset names whose path matches
		// downloadStringTextureParams.
		downloadLanguageStrings.Clear();
		
		foreach(AssetBundleAssetData assetData in assetBundleList)
		{
			if(AssetBundleResource.ABRManager.IsContainedAssetBundlePath( assetData.asset_path,downloadStringTextureParams))
			{
				downloadLanguageStrings.Add(assetData.asset_name);
			}
		}
	}
	
	/// <summary>
	/// ロード画面内言語テクスチャかどうか
	/// </summary>
	public bool	IsBootLanguageTexture(string assetName)
	{
		// Matches by asset name against the list built in SetBootLanguageTextureList.
		return bootLanguageStrings.Contains(assetName);
	}
	
	/// <summary>
	/// ダウンロード言語テクスチャかどうか
	/// </summary>
	public bool	IsDownloadLanguageTexture(string assetName)
	{
		// Matches by asset name against the list built in SetDownloadLanguageTextureList.
		return downloadLanguageStrings.Contains(assetName);
	}
	

	/// <summary>
	/// Sets the precommon download size 1st confirm language.
	/// </summary>
	public string	GetPreCommonDownloadSizeConfirm1stLanguage(params object[] values)
	{
		// isJapanRom picks between two built-in format strings; values is passed as the whole
		// argument array, so values[0] fills {0}.
		if(SystemConfig.isJapanRom)
		{
			return string.Format("埋込：初回サイズ確認（日本）\n{0}MB", values);
		}
		else
		{
			return string.Format("埋込：初回サイズ確認（海外）\n{0}MB", values);
		}
	}

	public string	GetPreCommonDownloadSizeConfirm2ndLanguage(params object[] values)
	{
		// Same choice as the first-size text, with the additional-size strings.
		if(SystemConfig.isJapanRom)
		{
			return string.Format("埋込：追加サイズ確認（日本）\n{0}MB", values);
		}
		else
		{
			return string.Format("埋込：追加サイズ確認（海外）\n{0}MB", values);
		}
	}
	
	/// <summary>
	/// Sets the download size confirm 1st language.
	/// </summary>
	public string	GetDownloadSizeConfirm1stLanguage(params object[] values)
	{
		// The format comes from the language table, so "%d" markers there are already numbered
		// placeholders.
		return string.Format(GetLanguageData("system_1045"), values);
	}
	
	/// <summary>
	/// Gets the download size confirm 2nd language.
	/// </summary>
	public string	GetDownloadSizeConfirm2ndLanguage(params object[] values)
	{
		// Same as the first-size confirm, using a different language id.
		return string.Format(GetLanguageData("system_1046"), values);
	}

#endregion

#region RTPvPChampMatching

	/// <summary>
	/// マッチングデータのルートが終了してたらtrueを返す(プロパティ)
	/// </summary>
	/// <value><c>true</c> if ismatched; otherwise, <c>false</c>.</value>
	public bool isMatched {
		get{ return _isMatched; }
		set{ _isMatched = value; }
	}

	public void SetMatchingOpponentPlayer()
	{
		// Keyed by opponent id; a repeat match overwrites the stored time instead of adding an
		// entry.
		ulong key = opponentPlayerData.opponentId;

		if( !matchingOpponentPlayerList.ContainsKey(key) )
		{
			matchingOpponentPlayerList.Add(opponentPlayerData.opponentId, TimeUtility.GetNowTime());
		}
		else{
			matchingOpponentPlayerList[key] = TimeUtility.GetNowTime();
		}
	}

	public RtPvPChampMatchingRangeList getRtPvPChampMatchingData(uint _titleId,int _loseCount,int _trendPoint)
	{
		// An empty range list is returned when no season or no matching data exists.
		RtPvPChampMatchingRangeList matchingRangeList = new RtPvPChampMatchingRangeList();
		List<RTPvPChampMatching.RTPvPChampMatchingDataList> dataList = new List<RTPvPChampMatching.RTPvPChampMatchingDataList>();

		int seasonTypeId = 0;

		RTPvPChampSeasonData seasonData = GetSeasonData(selectedSeasonId);

		if(seasonData == null){
			return matchingRangeList;
		}

		// The season type as int is also the compare value for OpenSeason nodes.
		seasonTypeId = (int)seasonData.seasonType;
		dataList = matchingAssetData.GetSeasonTypeMatchingDataListData((RTPvPChampSeasonData.SeasonType)seasonTypeId);

		if(dataList == null || dataList.Count == 0)
		{
			return matchingRangeList;
		}

		int League = (int)GetLeagueId(_titleId);

		int nextId = 0;
		bool isEnd = false;

		// The walk always starts at the node with id 0.
		RTPvPChampMatching.RTPvPChampMatchingDataList matchingData = dataList.Find(Condition => Condition.m_Id == nextId);

		while(!isEnd)
		{
			// Loads the node's compare target with the matching input; TotalWinNum sets no value
			// here.
			switch(matchingData.m_MatchinigConditionData.m_CompareTarget)
			{
				case RTPvPChampMatching.DataInputInfo.RTPvPChampMatchingCompareData.OpenSeason:
					matchingData.m_MatchinigConditionData.SetCompareTargetValue(seasonTypeId);
					break;
				case RTPvPChampMatching.DataInputInfo.RTPvPChampMatchingCompareData.LoseNum:
					matchingData.m_MatchinigConditionData.SetCompareTargetValue(_loseCount);
					break;
				case RTPvPChampMatching.DataInputInfo.RTPvPChampMatchingCompareData.PlayerLeague:
					matchingData.m_MatchinigConditionData.SetCompareTargetValue(League);
					break;
				case RTPvPChampMatching.DataInputInfo.RTPvPChampMatchingCompareData.TrendPoint:
	                matchingData.m_MatchinigConditionData.SetCompareTargetValue(_trendPoint);
					break;
				case RTPvPChampMatching.DataInputInfo.RTPvPChampMatchingCompareData.TotalWinNum:
					break;
				case RTPvPChampMatching.DataInputInfo.RTPvPChampMatchingCompareData.Class_Level:
					matchingData.m_MatchinigConditionData.SetCompareTargetValue((int)_titleId);
					break;
			}
			
			if(matchingData.m_Role == RTPvPChampMatching.MatchingRole.Role.CheckTimeOutFlag)
			{
				// Index 0 is the false branch and index 1 the true branch; within this method
				// isTimeOut is set only by the TimeOut role, which also ends the walk.
				if(!matchingRangeList.isTimeOut)
				{
					nextId = matchingData.m_Transit[0];//false
				}
				else
				{
					nextId = matchingData.m_Transit[1];//true
				}
			}
			else
			{
				// Other nodes pick their next id by their own condition.
				nextId = matchingData.GetNextIdAndAction();
			}

			// Range roles add the node's first compare data as min and max, and TimeOut,
			// CpuBattle, BattleStart, BackToTop and None end the walk.
			switch( matchingData.m_Role )
			{
				case RTPvPChampMatching.MatchingRole.Role.MatchingRange1:
					matchingRangeList.AddMatchingRangeData(
						RtPvPChampMatchingRangeList.RangeDataName.BeforeDialog,
						matchingData.m_MatchinigConditionData.m_CompareData[0].m_data1,
						matchingData.m_MatchinigConditionData.m_CompareData[0].m_data2
					);
					break;
				case RTPvPChampMatching.MatchingRole.Role.MatchingRange2:
					matchingRangeList.AddMatchingRangeData(
						RtPvPChampMatchingRangeList.RangeDataName.AfterDialog,
						matchingData.m_MatchinigConditionData.m_CompareData[0].m_data1,
						matchingData.m_MatchinigConditionData.m_CompareData[0].m_data2
						);
					break;
				case RTPvPChampMatching.MatchingRole.Role.MatchingRange3:
					matchingRangeList.AddMatchingRangeData(
						RtPvPChampMatchingRangeList.RangeDataName.ReliefRange,
						matchingData.m_MatchinigConditionData.m_CompareData[0].m_data1,
						matchingData.m_MatchinigConditionData.m_CompareData[0].m_data2
						);
					break;
				case RTPvPChampMatching.MatchingRole.Role.TimeOut:
					matchingRangeList.isTimeOut = true;
					isEnd = true;
					break;
				case RTPvPChampMatching.MatchingRole.Role.CpuBattle:
					matchingRangeList.isCpuBattle = true;
					isEnd = true;
					break;
				case RTPvPChampMatching.MatchingRole.Role.BattleStart:
				case RTPvPChampMatching.MatchingRole.Role.BackToTop:
				case RTPvPChampMatching.MatchingRole.Role.None:
					isEnd = true;
					break;
			}

			// A next id of -1 leaves the current node unchanged.
			if(nextId != -1)
			{
				matchingData = dataList.Find(Condition => Condition.m_Id == nextId);
			}
		}

		return matchingRangeList;

	}

#endregion
#region League

	/// <summary>
	/// リーグ　パラメータデータ
	/// リーグメインで保持する
	/// </summary>
	public LeagueParamData leagueParamData {
		get{ return _leagueParamData; }
		set{ _leagueParamData = value; }
	}

	#region RtPvP2関連
	/// <summary>
	/// 敵のリーグデータを保持しているかどうか
	/// </summary>
	public bool isExistOtherLeagueTeam {
		// True only when the team, its character array and its first character are all present.
		get{  return (otherLeagueTeam != null && otherLeagueTeam.teamCharacters != null && otherLeagueTeam.teamCharacters[0] != null) ? true : false; }
	}

	/// <summary>
	/// フレンドマッチングでバトル中に強制終了して保持してフラグ
	/// </summary>
	public bool isExistFriendBattleInterruptData {
		get;
		set;
	}

	/// <summary>
	/// リーグマッチング中のマスク表示ｍのためのもの
	/// getでtrueを返し、外側でsetでfalseを入れても他のプロパティが影響がないことで一回一回setを呼ぶ必要がある
	/// </summary>
	/// <value><c>true</c> if isleague matching mask; otherwise, <c>false</c>.</value>
	public bool isLeagueMatchingMask {
		get { 
				  // Reading returns the stored value and then sets it to true, so only the first
				  // read after ResetLeagueMatchingMask gives false.
				  bool _result = _isLeagueMatchingMask; 
				  _isLeagueMatchingMask = true;
				  return _result;
			}
	}

	public void ResetLeagueMatchingMask()
	{
		if(_isLeagueMatchingMask){
			_isLeagueMatchingMask = false;
		}
	}
	
	/// <summary>
	/// ランキングデータを取得
	/// </summary>
	/// <returns>The league ranking info.</returns>
	/// <param name="_type">Type.</param>
	public List<LeagueRankingInfo> GetLeagueRankingInfos( LeagueRankingType _type )
	{
		List<LeagueRankingInfo> _list = new List<LeagueRankingInfo>();

		// Each type reads its own dictionary; an unmatched type gives an empty list.
		switch ( _type ) 
		{
		case LeagueRankingType.TitleTotal:
			foreach(KeyValuePair<string,RtPvP2RankingData> _data in tRankingTotalList)
			{
				ulong id = 0;
				// Keys that don't parse as ulong are skipped; order follows the dictionary's
				// enumeration.
				if(!ulong.TryParse( _data.Key, out id ))
				{
					continue;
				}

				_list.Add( new LeagueRankingInfo( id, _data.Value ) );
			}
			break;
		case LeagueRankingType.TitleMy:
			foreach(KeyValuePair<string,RtPvP2RankingData> _data in tRankingAroundList)
			{
				ulong id = 0;
				if(!ulong.TryParse( _data.Key, out id ))
				{
					continue;
				}
				_list.Add( new LeagueRankingInfo( id, _data.Value ) );
			}
			break;
		case LeagueRankingType.WorldTotal:
			foreach(KeyValuePair<string,RtPvP2RankingData> _data in rRankingTotalList)
			{
				ulong id = 0;
				if(!ulong.TryParse( _data.Key, out id ))
				{
					continue;
				}
				_list.Add( new LeagueRankingInfo( id, _data.Value ) );
			}
			break;
		case LeagueRankingType.WorldMy:
			foreach(KeyValuePair<string,RtPvP2RankingData> _data in rRankingAroundList)
			{
				ulong id = 0;
				if(!ulong.TryParse( _data.Key, out id ))
				{
					continue;
				}
				_list.Add( new LeagueRankingInfo( id, _data.Value ) );
			}
			break;
		case LeagueRankingType.WorldFriend:
			foreach(KeyValuePair<string,RtPvP2RankingData> _data in rRankingFriendList)
			{
				ulong id = 0;
				if(!ulong.TryParse( _data.Key, out id ))
				{
					continue;
				}
				_list.Add( new LeagueRankingInfo( id, _data.Value ) );
			}
			break;
		case LeagueRankingType.WorldRecordTotal:
			foreach(KeyValuePair<string,RtPvP2RankingData> _data in rRankigLog)
			{
				ulong id = 0;
				if(!ulong.TryParse( _data.Key, out id ))
				{
					continue;
				}
				_list.Add( new LeagueRankingInfo( id, _data.Value ) );
			}
			break;
		}

		return _list;

	}
	
	/// <summary>
	/// dataStartUpからのデーター(u_pvp,m_pvp_open)以外でリーグ用で初期化必要な情報をクリアする(初回、タイトル変更以外)
	/// </summary>
	public void ClearLeagueNetData()
	{
		// Clears per-league network data and rankings; the three result infos are replaced with
		// new objects rather than set to null.
		m_rtpvp_open.Clear();
		u_rtpvp.Clear();
		u_rtpvpPractice = new RtPvP2PracticeData();
		
		logListCurrent.Clear();
		logListPast.Clear();
		
		
		rRankingTotalList.Clear();
		rRankingAroundList.Clear();
		rRankingFriendList.Clear();
		tRankingTotalList.Clear();
		tRankingAroundList.Clear();
		rRankigLogList.Clear();
		rRankigLog.Clear();
		
		win_result_info  = new WinResultInfoData();
		draw_result_info = new DrawResultInfoData();
		lose_result_info = new LoseResultInfoData();
	}
	
	/// <summary>
	/// dataStartUpのPostパラメータが、シーズンのタイトルと一致していてかつ、キャッシュ容量にデータが保存されている場合はキャッシュの値から取れる分を
	/// シーズン変更時に最初リーグメインに入ってくるので、シーズンIDをまたいだ時にクリアする
	/// </summary>
	public void ClearLeagueExternalDataChangeSeason()
	{
		// Clears the master caches and also the three record lists that
		// ClearLeagueExternalDataEveryTime clears.
		leagueCycleDatas.Clear();
		leagueSeasonDatas.Clear();
		leagueLeagueDatas.Clear();
		leagueTitleDatas.Clear();
		leagueTitleRewardDatas.Clear();
		leagueRankingDatas.Clear();
		leagueItemDatas.Clear();
		
		leagueLeagueTitles.Clear();
		leagueTitleLeagues.Clear();
		
		leagueRecordMatchingInfos.Clear();
		leagueRecordSeasonInfos.Clear();
		leagueRankingWorldRecordInfos.Clear();
	}
	
	public void ClearLeagueExternalDataEveryTime()
	{
		// Clears friend battle records plus the record lists shared with the season clear.
		leagueFriendBattleRecordMatchingInfos.Clear();
		
		leagueRecordMatchingInfos.Clear();
		leagueRecordSeasonInfos.Clear();
		leagueRankingWorldRecordInfos.Clear();
	}
	
	/// <summary>
	/// リーグのユーザー情報を格納(PlayerStatusDataが更新していく情報)
	/// </summary>
	/// <param name="u_status">U status.</param>
	/// <param name="isAutoSave"></param>
	public void SetLeaguePlayerData( PlayerStatusData u_status, bool isAutoSave = true)
	{
		// Back-dates the last update by the time already spent in the recovery interval; e.g.
		// recovery_time 300 and next_recovery_time 120 gives now minus 180.
		userInfo.leagueLastUpdate = TimeUtility.GetNowTime() -( (int)(u_status.league_energy_recovery_time - u_status.league_energy_next_recovery_time));
		userInfo.playerData.u_status.league_energy = u_status.league_energy;
		userInfo.playerData.u_status.league_energy_next_recovery_time = u_status.league_energy_next_recovery_time;
		userInfo.playerData.u_status.league_energy_over = u_status.league_energy_over;
		userInfo.playerData.u_status.league_energy_recovery_time = u_status.league_energy_recovery_time;
		
		// Passing false skips the save, so a caller can apply several updates before saving.
		if( isAutoSave)
			userInfo.Save(0);
	}
	
	/// <summary>
	/// リーグデータを更新
	/// </summary>
	/// <param name="u_league">U league.</param>
	public void UpdateLeaguePlayerData(Dictionary<string, RtPvP2Data> u_league)
	{
		if(!isExistOpenLeague)
			return;
		
	}
	
	/// <summary>
	/// R2PvP2Data
	/// プレイヤーデータの格納、更新を行う
	/// </summary>
	/// <param name="u_status">U status.</param>
	public void SetRtPvP2Data( PlayerStatusData u_status, bool isAutoSave = true)
	{
		// This runs before SetPlayerStatusData, so getPlayerRank and getPlayerExp still hold the
		// old values; e.g. old exp 1000 and new 1250 gives a gain of 250.
		leagueResultData.SetUserData(getPlayerRank, u_status.player_rank, u_status.player_exp - getPlayerExp, getPlayerExp);
		userInfo.SetPlayerStatusData(u_status);
		
		if( isAutoSave)
			userInfo.Save(0);
	}
	
	/// <summary>
	/// リーグのバトル関連のステージデータを返す
	/// </summary>
	public Net.StageOpenData GetLeagueStageOpenData( uint stageId )
	{
		// Returns null when startup data or its stage table is missing, and otherwise the first
		// stage with the given id or null.
		if( nm.startUpData != null && nm.startUpData.m_mission_stage_open != null )
		{
			return nm.startUpData.m_mission_stage_open.Values.FirstOrDefault(x => x.mission_stage_id == stageId);
		}
		return null;
	}
	#endregion
#endregion
}
