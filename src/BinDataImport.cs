using System.Text;

/// <summary>
/// バイナリデータインポータ.
/// </summary>
public class BinDataImport
{
	/// <summary>
	/// バイナリデータ.
	/// </summary>
	public byte[]	b;

	/// <summary>
	/// バイナリデータ配列カウンタ.
	/// </summary>
	public int		p;

	/// <summary>
	/// 初期化.
	/// </summary>
	public BinDataImport( byte[] b )
	{
		this.b = b;
	}

	/// <summary>
	/// 終了判定.
	/// </summary>
	public bool isEnd()
	{
		return p >= b.Length;
	}

	/// <summary>
	/// int64型を返す.
	/// </summary>
	public long GetLong()
	{
		long r = (long)( (ulong)(uint)( b[p] | b[p+1] << 8 | b[p+2] << 16 | b[p+3] << 24 ) |
						 (ulong)(uint)( b[p+4] | b[p+5] << 8 | b[p+6] << 16 | b[p+7] << 24 ) << 32 );
		p += 8;
		return r;
	}

	/// <summary>
	/// uint64型を返す.
	/// </summary>
	public ulong GetULong()
	{
		ulong r = (ulong)(uint)( b[p] | b[p+1] << 8 | b[p+2] << 16 | b[p+3] << 24 ) |
				  (ulong)(uint)( b[p+4] | b[p+5] << 8 | b[p+6] << 16 | b[p+7] << 24 ) << 32;
		p += 8;
		return r;
	}

	/// <summary>
	/// int32型を返す.
	/// </summary>
	public int GetInt()
	{
		int r = (int)( b[p] | b[p+1] << 8 | b[p+2] << 16 | b[p+3] << 24 );
		p += 4;
		return r;
	}

	/// <summary>
	/// uint32型を返す.
	/// </summary>
	public uint GetUInt()
	{
		uint r = (uint)( b[p] | b[p+1] << 8 | b[p+2] << 16 | b[p+3] << 24 );
		p += 4;
		return r;
	}

	/// <summary>
	/// int16型を返す.
	/// </summary>
	public int GetShort()
	{
		// The short cast sign-extends, e.g. bytes FF FF give -1; GetUShort gives 65535.
		int r = (short)(b[p] | b[p+1] << 8);
		p += 2;
		return r;
	}

	/// <summary>
	/// uint16型を返す.
	/// </summary>
	public int GetUShort()
	{
		int r = (ushort )(b[p] | b[p+1] << 8);
		p += 2;
		return r;
	}

	/// <summary>
	/// char型を返す.
	/// </summary>
	public int GetByte()
	{
		int r = b[p];
		p += 1;
		return r;
	}

	/// <summary>
	/// sbyte型を返す.
	/// </summary>
	public int GetSByte()
	{
		int r = (sbyte)b[p];
		p += 1;
		return r;
	}

	/// <summary>
	/// 文字列を返す.
	/// </summary>
	public string GetLenString( int n = 40 )
	{
		int len = 0;
		while( len < n && b[p + len] != '\0' ) len++;

		string r = Encoding.UTF8.GetString( b, p, len );
		p += n;
		return r;
	}

	/// <summary>
	/// 文字列を返す.
	/// </summary>
	public string GetString()
	{
		int len = 0;
		while( b[p + len] != '\0' ) len++;

		string r = Encoding.UTF8.GetString( b, p, len );
		p += len + 1;
		return r;
	}
}
