/// <summary>
/// ローカライズ文字列(ID と文字列)
/// </summary>
[System.Serializable]
public class LanguageString
{
	public string id;
	public string languageString;
}
