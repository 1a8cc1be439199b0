/// <summary>
/// ユニットの特殊種別(Unit.type3)。95 は能力アップ、97 は運アップ素材。
/// </summary>
public enum UnitType
{
	isPickUp = 91,
	isFriend = 92,
	isMemory = 93,
	isXmas = 94,
}
