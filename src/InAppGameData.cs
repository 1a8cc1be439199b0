/// <summary>
/// アプリ内初回バトルのデータ
/// </summary>
[System.Serializable]
public class InAppGameData
{
}
