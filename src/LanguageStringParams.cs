using System.Collections.Generic;

/// <summary>
/// ローカライズ文字列の一覧と言語種別
/// </summary>
[System.Serializable]
public class LanguageStringParams
{
	/// <summary>
	/// Same order as UILabel.Language: UserInfo.language is cast to both.
	/// </summary>
	public enum LANGUAGE
	{
		ja,
		en,
		ko,
	}

	public List<LanguageString> lss = new List<LanguageString>();
}
