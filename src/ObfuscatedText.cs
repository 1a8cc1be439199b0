using System.Text;

/// <summary>
/// The game's obfuscated text and binary assets. No decoder is written here: the bytes are handed
/// on unchanged (UTF-8 text for Decode), and the stand-in data is stored in that form.
/// </summary>
public static class ObfuscatedText
{
	public static string Decode(byte[] _data)
	{
		return Encoding.UTF8.GetString(_data);
	}

	public static byte[] DecodeToBin(byte[] _data)
	{
		return _data;
	}

	public static byte[] EncodeFromBin(byte[] _data)
	{
		return _data;
	}
}
