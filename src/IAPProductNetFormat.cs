/// <summary>
/// 課金商品の送信形式: a store product as fields, the form a request body is serialized in
/// </summary>
[System.Serializable]
public class IAPProductNetFormat
{
	public string productId;
	public string title;
	public string price;
	public long priceAmountMicros;

	public IAPProductNetFormat(Prime31.IAPProduct product)
	{
		productId = product.productId;
		title = product.title;
		price = product.price;
		priceAmountMicros = product.priceAmountMicros;
	}
}
