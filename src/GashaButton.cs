/*
 * Drives one gasha selection button. One of the Initialize methods fills playGashaData for a
 * friend, ticket, rare, step-up or free gasha and chooses which textures, bonus labels and cost
 * labels are shown. A matching OnClick handler later checks that playGashaData is set and that
 * ExternalData knows the gasha id. It then stores the data in ed.selectGashaData and asks the
 * GashaPageManager to open the confirm page. SetLimitGashaCount and LimitGashaCountDisable toggle
 * the limited-play badge separately from initialization. OnDrag and OnPress pass touches on to the
 * scroll view except during the tutorial.
 */
using UnityEngine;
using System.Collections.Generic;

public class GashaButton : LanguageUtil {

	/// <summary> 選択ガシャのデータ </summary>
	public SelectGashaData playGashaData;

	/// <summary> ボーナス枠の回数表示用ラベル </summary>
	public Transform countLabel;

	/// <summary> ボーナス枠の回数表示用スプライト </summary>
	public Transform countSprites;

	/// <summary> ジェム表示用スプライト </summary>
	public Transform jewelSprits;

	/// <summary> ボーナス回数表示用スプライト </summary>
	public Transform bonusSprites;

	/// <summary> 1連時テクスチャ </summary>
	public UITexture one;

	/// <summary> 10連時テクスチャ </summary>
	public UITexture ten;

	public UISprite Icon_Ticket;

	public List<UITweener> useJewelTweens = new List<UITweener>();

	/// <summary> 初回無料グラフィック参照用 </summary>
	public GameObject firstBonusLabel;

	/// <summary> 通常グラフィック参照用 </summary>
	public GameObject normalLabel;

	/// <summary> 使用ジェム </summary>
	public UILabel useJewel;

	/// <summary> 使用モルキューブ </summary>
	public UILabel moleCube;

	/// <summary> ボーナスラベル </summary>
	public UILabel bonusLabel;

	/// <summary> ボタン背景 </summary>
	public UISprite buttonBg;

	/// <summary> 限定ガシャ表示文字 </summary>
	public UILabel limitGashaCount;
	/// <summary> 限定ガシャ表示背景 </summary>
	public UISprite limitGashaBg;

	/// <summary>
	/// True only when data exists and play_count is above zero; a button that was never initialized
	/// reports false.
	/// </summary>
	public bool isMultiGasha {
		get {
			if(playGashaData == null) return false;
			return playGashaData.play_count > 0;
		}
	}

	/// <summary> ステップアップラベル </summary>
	public UILabel stepgashaLabel;

	//ガシャ選択画面のスクロールでガチャボタンが押せなくなるようにする
	public UIScrollView scroller;

	/// <summary> ふれんどがしゃを初期化する </summary>
	public void InitializeFriendGasha(uint _gashaId, uint _playCount, byte _bonusFlag, uint _bonusCount, uint _useCount){

		// Each Initialize call replaces playGashaData with a new object, so nothing from an
		// earlier initialization carries over.
		playGashaData = new SelectGashaData();
		playGashaData.gasha_id = _gashaId;
		playGashaData.play_count = _playCount;
		playGashaData.bonus_flag = _bonusFlag;
		playGashaData.bonus_count = _bonusCount;
		playGashaData.used = _useCount;
		// For friend gasha, the total compared against the cost is the player's friend points, not
		// jewels.
		playGashaData.total = ed.getFriendPoint;
		// ふれんどガシャデータを読み出す
		Net.GashaFriendData friendData = ed.GetFriendGashaData(_gashaId);
		// body keeps its default when ExternalData has no friend gasha entry for the id.
		if(friendData != null) {
			playGashaData.body = friendData.confirm_message;
		}
		playGashaData.gasha_type = SelectGashaData.GashaType.Friend;

		// play_count picks the artwork: below 10 shows the single texture, and 10 or more shows
		// the ten-pull one. For example, 10 enables ten and hides one.
		if(playGashaData.play_count < 10){
			one.enabled = true;
			ten.enabled = false;
		} else {
			one.enabled = false;
			ten.enabled = true;
		}

		bonusSprites.gameObject.SetActive(false);
		jewelSprits.gameObject.SetActive(true);
		// The limited badge is hidden here; only SetLimitGashaCount turns it back on.
		limitGashaCount.enabled = false;
		limitGashaBg.enabled = false;

		// The bonus art needs both a nonzero flag and a positive count; flag 1 with count 0 still
		// shows the normal label.
		if(playGashaData.bonus_flag != 0  && _bonusCount > 0){
			bonusSprites.gameObject.SetActive(true);
			firstBonusLabel.SetActive(true);
			normalLabel.SetActive(false);
			bonusLabel.text = playGashaData.bonus_count.ToString();
		} else {
			bonusSprites.gameObject.SetActive(false);
			firstBonusLabel.SetActive(false);
			normalLabel.SetActive(true);
		}
		useJewel.text = (playGashaData.used).ToString ();	// 使用数
	}

