/// <summary>
/// 助っ人キャラ
/// </summary>
[System.Serializable]
public class AssistantCharacter
{
}
