using UnityEngine;

/// <summary>
/// ローカライズ文字列を持つアセット(Resources に置くデフォルト言語用)
/// </summary>
public class LanguageStringAsset : MonoBehaviour
{
	public LanguageStringData lsd;

	/// <summary>
	/// Resources path of the default language's strings, e.g. "Language/LanguageString_ja".
	/// </summary>
	public static string GetDefaultLanguagePath(LanguageStringParams.LANGUAGE _language)
	{
		return "Language/LanguageString_" + _language.ToString();
	}
}