	/// <summary>“@チケットがしゃを初期化する</summary>
	public void InitializeTicketGasha(uint _gashaId,uint _g_ticket_Id,uint _useCount,bool _isGold,uint _MyTicketCount = 0){
		playGashaData = new SelectGashaData();
		playGashaData.gasha_id = _gashaId;
		playGashaData.g_ticket_id = _g_ticket_Id;
		// Ticket gasha is fixed at one play with no bonus; total and myTicketCount both carry the
		// number of tickets held.
		playGashaData.play_count = 1;
		playGashaData.bonus_flag = 0;
		playGashaData.bonus_count = 0;
		playGashaData.used = _useCount;
		playGashaData.total = _MyTicketCount;
		playGashaData.myTicketCount = _MyTicketCount;
		playGashaData.is_gold = _isGold;

		Net.GashaTicketOpenData ticketData = ed.GetTicketGashaData (_gashaId);
		if (ticketData != null) {
			playGashaData.body = ticketData.confirm_message;
		}
		playGashaData.gasha_type = SelectGashaData.GashaType.Ticket;

		// For tickets, is_gold decides which texture shows, not play_count.
		if (playGashaData.is_gold) {
			one.enabled = false;
			ten.enabled = true;
		} else {
			one.enabled = true;
			ten.enabled = false;
		}
		Icon_Ticket.spriteName = ed.GetGashaTicketSmallIconName (_g_ticket_Id);

		bonusSprites.gameObject.SetActive (false);
		jewelSprits.gameObject.SetActive (true);
		limitGashaCount.enabled = false;
		limitGashaBg.enabled = false;

		bonusSprites.gameObject.SetActive (false);
		firstBonusLabel.SetActive (false);
		normalLabel.SetActive (true);
		useJewel.text = (playGashaData.used).ToString ();	// 使用数
		moleCube.text = (playGashaData.myTicketCount).ToString ();

		// The owned-ticket count turns red only when it is zero, since myTicketCount is unsigned.
		if (playGashaData.myTicketCount < 1) {
			moleCube.color = Color.red;
		} else {
			moleCube.color = Color.white;
		}
	}

	/// <summary> レアガシャを初期化する </summary>
	public void InitializeRareGasha(uint _gashaId, uint _playCount, byte _bonusFlag, uint _bonusCount, byte _first_free_flag, uint _first_free_count, uint _useCount , uint _gashatype){

		playGashaData = new SelectGashaData();
		playGashaData.gasha_id = _gashaId;
		playGashaData.play_count = _playCount;
		playGashaData.bonus_flag = _bonusFlag;
		playGashaData.bonus_count = _bonusCount;
		playGashaData.used = _useCount;
		// Rare, step-up and free gashas compare the cost against the player's jewels.
		playGashaData.total = ed.getPlayerJewel;
		// The numeric type is cast without a check, so a value outside GashaType is stored as it
		// is.
		playGashaData.gasha_type = (SelectGashaData.GashaType)_gashatype;

		Net.GashaRareData data = ed.GetRareGashaData(_gashaId);
		if(data != null) {
			playGashaData.body = data.confirm_message;
		}

		if(playGashaData.play_count < 10){
			one.enabled = true;
			ten.enabled = false;
		} else {
			one.enabled = false;
			ten.enabled = true;
		}

		// Unlike the friend version, the bonus art here depends on the first-free flag and count.
		// The label shows the free count rather than bonus_count.
		if(_first_free_flag != 0 && _first_free_count > 0){
			bonusSprites.gameObject.SetActive(true);
			firstBonusLabel.SetActive(true);
			normalLabel.SetActive(false);
			bonusLabel.text = _first_free_count.ToString();
		} else {
			bonusSprites.gameObject.SetActive(false);
			firstBonusLabel.SetActive(false);
			normalLabel.SetActive(true);
		}
		useJewel.text = (playGashaData.used).ToString ();	// 使用数
		// When the cost is zero, every tween in useJewelTweens except TweenAlpha ones is enabled.
		// When the cost is nonzero, the tweens stay in whatever state they had.
		bool isUseJewel = playGashaData.used == 0;
		if(isUseJewel) {
			for(int i = 0,max = useJewelTweens.Count;i < max;i++) {
				if(useJewelTweens[i] is TweenAlpha) continue;
				useJewelTweens[i].enabled = isUseJewel;
			}
		}
		jewelSprits.gameObject.SetActive(true);
	}

