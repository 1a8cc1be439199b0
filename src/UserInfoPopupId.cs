/// <summary>
/// プレイヤ情報ポップアップの表示するポジションを規定
/// 0:使用しない　1:左側　2:右側
/// </summary>
public enum UserInfoPopupId
{
    /// <summary>
    /// none is zero, so a default-initialised field means no popup is shown.
    /// </summary>
    none = 0,
    left,
    right
}
