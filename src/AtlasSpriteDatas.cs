/// <summary>
/// アトラスのスプライト情報一覧
/// </summary>
[System.Serializable]
public class AtlasSpriteDatas
{
}
