/*
 * Partial class of a scene-spanning singleton that answers game-state questions from cached server
 * and master data: league opponent data, special team rules, event and character-boost windows,
 * maintenance flags, lottery-ticket win messages, mail lists and mission or stage progress. Most
 * methods only read fields filled elsewhere (the startup data behind nm, userInfo, the progress
 * dictionaries), while a few setters write the shared state the readers use. SetLotteryTicketList
 * must run before the lottery lookups, and SetCurrentSpecialRules before IsViolateSpecialRules.
 * ClearMissionExternalData swaps every mission progress map for an empty one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using CYSAREX;
using Net;

/// <summary>
/// シーン間でやり取りする特殊なデータ
/// </summary>
public partial class ExternalData : SingleObject<ExternalData>
{
	//=========================================================================
	// リーグ
	//=========================================================================

	/// <summary>
	/// 対戦プレイヤーデータ取得
	/// </summary>
	public UserInfo.OpponentPlayerData GetOpponentPlayerData()
	{
		// Season and cycle come from the current selection; title, frame, points and player ID
		// come from the opposing league team.
		var opponentData = new UserInfo.OpponentPlayerData()
		{
			seasonId = this.selectedSeasonId,
			cycleId	 = this.selectedCycleId,
			titleId	 = this.otherLeagueTeam.titleId,
			frameId	 = this.otherLeagueTeam.frameId,
			titlePoint = this.otherLeagueTeam.titlePoint,
			opponentId = this.otherLeagueTeam.playerID,
		};
		// Only the first entry of the opponent's teamCharacters is passed on, so any other team
		// members are not carried in this data.
		opponentData.SetCharaData( this.otherLeagueTeam.teamCharacters[0] );
		return opponentData;
	}

	//=========================================================================
	// イベント
	//=========================================================================

	/// <summary>
	/// ゲリラ開催かどうか
	/// </summary>
	public bool IsGuerrilla(string hours)
	{
		// Builds a string of '1's as long as hours and compares it with hours. Only a string that
		// is all '1's gives false. For example "111" gives false and "101" gives true, and an
		// empty string also gives false.
		string base_str = string.Empty;
		base_str = base_str.PadRight( hours.Length, '1' );
		if( string.Compare( base_str, hours ) == 0) { return false; }
		else { return true; }
	}

	/// <summary>
	/// 現在の特殊ルール文字列を取得
	/// </summary>
	public string GetLinkSpecialRuleString()
	{
		// Special rules are looked up only for Prelim and Final seasons. Every other season type
		// gets the fallback language text at once.
		switch( this.selectedSeasonType )
		{
		case RTPvPChampSeasonData.SeasonType.Prelim:
		case RTPvPChampSeasonData.SeasonType.Final:
			break;
		default:
			return this.GetLanguageData( "common_name_604" );
		}
		// An empty rule list falls back to the same language text as a non-Prelim, non-Final
		// season.
		var list = this.GetCurrentSpecialRuleStrings();
		if( list.Count > 0 ) { return this.LinkSpecialRuleString( list ); }
		else { return this.GetLanguageData( "common_name_604" ); }
	}

	/// <summary>
	/// キャラブーストの開催チェック
	/// </summary>
	public bool IsCharacterBoost()
	{
		// With no startup data or no boost table, no boost is treated as running.
		if( null == this.nm || null == this.nm.startUpData || null == this.nm.startUpData.m_chara_boost )
		{
			return false;
		}

		// Each boost entry is checked on its own, and the method returns true on the first open
		// entry that includes any character in the current league team.
		foreach( var kvp in this.nm.startUpData.m_chara_boost )
		{
			var data = kvp.Value;
			// ブーストキャラIDリストを取得
			var boostCharaIds = data.chara_ids.Split(',')
				.Select( a =>
				{
					// An ID that does not parse becomes 0, so "12,x,30" yields [12, 0, 30].
					uint p = 0;
					return uint.TryParse(a, out p) ? p : 0;
				})
				.ToList();
			// キャラブーストの開催チェック
			if( !this.IsOpenDateTime( data.op_date, data.ed_date ) || boostCharaIds.Count <= 0 ) { continue; }
			// 編成キャラがブーストキャラであればtrueを返す
			var charaDatas = this.GetLeagueTeamCharaDatas( this.currentLeagueTeamNo );
			// Null slots in the team list are skipped instead of being compared.
			foreach( var charaData in charaDatas )
			{
				if( null != charaData && boostCharaIds.Contains( charaData.chara_id ) ) { return true; }
			}
		}

		// Reached when no open boost entry contains a current team character.
		return false;
	}
	/// <summary>
	/// キャラブーストの開催中かつ対象キャラであるかのチェック
	/// </summary>
	public bool IsCharacterBoostTarget(uint _charaId)
	{
		// Same parsing and date check as IsCharacterBoost, but it tests one given character ID
		// instead of the current team.
		if( null == this.nm || null == this.nm.startUpData || null == this.nm.startUpData.m_chara_boost )
		{
			return false;
		}

		foreach( var kvp in this.nm.startUpData.m_chara_boost )
		{
			var data = kvp.Value;
			// ブーストキャラIDリストを取得
			var boostCharaIds = data.chara_ids.Split(',')
				.Select( a =>
				{
					uint p = 0;
					return uint.TryParse(a, out p) ? p : 0;
				})
				.ToList();
			// キャラブーストの開催チェック
			if( !this.IsOpenDateTime( data.op_date, data.ed_date ) || boostCharaIds.Count <= 0 ) { continue; }
			// 指定キャラがブーストキャラであればtrueを返す
			if( boostCharaIds.Contains( _charaId ) ) { return true; }
		}

		// False when no open boost entry lists the character.
		return false;
	}

	//=========================================================================
	// メンテナンス
	//=========================================================================

	/// <summary>
	/// リーグメンテナンス中かどうか
	/// </summary>
	public bool IsLeagueMaintenanceOnlyUseTeam()
	{
		// The partial code counts as league maintenance for team use only. The full code is
		// checked separately in IsLeagueMaintenanceAll.
		return this.mainteFunctionStatusCodeList.Contains( StatusCode.ServiceUnavailableRtpvp2Portion );
	}
	public bool IsLeagueMaintenanceAll()
	{
		return this.mainteFunctionStatusCodeList.Contains( StatusCode.ServiceUnavailableRtpvp2 );
	}
	public bool IsLeagueMaintenance()
	{
		// True if either the partial or the full league maintenance code is present in the list.
		return this.IsLeagueMaintenanceOnlyUseTeam() || this.IsLeagueMaintenanceAll();
	}

	/// <summary>
	/// メンテナンスステータスの更新
	/// </summary>
	public void UpdateMaintenance(StatusCode _code, bool isAdd)
	{
		//登録
		if( isAdd == true )
		{
			// The Contains checks keep the list free of duplicates. Adding twice or removing a
			// missing code leaves the list unchanged.
			if( this.mainteFunctionStatusCodeList.Contains( _code ) == false ) { this.mainteFunctionStatusCodeList.Add( _code ); }
		}
		//削除
		else
		{
			if( this.mainteFunctionStatusCodeList.Contains( _code ) == true ){ this.mainteFunctionStatusCodeList.Remove( _code ); }
		}
	}

	/// <summary>
	/// リーグメンテナンスにいるかどうか
	/// </summary>
	public bool IsOnLeagueMaintenancePage()
	{
		// True when the pending transition target is one of the six listed scene IDs.
		return ( (this.transitParam.to == 3700u) || (this.transitParam.to == 3740u)
		      || (this.transitParam.to == 3738u) || (this.transitParam.to == 3741u)
		      || (this.transitParam.to == 3739u) || (this.transitParam.to == 3742u) );
	}

	/// <summary>
	/// パーツのメンテナンス処理
	/// </summary>
	public void MaintenanceFunc(params GameObject[] objList)
	{
		// A null or empty argument does nothing.
		if( null != objList && objList.Length > 0 )
		{
			foreach( var obj in objList )
			{
				// 色
				var uiWidgets = obj.GetComponentsInChildren<UIWidget>();
				if( uiWidgets != null && uiWidgets.Length > 0 )
				{
					foreach( var uiWidge in uiWidgets ){ uiWidge.color = Color.gray; }
				}
				// コリジョン
				var boxCollider_lists = obj.GetComponentsInChildren<BoxCollider>();
				if( boxCollider_lists != null && boxCollider_lists.Length > 0 )
				{
					foreach( var boxCollider in boxCollider_lists ) { boxCollider.enabled = false; }
				}
				// ボタン
				var uiTweeners = obj.GetComponentsInChildren<UITweener>();
				if( uiTweeners != null && uiTweeners.Length > 0 )
				{
					foreach( var uiTweener in uiTweeners ) { uiTweener.enabled = false; }
				}
			}
		}
	}
	/// <summary>
	/// パーツのメンテナンス無し処理
	/// </summary>
	public void NotMaintenanceFunc(params GameObject[] objList)
	{
		// Undoes MaintenanceFunc for color and colliders by setting widgets to white and enabling
		// colliders again. Tweeners are left in whatever state they are in.
		if( null != objList && objList.Length > 0 )
		{
			foreach( var obj in objList )
			{
				// 色
				var uiWidgets = obj.GetComponentsInChildren<UIWidget>();
				if( uiWidgets != null && uiWidgets.Length > 0 )
				{
					foreach( var uiWidge in uiWidgets ){ uiWidge.color = Color.white; }
				}
				// コリジョン
				var boxCollider_lists = obj.GetComponentsInChildren<BoxCollider>();
				if( boxCollider_lists != null && boxCollider_lists.Length > 0 )
				{
					foreach( var boxCollider in boxCollider_lists ) { boxCollider.enabled = true; }
				}
			}
		}
	}

	//=========================================================================
	// リーグルール
	//=========================================================================

	/// <summary>
	/// 配置された特殊ルールに違反しているかどうか
	/// </summary>
	public bool IsViolateSpecialRules()
	{
		// A null or empty rule list means no rule can be broken.
		if( null == this.teamSpecialRuleList || this.teamSpecialRuleList.Count <= 0 ) { return false; }
		for( int listIdx = 0, listSize = this.teamSpecialRuleList.Count; listIdx < listSize; ++listIdx )
		{
			// Stops at the first regulation whose IsViolate reports a breach.
			if( this.teamSpecialRuleList[listIdx].IsViolate() ) { return true; }
		}
		return false;
	}

	/// <summary>
	/// 現在のプレイリーグで有効なルールをセットする
	/// </summary>
	public void SetCurrentSpecialRules()
	{
		// Rule IDs for the current league are turned into rule data. The list is then rebuilt from
		// scratch, so rules left over from an earlier league are removed.
		var infos = this.GetLeagueSpecialRuleData( this.GetCurrentSpecialRuleIds() );
		this.teamSpecialRuleList.Clear();
		if( null != infos )
		{
			foreach( var info in infos )
			{
				// Only the Name2 and Attr states become regulation objects. Rules with any other
				// state are not added and so are never checked.
				switch( (RTPvPChampSpecialRuleAsset.StateType) info.rule.state ) 
				{
				case RTPvPChampSpecialRuleAsset.StateType.Name2:
					{
						this.teamSpecialRuleList.Add( new RTPvPChamp.Name2Reguration( info.rule.langID ) );
					}
					break;
				case RTPvPChampSpecialRuleAsset.StateType.Attr:
					{
						// Attr rules pass stateValue on as the attribute to regulate, together
						// with their language ID.
						this.teamSpecialRuleList.Add( new RTPvPChamp.AttributeRegulation( info.rule.stateValue, info.rule.langID ) );
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Exhibition season before the preliminary has ended.
	/// </summary>
	public bool is1stExhibition(RTPvPChampSeasonData.SeasonType seasonType)
	{
		return seasonType == RTPvPChampSeasonData.SeasonType.Exhibition && !this.isEndPrelim;
	}

	/// <summary>
	/// Exhibition season after the preliminary has ended and before the final has ended.
	/// </summary>
	public bool is2ndExhibition(RTPvPChampSeasonData.SeasonType seasonType)
	{
		return seasonType == RTPvPChampSeasonData.SeasonType.Exhibition && this.isEndPrelim && !this.isEndFinal;
	}

	/// <summary>
	/// Exhibition season after the final has ended.
	/// </summary>
	public bool is3rdExhibition(RTPvPChampSeasonData.SeasonType seasonType)
	{
		return seasonType == RTPvPChampSeasonData.SeasonType.Exhibition && this.isEndFinal;
	}

	public bool isRemainTimeTo( TimeSpan interval, DateTime to )
	{
		// True once now has reached to minus interval. For example, with to at 12:00 and interval
		// 30 minutes, it returns true from 11:30 onward.
		return to.Ticks - interval.Ticks <= TimeUtility.GetNow().Ticks;
	}

	public bool isEndFinal
	{
		get
		{
			// No league open data means the final is reported as not ended.
			RtPvP2OpenData openData = this.getLeagueOpenData;
			if(null == openData)	return false;
			
			// The final counts as ended only strictly after its end date.
			return TimeUtility.GetNow() > this.getLeagueOpenData.ed_date_f;
		}
	}

	//=========================================================================
	// ガチャチケット
	//=========================================================================
	public List<LotteryTicketReward> GetLotteryRewardList(uint _lottery_id)
	{
		// The reward table is keyed by the lottery ID as a string. An unknown ID gives null, so
		// callers must check for it.
		if( this.lotteryTicketRewardList.ContainsKey( _lottery_id.ToString() ) ) { return this.lotteryTicketRewardList[ _lottery_id.ToString() ]; }
		return null;
	}

	public LotteryTicketData GetLotteryTicketMasterData(uint _lottery_id)
	{
		// An unknown ID still returns a new LotteryTicketData built from that ID instead of null,
		// so the name and icon lookups below always get an object.
		var ticketData = this.lotteryTicketDataList.Find(data => data.id == _lottery_id);
		return (ticketData != null) ? ticketData : new LotteryTicketData(_lottery_id);
	}

	public string GetLotteryTicketName(uint _lottery_id)
	{
		LotteryTicketData data = this.GetLotteryTicketMasterData(_lottery_id);
		return this.rm.ed.GetLanguageData(data.nameLangId);
	}

	public int GetLotteryTicketIconId(uint _lottery_id)
	{
		LotteryTicketData data = this.GetLotteryTicketMasterData(_lottery_id);
		return data.iconName;
	}

	/// <summary>
	/// 当選情報のリストを返す
	/// </summary>
	public List<LotteryWinData> getLotteryWinList
	{
		get
		{
			// The first lottery ID met while enumerating becomes the filter. Only wins with that
			// ID are returned, so wins from other lotteries are dropped; for example IDs 5, 5, 7
			// give the two entries with 5.
			uint lottery_id = 0;
			var win_list = new List<LotteryWinData>();
			// Missing user info, player data or win table gives an empty list, never null.
			if(this.userInfo == null) return win_list;
			if(this.userInfo.playerData == null) return win_list;
			if(this.userInfo.playerData.u_lottery_win == null) return win_list;
			foreach (var result_data in this.userInfo.playerData.u_lottery_win.Values)
			{
				foreach (var m_data in result_data.Values)
				{
					if (lottery_id == 0)
					{
						lottery_id = m_data.lottery_id;
					}
					if (lottery_id == m_data.lottery_id)
					{
						win_list.Add(m_data);
					}
				}
			}
			return win_list;
		}
	}

	/// <summary>
	/// 当選した際に必要なIDをゲットする感じで
	/// </summary>
	public uint getLotteryId
	{
		get
		{
			// Returns the first non-zero lottery ID in the filtered win list, or 0 when there are
			// no wins.
			uint lottery_id = 0;
			var win_list = this.getLotteryWinList;
			foreach (var data in win_list)
			{
				if (lottery_id == 0)
				{
					lottery_id = data.lottery_id;
				}
			}
			return lottery_id;
		}
	}

	/// <summary>
	/// ガチャチケットの当選組み合わせをくっつけて返す
	/// </summary>
	public string GetLotteryWinMessage(bool _isDebug = false)
	{
		// Builds rich text with markup tags: a centered header banner, a headline with the total
		// win count, one block per ranked prize sorted by rank, then unranked prizes and a closing
		// line.
		var sb         = CYSAREX.Utility.getBuilderInstance();
		ushort atamaCount = 0;
		uint lottery_id = 0;
		var win_list   = this.getLotteryWinList;
		var reward_list = new List<LotteryTicketReward>();
		var target_list = new List<LotteryTicketReward>();
		var dummy_list = new List<LotteryTicketReward>();

		// Picks the same lottery ID that getLotteryWinList filtered on.
		foreach (var data in win_list)
		{
			if (lottery_id == 0)
			{
				lottery_id = data.lottery_id;
			}
		}
		// When there is no lottery ID, or no reward table for it, nothing is appended and the
		// builder's text is returned as is.
		if(lottery_id > 0)
		{
			reward_list = this.GetLotteryRewardList(lottery_id);
			if(reward_list != null)
			{
				LotteryTicketData m_data = this.GetLotteryTicketMasterData(lottery_id);
				foreach(var win_data in win_list)
				{
					// Adds up num across all wins. For example wins with num 2 and 3 give
					// atamaCount 5.
					for(int count=0; count < win_data.num; ++count)
					{
						atamaCount++;
					}
				}

				// No counted wins means no message at all, which is an empty string.
				if(atamaCount <= 0)
				{
					return string.Empty;
				}
				
				sb.Append("[(STYLE)Alignment=Center]");
				sb.Append( string.Format("[(2D){0}]", m_data.headerBannerName ));
				sb.Append("[(SPACE)25]");

				sb.Append("[(STYLE)Alignment=Center]");
				//	ガチャチケットの名前
				string compensationName = nm.ed.GetLanguageData(m_data.nameLangId);
				//	～のクジで
				string lotteryPrize = nm.ed.GetLanguageData("system_1075");
				// The ticket name and the prize phrase are joined first, and then the joined text
				// is used as a format string for atamaCount. The count only appears if one of
				// those language strings holds a {0} placeholder.
				string messageRow1 = string.Format("{0}{1}", compensationName, lotteryPrize);
				messageRow1 = string.Format(messageRow1, atamaCount);
				sb.AppendLine(messageRow1);

				if(win_list.Count > 0)
				{
					foreach (var data in win_list)
					{
						// Each win is expanded num times, so a win with num 3 adds three copies of
						// its reward.
						for(int count=0; count < data.num; ++count)
						{
							// The reward is matched by comparing lotteryRank with the win's
							// reward_id. Wins with no matching reward are skipped.
							var rewardData = reward_list.Find(lotteryRewardData => lotteryRewardData.lotteryRank == data.reward_id);
							if(rewardData == null)
							{
								continue;
							}
					
					
							// A rank of 0 or less marks a non-winning entry. Those are listed
							// after the ranked prizes and get no banner.
							if(rewardData.lotteryRank <= 0)
							{
								dummy_list.Add(rewardData.Clone());
							}
							else
							{
								target_list.Add(rewardData.Clone());
							}
						}
					}
				
					// Ranked prizes are sorted in ascending rank order. Rank 1 comes before rank
					// 2.
					target_list.Sort((LotteryTicketReward a, LotteryTicketReward b) => { return (int)(a.lotteryRank - b.lotteryRank); });
					foreach( var targetData in target_list )
					{
						// The rank is padded to two digits to pick the plate image name. For
						// example rank 3 gives prize_head_plate_03.
						sb.Append( string.Format("[(2D)prize_head_plate_{0:D2}]", targetData.lotteryRank ));
						sb.Append( string.Format("[(2D){0}]", targetData.bannerName ));
						sb.Append("[(SPACE)25]");
						var prizeList = targetData.GetRewardItemTypes();
						var prizeText_lists = GetLotteryCompensationTextList(prizeList);
					
						foreach( var prizeText in prizeText_lists )
						{
							sb.AppendLine(prizeText);
						}
					}
					foreach( var notLotteryData in dummy_list )
					{
						sb.Append( string.Format("[(2D)prize_head_plate_{0:D2}]", notLotteryData.lotteryRank ));
						var prizeList = notLotteryData.GetRewardItemTypes();
						var prizeText_lists = GetLotteryCompensationTextList(prizeList);
						foreach( var prizeText in prizeText_lists )
						{
							sb.AppendLine(prizeText);
						}						
					}

					//	文章上スペースがないとバランスが悪いので
					sb.Append("[(SPACE)15]");
				}

				// The closing system text is added whenever a reward table was found, even when
				// every win was skipped.
				sb.AppendLine( GetLanguageData( "system_564" ) );

			}
		}

		return sb.ToString();
	}

	/// <summary>
	/// 賞品名、個数らリストを返す
	/// </summary>
	public List<string> GetLotteryCompensationTextList(List<RewardCommon.RewardItemType> rewardItemList)
	{
		// Gives one line per reward item, except characters whose unit cannot be found, which are
		// left out. The result can therefore be shorter than the input list.
		var ret = new List<string>();
		foreach(var rewardItem in rewardItemList)
		{
			string result_text = string.Empty;
			switch ((GameConfig.PresentItemType)rewardItem.itemType)
			{
				default:
				{
					// Non-character items are formatted as name, a fixed label and the count,
					// separated by full-width spaces.
					result_text = string.Format("{0}　{1}　{2}", GetItemLanguage(rewardItem.itemType, rewardItem.value), GetLanguageData("common_name_463"), rewardItem.num);
					break;
				}
				//	キャラは星を含んだ名前を出す。
				case GameConfig.PresentItemType.Charactor:
				{
					// Character rewards look up the unit in Normal battle mode to get its rarity.
					Unit unit = GetUnit(rewardItem.value, GameConfig.BattleMode.Normal);
					if(unit == null)
					{
						// This continue belongs to the foreach, so a missing unit adds no line for
						// that item.
						continue;
					}
					// Character lines start with a star and the unit's rarity before the name.
					result_text = string.Format("★{0} {1}　{2}　{3}", unit.rare, GetItemLanguage(rewardItem.itemType, rewardItem.value), GetLanguageData("common_name_463"), rewardItem.num);
					break;
				}
			}
			ret.Add(result_text);
		}
		return ret;
	}

	/// <summary>
	/// ガチャチケットデータをセット
	/// </summary>
	public void SetLotteryTicketList( UnityEngine.Object asset )
	{
		// On a successful load both the ticket table and the reward table are replaced.
		LotteryTicketListAsset.Contents contents = this.rm.LoadSetLotteryTicketList(asset);
		if(contents != null)
		{
			this.lotteryTicketDataList = contents.tables;
			this.lotteryTicketRewardList = contents.rewards;
		}
		else
		{
			// A failed load resets only the ticket list. The reward table keeps its previous
			// contents.
			this.lotteryTicketDataList = new List<LotteryTicketData>();
		}
	}


	//=========================================================================
	// メール
	//=========================================================================

	/// <summary>
	/// 選択中メールデータを取得
	/// </summary>
	public Net.MailData selectMailData
{
		get
		{
			// Lazily creates an empty MailData, so this getter never returns null.
			if (_selectMailData == null) { _selectMailData = new Net.MailData(); }
			return _selectMailData;
		}
	}

	/// <summary>
	/// 選択中メールデータをセット
	/// </summary>
	public void SetSelectMailData(Net.MailData _MailData) { _selectMailData = _MailData; }

	/// <summary>
	/// 削除予約リストを返す
	/// </summary>
	public List<ulong> getAllDeleteMailList()
	{
		// Lists mails that are marked read locally and are not protected (protect_flag 0). No mail
		// table gives an empty list.
		List<ulong> mail_list = new List<ulong>();
		if (this.nm.mailListData != null && this.nm.mailListData.u_mail != null)
		{
			bool is_readed;
			foreach (var mData in this.nm.mailListData.u_mail.Values)
			{
				is_readed = userInfo.readedMails.Contains(mData.mail_no) ? true : false;
				if(is_readed && mData.protect_flag == 0)
				{
					mail_list.Add(mData.mail_no);
				}
			}
		}
		return mail_list;
	}

	/// <summary>
	/// 保護されているメールの数を返す
	/// </summary>
	public int getProtectMailNum
	{
		get
		{
			// Counts mails with protect_flag exactly 1. Other non-zero values are neither counted
			// here nor offered for deletion.
			int mail_num = 0;
			if (this.nm.mailListData != null && this.nm.mailListData.u_mail != null)
			{
				foreach (var mData in this.nm.mailListData.u_mail.Values)
				{
					if(mData.protect_flag == 1)
					{
						mail_num++;
					}
				}
			}
			return mail_num;
		}
	}

	/// <summary>
	/// メールを既読として登録
	/// </summary>
	public void SetMailReaded(ulong mailNo)
	{
		// The read set is saved after every add, so the state lasts across sessions.
		userInfo.readedMails.Add(mailNo);
		userInfo.Save();
	}

	//=========================================================================
	// ミッション 
	//=========================================================================

	[ContextMenu("DumpMissionClear")]
	private void DumpMissionClear()
	{
		// Editor-only dump started from the component's context menu. It writes the cached mission
		// clears and the server's clears side by side.
		var sb = CYSAREX.Utility.getBuilderInstance();

		sb.AppendLine("現在のｷｬｯｼｭしているクリア情報");

		foreach(var pair in this.playerMissions )
		{
			sb.AppendLine( string.Format("ステージ{0}\tミッション{1}\tクリア{2}\tサブミッション個数{3}"
				, pair.Key, pair.Value.mission_id, pair.Value.clear_flag, pair.Value.mission_sub.Count) );
		}

		sb.AppendLine("\n\n");
		sb.AppendLine("サーバーからのクリア情報");

		foreach( var pair in this.userInfo.playerData.u_mission )
		{
			sb.AppendLine( string.Format("キー{0}\tミッション{1}\tクリア{2}"
			                             , pair.Key, pair.Value.mission_id, pair.Value.clear_flag) );
			
		}
			
		// Application.dataPath points at the project's Assets folder in the editor, so the file
		// lands one folder above it.
		System.IO.File.WriteAllText(Application.dataPath + "/../DumpMission.txt", sb.ToString());
	}

	/// <summary>
	/// 制限付きミッションを取得する
	/// </summary>
	/// <param name="_missionId"></param>
	public LimitedMissionInfo GetLimitedMission( uint _missionId )
	{
		// Finds the limited-mission master row for the mission. It returns null when there is
		// none, and otherwise the remaining count, reset type and end time.
		LimitedMissionInfo info = null;
		MissionLimitedData user_data = null;
		foreach( var pair in nm.startUpData.m_mission_limited )
		{
			var m_data  = pair.Value;
			var id = pair.Key;
			if(m_data.mission_id == _missionId)
			{
				info = new LimitedMissionInfo();
				info.limitedCount = m_data.limited_count;
				userInfo.playerData.u_mission_limited.TryGetValue(id , out user_data);
				if( user_data != null )
				{
					DateTime now = TimeUtility.GetNow();
					// Unless reset_type is 2, a user record last updated on another day leaves the
					// full count available. For example, with limit 3 and 1 used today, 2 remain,
					// and a record from yesterday gives 3.
					if(m_data.reset_type != 2)
					{
						if(now.DayOfYear != user_data.up_date.DayOfYear || now.Day != user_data.up_date.Day)
						{
							info.count = m_data.limited_count;
						}
						else
						{
							info.count = m_data.limited_count - user_data.count;
						}
					}
					else
					{
						// For reset_type 2 the used count is always subtracted, whatever the date
						// of the last update.
						info.count = m_data.limited_count - user_data.count;
					}
					info.resetTime = user_data.up_date;
				}
				else
				{
					// No user record means nothing has been used yet, so the full limit is
					// available.
					info.count = m_data.limited_count;
				}
				info.resetType = (LimitedMissionInfo.ResetType)m_data.reset_type;
				info.EndTime = m_data.ed_date;
				return info;
			}
		}
		return null;
	}

	/// <summary>
	/// 制限付きミッションを入力
	/// </summary>
	/// <param name='_missionLimitedData'>
	/// 制限をリセッとして入れるには、GetLimitedMissionで取り出して
	/// 使用数更新して再登録をしてあげる必要あり。
	/// </param>
	public void AddOrReplaceLimitedMissionInfo( Dictionary<string, MissionLimitedData> _missionLimitedData )
	{
		// A null argument does nothing. Otherwise each entry is inserted or overwritten by key in
		// the player's limited-mission table.
		if( _missionLimitedData == null ) { return; }
		
		foreach( var item in _missionLimitedData )
		{
			var m_data  = item.Value;
			var id = item.Key;

			if(this.userInfo.playerData.u_mission_limited.ContainsKey(id))
			{
				this.userInfo.playerData.u_mission_limited[id] = m_data;
			}
			else
			{
				this.userInfo.playerData.u_mission_limited.Add(id, m_data );
			}
		}
	}
	
	public bool isRemainLimitedMissionCount(int? category = null,int? stageId=null)
	{
		// Checks the missions of a given stage, or of the currently selected stage when either
		// argument is null. It returns true if any of them can still be played.
		Dictionary<int, bool> endPointMissions;

		if (category != null && stageId != null)
		{
			endPointMissions = this.GetMissionList((GameConfig.StageCategory)(int)category, (int)stageId);
		}
		else
		{
			endPointMissions = this.GetSelectStageCategoryProgressList();
		}
		
		// A stage with no missions counts as having plays left.
		if(endPointMissions.Count == 0)
		{
			return true;
		}
		foreach( int missionId in endPointMissions.Keys)
		{
			bool is_miss = true;
			foreach( var item in this.nm.startUpData.m_mission_limited )
			{
				var missionLimited  = item.Value;
				var id = item.Key;
				// Scans the limited-mission master for this mission. Missions with no limited
				// entry leave is_miss true and so count as unlimited.
				if( missionLimited.mission_id != missionId)
				{
					is_miss = true;
					continue;
				}
				is_miss = false;
				MissionLimitedData missionLimitedUserData;
				if(this.userInfo.playerData.u_mission_limited.TryGetValue(id , out missionLimitedUserData))
				{
					// Plays are left if the used count is below the limit, or if up_date plus
					// resetTimeSpan has already passed.
					if(missionLimitedUserData.count < missionLimited.limited_count  || (missionLimitedUserData.up_date + resetTimeSpan  - TimeUtility.GetNow()).TotalSeconds <= 0)
					{
						return true;
					}
				}
				else
				{
					// No user record for a limited mission means it has not been played yet.
					return true;
				}
				// Only the first matching master row is checked for each mission.
				break;
			}
			if(is_miss)
			{
				return true;
			}
		}
		// Every mission on the stage has used up its limit.
		return false;
	}

	public Dictionary<int, bool> GetMissionList(GameConfig.StageCategory category, int _stageId )
	{
		// Categories not listed return this empty dictionary. For listed categories, a stage ID
		// missing from the map throws KeyNotFoundException.
		var endPointMissions = new Dictionary<int, bool>();


		switch( category )
		{
		case GameConfig.StageCategory.Story:
			{
				endPointMissions =this.progressStoryMissions[_stageId];
				break;
			}
		case GameConfig.StageCategory.StoryHard:
			{
				endPointMissions =this.progressHardMissions[_stageId];
				break;
			}
		case GameConfig.StageCategory.Event:
			{
				endPointMissions =this.progressEventMissions[_stageId];
				break;
			}
		case GameConfig.StageCategory.Trial:
			{
				endPointMissions = this.progressTrialMissions[_stageId];
				break;
			}
		case GameConfig.StageCategory.SideStory:
			{
				endPointMissions = this.progressSideStoryMissions[_stageId];
				break;
			}
		case GameConfig.StageCategory.SideStoryHard:
			{
				endPointMissions = this.progressSideStoryHardMissions[_stageId];
				break;
			}
		}
		return endPointMissions;
	}
	
	public Dictionary<int, bool> GetSelectStageCategoryProgressList()
	{
		Dictionary<int, bool> endPointMissions = new Dictionary<int, bool>();
		
		// Uses the category of the selected mission together with the stageId field.
		endPointMissions = this.GetMissionList((GameConfig.StageCategory)this.userInfo.selectMissionData.category , stageId);
		return endPointMissions;
	}
	
	/// <summary>
	/// もらえる報酬が報酬付のミッションのリストを返す
	/// </summary>
	public Dictionary<int, bool> getStageCategoryProgressList(GameConfig.StageCategory _category)
	{
		// Same lookup as GetMissionList, but it uses the stageId field. The side-story categories
		// check the key first and give an empty dictionary for a missing stage, while the first
		// four categories index directly and throw.
		Dictionary<int, bool> endPointMissions = new Dictionary<int, bool>();  
		
		switch( _category )
		{
		case GameConfig.StageCategory.Story:
		{
			endPointMissions =this.progressStoryMissions[this.stageId];
			break;
		}
		case GameConfig.StageCategory.StoryHard:
		{
			endPointMissions =this.progressHardMissions[this.stageId];
			break;
		}
		case GameConfig.StageCategory.Event:
		{
			endPointMissions =this.progressEventMissions[this.stageId];
			break;
		}
		case GameConfig.StageCategory.Trial:
		{
			endPointMissions =this.progressTrialMissions[this.stageId];
			break;
		}
		case GameConfig.StageCategory.SideStory:
		{
			if(this.progressSideStoryMissions.ContainsKey(this.stageId))
			{
				endPointMissions = this.progressSideStoryMissions[this.stageId];
			}
			break;
		}
		case GameConfig.StageCategory.SideStoryHard:
		{
			if(this.progressSideStoryHardMissions.ContainsKey(this.stageId))
			{
				endPointMissions =this.progressSideStoryHardMissions[this.stageId];
			}
			break;
		}
		}
		return endPointMissions;  
	}
	
	/// <summary>
	/// もらえる報酬が報酬付のステージのリストを返す
	/// </summary>
	public Dictionary<int, bool> getCategoryProgressList(GameConfig.StageCategory _category)
	{
		// Returns the live stage maps, not copies. Other categories give null.
		switch( _category )
		{
		case GameConfig.StageCategory.Story:
			{
				return this.progressStoryStages;
			}
		case GameConfig.StageCategory.StoryHard:
			{
				return this.progressHardStages;
			}
		case GameConfig.StageCategory.Event:
			{
				return this.progressEventStages;
			}
		case GameConfig.StageCategory.Trial:
			{
				return this.progressTrialStages;
			}
		case GameConfig.StageCategory.SideStory:
			{
				return this.progressSideStoryStages;
			}
		case GameConfig.StageCategory.SideStoryHard:
			{
				return this.progressSideStoryHardStages;
			}
		}
		return null;  
	}

	public bool CheckClearSideStoryStage()
	{
		// True if any side-story stage is flagged true.
		foreach (var stageData in this.progressSideStoryStages)
		{
			if (stageData.Value)
				return true;
		}
		return false;
	}

	public bool CheckClearSideStoryStage(int _stageId)
	{
		foreach (var stageData in this.progressSideStoryStages)
		{
			// The stage data is looked up inside the loop. Null data ends the search with false,
			// and otherwise the flag of the side-story entry keyed by its openStageId is returned.
			StageData data = this.GetStageData(_stageId);

			if (data == null)
				return false;

			if (data.openStageId != stageData.Key)
				continue;

			return stageData.Value;
		}
		return false;
	}

	/// <summary>
	/// ストーリー 通常 解放されているかどうか
	/// </summary>
	public bool IsReleaseStoryNormal(int _stageId)
	{
		// A stage counts as released when it has an entry in the matching mission progress map.
		// The hard and side-story variants below work the same way.
		return this.progressStoryMissions.ContainsKey(_stageId);
	}

	/// <summary>
	/// ストーリー マスター 解放されているかどうか
	/// </summary>
	public bool IsReleaseStoryHard(int _stageId)
	{
		return this.progressHardMissions.ContainsKey(_stageId);
	}
	public bool IsReleaseStoryHard()
	{
		// Overload with no argument: true when any hard stage is released.
		return this.progressHardMissions.Count != 0;
	}

	/// <summary>
	/// サイドストーリー 通常 解放されているかどうか
	/// </summary>
	public bool IsReleaseSideStoryNormal(int _stageId)
	{
		return this.progressSideStoryMissions.ContainsKey(_stageId);
	}

	/// <summary>
	/// サイドストーリー マスター 解放されているかどうか
	/// </summary>
	public bool IsReleaseSideStoryHard(int _stageId)
	{
		return this.progressSideStoryHardMissions.ContainsKey(_stageId);
	}
	public bool IsReleaseSideStoryHard()
	{
		// Overload with no argument: true when any side-story hard stage is released.
		return this.progressSideStoryHardMissions.Count != 0;
	}

	//=========================================================================
	// 設定一覧
	//=========================================================================
	public void SetMultiStampDataList(List<MultiStampData> _dataList)
	{
		// Stores the list reference as given. GetMultiStampDataList filters it later.
		this._multiStampDataList = _dataList;
	}

	public void SetGimmickDataList(List<GimmickData> _dataList)
	{
		this._gimmickDataList = _dataList;
	}

	public List<MultiStampData> GetMultiStampDataList(uint _player_rank)
	{
		// Keeps stamps that are enabled and unlocked at the player's rank, sorted by ascending
		// sortNo. For example, at rank 10 a stamp with startRank 15 is left out.
		List<MultiStampData> dataList = new List<MultiStampData>();
			
		foreach(MultiStampData data in this._multiStampDataList)
		{
			// Disabled stamps are skipped.
			if(data.enabled == 0) continue;
			
			// Stamps whose startRank is above the player's rank are skipped.
			if(_player_rank < data.startRank) continue;
			
			dataList.Add(data);
		}

		dataList.Sort((MultiStampData x , MultiStampData y) =>
		              {
						return (x.sortNo == y.sortNo) ? 0 : ((x.sortNo > y.sortNo) ? 1 : -1);
		              });

		return dataList;
	}

	public List<GimmickData> GetGimmickDataList()
	{
		// Returns a new list of only the enabled gimmicks. The stored list is not changed.
		List<GimmickData> dataList = new List<GimmickData>();
		
		foreach(GimmickData data in this._gimmickDataList)
		{
			if(!data.enabled ) continue;
			
			dataList.Add(data);
		}
		
		return dataList;
	}

	public List<DescriptionDisplayData> getEnableDescriptionDisplayDataList
	{
		get
		{
			// FindAll returns a new list holding only the enabled entries.
			return this.descriptionDisplayDataList.FindAll(data => { return data.enabled; });
		}
	}
	//---------------------------------------------------------------------
	//	ミッション
	//---------------------------------------------------------------------
	#region ミッション

	/// <summary>
	/// ミッション外部データクリア用
	/// </summary>
	private void ClearMissionExternalData()
	{
		// Resets results, battle mode, cached clears and every stage and mission progress map to
		// new empty instances. Lookups by stage ID then find nothing until the maps are filled
		// again.
		this.missionResultData 				= new MissionResultData();
		this.sroadResultData				= new SRoadResultData();
		this.subMissionAchievementInfo		= new SubMissionAchievementInfo();

		this.battleMode						= GameConfig.BattleMode.Normal;

		this.playerMissions					= new Dictionary<uint, MissionClearData>();

		this.progressStoryStages				= new Dictionary<int, Boolean>();
		this.progressStoryMissions				= new Dictionary<int, Dictionary<int, Boolean>>();
	
		this.progressHardStages					= new Dictionary<int, Boolean>();
		this.progressHardMissions				= new Dictionary<int, Dictionary<int, Boolean>>();
	
		this.progressEventStages				= new Dictionary<int, Boolean>();
		this.progressEventMissions				= new Dictionary<int, Dictionary<int, Boolean>>();
		
		this.progressTrialStages				= new Dictionary<int, Boolean>();
		this.progressTrialMissions				= new Dictionary<int, Dictionary<int, Boolean>>();
	
		this.progressSRoadStages				= new Dictionary<int, Boolean>();
		this.progressSRoadMissions				= new Dictionary<int, Dictionary<int, Boolean>>();

		this.progressSideStoryStages			= new Dictionary<int, Boolean>();
		this.progressSideStoryMissions			= new Dictionary<int, Dictionary<int, Boolean>>();

		this.progressSideStoryHardStages		= new Dictionary<int, Boolean>();
		this.progressSideStoryHardMissions		= new Dictionary<int, Dictionary<int, Boolean>>();
	
		this.missionAssetBundle					= null;
	}

	/// <summary>
	/// ミッションIDから現在挑戦中のステージデータ取得
	/// </summary>
	/// <returns>取得できない場合はnull</returns>
	public StageData GetCacheStageData( uint _mission_id )
	{
		// Scans the stage groups in order and returns the first stage whose mission list contains
		// the ID.
		for( int i=0; i<stageInfo.stages.Count; i++ )
		{
			for( int j=0; j<stageInfo.stages[i].stageList.Count; j++ )
			{
				if( stageInfo.stages[i].stageList[j].missionList.Contains( _mission_id ) )
				{
					return stageInfo.stages[i].stageList[j];
				}
			}
		}

		return null;
	}


	/// <summary>
	/// ミッショングループによる開催チェック
	/// </summary>
	private bool IsOpenMissionGroup(StageOpenData _openData)
	{
		// The group_ids character at position group_id - 1 decides access. For example, group 2
		// with "0110" reads '1' and is open. A group beyond the string, a group of 0 or less, or
		// any exception all give false.
		try
		{
			//-------------------------------------------------
			// ユーザーのグループ番号を取得（1スタート）
			int user_group = this.userInfo.playerData.group_id;
			
			//-------------------------------------------------
			// グループによる開放指定ベース文字列（1開放、0未開放）
			char[] base_ch = _openData.group_ids.ToCharArray();
			
			//-------------------------------------------------
			// 配列の範囲外は未開放
			if(user_group > base_ch.Length) return false;
			
			//-------------------------------------------------
			// 判定（-1はしないと1を足してる分ズレる）
			return base_ch[user_group - 1] == '1' ? true : false;
			
			//-------------------------------------------------
		}
		catch (Exception e){}
		return false;
		
	}
	
	/// <summary>
	/// 曜日指定による開催チェック
	/// </summary>
	public bool IsOpenWeek(StageOpenData _openData)
	{
		// DayOfWeek runs from Sunday = 0, so the day indexes the weeks string directly. For
		// example, Tuesday reads index 2. Any index outside the string ends in false, through
		// either the length test or the catch.
		try
		{
			//-------------------------------------------------
			// 今曜日を取得
			int base_day = (int)TimeUtility.GetNow().DayOfWeek;
			
			//-------------------------------------------------
			// 開催指定曜日ベース文字列（先頭から、日、月、火、水、木、金、土 1開催、0未開催）
			char[] base_ch = _openData.weeks.ToCharArray();
			
			//-------------------------------------------------
			// 配列の範囲外は未開催
			if(base_day > base_ch.Length) return false;
			
			//-------------------------------------------------
			// 判定
			return base_ch[base_day] == '1' ? true : false;
			
			//-------------------------------------------------
		}
		catch (Exception e){}
		return false;
		
	}

	/// <summary>
	/// 時間による開催チェック
	/// </summary>
	public bool IsOpenHours(StageOpenData _openData)
	{
		// The current hour, 0 to 23, indexes the hours string. For example, at 14:xx character 14
		// decides. Out-of-range indexes end in false, as in IsOpenWeek.
		try
		{
			//-------------------------------------------------
			// 今の時間を取得
			int base_hour = TimeUtility.GetNow().Hour;

			//-------------------------------------------------
			// 開催指定時間ベース文字列（先頭から、時間、1開催、0未開催）
			char[] base_ch = _openData.hours.ToCharArray();

			//-------------------------------------------------
			// 配列の範囲外は未開催
			if(base_hour > base_ch.Length) return false;
			
			//-------------------------------------------------
			// 判定
			return base_ch[base_hour] == '1' ? true : false;

			//-------------------------------------------------
		}
		catch (Exception e){}
		return false;

	}
	
	public bool IsOpenReview()
	{
		// A mission other than the review mission always allows review. Only the review mission
		// itself is passed to the user's own check.
		if(playerParamInfo.reviewMissionId != userInfo.missionId)
		{
			return true;
		}
		
		return userInfo.OpenApplicationReview();
	}
	#endregion

	/// <summary>
	/// ゲリラ開催かどうか
	/// </summary>
	public bool IsGuerrilla(StageOpenData _openData)
	{
		// Same all-'1' test as the string overload, applied to the stage's hours.
		string base_str = string.Empty;
		base_str = base_str.PadRight(_openData.hours.Length, '1');
		if(string.Compare(base_str, _openData.hours) == 0)
		{
			return false;
		}
		else
		{
			return true;
		}
	}

	/// <summary>
	/// デイリー期間限定かどうかを取得
	/// </summary>
	public bool IsDailyMission(StageOpenData _openData)
	{
		// Same all-'1' test applied to weeks. Any day marked '0' makes the mission a daily limited
		// one, and an empty string gives false.
		string base_str = string.Empty;
		base_str = base_str.PadRight(_openData.weeks.Length, '1');
		if(string.Compare(base_str, _openData.weeks) == 0)
		{
			return false;
		}
		else
		{
			return true;
		}
	}
}
