/*
 * Describes one description entry: where it may show (transit modes, country, version), how often,
 * and which league condition gates it. Compare orders entries by sortNo and then id. Clone
 * deep-copies the nested lists and page data. IsSubState evaluates the condition chosen by
 * subState against ExternalData. When isOpen is true, several of its branches record the current
 * season in the user's saved lists, so the entry shows once per season.
 */
using System.Collections.Generic;

[System.Serializable]
public class DescriptionDisplayData
{
    // (ここから) CustomInspectorが準拠してるenumと合わせること
    public enum DialogMode
    {
        Transit,                // 遷移毎(マイページはボタン押下毎) に何かしたときに出す
        Arrange,                // サーバーデータの情報を見て出す
        RTPvPChamp_Transit,
		RTPvPChamp_Arrange
    }

    public enum DayLimitMode
    {
        None = 0,               // 指定なし
        One,                    // 指定
        Max,                    // 指定
    }

    public enum SubState
    {
        None = 0,
        LeaguePracticeVictory = 1,   // パーティプラクティスで勝利時
        LeagueRankLimited,           // リーグランク限定の対象ランク
        LeagueTitle,                 // リーグ称号を所持しているか
        LeagueSeasonType,            // リーグシーズン限定の対象となるシーズンタイプか
        LeagueFinalStatus,           // リーグ決勝進出に関する表示条件
        LeagueSpecialRule,			 // リーグ特別ルールに違反したか
        Single,						 // 個別情報
        Max,
        // After Max, so Max still counts the sub states that the inspector lists.
        DailyOnce,
    }

    // Season types as RTPvPChampSeasonData.SeasonType numbers them (seasonType is one); maxTitle
    // may also name the final-four stage.
    public enum SeasonType
    {
        Academy = 0,
        Exhibition,
        Preliminary,
        Final,
        FinalFourTournament,
    }

    public enum Country
    {
        All = 0,                //　全国共通
        JapanOnly = 1,          //　日本用
        GlobalOnly = 2,                //　グローバル用
    }
    // (ここまで) CustomInspectorが準拠してるenumと合わせること

    public bool enabled = true;
    public int id = 0;          // id
    public int country = 0;     // 海外で説明ポップアップを出せるよう追加

    public int dayLimit = (int)DayLimitMode.None;       // 0.指定なし 1:指定 2:highest
    public int count = 1;       // 出現回数制限。指定なし時0

	public string appVersion = "1.0.0";			//説明表示対象の最低バージョン

	public int subState;
	public int minRank;						//リーグ限定プラクティスの参照
	public int maxRank;						//リーグ予選トーナメントに参加したか
	public int minTitle;					//リーグ称号所持の参照
	/// <summary>
	/// For LeagueSeasonType and LeagueFinalStatus, IsSubState reads maxTitle as a season type or a
	/// final-status kind rather than a title id.
	/// </summary>
	public int maxTitle;					//やってみたときに取得した称号
	public List<int> withReadedIds = new List<int>();			//表示すべきではない説明のID群
	
    public DescriptionDisplayPageData pageData = new DescriptionDisplayPageData();
    
	public DialogMode dialogMode = DialogMode.Transit;                // モード

	public List<DescriptionDisplayTextData> textData = new List<DescriptionDisplayTextData>();

	public int sortNo = 0;

    //@breif 指定のT:GameStateBase.TransitMode が有効か.
    public bool isTransitMode(TransitMode transitMode)
    {
        return pageData.isTransitMode(transitMode);
    }

    /// <summary>
    /// Sorts ascending by sortNo and breaks ties by id: with a(sortNo 1, id 5) and b(sortNo 1, id
    /// 3) it returns 1, so b comes first; it returns 0 only when both numbers match.
    /// </summary>
    public static int Compare( DescriptionDisplayData a , DescriptionDisplayData b )
    {
        if ( a.sortNo > b.sortNo )
        {
            return 1;
        }
        if ( a.sortNo < b.sortNo )
        {
            return -1;
        }

        return CompareId( a , b );
    }

    static int CompareId( DescriptionDisplayData a , DescriptionDisplayData b )
    {
        if ( a.id > b.id )
        {
            return 1;
        }
        if ( a.id < b.id )
        {
            return -1;
        }

        return 0;
    }
	
	public DescriptionDisplayData Clone()
	{
		// MemberwiseClone copies the numbers and strings, but the three reference members would
		// still be shared, so each is replaced below with a new copy.
		DescriptionDisplayData ret = (DescriptionDisplayData)MemberwiseClone();
		ret.pageData = pageData.Clone();
		ret.textData = new List<DescriptionDisplayTextData>();
		ret.withReadedIds = new List<int>();

		foreach(DescriptionDisplayTextData data in textData)
		{
			ret.textData.Add(data.Clone());
		}

		for(int i = 0; i < withReadedIds.Count; i++)
		{
			ret.withReadedIds.Add(withReadedIds[i]);
		}

		return ret;
	}

