/// <summary>
/// アトラス1枚のスプライト情報
/// </summary>
[System.Serializable]
public class AtlasSpriteData
{
}
