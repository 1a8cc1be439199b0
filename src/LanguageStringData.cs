/// <summary>
/// ローカライズ文字列データ
/// </summary>
[System.Serializable]
public class LanguageStringData
{
	/// <summary>
	/// Each new instance gets its own parameter object, so the field starts non-null.
	/// </summary>
	public LanguageStringParams dataLsd = new LanguageStringParams();
}