	/// <summary> レアガシャを初期化する ※ステップアップ版 </summary>
	public void InitializeStepupGasha(ushort _gasha_stepup_id, uint _gashaId, uint _playCount, byte _bonusFlag, uint _bonusCount, byte _first_free_flag, uint _first_free_count, uint _useCount , uint _gashatype, int _loop_count_limit, ushort _stepup_count){

		playGashaData = new SelectGashaData();
		playGashaData.gasha_stepup_id = _gasha_stepup_id;
		playGashaData.gasha_id = _gashaId;
		playGashaData.play_count = _playCount;
		playGashaData.bonus_flag = _bonusFlag;
		playGashaData.bonus_count = _bonusCount;
		playGashaData.used = _useCount;
		playGashaData.total = ed.getPlayerJewel;
		playGashaData.gasha_type = (SelectGashaData.GashaType)_gashatype;

		Net.GashaRareData data = ed.GetRareGashaData(_gashaId);
		if(data != null) {
			playGashaData.body = data.confirm_message;
		}

		if(playGashaData.play_count < 10){
			one.enabled = true;
			ten.enabled = false;
		} else {
			one.enabled = false;
			ten.enabled = true;
		}

		if(_first_free_flag != 0 && _first_free_count > 0){
			bonusSprites.gameObject.SetActive(true);
			firstBonusLabel.SetActive(true);
			normalLabel.SetActive(false);
			bonusLabel.text = _first_free_count.ToString();
		} else {
			bonusSprites.gameObject.SetActive(false);
			firstBonusLabel.SetActive(false);
			normalLabel.SetActive(true);
		}
		useJewel.text = (playGashaData.used).ToString ();	// 使用数
		bool isUseJewel = playGashaData.used == 0;
		if(isUseJewel) {
			for(int i = 0,max = useJewelTweens.Count;i < max;i++) {
				if(useJewelTweens[i] is TweenAlpha) continue;
				useJewelTweens[i].enabled = isUseJewel;
			}
		}
		jewelSprits.gameObject.SetActive(true);
		// Shows the position within the step loop. For example, _stepup_count 5 with a limit of 3
		// gives 5 % 3 + 1 = 3, so the label reads 3/3, and count 6 wraps to 1/3.
		stepgashaLabel.text	= string.Format("{0}/{1}", (_stepup_count % _loop_count_limit) + 1, _loop_count_limit);
	}

