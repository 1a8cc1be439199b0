/*
 * Builds and drives the gacha screen: a vertical roll list of gacha entries, a matching banner
 * strip, the confirmation pages and the buttons that start each kind of draw. Start waits for
 * common initialisation, registers seven page objects, instantiates two roll lists, then
 * SetGashaData fills the shared gashaListItem list from start-up data and SetBannerGashaData makes
 * one banner per entry, so the two must run in that order. Nested page classes read their
 * serialised data blocks through gpm and switch on mpb.transitMode, while the manager keeps the
 * page-mode and ticket-availability fields that the switch button and arrow handlers read. Every
 * draw handler sends a request and, when the response passes IsGashaResponseOk, plays a sound and
 * loads the gacha view scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static Easing;
using Net;

public class GashaPageManager : ManagerPageBase
{
	//.文字などはこのページのみこれで大丈夫

	//最初のページ
	public Transform rootPageGashaTop;
	//チケットガシャで表示するページ一覧
	public Transform rootPageFriendGashaConfirm;
	public Transform rootPageRareGashaConfirm;
	public Transform rootPageEventGashaConfirm;
	public Transform rootPageTutorialGashaConfirm;
	public Transform rootPageTicketGashaConfirm;
	public Transform rootPageTicketGashaTop;

	//初期データ.
	public DataGashaData dataGashaData;
	public DataGashaData dataGashaData_2;
	public GameObject PageGashaTopObject;
	public GameObject PageTicketGashaTopObject;
	public GameObject PageTicketGashaConfirmObject;
	public GameObject PageTutorialGashaConfirmObject;
	public GameObject PageEventGashaConfirmObject;
	public GameObject PageRareGashaConfirmObject;
	public GameObject PageFriendConfirmObject;
	private ChangeGashaPageMode ChangeGashaPagemode;
	private TicketGashaDataState TicketGashaDatastate;
	public GameObject GashaStartButtun;
	//このシーンに表示している、ボタンをまとめてる変数.
	public GameObject ButtonChangeButonObject;
	public BoxCollider ButtonChangeButon_Collider;
	public UISprite ButtonChangeButtonUiPanel;
	public GameObject Jewel_FPoint;
	public GameObject Ticket;
	//ガチャデータ（色んなガチャを纏めている）
	public DataEventGashaConfirmData dataEventGashaConfirmData;
	public DataPageFriendGashaConfirmData dataPageFriendGashaConfirmData;
	public DataPageGashaTop dataPageGashaTop;
	public DataRareGashaConfirmData dataRareGashaConfirmData;
	public DataPageTicketGashaConfirmData dataPageTicketGashaConfirmData;
	public DataPageTicketGashaTop dataPageTicketGashaTop;
	public DataTutorialGashaConfirmData dataTutorialGashaConfirmData;
	//チュートリアルでも使う
	#region Start
	//チュートリアルでも使う.
	IEnumerator Start()
	{
		// ConnectOpen is paired with the ConnectClose further down, so it stays open through the
		// wait and the whole list build. The loop yields one frame at a time until
		// SceneManager.isInitializeCommon turns true; if it never does, the rest of Start never
		// runs.
		cm.ConnectOpen();
		while (!SceneManager.isInitializeCommon) {
			yield return null;
		}

		//.ページ追加
		pages.AddPage(new PageGashaTop(this, rootPageGashaTop));
		//.friendガチャ.
		pages.AddPage(new PageFriendGashaConfirm(this, rootPageFriendGashaConfirm));
		//.rareガチャ
		pages.AddPage(new PageRareGashaConfirm(this, rootPageRareGashaConfirm));
		//.イベントガチャ
		pages.AddPage(new PageEventGashaConfirm(this, rootPageEventGashaConfirm));
		//.チュートリアルガチャ
		pages.AddPage(new PageTutorialGashaConfirm(this, rootPageTutorialGashaConfirm));
		//.ticketガチャ.
		pages.AddPage(new PageTicketGashaConfirm(this, rootPageTicketGashaConfirm));
		//.ticketガチャ.
		pages.AddPage(new PageTicketGashaTop(this, rootPageTicketGashaTop));
		//.ガチャ初期作成.
		//.ガチャの初期作成から.
		GameObject rollListGameObject = (GameObject)Instantiate(dataGashaData.gashaRollListPrefab);
		// The roll list for the main top page is parented under rootPageGashaTop and reset to unit
		// scale at the local origin, then its adviser and contents transform are stored in
		// dataGashaData so SetGashaData can parent entries there.
		Transform rollListGameObject_transform = rollListGameObject.transform;
		rollListGameObject_transform.parent = rootPageGashaTop;
		rollListGameObject_transform.localScale = Vector3.one;
		rollListGameObject_transform.localPosition = new Vector3(0f, 0f);
		dataGashaData.rollListAdviser = rollListGameObject.GetComponent<GashaRollListAdviser>();
		dataGashaData.listContents = dataGashaData.rollListAdviser.contents;
		// The adviser gets the top page's arrow buttons so the roll list and OnClickTopArrowButton
		// / OnClickBottomArrowButton work on the same objects.
		dataGashaData.rollListAdviser.topArrowButton = dataPageGashaTop.topArrowButton;
		dataGashaData.rollListAdviser.bottomArrowButton = dataPageGashaTop.bottomArrowButton;

		// A second roll list is built the same way under rootPageTicketGashaTop and stored in
		// dataGashaData_2, with the ticket top page's arrow buttons.
		GameObject rollListGameObject_2 = (GameObject)Instantiate(dataGashaData_2.gashaRollListPrefab);
		Transform rollListGameObject_2_transform = rollListGameObject_2.transform;
		rollListGameObject_2_transform.parent = rootPageTicketGashaTop;
		rollListGameObject_2_transform.localScale = Vector3.one;
		rollListGameObject_2_transform.localPosition = new Vector3(0f, 0f);
		dataGashaData_2.rollListAdviser = rollListGameObject_2.GetComponent<GashaRollListAdviser>();
		dataGashaData_2.listContents = dataGashaData_2.rollListAdviser.contents;
		dataGashaData_2.rollListAdviser.topArrowButton = dataPageTicketGashaTop.topArrowButton;
		dataGashaData_2.rollListAdviser.bottomArrowButton = dataPageTicketGashaTop.bottomArrowButton;
		//.ガチャの初期作成まで.
		dataGashaData.rollListAdviser.wrapContent.enabled = false;
		dataGashaData_2.rollListAdviser.wrapContent.enabled = false;
		// The top arrows start hidden because the list starts on its first entry, where there is
		// nothing above to scroll to.
		dataPageGashaTop.topArrowButton.SetActive(false);
		dataPageTicketGashaTop.topArrowButton.SetActive(false);
		// SetBannerGashaData makes one banner for each entry of dataPageGashaTop.gashaListItem, so
		// it must come after SetGashaData has filled that list.
		SetGashaData();
		SetBannerGashaData();	
		cm.ConnectClose();
		// The page-switch button starts at alpha 0 with its collider off;
		// ButtonChangeButtonProcessing fades it in later.
		ButtonChangeButtonHide();
		// isStartDone lets OnEnable run the fade-and-transit step on later enables, while this
		// first one is handled by the fade-out callback below.
		isStartDone = true;

		cm.SceneFadeOut(delegate() {
			// The first page comes from CheckStartTransitMode, given Gasha_Top as the default and
			// ed.transitParam; isReady is only set once the fade-out callback has run.
			TransitPage(CheckStartTransitMode(TransitMode.Gasha_Top, ed.transitParam));
			isReady = true;

		});
	}
	#endregion Start
	//.ガチャの初期情報作成のまとめ.
	#region SetGachaData
	//ガチャの初期情報作成のまとめ.
	public void SetGashaData()
    {
		//プレイヤーデータの初期化
		dataGashaData.ResetOpenGashaIdDataList();
		// Rebuilds the top list from scratch: clears the open-id table, destroys old entries,
		// creates entries for every open gacha, sorts them and lays them out. no counts created
		// entries and is passed to Initialize as no - offset, where offset is the number of rare
		// plus friend master records; with 3 rare and 2 friend records the first entry gets -5,
		// the next -4, and so on.
		int no = 0;
		int offset = nm.startUpData.m_gasha_rare.Values.Count + nm.startUpData.m_gasha_friend.Values.Count;

		// Old entries are unparented and destroyed at once, so this pass never counts them; both
		// lists are then cleared, and the ticket top list stays empty after this method.
		foreach (GashaListItem obj in dataPageGashaTop.gashaListItem) {
			obj.transform.parent = null;
			DestroyImmediate(obj.transform.gameObject);
		}
		dataPageGashaTop.gashaListItem.Clear();

		foreach (GashaListItem obj in dataPageTicketGashaTop.gashaListItem) {
			obj.transform.parent = null;
			DestroyImmediate(obj.transform.gameObject);
		}
		dataPageTicketGashaTop.gashaListItem.Clear();

		// チュートリアルならチュートリアルガチャのみ作成
		if (ed.isTutorialOpen) {
			// In the tutorial, only rare records of type 3 whose open window includes now become
			// entries, and the ticket state field is left untouched.
			foreach (GashaRareData rareData in nm.startUpData.m_gasha_rare.Values) {
				if (rareData == null) {
					continue;
				}
				if (rareData.gasha_rare_type != 3) {
					continue;
				}
				if (!ed.IsOpenDateTime(rareData.op_date, rareData.ed_date)) {
					continue;
				}

				// Clone Gasha Object
				GameObject prefab = (GameObject)Instantiate(dataGashaData.tutorialGashaListItemPrefab);
				GashaListItem item = prefab.GetComponent<GashaListItem>();
				// Every entry except the first one created gets a partition, so the first entry
				// made has none, whichever place it ends up in after sorting.
				if (no != 0) {
					item.CreatePartition();
				}
				item.Initialize(this, rareData, no - offset);
				dataPageGashaTop.gashaListItem.Add(item);
				// Each shown gacha is also recorded by id with its sort number, so
				// GetOpenGashaIdData can later turn a target id into a list position.
				dataGashaData.AddOpenGashaIdData(no, rareData.gasha_rare_id, rareData.sort_no);
				no++;
			}

		}
		else {
			// Outside the tutorial, entries are created in this order: step-up (type 5), daily
			// free (type 9), the limited and daily rare types, type 2, type 1, friend, then
			// ticket. The order only affects no and partitions, because the list is sorted
			// afterwards.
			foreach (StepupRareGashaData stepupData in nm.GetOpenGashaStepUp()) {
				if (stepupData.gashaRareData == null) {
					continue;
				}
				if (stepupData.gashaRareData.gasha_rare_type != 5) {
					continue;
				}
				if (!ed.IsOpenDateTime(stepupData.gashaRareData.op_date, stepupData.gashaRareData.ed_date)) {
					continue;
				}

				// Clone Gasha Object
				GameObject prefab = (GameObject)Instantiate(dataGashaData.stepupGashaListItemPrefab);
				GashaListItem item = prefab.GetComponent<GashaListItem>();
				if (no != 0) {
					item.CreatePartition();
				}
				item.Initialize(this, stepupData, no - offset);
				dataPageGashaTop.gashaListItem.Add(item);
				dataGashaData.AddOpenGashaIdData(no, stepupData.gashaRareData.gasha_rare_id, stepupData.gashaRareData.sort_no);
				no++;
			}

			foreach (FreeRareGashaData freeData in nm.GetOpenGashaFree()) {
				if (freeData.gashaRareData == null) {
					continue;
				}
				if (freeData.gashaRareData.gasha_rare_type != 9) {
					continue;
				}
				if (!ed.IsOpenDateTime(freeData.gashaRareData.op_date, freeData.gashaRareData.ed_date)) {
					continue;
				}

				// Clone Gasha Object
				GameObject prefab = (GameObject)Instantiate(dataGashaData.freeGashaListItemPrefab);
				GashaListItem item = prefab.GetComponent<GashaListItem>();
				if (no != 0) {
					item.CreatePartition();
				}
				item.Initialize(this, freeData, no - offset);
				dataPageGashaTop.gashaListItem.Add(item);
				dataGashaData.AddOpenGashaIdData(no, freeData.gashaRareData.gasha_rare_id, freeData.gashaRareData.sort_no);
				no++;
			}

			foreach (GashaRareData rareData in nm.startUpData.m_gasha_rare.Values) {
				if (rareData == null) {continue;}
				// The record's type number is cast to SelectGashaData.GashaType; types that match
				// no case are skipped here and may be picked up by the type 2 and type 1 loops
				// below.
				switch ((SelectGashaData.GashaType)rareData.gasha_rare_type) {
					//.イベントガチャ:複数ガチャ.
					case SelectGashaData.GashaType.EventOneMulti:
					case SelectGashaData.GashaType.Single: {
						if (!ed.IsOpenDateTime(rareData.op_date, rareData.ed_date)) { break; }
						// Limited types need isPlayRareLimitGasha and daily types need
						// isPlayRareDayliyGasha to pass on top of the date window; both use the
						// event entry prefab.
						if (!ed.isPlayRareLimitGasha(rareData)) { break; }

						//使っていないガチャボタンだけ表示.
						GameObject prefab = (GameObject)Instantiate(dataGashaData.eventGashaListItemPrefab);
						GashaListItem item = prefab.GetComponent<GashaListItem>();
						if (no != 0) { item.CreatePartition();}
						item.Initialize(this, rareData, no - offset);
						dataPageGashaTop.gashaListItem.Add(item);
						dataGashaData.AddOpenGashaIdData(no, rareData.gasha_rare_id, rareData.sort_no);
						no++;
						break;
					}
					//.デイリーガチャ:デイリー.
					case SelectGashaData.GashaType.DailySingle:
					case SelectGashaData.GashaType.DailyEventOneMulti: {
						if (!ed.IsOpenDateTime(rareData.op_date, rareData.ed_date)) { break; }
						if (!ed.isPlayRareDayliyGasha(rareData)) { break; }

						//使っていないガチャボタンだけ表示.
						GameObject prefab = (GameObject)Instantiate(dataGashaData.eventGashaListItemPrefab);
						GashaListItem item = prefab.GetComponent<GashaListItem>();
						if (no != 0) { item.CreatePartition();}
						item.Initialize(this, rareData, no - offset);
						dataPageGashaTop.gashaListItem.Add(item);
						dataGashaData.AddOpenGashaIdData(no, rareData.gasha_rare_id, rareData.sort_no);
						no++;
						break;
					}
				}
			}


			//.イベントガチャ.
			foreach (GashaRareData rareData in nm.startUpData.m_gasha_rare.Values) {
				// Records of type 2 get the event prefab, and records of type 1 in the next loop
				// get the rare prefab; both also need an open date window.
				if (rareData == null) {
					continue;
				}
				if (rareData.gasha_rare_type != 2) {
					continue;
				}
				if (!ed.IsOpenDateTime(rareData.op_date, rareData.ed_date)) {
					continue;
				}

				// Clone Gasha Object
				GameObject prefab = (GameObject)Instantiate(dataGashaData.eventGashaListItemPrefab);
				GashaListItem item = prefab.GetComponent<GashaListItem>();
				if (no != 0) {
					item.CreatePartition();
				}
				item.Initialize(this, rareData, no - offset);
				dataPageGashaTop.gashaListItem.Add(item);
				dataGashaData.AddOpenGashaIdData(no, rareData.gasha_rare_id, rareData.sort_no);
				no++;
			}

			foreach (GashaRareData rareData in nm.startUpData.m_gasha_rare.Values) {
				if (rareData == null) {
					continue;
				}
				if (rareData.gasha_rare_type != 1) {
					continue;
				}
				if (!ed.IsOpenDateTime(rareData.op_date, rareData.ed_date)) {
					continue;
				}

				// Clone Gasha Object
				GameObject prefab = (GameObject)Instantiate(dataGashaData.rareGashaListItemPrefab);
				GashaListItem item = prefab.GetComponent<GashaListItem>();
				if (no != 0) {
					item.CreatePartition();
				}
				item.Initialize(this, rareData, no - offset);
				dataPageGashaTop.gashaListItem.Add(item);
				dataGashaData.AddOpenGashaIdData(no, rareData.gasha_rare_id, rareData.sort_no);
				no++;
			}
			//.フレンドガチャ.
			foreach (GashaFriendData friendData in nm.startUpData.m_gasha_friend.Values) {
				if (friendData == null) {
					continue;
				}
				//.時間の確認 .
				if (!ed.IsOpenDateTime(friendData.op_date, friendData.ed_date)) {
					continue;
				}

				// Clone Gasha Object
				GameObject prefab = (GameObject)Instantiate(dataGashaData.friendGashaListItemPrefab);
				GashaListItem item = prefab.GetComponent<GashaListItem>();
				if (no != 0) {
					item.CreatePartition();
				}
				item.Initialize(this, friendData, no - offset);
				dataPageGashaTop.gashaListItem.Add(item);
				no++;
			}
			// TicketGashaDataNum counts non-null ticket records from GetOpenTicketGasha before the
			// date check, so one record is enough to mark ticket data as present even if its date
			// check then skips it.
			int TicketGashaDataNum = 0;
			foreach (var g in ed.GetOpenTicketGasha(TimeUtility.GetNow())) {
				if(g != null)
				{
					if (TicketGashaDataNum == 0)
					{ 
						TicketGashaDatastate = TicketGashaDataState.True_TicketData;
					}
					TicketGashaDataNum++;
					//.時間の確認 .
					if (!ed.IsOpenDateTime(g.op_date, g.ed_date))
					{
						continue;
					}
					// Clone Gasha Object
					GameObject prefab = (GameObject)Instantiate(dataGashaData_2.ticketGashaListItemPrefab);
					GashaListItem item = prefab.GetComponent<GashaListItem>();
					if (no != 0)
					{
						item.CreatePartition();
					}
					item.Initialize(this, g, no - offset);

					dataPageGashaTop.gashaListItem.Add(item);
					dataGashaData.AddOpenGashaIdData(no, g.gasha_g_ticket_id, g.sort_no);
					no++;
				}
			}

			//.チケットガシャ情報があったかどうか.
			if (TicketGashaDataNum == 0) {
				// With no ticket records at all the state becomes False_TicketData, which makes
				// ButtonChangeButtonProcessing keep the page-switch button hidden.
				TicketGashaDatastate = TicketGashaDataState.False_TicketData;
			}
		}
		//.データのソート.
		dataPageGashaTop.gashaListItem.Sort(GashaListItem.CompareSortNo);
		// After sorting with CompareSortNo, each entry gets its final position and the total, so
		// index i of this list matches the slot it is drawn in.
		int length = dataPageGashaTop.gashaListItem.Count;
		for (int i = 0; i < length; i++) {
			dataPageGashaTop.gashaListItem [i].SetNo(i, length);
		}
		//.プレイヤーが持っているガチャの情報を作成.
		//.ガチャのオブジェクトを並び直す.
		SortGashaListItemObject(dataGashaData.listContents, dataPageGashaTop.gashaListItem, dataGashaData.rollListAdviser.itemSize);
		// The adviser starts on the position of ed.GetGashaTartgetId in the open-id table; an id
		// that is not there gives position 0, the first entry.
		dataGashaData.rollListAdviser.Initialize(dataGashaData.GetOpenGashaIdData(ed.GetGashaTartgetId));
		dataGashaData.rollListAdviser.SetWrapCount();
		//単品配置の場合ボタン表示切り替え
		if (dataPageGashaTop.gashaListItem.Count <= 1)
		{
			// With zero or one entry both arrows are hidden; otherwise only the bottom arrow
			// shows, since the list starts at its top.
			dataPageGashaTop.topArrowButton.SetActive(false);
			dataPageGashaTop.bottomArrowButton.SetActive(false);
		}
		else
		{
			dataPageGashaTop.topArrowButton.SetActive(false);
			dataPageGashaTop.bottomArrowButton.SetActive(true);
		}
    }
	//.settingバナーData
	//バナーのインスタンスをDataGashaから持ってきて作る
	public void SetBannerGashaData() {
		// Makes one banner per top-list entry, placed side by side at x = no * itemSize (with
		// itemSize 300, the third banner sits at x 600). Each banner gets the entry's gashaType
		// and the banner data for its topBannerId.
		int no = 0;
		//.chara_selectとかでも使う
		for (int i = 0; i < dataPageGashaTop.gashaListItem.Count; i++) {
			BannerGashaBase obj = ResourceManager.CreateObject<BannerGashaBase>(dataPageGashaTop.bannerListItemPrefab, dataPageGashaTop.bannerListContents, new Vector3(no * dataPageGashaTop.bannerRollListAdviser.itemSize, 0f), Vector3.one);
			uint data = dataPageGashaTop.gashaListItem[i].gashaType;
			ushort gasha_id = dataPageGashaTop.gashaListItem[i].topBannerId;
			BannerData banner_data = ed.GetBannerData(gasha_id);
			obj.Initialize(dataPageGashaTop.bannerRollListAdviser, data, banner_data, no, delegate(int index) {
				//.終了or開始がまだの場合は回転が止まらないように
				if (index >= dataPageGashaTop.gashaListItem.Count) {
						return;
				}

				if (dataPageGashaTop.bannerRollListAdviser.isCenterItem(index)) {
					dataGashaData.rollListAdviser.SetCenterChild(index);
				} else {
					dataPageGashaTop.bannerRollListAdviser.SetCenterChild(index);
				}
			});
			dataPageGashaTop.bannerRollListAdviser.banners.Add(obj);
			no++;
		}

		// After the loop no equals the banner count, and every banner, including any already in
		// the banners list, gets that total; the strip then starts on banner 0.
		foreach (BannerGashaBase bannerGasha in dataPageGashaTop.bannerRollListAdviser.banners) {
			bannerGasha.SetRate(no);
		}
		dataPageGashaTop.bannerRollListAdviser.Initialize(0);
	}

	//.ガチャをソート.
	void SortGashaListItemObject(Transform _parent, List<GashaListItem> gashaListItems, float _size)
	{
		// Stacks entries downward from the parent's origin: entry i sits at y = -i * _size, so
		// with _size 120 the third entry is at y -240. DepthOffSet(i) gives each entry its own
		// draw depth by its place in the list.
		int length = gashaListItems.Count;
		for (int i = 0; i < length; i++) {
			Transform obj = gashaListItems[i].transform;
			obj.parent = _parent;
			obj.localScale = Vector3.one;
			obj.localPosition = new Vector3(0f, i * -_size);
			gashaListItems[i].DepthOffSet(i);
		}
	}
	#endregion SetGachaData
	#region Functions
	/// <summary>
	/// Runs again on every enable, but only acts after Start has finished; the first enable is
	/// handled inside Start itself.
	/// </summary>
	void OnEnable() {
		if (SceneManager.isInitializeCommon && isStartDone) {
			cm.SceneFadeOut(delegate() {
				TransitPage(CheckStartTransitMode(TransitMode.Gasha_Top, ed.transitParam));
				isReady = true;
			});
		}
	}

	/// <summary>
	/// Registers this manager for SceneGacha and clears the banner adviser's items before Start
	/// adds new banners.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		SetParam(SceneList.SceneGacha);
		dataPageGashaTop.bannerRollListAdviser.ResetListItems();
	}
	//.初期化削除
	public void OnDestroy()
	{
		// Only clears the lists held here; the entry objects themselves are not destroyed by this
		// method.
		dataPageGashaTop.gashaListItem.Clear();
		dataPageGashaTop.bannerRollListAdviser.banners.Clear();
		dataPageTicketGashaTop.gashaListItem.Clear();
	}
	
	protected override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// 確率公開ボタン
	/// </summary>
	public void OnClickAgreementButton() {
		// Plays the select sound and opens the agreement dialog with the "system_588" language
		// text, closing it with CloseDialog.
		am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		cm.AgreementConfirmOpen(ed.GetLanguageData("system_588"), cm.CloseDialog);
	}

	/// <summary>
	/// ガチャ画面遷移ボタン
	/// </summary>
	public void OnclickChangeGashaPage()
    {
        // Switches between the two top pages by reloading SceneGacha: from Page_Jewel it goes to
        // TicketGasha_Top, from Page_Ticket back to Gasha_Top. Any other mode does nothing.
        switch (ChangeGashaPagemode) {
            case ChangeGashaPageMode.Page_Jewel:
				//.１段階目
				sm.LoadScene(SceneList.SceneGacha, TransitMode.TicketGasha_Top);
				am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
				break;
            case ChangeGashaPageMode.Page_Ticket:
				//.１段階目.
				sm.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_Top);
				am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
				break;
		}
    }
	//.チュートリアルじゃないときは表示
	public void ChangeButtonReset() {
		// Nothing changes during the tutorial. On the ticket top the mode becomes Page_Ticket with
		// Jewel_FPoint shown and Ticket hidden; on the main top it becomes Page_Jewel with the
		// opposite pair shown. In any other mode the previous values stay.
		if (ed.isTutorialOpen){
			return;
		}
		if (transitMode == TransitMode.TicketGasha_Top) {
			ChangeButtonDataInput(ChangeGashaPageMode.Page_Ticket,true, false);
		} else if (transitMode == TransitMode.Gasha_Top) {
			ChangeButtonDataInput(ChangeGashaPageMode.Page_Jewel,false, true);
		}
	}
	//.各ページでこのデータを変えています
	public void ChangeButtonDataInput(ChangeGashaPageMode PageMode,bool JF_State, bool T_State ) {
		// The mode set here decides what OnclickChangeGashaPage loads next and which roll list the
		// arrow buttons move.
		ChangeGashaPagemode = PageMode;
		Jewel_FPoint.SetActive(JF_State);
		Ticket.SetActive(T_State);
	}

	//.ガチャのボタンをアクティブにさせる
	public void ButtonChangeButtonProcessing()
    {
		// Each call moves the switch button's alpha one step of 0.085 toward shown on the two top
		// pages, or toward hidden on every other page, so a full fade-in from 0 takes 12 calls (12
		// × 0.085 = 1.02).
		switch (transitMode) {
			case TransitMode.Gasha_Top:
			case TransitMode.TicketGasha_Top:
				ButtonChangeButon_Collider.enabled = true;
				ButtonChangeButonObject.SetActive(true);
				//.α値を変更
				if (ButtonChangeButtonUiPanel.alpha < 1f) {
					// The alpha can pass 1 by up to one step, because the test happens before the
					// add.
					ButtonChangeButtonUiPanel.alpha += 0.085f;
				}
				break;
			default:
				//.α値を変更
				if (ButtonChangeButtonUiPanel.alpha > 0) {
					ButtonChangeButtonUiPanel.alpha -= 0.085f;
				}
				// The object and collider are turned off only once alpha reaches 0 or below, so
				// the button stays visible during the fade-out.
				if (ButtonChangeButtonUiPanel.alpha <= 0) {
					ButtonChangeButon_Collider.enabled = false;
					ButtonChangeButonObject.SetActive(false);
				}
				break;
		}
		//.チケットガシャのデータがなかったら
		if (TicketGashaDatastate == TicketGashaDataState.False_TicketData) {
			// Without ticket data the button is always hidden, whatever the page; otherwise any
			// remaining alpha turns the button and its collider back on.
			ButtonChangeButon_Collider.enabled = false;
			ButtonChangeButonObject.SetActive(false);
		} else if (ButtonChangeButtonUiPanel.alpha > 0) {
			ButtonChangeButon_Collider.enabled = true;
			ButtonChangeButonObject.SetActive(true);
		}
		// Page mode and the Jewel_FPoint/Ticket icons are refreshed on every call.
		ChangeButtonReset();
    }

	//.最初に見たくないからα値を０にし　ColliderをOFF
	public void ButtonChangeButtonHide()
    {
		//.α値を変更
		ButtonChangeButtonUiPanel.alpha = 0;
		// Hides the switch button right away, with no fade: alpha 0, collider off, object
		// inactive.
		ButtonChangeButon_Collider.enabled = false;
		ButtonChangeButonObject.SetActive(false);
	}
	#endregion ChangeGashaButton
	#region GashaExplanation
	/// <summary>
	/// ガチャ確認画面表示
	/// </summary>
	public void OnClickGashaButton()
    {
        
    }

	/// <summary>
	/// Each Open...Confirm method reloads SceneGacha in the confirmation mode for one gacha kind;
	/// the page whose isOnTransitMode matches that mode then fills its labels in Start.
	/// </summary>
	public void OpenTicketGashaConfirm() {
		sm.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_TicketGashaConfirm);

	}
	//.確認ページを開く.
	public void OpenFriendGashaConfirm()
	{
		sm.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_FriendGashaConfirm);
	}

	public void OpenRareGashaConfirm()
	{
		sm.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_RareGashaConfirm);
	}

	public void OpenEventGashaConfirm()
	{	
		sm.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_EventGashaConfirm);
	}
	//チュートリアルでも使う
	public void OpenTutorialGashaConfirm()
	{
		sm.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_TutorialGashaConfirm);
	}
	public void OnClickBackFriendGashaConfirm()
	{	
		// オブジェクト切り替え時に音を鳴らさないので(ここでならす)
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		sm.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_Top);

	}
	public void OnClickBackTicketGashaConfirm()
	{
		// オブジェクト切り替え時に音を鳴らさないので(ここでならす)
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		// Both branches load Gasha_Top, so this handler always goes back to the main top page.
		if (ChangeGashaPagemode == ChangeGashaPageMode.Page_Ticket || PageTicketGashaConfirmObject.activeInHierarchy){
			sm.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_Top);
		}else {
			sm.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_Top);
		}
	}

	public void OnClickMoveShopRareGashaConfirm()
	{
		// オブジェクト切り替え時に音を鳴らさないので(ここでならす)
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		sm.LoadScene(SceneList.SceneShop, TransitMode.Shop_MenuTop);
	}

	public void OnClickMoveShopEventGashaConfirm()
	{
		// オブジェクト切り替え時に音を鳴らさないので(ここでならす)
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		sm.LoadScene(SceneList.SceneShop, TransitMode.Shop_MenuTop);
	}
	public void OnClickMoveShopTutorialGashaConfirm()
	{
		// オブジェクト切り替え時に音を鳴らさないので(ここでならす)
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		sm.LoadScene(SceneList.SceneShop, TransitMode.Shop_MenuTop);
	}
	#endregion GashaExplanation
	#region GashaStart
	/// <summary>
	/// Starts the draw for the gacha selected in ed.selectGashaData, unless IsEnableGashaAction
	/// blocks it. The four limited and daily types all use StartEventOneMultiGasha; types without a
	/// case do nothing here, and friend and ticket draws use their own handlers.
	/// </summary>
	public void OnClickGashaStart()
	{
		if (!IsEnableGashaAction())
			return;
		switch (ed.selectGashaData.gasha_type) {
			case SelectGashaData.GashaType.Rare:
				StartRareGasha();
				break;
			case SelectGashaData.GashaType.Stepup:
				StartStepupGasha();
				break;
			case SelectGashaData.GashaType.Event:
				StartEventGasha();
				break;
			case SelectGashaData.GashaType.Tutorial:
				StartTutorialGasha();
				break;
			//.時期限定ガチャ
			//.１デイリーガチャ
			//.へガチャデータを
			case SelectGashaData.GashaType.EventOneMulti:
			case SelectGashaData.GashaType.DailySingle:
			case SelectGashaData.GashaType.DailyEventOneMulti:
			case SelectGashaData.GashaType.Single:
				StartEventOneMultiGasha();
				break;
			case SelectGashaData.GashaType.DailyFree:
				StartFreeGasha();
				break;
		}
	}

	public void OnClickFriendGashaStart()
	{
		//.ガチャが成功すると、PCかPhoneか判断して、ビギナーゆめあることが成功しているかどうかの処理が含まれているので防止
		ed.isDisableBeginnerAchievement = true;

		// isDisableBeginnerAchievement is set before this check, so it stays true even when the
		// draw is blocked.
		if (!IsEnableGashaAction())
			return;

		// The friend draw request sends the selected id, play count and cost; only a response that
		// passes IsGashaResponseOk plays the sound and loads the gacha view.
		nm.FriendGasha(
			ed.selectGashaData.gasha_id,
			ed.selectGashaData.play_count,
			ed.selectGashaData.used, 
			(res) => {
				if (NetworkManager.IsGashaResponseOk((StatusCode)res.status_code, true)) {
					// オブジェクト切り替え時に音を鳴らさないので(ここでならす)
					SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
					sm.LoadScene(SceneList.SceneGashaView, TransitMode.GashaView_Top);
				}
		});
	}
	
	/// <summary>
	/// チケットガシャ開始ボタン.
	/// .確認画面でこれを呼ぶ
	/// </summary>
	public void OnClickTicketGashaStart()
	{
		//.ガチャが成功すると、PCかPhoneか判断して、ビギナーゆめあることが成功しているかどうかの処理が含まれているので防止
		ed.isDisableBeginnerAchievement = true;

		if (!IsEnableGashaAction())
			return;

		nm.TicketGasha(
			(ushort)ed.selectGashaData.gasha_id,
			(ushort)ed.selectGashaData.g_ticket_id,
			(ushort)ed.selectGashaData.used, 
			(res) => {
				// Ticket availability is checked again when the response comes back, and the
				// result updates the state the switch button reads; the second argument to
				// IsGashaResponseOk is true only when no ticket gacha is open now.
				bool ticketData = ed.IsExistOpenTicketGasha(TimeUtility.GetNow());
				TicketGashaDatastate = ticketData ? TicketGashaDataState.True_TicketData : TicketGashaDataState.False_TicketData;
				// イベントガチャのチケットが利用できない時間の為、取得が出来ないのでガチャは開きません
				// eventガチャデータがない場合は.チケットガシャに戻す
				if (NetworkManager.IsGashaResponseOk((StatusCode)res.status_code, !ticketData)) {
					// オブジェクト切り替え時に音を鳴らさないので(ここでならす)
					SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
					sm.LoadScene(SceneList.SceneGashaView, TransitMode.GashaView_Top);
				}
		});
	}

	/// <summary>
	/// A draw is blocked when the character list is full, while a connection is open, or while the
	/// transit mask collider is up, which stops a second tap from sending a second request.
	/// </summary>
	private bool IsEnableGashaAction()
	{
		if (um.CheckCharaListFull()) {
			return false;
		}

		if (sm.isConnectOpen) {
			return false;
		}

		if (sm.isTransitMaskCollider) {
			return false;
		}
		return true;
	}

	public void StartRareGasha()
	{
		//.ガチャが成功すると、PCかPhoneか判断して、ビギナーゆめあることが成功しているかどうかの処理が含まれているので防止
		ed.isDisableBeginnerAchievement = true;
		// The Start... draw methods follow one pattern: send the request for the selected gacha,
		// and when IsGashaResponseOk passes, call deletefirstFreeGashaCount for that id, play the
		// mode-change sound and load the gacha view. A failed response leaves the scene as it is.
		nm.RareGasha(
			ed.selectGashaData.gasha_id,
			ed.selectGashaData.play_count,
			ed.selectGashaData.used,
			(res) => {
				if (NetworkManager.IsGashaResponseOk((StatusCode)res.status_code, true)) {
					ed.deletefirstFreeGashaCount(ed.selectGashaData.gasha_id);
					// オブジェクト切り替え時に音を鳴らさないので(ここでならす)
					SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
					sm.LoadScene(SceneList.SceneGashaView, TransitMode.GashaView_Top);
				}
		});
	}

	public void StartStepupGasha()
	{
		//.ガチャが成功すると、PCかPhoneか判断して、ビギナーゆめあることが成功しているかどうかの処理が含まれているので防止
		ed.isDisableBeginnerAchievement = true;
		// Step-up draws also send gasha_stepup_id ahead of the gacha id.
		nm.StepUpGasha(
			ed.selectGashaData.gasha_stepup_id,
			ed.selectGashaData.gasha_id,
			ed.selectGashaData.play_count,
			ed.selectGashaData.used,
			(res) => {
				if (NetworkManager.IsGashaResponseOk((StatusCode)res.status_code, true)) {
					ed.deletefirstFreeGashaCount(ed.selectGashaData.gasha_id);
					// オブジェクト切り替え時に音を鳴らさないので(ここでならす)
					SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
					sm.LoadScene(SceneList.SceneGashaView, TransitMode.GashaView_Top);
				}
		});
	}

	public void StartEventGasha()
	{
		//.ガチャが成功すると、PCかPhoneか判断して、ビギナーゆめあることが成功しているかどうかの処理が含まれているので防止
		ed.isDisableBeginnerAchievement = true;
		nm.EventGasha(
			ed.selectGashaData.gasha_id,
			ed.selectGashaData.play_count,
			ed.selectGashaData.used,
			(res) => {
				if (NetworkManager.IsGashaResponseOk((StatusCode)res.status_code, true)) {
					ed.deletefirstFreeGashaCount(ed.selectGashaData.gasha_id);
					// オブジェクト切り替え時に音を鳴らさないので(ここでならす)
					SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
					sm.LoadScene(SceneList.SceneGashaView, TransitMode.GashaView_Top);
				}
		});
	}

	public void StartTutorialGasha()
	{
		//.ガチャが成功すると、PCかPhoneか判断して、ビギナーゆめあることが成功しているかどうかの処理が含まれているので防止
		ed.isDisableBeginnerAchievement = true;
		nm.TutorialGasha(
			ed.selectGashaData.gasha_id,
			ed.selectGashaData.play_count,
			ed.selectGashaData.used,
			(res) =>
			{
				if (NetworkManager.IsGashaResponseOk((StatusCode)res.status_code, true))
				{
					ed.deletefirstFreeGashaCount(ed.selectGashaData.gasha_id);
					// オブジェクト切り替え時に音を鳴らさないので(ここでならす)
					SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
					sm.LoadScene(SceneList.SceneGashaView, TransitMode.GashaView_Top);
				}
			});
	}
	//.時期限定ガチャ
	//.ガチャスタート
	public void StartEventOneMultiGasha() {
		//.ガチャが成功すると、PCかPhoneか判断して、ビギナーゆめあることが成功しているかどうかの処理が含まれているので防止
		ed.isDisableBeginnerAchievement = true;
		// The limited and daily types go through the same EventGasha request as StartEventGasha.
		nm.EventGasha(
			ed.selectGashaData.gasha_id,
			ed.selectGashaData.play_count,
			ed.selectGashaData.used,
			(res) => {
				if (NetworkManager.IsGashaResponseOk((StatusCode)res.status_code, true)) {
					ed.deletefirstFreeGashaCount(ed.selectGashaData.gasha_id);
					// オブジェクト切り替え時に音を鳴らさないので(ここでならす)
					SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
					sm.LoadScene(SceneList.SceneGashaView, TransitMode.GashaView_Top);
				}
		});
	}

	public void StartFreeGasha() {
		//.ガチャが成功すると、PCかPhoneか判断して、ビギナーゆめあることが成功しているかどうかの処理が含まれているので防止
		ed.isDisableBeginnerAchievement = true;
		// Free draws send only the free id and gacha id, with no play count or cost.
		nm.FreeGasha(
			ed.selectGashaData.gasha_free_id,
			ed.selectGashaData.gasha_id,
			(res) =>
			{
				if (NetworkManager.IsGashaResponseOk((StatusCode)res.status_code, true))
				{
					ed.deletefirstFreeGashaCount(ed.selectGashaData.gasha_id);
					// オブジェクト切り替え時に音を鳴らさないので(ここでならす)
					SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
					sm.LoadScene(SceneList.SceneGashaView, TransitMode.GashaView_Top);
				}
			});
	}
	#endregion GashaStart
	#region ArrowButton
	//.ガチャの上矢印
	public void OnClickTopArrowButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// Moves the roll list of the current page mode up by one; at target 0 it stops, so the
		// list never goes above the first entry.
		if (ChangeGashaPagemode == ChangeGashaPageMode.Page_Jewel) {
			int target = dataGashaData.rollListAdviser.target;
			target--;
			if (target < 0) {
				return;
			}
			dataGashaData.rollListAdviser.SetCenterChild(target);
		} else if (ChangeGashaPagemode == ChangeGashaPageMode.Page_Ticket) {
			int target = dataGashaData_2.rollListAdviser.target;
			target--;
			if (target < 0) {
				return;
			}
			dataGashaData_2.rollListAdviser.SetCenterChild(target);
		}
	}

	//.ガチャの底辺矢印
	public void OnClickBottomArrowButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		if (ChangeGashaPagemode == ChangeGashaPageMode.Page_Jewel) {
			int target = dataGashaData.rollListAdviser.target;
			target++;
			// Moves down by one unless that would pass the last index: with 5 entries, target 4
			// stays at 4. In ticket mode the limit is the ticket top list's count.
			if (target >= dataPageGashaTop.gashaListItem.Count) {
				return;
			}
			dataGashaData.rollListAdviser.SetCenterChild(target);
		} else if (ChangeGashaPagemode == ChangeGashaPageMode.Page_Ticket) {
			int target = dataGashaData_2.rollListAdviser.target;
			target++;
			if (target >= dataPageTicketGashaTop.gashaListItem.Count) {
				return;
			}
			dataGashaData_2.rollListAdviser.SetCenterChild(target);
		}
	}
	#endregion ArrowButton
	#region SubClass
	/// <summary>
	/// Prefabs and runtime references for one roll list, plus a table of open gacha ids used to
	/// find a start position. The manager keeps two of these, one for each top page.
	/// </summary>
	[Serializable]
	public class DataGashaData {
		public GameObject gashaRollListPrefab; //.ガチャのロールリスト
		public GameObject friendGashaListItemPrefab;//フレンドガチャの値をinstantiate
		public GameObject rareGashaListItemPrefab;  //.レアガチャの値をinstantiate
		public GameObject stepupGashaListItemPrefab;  //.ステップアップガチャの値をinstantiate
		public GameObject eventGashaListItemPrefab; //.イベントガチャの値をinstantiate
		public GameObject ticketGashaListItemPrefab; //.チケットガシャの値をinstantiate
		public GameObject tutorialGashaListItemPrefab; //.チュートリアルガシャの値をinstantiate
		public GameObject freeGashaListItemPrefab; //.無料ガチャの値をinstantiate
		public Transform listContents; //.ガチャのコンテンツ.
		public GashaRollListAdviser rollListAdviser; //.ガチャのロールリストアドバイス関す情報

		/// <summary>
		/// Entries keep their no, gacha id and sort number; the list is reordered by sort number
		/// whenever GetOpenGashaIdData finds a match.
		/// </summary>
		public List<OepnGashaIdData> openGashaIdDataList = new List<OepnGashaIdData>(); //プレイヤーの持っているガチャリスト
		
		public void AddOpenGashaIdData(int _no, ushort _gashaId, uint _sortNo) { //プレイヤーの持っているガチャ情報作成
			// Duplicate ids are ignored, so the first entry added for an id keeps its no and sort
			// number.
			if (openGashaIdDataList.Exists(gashaIdData => gashaIdData.gashaId == _gashaId)) {
				// 持っていたら終了
				return;
			}
			openGashaIdDataList.Add(new OepnGashaIdData(_no, _gashaId, (int)_sortNo));
		}

		/// <summary>
		/// Returns 0 for an unknown id. For a known id it sorts the table by ascending sortNo and
		/// returns that id's position. For example, ids A, B, C with sort numbers 30, 10, 20 sort
		/// to B, C, A, so A gives 2.
		/// </summary>
		public int GetOpenGashaIdData(int _gashaId) {
			if (!openGashaIdDataList.Exists(gashaIdData => gashaIdData.gashaId == _gashaId)) {
				return 0;
			}

			// The comparison subtracts the two sort numbers, each converted from uint when added.
			openGashaIdDataList.Sort((a, b) =>
			{
				return a.sortNo - b.sortNo;
			});

			return openGashaIdDataList.FindIndex(gashaIdData => gashaIdData.gashaId == _gashaId);
		}

		public void ResetOpenGashaIdDataList() {
			openGashaIdDataList.Clear();
		}

		/// <summary>
		/// One record of the open-id table; the constructor only copies its three arguments.
		/// </summary>
		public class OepnGashaIdData {
			public int no; 
			public ushort gashaId; 
			public int sortNo; 

			public OepnGashaIdData(int _no, ushort _gashaId, int _sortNo) {
				no = _no;
				gashaId = _gashaId;
				sortNo = _sortNo;
			}
		}
	}

	/// <summary>
	/// Confirmation page for event draws; it fills its labels when it starts and is active only in
	/// Gasha_EventGashaConfirm.
	/// </summary>
	public class PageEventGashaConfirm : PageBase {
		public PageEventGashaConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		private DataEventGashaConfirmData eventGashaConfirmData
		{
			get { return gpm.dataEventGashaConfirmData; }
		}

		public override void Start()
		{
			base.Start();
			eventGashaConfirmData.SetData();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update(); 
			//.guiの透明度の設定をOverrideという大元でしているので
			//ガチャの追加画像を設定
			if (isOnChanged && isOn) {
				// On the frame the page turns on, and only while ed.isGachaAddtionEventInfoData is
				// set, a payment dialog opens with the extra event info and an empty close
				// callback. The rare confirm page and the top page do the same.
				if (mpb.ed.isGachaAddtionEventInfoData)
				{
					cm.OpenPaymentDialog(ExternalData.PaymentItemType.GashaAdditionEvent, mpb.ed.GetLanguageData("system_677"), mpb.ed.GachaAddtionEventInfoData, () => { });
				
				}
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Gasha_EventGashaConfirm;
		}
	}

	/// <summary>
	/// Labels and objects for the event confirmation page, filled by SetData from the current
	/// selection.
	/// </summary>
	[Serializable]
	public class DataEventGashaConfirmData
	{
		public UILabel titleNum;
		public UILabel body;
		public UILabel useJewelNum;
		public UILabel totalJewelNum;
		public UILabel error;
		public GameObject gashaOK;
		public GameObject gashaNG;
		public Transform jewelInfoParent;
		public UILabel NumberOfTimes;


		public void SetData()
		{
			ExternalData exData = SingleObject<ExternalData>.instance;
			GashaRareData gash_rare = exData.GetRareGashaData(exData.selectGashaData.gasha_id);
			// A first-free draw needs a non-zero first_free_flag and a first_free_count above 0;
			// the cost then shows "-" and the jewel check is skipped.
			bool is_first_free = (0 != gash_rare.first_free_flag && 0 < gash_rare.first_free_count);
			titleNum.text = exData.selectGashaData.play_count.ToString();
			NumberOfTimes.text = string.Format(exData.GetLanguageData("system_615"), exData.selectGashaData.play_count.ToString());
			body.text = exData.selectGashaData.body;
			useJewelNum.text = string.Format("{0} {1}",is_first_free?"-": exData.selectGashaData.used.ToString(),exData.GetLanguageData("comnon_name_469"));
			totalJewelNum.text = string.Format("{0} {1}",exData.getPlayerJewel,exData.GetLanguageData("comnon_name_469"));
			error.text = exData.GetLanguageData("system_269");
			bool isEnableGasha = true;

			if(!is_first_free)
			{
				// Otherwise the draw is enabled only when jewels minus cost is 0 or more after the
				// cast to int; 100 jewels and a cost of 150 give -50, which shows gashaNG.
				int used_jewel = (int)(exData.getPlayerJewel - exData.selectGashaData.used);
				isEnableGasha = (0 <= used_jewel);
			}


			// Exactly one of the OK and NG objects is active.
			gashaOK.SetActive(isEnableGasha);
			gashaNG.SetActive(!isEnableGasha);

			//ガチャが引けなかった時のみ座標を変更
			jewelInfoParent.localPosition = !isEnableGasha ? new Vector3(0f, 21f) : new Vector3(0f, +21f);
		}
	}

	/// <summary>
	/// Labels and objects for the friend confirmation page, where the cost is paid in friend
	/// points.
	/// </summary>
	[Serializable]
	public class DataPageFriendGashaConfirmData
	{
		//.使う変数
		public UILabel titleNum;
		public UILabel body;

		public UILabel useJewelNum;
		public UILabel totalJewelNum;
		public UILabel oneGashaNum;
		public UILabel multiGashaNum;

		public UILabel error;

		//.グレーアウト
		public UISprite grayoutButton;
		public UILabel grayoutNum;
		public UILabel grayoutLabel;
		//.ガチャが引ける時と引けない時。
		public GameObject gashaOK;
		public GameObject gashaNG;
		public Transform jewelInfoParent;
		public UILabel NumberOfTimes;


		public void SetData()
		{
			ExternalData exData = SingleObject<ExternalData>.instance;
			titleNum.text = exData.selectGashaData.play_count.ToString();
			NumberOfTimes.text = string.Format(exData.GetLanguageData("system_615"), exData.selectGashaData.play_count.ToString());
			body.text = exData.selectGashaData.body;
			useJewelNum.text = string.Format("{0} {1}", exData.selectGashaData.used,exData.GetLanguageData("common_name_80"));
			totalJewelNum.text = string.Format("{0} {1}",exData.getFriendPoint, exData.GetLanguageData("common_name_80"));
			error.text = exData.GetLanguageData("system_270");
			// Friend points minus cost, cast to int; a negative result (80 points, cost 100,
			// giving -20) disables the draw.
			int usedFriend = (int)(exData.getFriendPoint - exData.selectGashaData.used);

			bool isEnableGasha = (0 <= usedFriend) ? true : false;

			//.ガチャの確認画面でガチャを表示して大丈夫かどうかの判定をする
			gashaOK.SetActive(isEnableGasha);
			gashaNG.SetActive(!isEnableGasha);
			//.ガチャが引けなかった時のみ座標を変更
			jewelInfoParent.localPosition = !isEnableGasha ? new Vector3(0f, 21f) : new Vector3(0f, +21f);
		}
	}
	//.確認画面
	public class PageFriendGashaConfirm : PageBase
    {
		/// <summary>
		/// Confirmation page for friend draws; Start fills its data and it is active only in
		/// Gasha_FriendGashaConfirm.
		/// </summary>
		public PageFriendGashaConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
		private DataPageFriendGashaConfirmData friendGashaConfirmData
		{
			get { return gpm.dataPageFriendGashaConfirmData; }
		}

		public override void Start(){
			base.Start();
			friendGashaConfirmData.SetData();
		}

		public override void End(){
			base.End();
		}

		public override void Update() {
			base.Update();
			//.guiの透明度の設定をOverrideという大元でしているので
		}

		public override bool isOnTransitMode(TransitMode transitMode){
			return transitMode == TransitMode.Gasha_FriendGashaConfirm;
		}
	}

	//.DataGashaDataのように,先にガチャを全部宣言するスクリプト
	[Serializable]
	public class DataPageGashaTop
	{
		//.ArrowButtonの処理
		public GameObject topArrowButton;
		public GameObject bottomArrowButton;
		public GameObject AgreementButton;



		//.バナー情報のままでだめだった
		public GashaBannerRollListAdviser bannerRollListAdviser;
		/// <summary>
		/// The banner strip on the main top page; its banners list is filled by SetBannerGashaData,
		/// and its selection follows the gacha roll list in PageGashaTop.Update.
		/// </summary>
		public Transform bannerListContents;
		public GameObject bannerListItemPrefab;//ここにはバナー情報をpushする.
		//.ガチャリストボタン情報を山ほどいれて、バナーなどにも...
		//.上回転でデータにいれながら...バナーリストアドバイスで使っているintが重なってしまう.
		//.上からの順番でガチャを呼べる.
		public List<GashaListItem> gashaListItem = new List<GashaListItem>();


	}
	//.ページの
	public class PageGashaTop : PageBase
    {
		/// <summary>
		/// Main top page. While shown, it keeps the banner strip and every entry in step with the
		/// roll list's target, and rebuilds the list with a slide animation once any entry's open
		/// window has passed.
		/// </summary>
		public PageGashaTop(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
		private DataGashaData gashaData
		{
			get { return gpm.dataGashaData; }
		}

		private DataPageGashaTop _dataPageGashaTop
		{
			get { return gpm.dataPageGashaTop; }
		}
		/// <summary>
		/// isMove blocks a second rebuild while the slide out and back is still running.
		/// </summary>
		private bool isMove;
		public override void Start()
		{
			base.Start();
			isMove = false;
			// The page-switch mode and icons are set for Gasha_Top each time this page starts.
			gpm.ChangeButtonReset();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update() {
			base.Update();
			if (mpb.transitMode == TransitMode.Gasha_Top) {
				if (!isMove) {
					// Each frame, the first entry found that is no longer in its open window
					// starts one rebuild; the loop stops there, and isMove keeps later frames from
					// starting another.
					foreach (GashaListItem item in _dataPageGashaTop.gashaListItem) {
						if (!item.IsOpenDateTime()) {
							isMove = true;
							StartGashaMove();
							break;
						}
					}
				}
				// Banner selection and each entry's index follow the roll list's current target
				// every frame.
				_dataPageGashaTop.bannerRollListAdviser.SelectGashaBanner(gashaData.rollListAdviser.target);

				int listLen = _dataPageGashaTop.gashaListItem.Count;
				for (int i = 0; i < listLen; i++) {
					GashaListItem item = _dataPageGashaTop.gashaListItem[i];
					item.SetIndex(gashaData.rollListAdviser.target);
				}
			}

			//.ガチャの追加情報ページ
			//.guiの透明度の設定をOverrideという大元でしているので
			if(isOnChanged && isOn) {
				if (mpb.ed.isGachaAddtionEventInfoData)
				{
					cm.OpenPaymentDialog(ExternalData.PaymentItemType.GashaAdditionEvent, mpb.ed.GetLanguageData("system_677"), mpb.ed.GachaAddtionEventInfoData, () => { });

				}
			}

			// The arrows are hidden in every confirmation mode so they do not show over the
			// confirmation pages.
			switch (mpb.transitMode) {
				case TransitMode.Gasha_FriendGashaConfirm:
				case TransitMode.Gasha_RareGashaConfirm:
				case TransitMode.Gasha_EventGashaConfirm:
				case TransitMode.Gasha_TutorialGashaConfirm:
				case TransitMode.Gasha_TicketGashaConfirm:
					_dataPageGashaTop.topArrowButton.SetActive(false);
					_dataPageGashaTop.bottomArrowButton.SetActive(false);
					break;
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Gasha_Top;
		}
		//.ロードいらないようにアニメーションUpdate
		public void StartGashaMove() {
			// Slides the page from the origin to x 1000, rebuilds the list in the callback passed
			// as the slide's second callback, then slides back from x 1000 to the origin and
			// clears isMove in that slide's first callback. Banners are not rebuilt here.
			SetGashaMove(Vector2.zero, new Vector3(1000f, 0f, 0f), null, delegate () {
				gpm.SetGashaData();
				SetGashaMove(new Vector3(1000f, 0f, 0f), Vector2.zero, delegate () {
					isMove = false;
				}, null);
			});
		}

		// Set Slide
		public void SetGashaMove(Vector3 from, Vector3 to, Action _enableCallBack = null, Action _disableCallBack = null) {
			// The UIOperator is cached; it is looked up on the page root, and added only if the
			// root has none.
			if (uiOperator == null) {
				uiOperator = gpm.rootPageGashaTop.gameObject.GetComponent<UIOperator>();
			}

			if (uiOperator == null) {
				uiOperator = gpm.rootPageGashaTop.gameObject.AddComponent<UIOperator>();
			}

			// Both directions take 0.2 seconds with circular easing.
			uiOperator.animeTimeIn = 0.2F;
			uiOperator.animeTimeOut = 0.2F;
			uiOperator.equationsIn = Equations.CircEaseIn;
			uiOperator.equationsOut = Equations.CircEaseOut;

			uiOperator.Initialize(UIOperator.eAnime.Slide, from, to, _enableCallBack, _disableCallBack);
			uiOperator.Open();
		}

		private UIOperator uiOperator;
	}

	/// <summary>
	/// Confirmation page for rare draws; it fills its data on start and is active only in
	/// Gasha_RareGashaConfirm.
	/// </summary>
	public class PageRareGashaConfirm : PageBase
	{
		public PageRareGashaConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		private DataRareGashaConfirmData rareGashaConfirmData
		{
			get { return gpm.dataRareGashaConfirmData; }
		}

		public override void Start()
		{
			base.Start();
			rareGashaConfirmData.SetData();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{

			base.Update();
			//.guiの透明度の設定をOverrideという大元でしているので
			if (isOnChanged && isOn) {
				if (mpb.ed.isGachaAddtionEventInfoData){
					cm.OpenPaymentDialog(ExternalData.PaymentItemType.GashaAdditionEvent, mpb.ed.GetLanguageData("system_677"), mpb.ed.GachaAddtionEventInfoData, () => { });

				}
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Gasha_RareGashaConfirm;
		}
	}

	/// <summary>
	/// Labels and objects for the rare confirmation page; unlike the event and tutorial pages, the
	/// jewel check here uses checked unsigned arithmetic.
	/// </summary>
	[Serializable]
	public class DataRareGashaConfirmData
	{
		public UILabel titleNum;
		public UILabel body;
		public UILabel useJewelNum;
		public UILabel totalJewelNum;
		public UILabel error;
		public GameObject gashaOK;
		public GameObject gashaNG;
		public Transform jewelInfoParent;
		public UILabel NumberOfTimes;

		public void SetData()
		{
			ExternalData exData = SingleObject<ExternalData>.instance;
			GashaRareData gash_rare = exData.GetRareGashaData(exData.selectGashaData.gasha_id);
			// The first-free rule is the same as on the event page: flag non-zero and count above
			// 0 hide the cost and skip the check.
			bool is_first_free = (0 != gash_rare.first_free_flag && 0 < gash_rare.first_free_count);
			titleNum.text = exData.selectGashaData.play_count.ToString();
			NumberOfTimes.text = string.Format(exData.GetLanguageData("system_615"), exData.selectGashaData.play_count.ToString());
			body.text = exData.selectGashaData.body;
			useJewelNum.text = string.Format("{0} {1}", is_first_free ? "-" : exData.selectGashaData.used.ToString(), exData.GetLanguageData("comnon_name_469"));
			totalJewelNum.text = string.Format("{0} {1}", exData.getPlayerJewel, exData.GetLanguageData("comnon_name_469"));
			error.text = exData.GetLanguageData("system_269");
			bool isEnableGasha = true;
			if (!is_first_free)
			{
				try
				{
					// The difference is stored as uint inside checked, so a cost above the jewel
					// count (100 jewels, cost 150) throws OverflowException and disables the draw;
					// equal values give 0 and keep it enabled.
					checked
					{
						uint a = exData.getPlayerJewel - exData.selectGashaData.used;
					}
				}
				catch (OverflowException)
				{
					isEnableGasha = false;
				}
			}


			gashaOK.SetActive(isEnableGasha);
			gashaNG.SetActive(!isEnableGasha);

			//ガチャが引けなかった時のみ座標を変更
			jewelInfoParent.localPosition = !isEnableGasha ? new Vector3(0f, 21f) : new Vector3(0f, +21f);
		}
	}

	/// <summary>
	/// Labels and objects for the ticket confirmation page, where the cost is paid in tickets of
	/// the selected g_ticket_id.
	/// </summary>
	[Serializable]
	public class DataPageTicketGashaConfirmData
	{
		//.使う変数
		public UILabel titleNum;
		public UILabel body;

		public UILabel useJewelNum;
		public UILabel totalJewelNum;
		public UILabel oneGashaNum;
		public UILabel multiGashaNum;

		public UILabel error;
		public UILabel NumberOfTimes;

		//.グレーアウト
		public UISprite grayoutButton;
		public UILabel grayoutNum;
		public UILabel grayoutLabel;
		//.ガチャが引ける時と引けない時。
		public GameObject gashaOK;
		public GameObject gashaNG;
		public Transform jewelInfoParent;


		public void SetData()
		{
			ExternalData exData = SingleObject<ExternalData>.instance;
			titleNum.text = exData.selectGashaData.play_count.ToString();
			NumberOfTimes.text = string.Format(exData.GetLanguageData("comnon_name_473"), exData.selectGashaData.play_count.ToString());
			body.text = exData.selectGashaData.body;
			useJewelNum.text = string.Format("{0} {1}", exData.selectGashaData.used,exData.GetLanguageData("system_653"));
			// The total shown is how many tickets of the selected ticket id the player holds.
			totalJewelNum.text = string.Format("{0} {1}",exData.GetGashaTicketPossess(exData.selectGashaData.g_ticket_id), exData.GetLanguageData("system_653"));
			error.text = string.Format(exData.GetLanguageData("system_654"));
			// This overwrites the play-count title set above: the "system_656" format gets the
			// "common_name_543" text for gold tickets and "common_name_544" otherwise.
			if (exData.selectGashaData.is_gold) {
				titleNum.text = string.Format(exData.GetLanguageData("system_656"),exData.GetLanguageData("common_name_543"));
			} else {
                titleNum.text = string.Format(exData.GetLanguageData("system_656"), exData.GetLanguageData("common_name_544"));
            }

			body.text = exData.selectGashaData.body;

			// Tickets held minus cost, cast to int; a negative result, for example 2 held and 3
			// needed, gives -1 and disables the draw.
			int usedJewel = (int)(exData.GetGashaTicketPossess(exData.selectGashaData.g_ticket_id) - exData.selectGashaData.used);

			bool isEnableGasha = (0 <= usedJewel) ? true : false;

			//.ガチャの確認画面でガチャを表示して大丈夫かどうかの判定をする
			gashaOK.SetActive(isEnableGasha);
			gashaNG.SetActive(!isEnableGasha);
			//.ガチャが引けなかった時のみ座標を変更
			jewelInfoParent.localPosition = !isEnableGasha ? new Vector3(0f, 21f) : new Vector3(0f, +21f);
		}
	}
	//.確認画面
	public class PageTicketGashaConfirm : PageBase
	{
		/// <summary>
		/// Confirmation page for ticket draws; Start fills its data and it is active only in
		/// Gasha_TicketGashaConfirm.
		/// </summary>
		public PageTicketGashaConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		private DataPageTicketGashaConfirmData ticketGashaConfirmData
		{
			get { return gpm.dataPageTicketGashaConfirmData; }
		}

		public override void Start()
		{
			base.Start();
			ticketGashaConfirmData.SetData();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();
			//.guiの透明度の設定をOverrideという大元でしているので
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Gasha_TicketGashaConfirm;
		}
	}

	//.DataGashaDataのように,先にガチャを全部宣言するスクリプト
	[Serializable]
	public class DataPageTicketGashaTop
	{
		//.ArrowButtonの処理
		public GameObject topArrowButton;
		public GameObject bottomArrowButton;
		public GameObject AgreementButton;

		//.ガチャリストボタン情報を山ほどいれて、バナーなどにも...
		//.上回転でデータにいれながら...バナーリストアドバイスで使っているintが重なってしまう.
		//.上からの順番でガチャを呼べる.
		public List<GashaListItem> gashaListItem = new List<GashaListItem>();


	}
	//.ページの
	public class PageTicketGashaTop : PageBase
	{
		/// <summary>
		/// Ticket top page; it uses the second roll-list data (dataGashaData_2) and the ticket top
		/// list.
		/// </summary>
		public PageTicketGashaTop(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
		private DataGashaData gashaData
		{
			get { return gpm.dataGashaData_2; }
		}

		private DataPageTicketGashaTop _dataPageTicketGashaTop
		{
			get { return gpm.dataPageTicketGashaTop; }
		}
		private bool isMove;
		public override void Start()
		{
			base.Start();
			isMove = false;
			gpm.ChangeButtonReset();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();
			// While the ticket top is shown, the first entry whose open window has passed sets
			// isMove and calls StartGashaMove, and nothing here clears isMove again.
			if (mpb.transitMode == TransitMode.TicketGasha_Top) {
				if (!isMove) {
					foreach (GashaListItem item in _dataPageTicketGashaTop.gashaListItem) {
						if (!item.IsOpenDateTime()) {
							isMove = true;
							StartGashaMove();
							break;
						}
					}
				}
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.TicketGasha_Top;
		}
		//.ロードいらないようにアニメーションUpdate
		public void StartGashaMove() {
		}

		// Set Slide
		public void SetGashaMove(Vector3 from, Vector3 to, Action _enableCallBack = null, Action _disableCallBack = null) {
			// Same slide setup as the main top page, but on rootPageTicketGashaTop.
			if (uiOperator == null) {
				uiOperator = gpm.rootPageTicketGashaTop.gameObject.GetComponent<UIOperator>();
			}
			if (uiOperator == null) {
				uiOperator = gpm.rootPageTicketGashaTop.gameObject.AddComponent<UIOperator>();
			}
			uiOperator.animeTimeIn = 0.2F;
			uiOperator.animeTimeOut = 0.2F;
			uiOperator.equationsIn = Equations.CircEaseIn;
			uiOperator.equationsOut = Equations.CircEaseOut;
			uiOperator.Initialize(UIOperator.eAnime.Slide, from, to, _enableCallBack, _disableCallBack);
			uiOperator.Open();
		}

		private UIOperator uiOperator;
	}

	/// <summary>
	/// Labels and objects for the tutorial confirmation page; same jewel and first-free rules as
	/// the event page.
	/// </summary>
	[Serializable]
	public class DataTutorialGashaConfirmData
	{
		public UILabel titleNum;
		public UILabel body;
		public UILabel useJewelNum;
		public UILabel totalJewelNum;
		public UILabel error;
		public GameObject gashaOK;
		public GameObject gashaNG;
		public Transform jewelInfoParent;
		public UILabel NumberOfTimes;

		public void SetData()
		{
			ExternalData exData = SingleObject<ExternalData>.instance;
			GashaRareData gash_rare = exData.GetRareGashaData(exData.selectGashaData.gasha_id);
			// The first-free rule matches the event and rare pages, and a first-free draw skips
			// the jewel check.
			bool is_first_free = (0 != gash_rare.first_free_flag && 0 < gash_rare.first_free_count);
			titleNum.text = exData.selectGashaData.play_count.ToString();
			NumberOfTimes.text = string.Format(exData.GetLanguageData("system_615"), exData.selectGashaData.play_count.ToString());
			body.text = exData.selectGashaData.body;
			useJewelNum.text = string.Format("{0} {1}", is_first_free ? "-" : exData.selectGashaData.used.ToString(), exData.GetLanguageData("comnon_name_469"));
			totalJewelNum.text = string.Format("{0} {1}", exData.getPlayerJewel, exData.GetLanguageData("comnon_name_469"));
			error.text = exData.GetLanguageData("system_269");
			bool isEnableGasha = true;

			if (!is_first_free)
			{
				// Jewels minus cost, cast to int; a negative value, such as 40 jewels and a cost
				// of 50 giving -10, shows gashaNG.
				int used_jewel = (int)(exData.getPlayerJewel - exData.selectGashaData.used);
				isEnableGasha = (0 <= used_jewel);
			}


			gashaOK.SetActive(isEnableGasha);
			gashaNG.SetActive(!isEnableGasha);
			//ガチャが引けなかった時のみ座標を変更
			jewelInfoParent.localPosition = !isEnableGasha ? new Vector3(0f, 21f) : new Vector3(0f, +21f);
		}
	}
	//.チュートリアルでも使う
	public class PageTutorialGashaConfirm : PageBase
	{
		/// <summary>
		/// Confirmation page for tutorial draws; Start fills its data and it is active only in
		/// Gasha_TutorialGashaConfirm.
		/// </summary>
		public PageTutorialGashaConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		private DataTutorialGashaConfirmData tutorialGashaConfirmData
		{
			get { return gpm.dataTutorialGashaConfirmData; }
		}

		public override void Start()
		{
			base.Start();
			tutorialGashaConfirmData.SetData();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();
			//.guiの透明度の設定をOverrideという大元でしているので
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Gasha_TutorialGashaConfirm;
		}
	}

	//チケットガシャの表示
	public enum ChangeGashaPageMode {
		/// <summary>
		/// Page_Jewel is the main top page and Page_Ticket the ticket top; as the first member,
		/// Page_Jewel is also the field's default before any reset.
		/// </summary>
		Page_Jewel,
		Page_Ticket,
	}

	/// <summary>
	/// False_TicketData is the first member, so the state field reads as "no ticket data" until
	/// SetGashaData or a ticket draw response sets it.
	/// </summary>
	public enum TicketGashaDataState
	{
		False_TicketData,
		True_TicketData,
	}
	#endregion SubClass
}
