/// <summary>
/// チュートリアルの1ステップ
/// </summary>
[System.Serializable]
public class TutorialData
{
}
