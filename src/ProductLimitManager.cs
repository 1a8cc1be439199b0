/// <summary>
/// 年齢別購入制限
/// </summary>
public class ProductLimitManager
{
	// 購入制限の回数表示(月あたりの回数)
	public const int DIR_PRODUCT_LIMIT_TIMES = 1;
}
