using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// 暗号化とXMLシリアライズ
/// RJ128 = Rijndael with a 128-bit block (AES) in CBC mode, zero padding, Base64 text.
/// </summary>
public static class GameStateXML
{
	public static string EncryptRJ128(string _plainText, string _key, string _iv)
	{
		using (Aes aes = CreateRJ128(_key, _iv))
		using (ICryptoTransform encryptor = aes.CreateEncryptor())
		{
			byte[] plain = Encoding.UTF8.GetBytes(_plainText);
			byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
			return Convert.ToBase64String(cipher);
		}
	}

	/// <summary>
	/// The zero padding stays on the text; callers TrimEnd('\0').
	/// </summary>
	public static string DecryptRJ128(string _cipherText, string _key, string _iv)
	{
		using (Aes aes = CreateRJ128(_key, _iv))
		using (ICryptoTransform decryptor = aes.CreateDecryptor())
		{
			byte[] cipher = Convert.FromBase64String(_cipherText);
			byte[] plain = decryptor.TransformFinalBlock(cipher, 0, cipher.Length);
			return Encoding.UTF8.GetString(plain);
		}
	}

	private static Aes CreateRJ128(string _key, string _iv)
	{
		Aes aes = Aes.Create();
		aes.Mode = CipherMode.CBC;
		aes.Padding = PaddingMode.Zeros;
		aes.Key = ToBlock(Encoding.UTF8.GetBytes(_key), true);
		aes.IV = ToBlock(Encoding.UTF8.GetBytes(_iv), false);
		return aes;
	}

	/// <summary>
	/// A key of 16, 24 or 32 bytes is used as it is. Any other length (e.g. the 15-char
	/// "&lt;ENCRYPTION_IV&gt;") is zero-padded or cut to 16 bytes; the IV is always 16 bytes.
	/// </summary>
	private static byte[] ToBlock(byte[] _bytes, bool _isKey)
	{
		if (_isKey && (_bytes.Length == 16 || _bytes.Length == 24 || _bytes.Length == 32))
		{
			return _bytes;
		}
		Array.Resize(ref _bytes, 16);
		return _bytes;
	}

	public static string SerializeObject(object _data, Type _type)
	{
		XmlSerializer serializer = new XmlSerializer(_type);
		using (StringWriter writer = new StringWriter())
		{
			serializer.Serialize(writer, _data);
			return writer.ToString();
		}
	}

	public static object DeserializeObject(string _xml, Type _type)
	{
		XmlSerializer serializer = new XmlSerializer(_type);
		using (StringReader reader = new StringReader(_xml))
		{
			return serializer.Deserialize(reader);
		}
	}
}
