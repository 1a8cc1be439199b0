/// <summary>
/// ボイスの定義
/// </summary>
public class VoiceManager
{
	/// <summary>
	/// The constant is the value -1 cast to LanguageStringParams.LANGUAGE.
	/// </summary>
	public static class VoiceCategoryId
	{
		// ボイス言語が未設定
		public const LanguageStringParams.LANGUAGE UndefindCharacterId = (LanguageStringParams.LANGUAGE)(-1);
	}
}
