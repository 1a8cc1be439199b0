/// <summary>
/// CRC-32 (IEEE 802.3, reflected polynomial 0xEDB88320). The hash is the 4 bytes, most
/// significant first.
/// </summary>
public class CRC32
{
	private static readonly uint[] table = CreateTable();

	private static uint[] CreateTable()
	{
		uint[] result = new uint[256];
		for (uint i = 0; i < 256; i++)
		{
			uint crc = i;
			for (int bit = 0; bit < 8; bit++)
			{
				crc = ((crc & 1) != 0) ? (0xEDB88320u ^ (crc >> 1)) : (crc >> 1);
			}
			result[i] = crc;
		}
		return result;
	}

	public byte[] ComputeHash(byte[] _buffer)
	{
		uint crc = 0xFFFFFFFFu;
		foreach (byte b in _buffer)
		{
			crc = table[(crc ^ b) & 0xFF] ^ (crc >> 8);
		}
		crc ^= 0xFFFFFFFFu;
		return new byte[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc };
	}
}
