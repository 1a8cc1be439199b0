using System.Xml.Serialization;

/// <summary>
/// ローカルNitificationデータの更新 | スーパークラス.
/// </summary>
public abstract class BaseLocalNotificationUpdater {
	/// <summary>
	/// Notification プロパティ.
	/// </summary>
	protected LocalNotificationDefine.NotificationParams notificationParams;

	/// <summary>
	/// Notificationが有効であるかのフラグ. > 詳細はPvPEnergyUpdaterクラスにて.
	/// </summary>
	private bool isEnable = true;

	/// <summary>
	/// NotificationのTitle辞書ID.
	/// </summary>
	protected string titleLangId = string.Empty;

	/// <summary>
	/// NotificationのMessage辞書ID.
	/// </summary>
	protected string messageLangId = string.Empty;	

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public BaseLocalNotificationUpdater(LocalNotificationDefine.NotificationCategory _category) {
		notificationParams = new LocalNotificationDefine.NotificationParams();
		// The category is fixed here, and Category and every unregister call key on it, so each
		// instance owns a single notification slot.
		notificationParams.category = _category;
	}

	/// <summary>
	/// NotificationManagerで更新対象として管理するかのフラグプロパティ.
	/// </summary>
	public virtual bool IsEnable {
		get {
			return isEnable;
		}
		set {
			// Disabling removes an already registered reminder at once; enabling registers nothing
			// until the next Update.
			if (!value) {
				// 無効の時に既に登録されている場合は解除する→削除はセーブされない用
				lnm.UnregisterNotification(notificationParams.category);
			}
			isEnable = value;
		}
	}
	/// <summary>
	/// NotificationのTitle辞書ID.
	/// </summary>
	public string TitleLangId {
		get {
			return this.titleLangId;
		}
	}
	/// <summary>
	/// NotificationのMessage辞書ID.
	/// </summary>
	public string MessageLangId {
		get {
			return this.messageLangId;
		}
	}
	/// <summary>
	/// ExternalData単体オブジェクトインスタンサイズ.
	/// </summary>
	protected ExternalData ed {
		get {
			// Fetched on every access rather than cached, so the current singleton instance is
			// used.
			return SingleObject<ExternalData>.instance;
		}
	}
	/// <summary>
	/// LocalNotification管理マネージャのインスタンサイズ.
	/// </summary>
	protected LocalNotificationManager lnm {
		get {
			return SingleObject<LocalNotificationManager>.instance;
		}
	}
	/// <summary>
	/// Notificationカテゴリ.
	/// </summary>
	/// <value>The category.</value>
	public LocalNotificationDefine.NotificationCategory Category {
		get {
			return notificationParams.category;
		}
	}
	/// <summary>
	/// Notificationの更新処理.
	/// </summary>
	/// <remarks>内容は子クラスに記述</remarks>
	public virtual void Update() {

	}
	/// <summary>
	/// 言語Stringのリロード処理.
	/// </summary>
	/// <remarks>言語を変更する際に呼び出す</remarks>
	public virtual void ReloadLanguageString() {
		
	}

}
