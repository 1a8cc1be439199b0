/// <summary>
/// カードのトリミング情報一覧
/// </summary>
[System.Serializable]
public class CardTrimmingController
{
}
