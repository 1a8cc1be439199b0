/*
 * Builds and runs a virtually scrolled list of achievement rewards. Initialize filters the master
 * data by received state, adds expired but still receivable entries for categories 5 and 9, and
 * orders the result: completed entries with progress records first, then the rest. Only the
 * visible rows are created up front, and UpdateList creates missing rows as the scroll position
 * changes. Each frame, Update also watches the entry with the earliest end time and opens a dialog
 * once when that time is near. Row components forward clicks back to the list so every row's new
 * mark is refreshed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 実績（報酬一覧）無限スクロール
/// </summary>
public class InfiniteScrollAchievementsRewardList : InfiniteScrollBase
{
	/// <summary>
	/// Final display order. Row listNo values index into this list, so it must not change without
	/// rebuilding the rows.
	/// </summary>
	public List<InfiniteScrollAchievementsRewardListItem.AchievementsReward> achievementsRewards; // 実績報酬リスト
	/// <summary>
	/// Entry with the smallest edDate. CheckExpired watches only this entry.
	/// </summary>
	public InfiniteScrollAchievementsRewardListItem.AchievementsReward minEndTimeAchievementsReward; // 実績終了時刻が最小
	/// <summary>
	/// Latch that lets CheckExpired open the dialog only once. Initialize resets it for each
	/// rebuild.
	/// </summary>
	private bool isExpiredDialog = false; // 有効期限ダイアログ準備状態

	/// <summary>
	/// CommonManagerプロパティ
	/// </summary>
	public CommonManager cm { get { return SingleObject<CommonManager>.instance; } }

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="_achievementsDataList"></param>
	public void Initialize(List<ExternalData.AchievementMasterOpenData> _achievementsDataList, bool isNotAchieve = true)
	{
		// プレハブ設定漏れ
		if (listItemPrefab == null)
		{
			// Without a prefab, SetItem could not create rows, so the list is left untouched.
			return;
		}
		isExpiredDialog = false;
		SetUniversalClippingPanelMode(UniversalClippingPanel.Mode.Base);
		// Clears old rows before the list is rebuilt, so stale listNo values cannot match the new
		// data.
		ResetListItems(true);
		achievementsRewards = new List<InfiniteScrollAchievementsRewardListItem.AchievementsReward>();

		List<InfiniteScrollAchievementsRewardListItem.AchievementsReward> _tmpList = new List<InfiniteScrollAchievementsRewardListItem.AchievementsReward>();

		// Category 5 is the only one that builds daily keys here, and the same value also picks
		// the key form.
		bool _isDaily = ed.achieveCategory == 5;
		List<Net.AchievementData> unAchievePercentList = ed.u_achievementList;
		foreach (var _data in _achievementsDataList)
		{
			Net.AchievementKeyData _keyData         = new Net.AchievementKeyData((uint)_data.id, _isDaily);
			bool _isReceived                        = ed.IsReceiveAchievement(_keyData);
			// With isNotAchieve true, only entries not yet received are kept; with false, only
			// received ones are kept.
			if (isNotAchieve)
			{
				if (_isReceived)
				{
					continue;
				}
			}
			if (isNotAchieve == false)
			{
				if (_isReceived == false)
				{
					continue;
				}
			}
			int _index = ed.FindIndexFromAchievementDataList(unAchievePercentList, _keyData);
			Net.AchievementData _s_data = (_index < 0) ? null : unAchievePercentList[_index];
			InfiniteScrollAchievementsRewardListItem.AchievementsReward _achievementsReward = new InfiniteScrollAchievementsRewardListItem.AchievementsReward(_data, _keyData);
			achievementsRewards.Add(_achievementsReward);
			_tmpList.Add(_achievementsReward);
		}

		// 受取期限分を追加
		List<Net.AchievementData> _expiredReceivableAchievement = ed.getExpiredReceivableAchevementList((ShinobiAchievementsAsset.AchievementsCategory)ed.achieveCategory);
		// These categories also list progress records past their receipt deadline. When Find finds
		// no master entry with that id, the reward has null master data, and isExpired is true.
		if ((ed.achieveCategory == 5) || (ed.achieveCategory == 9))
		{
			foreach (Net.AchievementData receivableData in _expiredReceivableAchievement)
			{
				// 受取期限切れの実績から対象の実績データを探して無限スクロールトラッキング
				InfiniteScrollAchievementsRewardListItem.AchievementsReward _achievementsReward = new InfiniteScrollAchievementsRewardListItem.AchievementsReward
					(
						_achievementsDataList.Find(_data => _data.id == receivableData.achievement_id),
						new Net.AchievementKeyData(receivableData.achievement_id, receivableData.daily_date)
					);

				achievementsRewards.Add(_achievementsReward);
				_tmpList.Add(_achievementsReward);
			}
		}

		// Linear search for the minimum edDate. On ties the earlier entry wins because only a
		// strict greater-than replaces it. Entries without master data report default(DateTime),
		// the smallest value, so any such entry becomes the minimum.
		for (int i = 0; i < _tmpList.Count; i++)
		{
			if (i == 0)
			{
				minEndTimeAchievementsReward = _tmpList[i];
				continue;
			}
			if (minEndTimeAchievementsReward.edDate > _tmpList[i].edDate)
			{
				minEndTimeAchievementsReward = _tmpList[i];
				continue;
			}
		}

		// 初期リスト表示件数
		max = achievementsRewards.Count;

		List<InfiniteScrollAchievementsRewardListItem.AchievementsReward> _rankingRewardList = new List<InfiniteScrollAchievementsRewardListItem.AchievementsReward>();
		List<InfiniteScrollAchievementsRewardListItem.AchievementsReward> _learningRewardList = new List<InfiniteScrollAchievementsRewardListItem.AchievementsReward>();

		// 未達成の進捗を保有するランキング報酬, 進捗のない実績報酬で振り分け
		achievementsRewards.Sort((a, b) => a.achievementsData.priority - b.achievementsData.priority);
		// Puts entries that have a progress record and pass IsCompleteAchievement in the first
		// group. All other entries go in the second group, in priority order.
		foreach (InfiniteScrollAchievementsRewardListItem.AchievementsReward _achievementsReward in achievementsRewards)
		{
			if (_achievementsReward.ExistsProgress)
			{
				Net.AchievementKeyData _keyData = new Net.AchievementKeyData((uint)_achievementsReward.achievementsData.id, _achievementsReward.achievementKeyData.daily_date);
				if (ed.IsCompleteAchievement(_keyData))
				{
					_rankingRewardList.Add(_achievementsReward);
				}
				else
				{
					_learningRewardList.Add(_achievementsReward);
				}
			}
			else
			{
				_learningRewardList.Add(_achievementsReward);
			}
		}

		// For these categories only, the first group is re-sorted by expiry instead of priority.
		if ((ed.achieveCategory == 5) || (ed.achieveCategory == 9))
		{
			// 有効期限が近い順（別の受取期限を跨ぐ場合は前者の受取期限が早い順）
			_rankingRewardList.Sort(CompareExpirationAchievement);
		}

		achievementsRewards = _rankingRewardList;
		achievementsRewards.AddRange(_learningRewardList); // 連結

		// Creates rows only for the first viewCount entries. UpdateList creates the others on
		// scroll, while SetItemSizeParameter sizes the content for all max entries.
		for (int i = 0; i < achievementsRewards.Count; i++)
		{
			if (i < table.viewCount)
			{
				SetItem(achievementsRewards[i], i);
			}
		}
		SetItemSizeParameter(max);
	}

	/// <summary>
	/// Update
	/// </summary>
	public override void Update()
	{
		base.Update();
		// An empty list skips both row updates and the expiry check.
		if (max < 1)
			return;
		UpdateList();

		CheckExpired();
	}

	/// <summary>
	/// 表示データを更新
	/// </summary>
	public void UpdateItems()
	{
		// Rebuilds with the default filter, so only entries not yet received are shown.
		Initialize(mpb.ed.getAchievementsDataList);
	}

	/// <summary>
	/// 現在のスクロール位置から表示アイテムを決定する
	/// </summary>
	public override void UpdateList()
	{
		// Rows are rebuilt only when GetIdPos changes. Comparing with beforeIdPos prevents
		// duplicate rows being created every frame.
		int _idPos = GetIdPos();

		// 前回からスクロール位置が変化していない場合、アイテムの再設定を行わない
		if (beforeIdPos == _idPos)
			return;
		beforeIdPos = _idPos;

		InfiniteScrollAchievementsRewardListItem[] _infiniteScrollAchievementsRewardListItems = table.GetComponentsInChildren<InfiniteScrollAchievementsRewardListItem>();
		// Uses the smaller of viewCount and the number of existing rows.
		int _count = (table.viewCount >= _infiniteScrollAchievementsRewardListItems.Length) ? _infiniteScrollAchievementsRewardListItems.Length : table.viewCount;
		// Covers one index before the position through position plus count minus one, clamped to
		// the list. Example: _idPos 3 and _count 5 visit indices 2 to 7.
		for (int i = _idPos - 1; i < _idPos + _count; i++)
		{
			if (i < 0)
				continue;
			if (i > max - 1)
				continue;

			InfiniteScrollAchievementsRewardListItem.AchievementsReward _achievementsReward = achievementsRewards[i];

			bool _isFind = false;
			// A row whose listNo already equals i is kept as is. Only missing indices get a new
			// row.
			foreach (InfiniteScrollAchievementsRewardListItem _infiniteScrollAchievementsRewardListItem in _infiniteScrollAchievementsRewardListItems)
			{
				// 要素が存在している場合は再設定を行わない
				if (_infiniteScrollAchievementsRewardListItem.listNo == i)
				{
					_isFind = true;
				}
			}

			if (_isFind)
				continue;
			SetItem(_achievementsReward, i);
		}
		base.UpdateList();
	}

	/// <summary>
	/// アイテム情報をセット
	/// </summary>
	/// <param name="_achievementsRewardListItem"></param>
	void SetData(InfiniteScrollAchievementsRewardListItem _achievementsRewardListItem)
	{
		// Passes the row's own stored reward to its inner item.
		_achievementsRewardListItem.item.SetData(_achievementsRewardListItem.achievementsReward);
	}

	/// <summary>
	/// アイテムを設定する
	/// </summary>
	void SetItem(InfiniteScrollAchievementsRewardListItem.AchievementsReward _achievementsReward, int _listNo)
	{
		GameObject _obj									= NGUITools.AddChild(table.gameObject, listItemPrefab);
		// Rows stack downward by index. Example: cellHeight 100, padding 10 and listNo 3 give y =
		// -330.
		Vector3 _objPos									= new Vector3(0, (float)_listNo * -(cellHeight + cellPadiding), 0);
		_obj.transform.localPosition					= _objPos;
		// Naming the object after its index ties it to its list slot.
		_obj.name										= _listNo.ToString();
		InfiniteScrollAchievementsRewardListItem _item	= _obj.GetComponent<InfiniteScrollAchievementsRewardListItem>();

		// コンポーネントが存在しない場合ｏｒ内部情報が不正な場合には生成を破棄する。
		if (_item == null || _achievementsReward == null)
		{
			Destroy(_obj);
			return;
		}

		// 更新対象の要素にデータの挿入
		_item.listNo					= _listNo;
		_item.achievementsReward		= _achievementsReward;
		_item.mParentTrans				= table.transform;
		_item.manager					= gameObject;
		_item.scrollList				= this;
		_item.UpdateTableItem();
		_item.SetData(_achievementsReward);
	}

	/// <summary>
	/// 有効期限が近い順（別の受取期限を跨ぐ場合は前者の受取期限が早い順）
	/// </summary>
	int CompareExpirationAchievement(InfiniteScrollAchievementsRewardListItem.AchievementsReward a, InfiniteScrollAchievementsRewardListItem.AchievementsReward b)
	{
		// Orders by the progress record's expire_date, earliest first. Equal date strings fall
		// back to ascending achievement id, and equal ids return 0.
		int _result = 0;

		// Records are matched on both id and daily_date, because daily entries share ids across
		// dates.
		Net.AchievementData _aData = ed.u_achievementList.Find(_data => (_data.achievement_id == a.achievementKeyData.achievement_id) && (_data.daily_date == a.achievementKeyData.daily_date));
		Net.AchievementData _bData = ed.u_achievementList.Find(_data => (_data.achievement_id == b.achievementKeyData.achievement_id) && (_data.daily_date == b.achievementKeyData.daily_date));

		if (_aData.expire_date == _bData.expire_date)
		{
			if (a.achievementKeyData.achievement_id == b.achievementKeyData.achievement_id)
			{
				return _result;
			}
			_result = (a.achievementKeyData.achievement_id <= b.achievementKeyData.achievement_id) ? -1 : 1;
			return _result;
		}

		// Differing strings are parsed as dates. For example, a record expiring the day before the
		// other sorts first with -1.
		_result = (System.DateTime.Parse(_aData.expire_date) > System.DateTime.Parse(_bData.expire_date)) ? 1 : -1;
		return _result;
	}

	/// <summary>
	/// Shows the new mark on each existing row whose achievement is not marked as seen. Category 5
	/// checks seen state by daily date plus id; other categories check by id only.
	/// </summary>
	public void UpdateNewMark(int _category)
	{
		InfiniteScrollAchievementsRewardListItem[] _infiniteScrollAchievementsRewardListItems = table.GetComponentsInChildren<InfiniteScrollAchievementsRewardListItem>();
		foreach (InfiniteScrollAchievementsRewardListItem _infiniteScrollAchievementsRewardListItem in _infiniteScrollAchievementsRewardListItems)
		{
			uint _achievementsId = _infiniteScrollAchievementsRewardListItem.achievementsReward.achievementKeyData.achievement_id;
			string _dailyDate = _infiniteScrollAchievementsRewardListItem.achievementsReward.achievementKeyData.daily_date;
			bool _visible = (_category != 5) ? !ed.userInfo.IsSawAchievements(_achievementsId) : !ed.userInfo.IsSawDailyAchievements(_dailyDate, _achievementsId);
			_infiniteScrollAchievementsRewardListItem.IsVisibleNewMark = _visible;
		}
	}

	/// <summary>
	/// 少しでも終了時刻が迫っていたらその実績情報画面に戻す
	/// </summary>
	public void CheckExpired()
	{
		// After the dialog has opened once, it stays closed until Initialize resets the latch.
		if (isExpiredDialog)
		{
			return;
		}

		if (minEndTimeAchievementsReward == null)
		{
			return;
		}

		if (minEndTimeAchievementsReward.achievementsData == null)
		{
			return;
		}

		// Only the earliest-ending entry is checked, so one near-expiry entry is enough to raise
		// the dialog.
		if (IsCloseDateTime(minEndTimeAchievementsReward))
		{
			isExpiredDialog = true;
			cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.AchievementExpired, (System.Action dialogYes) =>
			{
				// The dialog's own confirm action runs first. The return to the achievements top
				// menu happens only while mpb is set.
				dialogYes();
				if (mpb != null)
				{
					SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneAchievements, TransitMode.Achievements_PageTopMenu, false);
				}
			} );
		}
	}

	/// <summary>
	/// 残り１時間前か？（オンライン前提）
	/// </summary>
	private bool IsCloseDateTime(InfiniteScrollAchievementsRewardListItem.AchievementsReward _achievementsReward)
	{
		// Starts from the entry's end time. A completed entry with a progress record uses its
		// reward receiving deadline instead, when one is returned. ed.IsCloseDateTime makes the
		// final decision.
		System.DateTime _oneHourAgo = _achievementsReward.edDate;
		if (_achievementsReward.ExistsProgress)
		{
			bool _isComplete = ed.IsCompleteAchievement(_achievementsReward.achievementKeyData);
			if (_isComplete)
			{
				// ランキング報酬受取期限で判断
				Net.AchievementKeyData _achievementRewardKeyData = new Net.AchievementKeyData(_achievementsReward.achievementKeyData.achievement_id, _achievementsReward.achievementKeyData.daily_date);
				System.DateTime? _oneHourAgoRef = ed.GetReceivingExpiryDate(_achievementRewardKeyData);
				if (_oneHourAgoRef != null)
				{
					_oneHourAgo = _oneHourAgoRef.Value;
				}
			}
		}
		return ed.IsCloseDateTime(_oneHourAgo);
	}
}

/// <summary>
/// 実績（報酬一覧）無限スクロールアイテムクラス
/// </summary>
public class InfiniteScrollAchievementsRewardListItem : InfiniteScrollItemBase
{
	public const float LIST_ITEM_MARGIN = 140; // リストアイテムの横幅
	private Transform m_transform; // トランスフォーム

	/// <summary>
	/// Set by SetItem so a click can refresh new marks across the whole list.
	/// </summary>
	public InfiniteScrollAchievementsRewardList scrollList;

	public GameObject prefab;

	public AchievementsReward achievementsReward;

	public AchievementsRewardListItem item; // 実績アイテム

	/// <summary>
	/// Reads and writes the active state of the inner item's newMark object.
	/// </summary>
	public bool IsVisibleNewMark
	{
		get { return this.item.newMark.activeSelf; }
		set { this.item.newMark.SetActive(value); }
	}

	/// <summary>
	/// Creates the content prefab as a child at zero offset and unit scale, then caches its
	/// AchievementsRewardListItem for SetData and the new mark.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		m_transform = transform;

		GameObject _object = Instantiate(prefab) as GameObject;
		var _transform = _object.transform;
		_transform.parent = m_transform;
		_transform.localScale = Vector3.one;
		_transform.localPosition = Vector3.zero;

		item = _object.GetComponent<AchievementsRewardListItem>();
	}

	/// <summary>
	///  データ割り当て
	/// </summary>
	public void SetData(AchievementsReward _achievementsReward)
	{
		item.SetData(_achievementsReward);
	}

	/// <summary>
	/// Update
	/// </summary>
	public override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// 実績報酬アイテムが押された時の処理
	/// </summary>
	public void OnClickSelectAchievementsReward()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

		// Stores the selected id before the seen state is recorded and before the dialog opens.
		ed.achieveSelect = achievementsReward.achievementsData.id;

		cm.ConnectOpen(null);

		// Category 5 records seen state per daily date and id; other categories record it by id
		// only. This matches the checks in UpdateNewMark.
		if (achievementsReward.achievementsData.category == 5)
		{
			ed.userInfo.AddSawDailyAchievementList(achievementsReward.achievementKeyData.daily_date, (uint)achievementsReward.achievementsData.id);
		}
		else
		{
			ed.userInfo.AddSawAchievements((uint)ed.achieveSelect);
		}
		// Runs after the seen state is recorded, so the clicked row's mark is cleared.
		scrollList.UpdateNewMark(achievementsReward.achievementsData.category);

		SingleObject<TutorialManager>.instance.OpenAchievementDialog(achievementsReward.achievementsData, achievementsReward.achievementKeyData, true);
	}

	/// <summary>
	/// Pairs optional master open data with a key. Entries from the expired-receivable path may
	/// have null master data, which switches every property to fallbacks.
	/// </summary>
	[System.SerializableAttribute]
	public class AchievementsReward
	{
		private ExternalData.AchievementMasterOpenData achievementsMasterOpenData; // 実績情報
		public Net.AchievementKeyData achievementKeyData; // 実績キー情報

		public AchievementsReward(ExternalData.AchievementMasterOpenData _achievementsMasterOpenData, Net.AchievementKeyData _achievementKeyData)
		{
			achievementsMasterOpenData = _achievementsMasterOpenData;
			achievementKeyData = _achievementKeyData;
		}

		public ShinobiAchievementsData achievementsData
		{
			get
			{
				if (isExpired)
				{
					// Without master data, the settings are found in the global achievements list
					// by the key's id.
					return SingleObject<ExternalData>.instance.achievementsDataList.Find(_data => _data.id == achievementKeyData.achievement_id);
				}
				return achievementsMasterOpenData.getSettingData;
			}
		}

		/// <summary> 進捗データを保有しているか </summary>
		public bool ExistsProgress
		{
			get
			{
				List<Net.AchievementData> _unAchievePercentList = SingleObject<ExternalData>.instance.u_achievementList;
				// Progress exists when a record matches both the id and the daily_date of the key.
				Net.AchievementData _data = _unAchievePercentList.Find(_achievementData => (_achievementData.achievement_id == achievementKeyData.achievement_id) && (_achievementData.daily_date == achievementKeyData.daily_date));
				return (_data != null);
			}
		}

		/// <summary> 開始時間 </summary>
		public System.DateTime opDate
		{
			get
			{
				if (isExpired)
				{
					// Entries without master data have no schedule and report default(DateTime).
					return default(System.DateTime);
				}
				return achievementsMasterOpenData.opDate;
			}
		}

		/// <summary> 終了時間 </summary>
		public System.DateTime edDate
		{
			get
			{
				if (isExpired)
				{
					return default(System.DateTime);
				}
				return achievementsMasterOpenData.edDate;
			}
		}

		/// <summary> 報酬受取期限切れの実績チャレンジのものか </summary>
		public bool isExpired
		{
			get
			{
				// 報酬受取期限切れの実績は実績マスタの開催情報を持たないため期限切れとして判定する
				return (achievementsMasterOpenData == null);
			}
		}
	}
}
