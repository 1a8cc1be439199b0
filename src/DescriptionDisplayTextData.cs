/// <summary>
/// Pairs the language ids of a description's title and body text; a member-wise copy is enough for
/// Clone because both members are strings, which cannot be changed in place.
/// </summary>
[System.Serializable]
public class DescriptionDisplayTextData
{
    public string titleLangId = string.Empty;
    public string textLangId = string.Empty;

    public DescriptionDisplayTextData()
    {
        titleLangId = string.Empty;
        textLangId = string.Empty;
    }

    public DescriptionDisplayTextData( string _titleLangId , string _textLangId )
    {
        titleLangId = _titleLangId;
        textLangId = _textLangId;
    }

	public DescriptionDisplayTextData Clone()
	{
		DescriptionDisplayTextData ret = (DescriptionDisplayTextData)MemberwiseClone();
		return ret;
	}
}