	/// <summary>
	/// Returns whether the subState condition allows showing. isOpen means the entry is being shown
	/// now, so first-time matches get recorded. _isInfinite uses a throwaway list or skips the
	/// record, so the check can repeat.
	/// </summary>
	public bool IsSubState(uint playerRank , uint titleId , int seasonType , bool isOpen , bool _isInfinite )
	{
		ExternalData _ext = SingleObject<ExternalData>.instance;

		switch(this.subState)
		{
			//不要
			case (int)SubState.None://0:
				return true;

				//リーグ
				//やってみたら勝ち戦
			case (int)SubState.LeaguePracticeVictory://1:
				return false;

				//自分のrankが一定以下の時
			case (int)SubState.LeagueRankLimited://2:
				return IsRankLimited(playerRank);

				//リーグ取得称号
			case (int)SubState.LeagueTitle://3:
				return IsTitleLimited( titleId );

				//リーグシーズンタイプ制限
			case (int)SubState.LeagueSeasonType://4:
				bool isPoporse = false;	//目的で条件を満たすか
				//開催中最終
				if( seasonType == (int)SeasonType.Final )
				{
					// In a Final season the wanted maxTitle depends on the player:
					// FinalFourTournament before isCompleteJoinFinal is set, and Final after. Any
					// other season must equal maxTitle, e.g. seasonType 2 with maxTitle 2.
					isPoporse = !_ext.isCompleteJoinFinal ? maxTitle == (int)SeasonType.FinalFourTournament : maxTitle == (int)SeasonType.Final;
				}
				else
				{
					isPoporse = seasonType == this.maxTitle;
				}

				if( isPoporse )
				{
					uint _id = _ext.selectedSeasonId;
					// With _isInfinite the new empty list never holds the season, so this returns
					// true each time and nothing is saved.
					List<uint> pd = _isInfinite ? new List<uint>() : _ext.userInfo.leaguePorposeDialogSeasonId;

					if(!pd.Contains(_id))
					{
						if(isOpen)
						{
							pd.Add( _id );
							_ext.userInfo.Save ();
						}
						return true;
					}
					else
					{
						return false;
					}
				}
				else
				{
					return false;
				}

				//リーグ決勝情報
			case (int)SubState.LeagueFinalStatus://5:
				// Final status notices only apply during the Preliminary season.
				if( seasonType != (int)SeasonType.Preliminary )
				{
					return false;
				}

				List<uint> list = _ext.userInfo.leagueFinalStatusDialogSeasonId;
                uint _seasonId = _ext.selectedSeasonId;

				//決勝進出状況
				if(this.maxTitle == (int)NoticeLeagueFinalStatusType.DecideResult)
				{
					//進出条件が一定以下
					if(!_ext.isCompleteJoinFinal)
					{
						return false;
					}
					else
					{
						//同じデータを表示済みだったら出さない
						if( list.Contains(_seasonId) )
						{
							return false;
						}
						else
						{
							if( isOpen )
							{
								list.Add(_seasonId);
								_ext.userInfo.Save ();
							}
							return true;
						}
					}
				}//決勝チャレンジ回数勝利後
				else if(this.maxTitle == (int)NoticeLeagueFinalStatusType.CompleteChallengeFinal)
				{
					if( _ext.isRemainFinalJoinCount )
					{
						return false;
					}
					else
					{
						//進出条件を達成済み
						if( _ext.isCompleteJoinFinal )
						{
							return false;
						}
						else
						{
							//同じデータが既にあったら出さない
							if( list.Contains(_seasonId) )
							{
								return false;
							}
							else
							{
								if( isOpen )
								{
									list.Add(_seasonId);
									_ext.userInfo.Save ();
								}
								return true;
							}
						}
					}
				}
				else
				{
					return false;
				}
				//禁止カード使用告知
			case (int)SubState.LeagueSpecialRule:
			{
				bool _isRuleViolate = _ext.IsViolateSpecialRules();

				if(_isInfinite)
				{
					return _isRuleViolate;
				}
				else
				{
					// Without _isInfinite, the season is recorded at the first shown check even if
					// no rule was broken, so later checks in that season return false.
					if( !_ext.userInfo.leagueViolateRuleSeasonId.Contains(_ext.selectedSeasonId) )
					{
						if(isOpen)
						{
							_ext.userInfo.leagueViolateRuleSeasonId.Add (_ext.selectedSeasonId);
							_ext.userInfo.Save ();
						}
						return _isRuleViolate;
					}
					else
					{
						return false;
					}
				}
			}
			default:
				return true;
		}
	}

	//ランク制限にかかってるかどうか
	bool IsRankLimited( uint _playerRank )
	{
		// Returns true when the rank lies in the inclusive range minRank to maxRank: with 1 and
		// 10, rank 10 gives true and 11 gives false.
		if( _playerRank < this.minRank || _playerRank > this.maxRank )
		{
			return false;
		}
		return true;
	}

	//タイトル制限にかかってるかどうか
	bool IsTitleLimited( uint titleId )
	{
		// Same inclusive range test, on title ids, used by LeagueTitle.
		if( titleId < this.minTitle || titleId > this.maxTitle )
		{
			return false;
		}

		return true;
	}
}
