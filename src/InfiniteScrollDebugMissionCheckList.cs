/*
 * Edits stage clear flags for debugging, by category. SetCategory lights the chosen category
 * button, and ResetStageList builds one row per normal stage, paired with a Hard stage that has
 * the same name id. LoadStageProgress then reads current progress into sourceStageProgress and a
 * working copy, modStageProgress. A checkbox change calls UpdateCheckList, which copies every
 * checkbox into the copy, applies the cascade rules and has UpdateUIView redraw the boxes. The OK
 * button is enabled while any flag differs from the loaded state. UpdateList adds rows as the view
 * scrolls, as in the other debug lists.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class InfiniteScrollDebugMissionCheckList : InfiniteScrollBase
{
	/// <summary>
	/// Used instead of listItemPrefab whenever IsNormalHard is true, so those rows carry a Hard
	/// checkbox.
	/// </summary>
	public GameObject listItemPrefabNormalHard;

	public List<InfiniteScrollDebugMissionCheckListItem.Menu> menus;
	public DebugAPIPageManager debugAPIPageManager;
	public int stageNum = 0;

	public List<StageData> stageList = new List<StageData>();
	public List<StageData> hardStageList = new List<StageData>();

	/// <summary>
	/// sourceStageProgress holds the progress as loaded and modStageProgress the edited copy; both
	/// are keyed by stage id.
	/// </summary>
	public Dictionary<int, bool> sourceStageProgress = new Dictionary<int, bool>();
	public Dictionary<int, bool> modStageProgress = new Dictionary<int, bool>();

	/// <summary>
	/// 0 is Story, 1 SideStory, 2 Event and 3 Trial, as mapped in ResetStageList and
	/// LoadStageProgress.
	/// </summary>
	public int selectedCategory = 0;

	//===============================================
	//UnityMethod
	//===============================================
	public void Initialize()
	{
		if (listItemPrefab == null) return;

		// Opening the editor always starts on the Story category.
		SetCategory(0);
	}

	public override void Update()
	{
		base.Update();
		if (max > 0)
		{
			UpdateList();
		}
	}

	/**-------------------------------カテゴリボタン処理-------------------------------**/

	public void OnClickStoryButton()
	{
		SetCategory(0);
	}

	public void OnClickSideStoryButton()
	{
		SetCategory(1);
	}

	public void OnClickEventButton()
	{
		SetCategory(2);
	}

	public void OnClickTrialButton()
	{
		SetCategory(3);
	}

	public void SetCategory(int category)
	{
		selectedCategory = category;

		// カテゴリボタン反映
		var buttons = debugAPIPageManager.dataPageModMissionIndividual.categoryButtons;
		for (int i = 0; i < buttons.Length; ++i)
		{
			// Only the selected category's button is lit.
			buttons[i].SetActive(i == category);
		}

		// リストアイテム生成
		ResetStageList();
	}

	/// <summary>
	/// Only Story makes a check cascade to the other rows in UpdateCheckList.
	/// </summary>
	public bool IsAutoCheck() // 難易度同時制御フラグ
	{
		switch (selectedCategory)
		{
			case 0: return true;
			case 1: return false;
			case 2: return false;
			case 3: return false;
		}
		return false;
	}

	/// <summary>
	/// Story and SideStory have a Hard column; every other value, including values outside 0-3,
	/// gives false.
	/// </summary>
	public bool IsNormalHard() // 難易度ありかどうか
	{
		switch (selectedCategory)
		{
			case 0: return true;
			case 1: return true;
			case 2: return false;
			case 3: return false;
		}
		return false;
	}

	public void ResetStageList()
	{
		// プレハブリセット
		ResetListItems(true);
		stageList = new List<StageData>();
		hardStageList = new List<StageData>();

		// ステージデータ取得
		switch (selectedCategory)
		{
			case 0:
				{
					stageList.AddRange(ed.GetStageDatas(GameConfig.StageCategory.Story));
					hardStageList.AddRange(ed.GetStageDatas(GameConfig.StageCategory.StoryHard));
				}
				break;
			case 1:
				{
					stageList.AddRange(ed.GetStageDatas(GameConfig.StageCategory.SideStory));
					hardStageList.AddRange(ed.GetStageDatas(GameConfig.StageCategory.SideStoryHard));
				}
				break;
			case 2:
				{
					stageList.AddRange(ed.GetStageDatas(GameConfig.StageCategory.Event));
				}
				break;
			case 3:
				{
					stageList.AddRange(ed.GetStageDatas(GameConfig.StageCategory.Trial));
				}
				break;
		}

		stageNum = stageList.Count;
		max = stageList.Count;
		menus = new List<InfiniteScrollDebugMissionCheckListItem.Menu>();

		// ステージ名取得
		foreach (var stage in stageList)
		{
			var name = string.Empty;
			switch (selectedCategory)
			{
				// For example, publicID 7 renders as "STAGE 07" followed by the localized stage
				// name.
				case 0: name = string.Format("STAGE {0:D2} {1}", stage.publicID, ed.GetLanguageData(stage.langStageNameId)); break;
				case 1: name = string.Format("外伝 {0}", ed.GetLanguageData(stage.langStageNameId)); break;
				case 2: name = string.Format("{0}", ed.GetLanguageData(stage.langStageNameId)); break;
				case 3: name = string.Format("{0}", ed.GetLanguageData(stage.langStageNameId)); break;
			}

			var stageIds = new List<int>();
			stageIds.Add(stage.id);
			// Find returns the first Hard stage with the same name id, and a normal stage without
			// one gets a single id.
			var hardStage = hardStageList.Find(s => s.langStageNameId == stage.langStageNameId);
			if (hardStage != null)
			{
				stageIds.Add(hardStage.id);
			}
			
			// publicID becomes the row's menuId, which UpdateCheckList compares to order the
			// cascade.
			var itemData = new MenuListItemData(stage.publicID, stage.publicID, MenuListItemData.RomType.All, name, string.Empty);
			var m = new InfiniteScrollDebugMissionCheckListItem.Menu(itemData, stageIds.ToArray());
			menus.Add(m);
		}

		// Unlike the other debug lists, every row is created here, not just the visible ones,
		// because UpdateCheckList and UpdateUIView read listItem on each menu and only SetItem
		// sets it.
		for (int i = 0; i < max; i++)
		{
			if (i >= menus.Count) break;

			var menu = menus[i];
			SetItem(menu, i);
		}

		//以下メインスクロール時とかの処理
		offsetHeight = 50f;
		SetItemSizeParameter(max);

		// Progress is loaded after all rows exist, so the UpdateUIView call inside can write into
		// every checkbox.
		LoadStageProgress();
	}

	public override void UpdateList()
	{
		int getPos = GetIdPos(false);

		if (beforeIdPos == getPos) return;
		beforeIdPos = getPos;

		//その瞬間の、スクロール範囲の中にあるアイテムオブジェクトを全部とる
		var infiniteScrollList = table.GetComponentsInChildren<InfiniteScrollDebugMissionCheckListItem>();

		//スクロール範囲内のアイテムオブジェクト数分描画
		int d = (table.viewCount <= infiniteScrollList.Length) ? infiniteScrollList.Length : stageNum;
		max = menus.Count;
		for (int n = getPos - 1; n < (getPos + d); ++n)
		{
			if (n < 0)
			{
				continue;
			}
			if (n > max - 1)
			{
				continue;
			}

			//最大数以下なら、表示
			var menu = menus[n];
			bool isFindFlag = false;

			foreach (var child in infiniteScrollList)
			{
				if (child.listNo == n)
				{
					isFindFlag = true;
				}
			}

			if (isFindFlag) continue;

			//n番目にすでにプレハブがあったらとばす
			SetItem(menu, n);
		}
		// Content height is 125 per stage, so 20 stages give 2500.
		table.totalHeight = (int)(125 * stageNum);
	}

	//===============================================
	//PrivateMethod
	//===============================================
	private void SetItem(InfiniteScrollDebugMissionCheckListItem.Menu _menu, int _listNo)
	{
		if (listItemPrefab == null) return;
		// The null check above tests only listItemPrefab, even when the Normal/Hard prefab is
		// chosen.
		var prefab = IsNormalHard() ? listItemPrefabNormalHard : listItemPrefab;
		var menuPrefab = NGUITools.AddChild(table.gameObject, prefab);
		var squarePos = new Vector3(0f, (float)((-30f) + (_listNo * -(cellHeight + cellPadiding))) + 0f, 0f);
		menuPrefab.transform.localPosition = squarePos;

		//プレハブにコンポーネント用スクリプトつける 
		var sampleScript = menuPrefab.GetComponent<InfiniteScrollDebugMissionCheckListItem>();

		//プレハブのディレクトリ名をIDに変更
		menuPrefab.name = _listNo.ToString();

		if (sampleScript == null || _menu == null)
		{
			DestroyObject(menuPrefab);
			return;
		}

		sampleScript.listNo = _listNo;
		sampleScript.menu = _menu;
		// This back-reference lets UpdateCheckList and UpdateUIView reach the row's checkboxes
		// through the menu.
		sampleScript.menu.listItem = sampleScript;
		sampleScript.mParentTrans = (table.transform as Transform);
		sampleScript.manager = this.gameObject;
		sampleScript.scrollList = this;
		sampleScript.UpdateTableItem();
		sampleScript.SetData(_menu.itemData.menuId, _menu.itemData.langId, ref debugAPIPageManager);
	}

	public void UpdateCheckList(int menuId, int flagId)
	{
		// 一旦リストを更新
		{
			// The current state of every checkbox is copied into modStageProgress first, so the
			// cascade starts from the latest clicks.
			foreach (var item in menus)
			{
				for (int n = 0; n < item.stageIds.Length; ++n)
				{
					modStageProgress[item.stageIds[n]] = item.listItem.checkList.GetCheckFlagAt(n);
				}
			}
		}

		// ステージごとの挙動処理
		foreach (var item in menus)
		{
			// 難易度同時制御
			if (IsAutoCheck() && IsNormalHard())
			{
				// NOTE: Normalを制御する
				if (flagId == 0 || flagId == 2)
				{
					// For example, with menuId 5 and flagId 0, rows with a menuId below 5 get
					// Normal on, rows above 5 get it off, and row 5 keeps its clicked value. The
					// order is by publicID, not by list position.
					if (item.itemData.menuId < menuId)
					{
						modStageProgress[item.stageIds[0]] = true;
					}
					if (item.itemData.menuId > menuId)
					{
						modStageProgress[item.stageIds[0]] = false;
					}
				}

				// NOTE: Hardを制御する
				if ((flagId == 1 || flagId == 2) && item.stageIds.Length > 1)
				{
					// Same rule for Hard; rows without a Hard id at index 1 are skipped.
					if (item.itemData.menuId < menuId)
					{
						modStageProgress[item.stageIds[1]] = true;
					}
					if (item.itemData.menuId > menuId)
					{
						modStageProgress[item.stageIds[1]] = false;
					}
				}
			}

			// NOTE: NormalがOFFだったらHardもOFFにしとく
			if (IsNormalHard())
			{
				// This runs for Story and SideStory even without auto-check, so unchecking a row's
				// Normal also clears its Hard.
				if (!modStageProgress[item.stageIds[0]] && item.stageIds.Length > 1)
				{
					modStageProgress[item.stageIds[1]] = false;
				}
			}
		}



		// ひとまず変更した結果を反映
		UpdateUIView();
	}

	/// <summary>
	/// リスト View を変更データに従って反映しなおす
	/// </summary>
	public void UpdateUIView()
	{
		foreach (var item in menus)
		{
			for (int n = 0; n < item.stageIds.Length; ++n)
			{
				// n indexes both stageIds and the checkboxes, so box 0 shows Normal and box 1
				// shows Hard.
				item.listItem.checkList.SetCheckFlagAt((uint)n, modStageProgress[item.stageIds[n]]);
			}
		}

		// The OK button is enabled only while some flag differs from the loaded state.
		debugAPIPageManager.dataPageModMissionIndividual.SetOkButton(IsAnyStageChanged());
	}

	/// <summary>
	/// ステージの状態が1つでも変更があったか
	/// </summary>
	/// <returns>変更があるか</returns>
	public bool IsAnyStageChanged()
	{
		// Keys of modStageProgress come from the copy of sourceStageProgress or from listed stage
		// ids, both of which are source keys, so the lookup finds each one.
		foreach (var key in modStageProgress.Keys)
		{
			if (sourceStageProgress[key] != modStageProgress[key])
			{
				return true;
			}
		}
		return false;
	}

	public void LoadStageProgress()
	{
		// Every listed Normal and Hard id starts as false; a stage id listed twice makes Add throw
		// ArgumentException.
		sourceStageProgress.Clear();
		foreach (var stage in stageList)
		{
			sourceStageProgress.Add(stage.id, false);
		}
		foreach (var stage in hardStageList)
		{
			sourceStageProgress.Add(stage.id, false);
		}

		var dic = new Dictionary<int, bool>();
		switch (selectedCategory)
		{
			case 0: dic = GetStageProgress(GameConfig.StageCategory.Story, GameConfig.StageCategory.StoryHard); break;
			case 1: dic = GetStageProgress(GameConfig.StageCategory.SideStory, GameConfig.StageCategory.SideStoryHard); break;
			case 2: dic = GetStageProgress(GameConfig.StageCategory.Event); break;
			case 3: dic = GetStageProgress(GameConfig.StageCategory.Trial); break;
		}
		// Loaded progress overrides the false defaults, and ids that are not in the lists are
		// added as well.
		foreach (var pair in dic)
		{
			sourceStageProgress[pair.Key] = pair.Value;
		}

		// The copy constructor keeps later edits out of sourceStageProgress, which
		// IsAnyStageChanged compares against.
		modStageProgress = new Dictionary<int, bool>(sourceStageProgress);

		UpdateUIView();
	}

	public Dictionary<int, bool> GetStageProgress(params GameConfig.StageCategory[] categories)
	{
		// Fetches one progress dictionary per category and merges them into one.
		Dictionary<int, bool>[] dics = new Dictionary<int, bool>[categories.Length];
		for (int i = 0; i < categories.Length; ++i)
		{
			dics[i] = ed.getCategoryProgressList(categories[i]);
		}
		return MergeDictionary(dics);
	}

	public Dictionary<TKey, TValue> MergeDictionary<TKey, TValue>(params Dictionary<TKey, TValue>[] dictionaries)
	{
		// With no dictionaries the result is null.
		if (dictionaries.Length < 1)
		{
			return null;
		}
		// The first dictionary is copied and the others are added with Add, so a key present in
		// two of them throws ArgumentException.
		var merged = new Dictionary<TKey, TValue>(dictionaries[0]);
		for (int i = 1; i < dictionaries.Length; ++i)
		{
			dictionaries[i].ToList()
				.ForEach(kvp => merged.Add(kvp.Key, kvp.Value));
		}
		return merged;
	}

}