	/// <summary> レアガシャを初期化する ※無料ガシャステップアップ版 </summary>
	public void InitializeFreeGasha(ushort _gasha_free_id, uint _gashaId, uint _playCount, byte _bonusFlag,
	                                uint _bonusCount, byte _first_free_flag, uint _first_free_count, uint _useCount ,
	                                uint _gashatype, ushort _loop_count_limit, ushort rotation_num){
		
		playGashaData = new SelectGashaData();
		playGashaData.gasha_free_id = _gasha_free_id;
		playGashaData.gasha_id = _gashaId;
		playGashaData.play_count = _playCount;
		playGashaData.bonus_flag = _bonusFlag;
		playGashaData.bonus_count = _bonusCount;
		playGashaData.used = _useCount;
		playGashaData.total = ed.getPlayerJewel;
		playGashaData.gasha_type = (SelectGashaData.GashaType)_gashatype;
		
		Net.GashaRareData data = ed.GetRareGashaData(_gashaId);
		if(data != null) {
			playGashaData.body = data.confirm_message;
		}
		if (playGashaData.play_count < 10) {
			one.enabled = true;
			ten.enabled = false;
		} else {
			one.enabled = false;
			ten.enabled = true;
		}

		if (_first_free_flag != 0 && _first_free_count > 0) {
			bonusSprites.gameObject.SetActive(true);
			firstBonusLabel.SetActive(true);
			normalLabel.SetActive(false);
			bonusLabel.text = _first_free_count.ToString();
		} else {
			bonusSprites.gameObject.SetActive(false);
			firstBonusLabel.SetActive(false);
			normalLabel.SetActive(true);
		}
		useJewel.text = (playGashaData.used).ToString ();	// 使用数
		// Here the non-alpha tweens are enabled whatever the cost, unlike in the rare and step-up
		// versions.
		for (int i = 0, max = useJewelTweens.Count; i < max; i++) {
			if(useJewelTweens[i] is TweenAlpha) continue;
			useJewelTweens[i].enabled = true;
		}

		jewelSprits.gameObject.SetActive(true);
		// Uses the same wrap-around step label as the step-up version, driven by rotation_num
		// instead.
		stepgashaLabel.text = string.Format("{0}/{1}", (rotation_num % _loop_count_limit) + 1, _loop_count_limit);
	}

	/// <summary> 限定ガシャのキャンペーン情報をセットする</summary>
	public void SetLimitGashaCount(Net.GashaRareData _rareData)
	{
		// The type is read from the rare data argument, not from playGashaData, so the badge can
		// be set without reinitializing the button.
		switch((SelectGashaData.GashaType)_rareData.gasha_rare_type)
		{
		case SelectGashaData.GashaType.DailySingle:
		case SelectGashaData.GashaType.DailyEventOneMulti:
			// Daily types show the badge only when ExternalData reports the daily gasha is
			// playable, with the isPlayRareDayliyGashaCount value formatted into system_629.
			// Otherwise the badge keeps its current state.
			if(ed.isPlayRareDayliyGasha(_rareData))
			{
				limitGashaCount.enabled = true;
				limitGashaBg.enabled = true;
				limitGashaCount.text = string.Format (ed.GetLanguageData("system_629"),ed.isPlayRareDayliyGashaCount(_rareData));
			}
			break;
		case SelectGashaData.GashaType.EventOneMulti:
		case SelectGashaData.GashaType.Single:
			// Event and single types use the limit checks instead, and likewise leave the badge
			// untouched when the gasha is not playable.
			if(ed.isPlayRareLimitGasha(_rareData))
			{
				limitGashaCount.enabled = true;
				limitGashaBg.enabled = true;
				limitGashaCount.text = string.Format (ed.GetLanguageData("system_629"),ed.isPlayRareLimitGashaCount(_rareData));
			}
			break;
		case SelectGashaData.GashaType.DailyFree:
			// Daily free always shows the badge, with 1 fixed as the count.
			limitGashaBg.enabled = true;
			limitGashaCount.enabled = true;
			limitGashaCount.text = string.Format (ed.GetLanguageData("system_629"),1);
			break;
		default:
			limitGashaCount.enabled = false;
			limitGashaBg.enabled = false;
			break;
		}
	}

	/// <summary> 限定ガシャの見た目（無理やり）※ページ戻りした時に使う </summary>
	public void LimitGashaCountDisable()
	{
		// Hides both badge parts and changes nothing else.
		limitGashaCount.enabled = false;
		limitGashaBg.enabled = false;
	}

