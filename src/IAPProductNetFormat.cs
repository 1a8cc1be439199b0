/// <summary>
/// 課金商品の送信形式
/// </summary>
[System.Serializable]
public class IAPProductNetFormat
{
}
