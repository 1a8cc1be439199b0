/*
 * Serializable wrapper that holds the list of assistant characters.
 */
using System.Collections.Generic;

/// <summary>
/// 助っ人キャラ一覧
/// </summary>
[System.Serializable]
public class AssistantCharacterData
{
	public List<AssistantCharacter> assistantCharacterDatas = new List<AssistantCharacter>();
}