	/// <summary> トップボタンとしてふれんどガシャを選択する </summary>
	public void OnClickSelectFriendGasha(){

		// Returns silently, without a sound, when no Initialize method has run.
		if(playGashaData == null) return;
		// 音を鳴らす
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume );
		// ふれんどガシャがtrueならふれんどガシャの確認へ飛ばす
		if(ed.IsFriendGashaData(playGashaData.gasha_id)) {
			// selectGashaData is assigned only after ExternalData confirms the id is a known
			// friend gasha, and before the confirm page is opened.
			ed.selectGashaData = playGashaData;
			// ふれんどがしゃ確認を開く
			sm.GetPageManager<GashaPageManager>().OpenFriendGashaConfirm();
		}
	}

	/// <summary> トップボタンとしてレアガシャを選択する </summary>
	public void OnClickSelectRareGasha(){

		if(playGashaData == null) return;
		// 音を鳴らす
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume );
		// レアガシャがtrueならレアガシャの確認へ飛ばす
		if(ed.IsRareGashaData(playGashaData.gasha_id)) {
			// Runs the rare check, then stores the data and opens the rare confirm page; an
			// unknown id only plays the sound.
			ed.selectGashaData = playGashaData;
			// レアがしゃ確認を開く
			sm.GetPageManager<GashaPageManager>().OpenRareGashaConfirm();
		}
	}

	/// <summary> トップボタンとしてイベントガシャを選択する </summary>
	public void OnClickSelectEventGasha(){

		if(playGashaData == null) return;
		// 音を鳴らす
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume );
		// レアガシャがtrueならイベントガシャの確認へ飛ばす
		if(ed.IsRareGashaData(playGashaData.gasha_id)) {
			// Event gashas are checked against the rare gasha data, then open the event confirm
			// page.
			ed.selectGashaData = playGashaData;
			// イベントがしゃ確認を開く
			sm.GetPageManager<GashaPageManager>().OpenEventGashaConfirm();
		}
	}

	/// <summary>
	/// Behaves like OnClickSelectRareGasha: it runs the rare data check, then opens the rare
	/// confirm page.
	/// </summary>
	public void OnClickSelectTutorialGasha () {
		if(playGashaData == null) return;
		// 音を鳴らす
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume );
		// レアガシャがtrueならチュートリアルレアガチャの確認へ飛ばす
		if(ed.IsRareGashaData(playGashaData.gasha_id)) {
			ed.selectGashaData = playGashaData;
			// レアがしゃ確認を開く
			sm.GetPageManager<GashaPageManager>().OpenRareGashaConfirm();
		}
	}

	/// <summary> トップボタンとしてイベントガシャ（イベントガチャ主導）を選択する </summary>
	public void OnClickSelectEventEventOneMultiGasha(){

		if(playGashaData == null) return;
		// 音を鳴らす
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume );
		// レアガシャがtrueならイベントガシャ（イベントガチャ主導）の確認へ飛ばす
		if(ed.IsRareGashaData(playGashaData.gasha_id)) {
			// Follows the same flow as OnClickSelectEventGasha and opens the event confirm page.
			ed.selectGashaData = playGashaData;
			// イベントがしゃ（イベントガチャ主導）確認を開く
			sm.GetPageManager<GashaPageManager>().OpenEventGashaConfirm();
		}
	}

	/// <summary>
	///	チケットをつかうガシャ
	/// </summary>
	public void OnclickSerectTicketGasha(){
		if(playGashaData == null) return;
		// 音を鳴らす
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume );
		// Ticket gashas are checked against the ticket data before the ticket confirm page opens.
		if(ed.IsTicketGashaData(playGashaData.gasha_id)) {
			ed.selectGashaData = playGashaData;
			// レアがしゃ確認を開く
			sm.GetPageManager<GashaPageManager>().OpenTicketGashaConfirm();
		}
	}

	/// <summary>
	/// ガシャを押したときにスクロールを有効に
	/// </summary>
	public void OnDrag (Vector2 delta) {
		// During the tutorial, drags are swallowed so the list cannot scroll. isInstance is
		// checked first, so when ExternalData is absent the drag passes through.
		if(SingleObject<ExternalData>.isInstance && SingleObject<ExternalData>.instance.isNowTutorialPlay) return;
		// A button with no scroll view assigned ignores drags.
		if(scroller != null) {
			scroller.Drag();
		}
	}
	
	public void OnPress (bool isDown) {
		// Presses go through the same tutorial check and null check as OnDrag.
		if(SingleObject<ExternalData>.isInstance && SingleObject<ExternalData>.instance.isNowTutorialPlay) return;
		if(scroller != null) {
			scroller.Press(isDown);
		}
	}

}
