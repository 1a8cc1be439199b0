/*
 * Builds one icon per active buff of a character unit and reuses one icon instance per buff type.
 * It also turns presses and drags on a box collider into an icon index, which it passes by
 * SendMessage to a configured target. SetAllEffectStatuses clears the shown list, rebuilds it from
 * unit.buff, then calls UpdateIcon to center the icons and size the collider; LeagueUpdate ticks
 * the timed icons and drops expired ones. Touch handling converts the object's position and the
 * mouse position into virtual-resolution space and divides the offset by the grid cell size, so
 * effectStatusCount must be refreshed by UpdateIcon before input arrives. The direction, chosen in
 * Awake from the grid arrangement, selects the horizontal or vertical version of each hit test and
 * of the popup placement.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleEffectStatusManager : MonoBehaviour {

	/// <summary>
	/// 効果アイコンを表示する向き
	/// </summary>
	public enum Direction {
		None,
		UpDown,
		LeftRight,
	}

	[SerializeField] BattleEffectStatus effectPrefab;		//表示に使うプレハブ
	[SerializeField] BoxCollider popupCollider;			//効果アイコンの位置指定に使うコライダー

	[SerializeField] GameObject eventTarget;				//メッセージの送り先
	[SerializeField] VirtualResolution virtualResolution;	//解像度取得用

	[SerializeField] string onPressFunction;				//アイコン押下時のメッセージ
	[SerializeField] string onReleaseFunction;			//リリース時のメッセージ

	[SerializeField] UIGrid grid;							//並び順

	Popup popupWindow;
	Direction direction;
	CharacterUnit unit;

	private const float EFFECT_ICON_SIZE = 61.3f;		//効果アイコンのサイズ
	private const int INDEX_OUT_OF_RANGE = -1;

	/// <summary>
	/// Holds one instance per buff type; instances are only reset and reused across
	/// SetAllEffectStatuses calls, never destroyed here, while statuses holds the shown order that
	/// selectedIndex indexes.
	/// </summary>
	Dictionary<BattleCompute.BuffType,BattleEffectStatus> effectStatuses = new Dictionary<BattleCompute.BuffType, BattleEffectStatus>();
	List<BattleEffectStatus> timerEffects = new List<BattleEffectStatus>();
	BetterList<BattleEffectStatus> statuses = new BetterList<BattleEffectStatus>();

	/// <summary>
	/// 指定した効果アイコンを返す
	/// </summary>
	protected BattleEffectStatus this[int indexer]{
		get{
			// Returns null instead of throwing, so INDEX_OUT_OF_RANGE (-1) or an index left stale
			// after an icon was removed yields no icon.
			if( indexer < 0 || statuses.size <= indexer ){
				return null;
			}
			return statuses[indexer];
		}
	}

	/// <summary>
	/// 効果のアイコンの個数
	/// </summary>
	int effectStatusCount{
		get;
		set;
	}

	/// <summary>
	/// 現在選択されている効果アイコン
	/// </summary>
	int selectedIndex{
		get;
		set;
	}

	void Awake(){

		//ポップアップウィンドウの初期化
		UnityEngine.Object resource = Resources.Load( "Prefabs/Common/Popup" );
		// The popup is created here so that OnReleaseEffectStatus can hide it right away; it is
		// parented at zero local position with unit scale.
		popupWindow = (Instantiate(resource) as GameObject).GetComponent<Popup>();
		popupWindow.transform.SetParent( transform );
		popupWindow.transform.localPosition = Vector3.zero;
		popupWindow.transform.localScale = Vector3.one;

		//ポップアップ非表示
		OnReleaseEffectStatus();

		//グリッドのアレンジを見て方向を変える
		switch( grid.arrangement ){
		case UIGrid.Arrangement.Horizontal:
			direction = Direction.LeftRight;
			break;
		case UIGrid.Arrangement.Vertical:
			direction = Direction.UpDown;
			break;
		}
	}
	
	/// <summary>
	/// ユニットの効果アイコンをセットする
	/// </summary>
	/// <param name="unit">CharacterUnit.</param>
	public void SetAllEffectStatuses(CharacterUnit unit){
		//いったん初期化する
		ResetAllEffectStatuses();

		// Must be stored before the loop because GetEffectStatus receives this unit.
		this.unit = unit;

		//効果アイコンを追加する
		foreach(BattleCompute.IBuff buff in unit.buff ){
			// Inactive buffs add nothing; two buffs of the same buffType share one cached
			// instance, which is then added to statuses twice and shows the later buff.
			SetEffectStatus( buff );
		}

		//現在のウィンドウに表示する効果アイコンを更新する
		UpdateIcon();
	}

	/// <summary>
	/// 表示する効果アイコンのサイズ・位置を決める
	/// </summary>
	private void UpdateIcon(){
		//効果アイコンの数を取得する
		effectStatusCount = statuses.size;

		//効果アイコンの左上からの位置
		float iconHitPositionX = (-(effectStatusCount - 1) * EFFECT_ICON_SIZE) * 0.5f;

		//効果アイコンの表示位置・ヒット判定のサイズを更新する
		for( int i = 0 ; i < statuses.size ; i++ ){
			if( statuses[i] == null || !statuses[i].IsActive() ){
				continue;
			}

			//表示位置を更新する
			statuses[i].SetPosition( Vector3.right * iconHitPositionX );

			// Worked example with 3 icons: the start is -(2 * 61.3) * 0.5 = -61.3, so the icons
			// sit at -61.3, 0 and 61.3, centered on this object; null or inactive entries do not
			// advance the position.
			iconHitPositionX += EFFECT_ICON_SIZE;
		}

		if( statuses.size > 0 ){
			//ボックスコライダーの位置とサイズを決める
			popupCollider.enabled = true;

			//基準が左上なので0にする
			Vector3 center = popupCollider.center;
			// Zeroing x and y centers the collider on the same origin the icons are centered on; z
			// is kept.
			center.x = center.y = 0.0f;
			popupCollider.center = center;

			//先に計算した位置を使う
			Vector3 size = popupCollider.size;
			// The width covers every entry in statuses, including skipped ones; 3 icons give 3 *
			// 61.3 = 183.9.
			size.x = effectStatusCount * EFFECT_ICON_SIZE;
			size.y = EFFECT_ICON_SIZE;
			popupCollider.size = size;
		}
		else{
			//効果アイコンがなければコライダーは消す
			popupCollider.enabled = false;
		}
	}

	/// <summary>
	/// ターン終了時に持続時間を更新する.
	/// </summary>
	public void LeagueUpdate()
	{
		// 逆順でまわして削除しても良いように
		for (int i = timerEffects.Count - 1; 0 <= i; i--)
		{
			// Walking backwards keeps the indices not yet visited valid after RemoveAt.
			if( UpdateEffect( timerEffects[i] ) ){
				timerEffects.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// 継続時間がなくなったらtrueを返す
	/// </summary>
	/// <returns></returns>
	private bool UpdateEffect( BattleEffectStatus effect ){
		// A null entry is never reported as expired, so it stays in timerEffects.
		if (effect == null)
		{
			return false;
		}

		// A true result from UpdateEffectStatus is treated as the end of the duration.
		if( !effect.UpdateEffectStatus() ){
			return false;
		}
		
		// 継続時間が終了したら
		effect.ResetEffectStatus();
		// Removing the icon and rerunning UpdateIcon closes the gap and shrinks the collider; the
		// cached instance remains in effectStatuses for reuse.
		statuses.Remove( effect );
		UpdateIcon();

		return true;
	}

	/// <summary>
	/// すべての効果アイコンを無効にする.
	/// </summary>
	private void ResetAllEffectStatuses(){
		// Only the shown list and the timers are cleared; cached instances are reset so they can
		// be reused by the next SetAllEffectStatuses.
		statuses.Clear();
		foreach( BattleEffectStatus effect in effectStatuses.Values ){
			effect.ResetEffectStatus();
		}
		
		timerEffects.Clear();
	}
	
	/// <summary>
	/// 効果アイコンをセットする
	/// </summary>
	private void SetEffectStatus( BattleCompute.IBuff buff ){
		BattleEffectStatus effect = GetEffectStatus( buff, unit );
		if( effect != null ){
			statuses.Add( effect );

			// Both branches set timer explicitly because a reused instance may still hold the
			// value from an earlier buff.
			if( buff.isTimer ){
				//持続時間が有効な状態なら、
				timerEffects.Add( effect );

				//リーグ戦のときだけ継続時間を表示する
				effect.timer = SingleObject<ExternalData>.instance.battleMode == GameConfig.BattleMode.League;

			}
			else{
				//継続時間の表示を無し
				effect.timer = false;
			}
		}
	}

	/// <summary>
	/// 表示する効果アイコンを取得する.
	/// </summary>
	/// <returns>null 表示するものがなかった.</returns>
	BattleEffectStatus GetEffectStatus (BattleCompute.IBuff buff, CharacterUnit unit ) 
	{
		BattleEffectStatus.Status status = new BattleEffectStatus.Status ();
		status.buff = buff;
		
		if( !status.buff.isActive )
			//無効な効果を表示しない
			return null;

		BattleEffectStatus result = null;
		
		// The first buff of a type creates and parents a prefab instance; later ones get the
		// cached instance.
		if( !effectStatuses.ContainsKey( buff.buffType ) ) {
			result = Object.Instantiate (effectPrefab) as BattleEffectStatus;
			SetChildTransform( transform, result.transform );
			effectStatuses.Add( buff.buffType, result );
		}
		else {
			result = effectStatuses[buff.buffType];
		}
		
		result.SetEffectStatus( status, unit );
		
		return result;
	}


	/// <summary>
	/// コライダーが押された・離された時に呼ばれる.
	/// メッセージ送信する.
	/// </summary>
	void OnPress(bool isPressed)
	{
		// With no target, both press and release are ignored.
		if( eventTarget == null ){
			return;
		}

		if( isPressed ){
			//アイコンとマウスの位置を比較して最も近いアイコンを選ぶ&メッセージを送信する
			OnGrab();
		}
		else{
			//Release時のメッセージを送信する
			OnDrop();
		}
	}

	/// <summary>
	/// 効果アイコンを押した時のメッセージ送信
	/// </summary>
	void OnGrab(){
		// With direction None, selectedIndex keeps its previous value.
		switch( direction ){
		case Direction.LeftRight:	OnGrabLR();	break;
		case Direction.UpDown: OnGrabUD();	break;
		}

		//指定されたインデックスに位置する効果アイコンをコールバック先に渡す
		OnChangeSelectItem( this[selectedIndex] );
	}

	/// <summary>
	/// 指定したコールバック先のメソッドを呼ぶ
	/// </summary>
	void OnDrop()
	{
		eventTarget.SendMessage( onReleaseFunction );
	}

	/// <summary>
	/// 左右に並んだ効果アイコンからマウスの位置に最も近いものを選ぶ
	/// </summary>
	void OnGrabLR(){
		Vector3 rootPosition = virtualResolution.TransformToVirtual( this.transform.position );
		// Moves the root to the center of the first icon: with 4 icons it shifts left by 1.5 *
		// 61.3 = 91.95. The offset is rounded to the nearest cell, and the clamp makes a press
		// past either end pick the end icon.
		rootPosition.x = rootPosition.x - (effectStatusCount - 1) * EFFECT_ICON_SIZE * 0.5f;
		Vector3 touchPosition = virtualResolution.GetMousePosition(Input.mousePosition);

		float iconSubPositionX = touchPosition.x - rootPosition.x;
		selectedIndex = Mathf.Clamp( Mathf.RoundToInt(iconSubPositionX / grid.cellWidth), 0, effectStatusCount - 1 );
	}

	/// <summary>
	/// 上下に並んだ効果アイコンからマウスの位置に最も近いものを選ぶ
	/// </summary>
	void OnGrabUD(){
		Vector3 rootPosition = virtualResolution.TransformToVirtual( this.transform.position );
		rootPosition.y = rootPosition.y + (effectStatusCount - 1) * EFFECT_ICON_SIZE * 0.5f;
		Vector3 touchPosition = virtualResolution.GetMousePosition(Input.mousePosition);

		// Negated because icons run downward from the first one while virtual y grows upward.
		float iconSubPositionY = (touchPosition.y - rootPosition.y) * -1;
		selectedIndex = Mathf.Clamp( Mathf.RoundToInt(iconSubPositionY / grid.cellHeight), 0, effectStatusCount - 1 );
	}

	/// <summary>
	/// マウスが通過したアイコンをコールバック先メソッドに渡す
	/// </summary>
	/// <param name="icon">マウスが乗った効果アイコンを受け取る</param>
	void OnChangeSelectItem(BattleEffectStatus icon){
		// The sound plays on every selection change; the icon sent is this[selectedIndex], which
		// may be null.
		SingleObject<AudioManager>.instance.SEPlay ("SE_1_menu_slct");
		eventTarget.SendMessage( onPressFunction, this[selectedIndex] );
	}

	/// <summary>
	/// 効果アイコンの状態・効果を表示する
	/// グリッドのアレンジを見て、FLとレイドで表示位置を切り替える
	/// </summary>
	void OnPressEffectStatus(BattleEffectStatus icon){
		// With direction None no popup is shown.
		switch( direction ){
		case Direction.UpDown://レイドの効果アイコン
			ShowWindowUD( icon );
			break;
		case Direction.LeftRight://FLの効果アイコン
			ShowWindowLR( icon );
			break;
		}
	}

	/// <summary>
	/// FLの効果アイコンの状態・効果表示
	/// </summary>
	void ShowWindowLR( BattleEffectStatus icon ){
		//アイコンの位置からウィンドウの位置を求める
		Vector3 iconPosition = icon.transform.localPosition;
		// Places the popup 40 units above the icon.
		iconPosition.y = iconPosition.y + 40;

		popupWindow.panel.alpha = 1f;
		popupWindow.Initialize( icon.GetEffectStatusTitle(), icon.GetEffectStatusText(), iconPosition, 0 );

		//ウィンドウ分右にずらす
		iconPosition.x = iconPosition.x + 30.65f + (popupWindow.Bg.width * 0.5f);
	}

	/// <summary>
	/// レイドの効果アイコンの状態・効果表示
	/// </summary>
	void ShowWindowUD( BattleEffectStatus icon ){
		//アイコンの位置からウィンドウの位置を求める
		Vector3 iconPosition = icon.transform.localPosition;
		
		//アイコンの左下にずらす
		iconPosition.x = iconPosition.x - 40;
		// Keeps the popup at or below -60: an icon at y = 0 gives -61.3, while one at y = 30 gives
		// -31.3, which becomes -60.
		iconPosition.y = Mathf.Min( iconPosition.y - EFFECT_ICON_SIZE, -60 );

		popupWindow.panel.alpha = 1f;
		popupWindow.Initialize( icon.GetEffectStatusTitle(), icon.GetEffectStatusText(), iconPosition, 0 );
	}

	void OnDrag( Vector2 delta ){
		// Only a change of index sends a message, so leaving the collider sends the release once,
		// and moving back in selects again.
		int result = CheckInCollider();

		if( result == selectedIndex ){
			//効果アイコンの変化なし
			return;
		}

		selectedIndex = result;

		if( selectedIndex == INDEX_OUT_OF_RANGE ){
			//コライダーの外
			OnDrop();
		}
		else{
			//次の効果アイコンに変更する。
			OnChangeSelectItem( this[selectedIndex] );
		}
	}

	/// <summary>
	/// ドラッグ中のマウスの位置とコライダーの位置を比較して干渉している場合は効果アイコンのインデックスを返す。
	/// ドラッグ時にのみ行う処理なのでOnDragから呼び出す.
	/// </summary>
	int CheckInCollider(){

		Vector3 rootPosition = virtualResolution.TransformToVirtual( this.transform.position );
		Vector3 touchPosition = virtualResolution.GetMousePosition(Input.mousePosition);

		switch( direction ){
		case Direction.LeftRight:
			return CheckInColliderLR( rootPosition, touchPosition );
		case Direction.UpDown:
			return CheckInColliderUD( rootPosition, touchPosition );
		default:
			break;
		}

		// With direction None a drag always reports index 0.
		return 0;
	}

	/// <summary>
	/// Left-Rightの効果アイコンの当たり判定の処理
	/// </summary>
	int CheckInColliderLR( Vector3 rootPosition, Vector3 touchPosition ){
		//左上の位置をアイコン左側の余ったスペース分だけずらす
		rootPosition.x = rootPosition.x - (effectStatusCount - 1) * EFFECT_ICON_SIZE * 0.5f;

		//効果アイコンとの干渉判定
		float iconSubPositionY = touchPosition.y - rootPosition.y;
		// The vertical offset is rounded in icon sizes, so a touch within half an icon (30.65) of
		// the row counts as row 0.
		int iconSubValueY = Mathf.Abs( Mathf.RoundToInt(iconSubPositionY / EFFECT_ICON_SIZE) );

		if( iconSubValueY != 0 ) {
			//干渉していない。
			return INDEX_OUT_OF_RANGE;
		}

		//横軸の値を左上からの位置に変換する
		float iconSubPositionX = touchPosition.x - rootPosition.x;
		// Unlike OnGrabLR there is no clamp here; an index past either end returns
		// INDEX_OUT_OF_RANGE.
		int iconSubValueX = Mathf.RoundToInt(iconSubPositionX / grid.cellWidth);

		//左右からはみ出していないか
		if( iconSubValueX < 0 || effectStatusCount-1 < iconSubValueX ) {
			//干渉していない。
			return INDEX_OUT_OF_RANGE;
		}

		//干渉している。
		return iconSubValueX;
	}
	
	/// <summary>
	/// Up-Downの効果アイコンの当たり判定の処理
	/// </summary>
	int CheckInColliderUD( Vector3 rootPosition, Vector3 touchPosition ){

		//左上の位置をアイコン上側の余ったスペース分だけずらす
		rootPosition.y = rootPosition.y + (effectStatusCount - 1) * EFFECT_ICON_SIZE * 0.5f;//下方向

		//効果アイコンとの干渉判定
		float iconSubPositionY = touchPosition.x - rootPosition.x;
		// The x offset from the root, rounded in icon sizes, must be 0 for the touch to count.
		int iconSubValueY = Mathf.RoundToInt( iconSubPositionY / EFFECT_ICON_SIZE );

		if( iconSubValueY != 0 ) {
			//干渉していない。
			return INDEX_OUT_OF_RANGE;
		}

		//縦軸の値を左上からの位置に変換する
		float iconSubPositionX = (touchPosition.y - rootPosition.y) * -1;
		// The vertical offset is negated and rounded by cellHeight; the index must fall within 0
		// to effectStatusCount - 1.
		int iconSubValueX = Mathf.RoundToInt(iconSubPositionX / grid.cellHeight);

		if( iconSubValueX < 0 || effectStatusCount-1 < iconSubValueX ) {
			//干渉していない。
			return INDEX_OUT_OF_RANGE;
		}

		//干渉している。
		return iconSubValueX;
	}


	/// <summary>
	/// 親子付け＆狂い修正
	/// </summary>
	static void SetChildTransform( Transform parent, Transform child ){
		// After parenting, scale, rotation and position are reset so the parent's transform does
		// not distort the instance.
		child.parent = parent;
		child.localScale = Vector3.one;
		child.localRotation = Quaternion.identity;
		child.localPosition = Vector3.zero;
	}

	/// <summary>
	/// ステータスウィンドウを非表示にする
	/// </summary>
	void OnReleaseEffectStatus() {
		// Hides the popup by alpha only; its object stays active.
		popupWindow.panel.alpha = 0;
	}

}
