/// <summary>
/// 並び替え状態を保存する画面のID
/// </summary>
public class SubActCommonNotice
{
	public enum NoticeID : uint
	{
		SceneUnitSelectEvo = (uint)TransitMode.Unit_EvolveSelect,
		// No screen of this game is a clan list.
		SceneSelectClan = uint.MaxValue,
	}
}
