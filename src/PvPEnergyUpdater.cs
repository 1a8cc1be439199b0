/// <summary>
/// PvPエナジー回復 Notificationデータの更新.
/// </summary>
public class PvPEnergyUpdater : BaseLocalNotificationUpdater {
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public PvPEnergyUpdater()
		: base(LocalNotificationDefine.NotificationCategory.PvPEnagyMax) {
		// 言語データ辞書を指定
		titleLangId= "common_name_808";
		// Both IDs must be set before the lookups below, which resolve them into the
		// notification's text.
		messageLangId= "common_name_809";
		
		notificationParams.title= this.ed.GetLanguageData(this.titleLangId);	// Notification Title.
		notificationParams.message= this.ed.GetLanguageData(this.messageLangId);	// Notification Message.
		// ユーザ設定として保持している情報を反映
		base.IsEnable= this.ed.userInfo.isLocalPush;
	}
	/// <summary>
	/// 基底クラスの参照を上書き.
	/// </summary>
	public override bool IsEnable {
		get {
			// Reads the stored user setting rather than the base field, so the persisted flag
			// decides whether Update runs.
			return this.ed.userInfo.isLocalPush;
		}
		set {
			// The base setter unregisters this category when turned off. The resulting flag is
			// then written back to the user setting.
			base.IsEnable= value;
			this.ed.userInfo.isLocalPush= base.IsEnable;
		}
	}
	/// <summary>
	/// 更新処理の実装.
	/// </summary>
	public override void Update() {
		// 基底クラスの呼び出し
		base.Update();
		// まだ情報を取得していない場合には更新処理を通さない
		if (!this.ed.isPlayerStatusData) return;

		// Notification設定がオフの時はスルー
		if (!this.IsEnable) return;

		// PvP回復情報を取得
		uint nPvPEnagyRest= 3u - this.ed.getPvPStamina;
		// Notification登録しない妥当な理由があるので早期リターン
		if (nPvPEnagyRest <= 0
		|| this.ed.getOpenPvPId < 1) {
			// Example: stamina 3 gives a rest of 0, so any pending notification for this category
			// is removed. The same happens when no PvP is open.
			this.lnm.UnregisterNotification(this.notificationParams.category);
			return;
		}
		// 前回エナジー情報取得から経過した時間が引かれた値を取得する
		int nUpdateTime= this.ed.userInfo.UpdatePvPEnergy();
		// 割り出した時間をユーザステータス情報から引き出した回復時間に付け足して合計値を割り出す
		int nTotal= nUpdateTime+ (int)((int)this.ed.userInfo.playerData.u_status.pvp_energy_recovery_time * ((nPvPEnagyRest <= 0) ? 0 : nPvPEnagyRest-1));
		// PvPエナジー回復に要する時間を現在日時に付け足す
		this.notificationParams.dateTime= TimeUtility.GetNow().AddSeconds(nTotal);

		// 最後にLocalNotificationで管理する配列に登録
		this.lnm.RegisterNotification(this.notificationParams);
	}
	/// <summary>
	/// 言語Stringのリロード処理.
	/// </summary>
	/// <remarks>言語を変更する際に呼び出す</remarks>
	public override void ReloadLanguageString() {
		base.ReloadLanguageString();

		// Resolves the stored IDs again in the current language. The next Update passes these
		// params to RegisterNotification.
		notificationParams.title= this.ed.GetLanguageData(this.titleLangId);	// Notification Title.
		notificationParams.message= this.ed.GetLanguageData(this.messageLangId);	// Notification Message.
	}
}
