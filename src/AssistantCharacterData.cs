/// <summary>
/// 助っ人キャラ一覧
/// </summary>
[System.Serializable]
public class AssistantCharacterData
{
}
