/// <summary>
/// Holds serialized s, e and p values; after Initialize, the getters read them from EntangledInt
/// copies instead of the plain fields, while equality and ToString use the plain fields.
/// </summary>
[System.Serializable]
public class ExponentParam
{
	public ExponentParam()
	{
	}

	public ExponentParam(int s, int e, int p)
	{
		this.s = s;
		this.e = e;
		this.p = p;
	}

	public void Initialize()
	{
		this._s = new EntangledInt(this.s);
		this._e = new EntangledInt(this.e);
		this._p = new EntangledInt(this.p);
	}

	public int GetS()
	{
		// Until Initialize has run, the plain field is returned.
		return (this._s == null) ? this.s : this._s.Value;
	}

	public int GetE()
	{
		return (this._e == null) ? this.e : this._e.Value;
	}

	public int GetP()
	{
		return (this._p == null) ? this.p : this._p.Value;
	}

	public static bool operator !=(ExponentParam l, ExponentParam r)
	{
		return !(l == r);
	}

	public static bool operator ==(ExponentParam l, ExponentParam r)
	{
		if (object.ReferenceEquals(l, r))
		{
			return true;
		}
		if (object.ReferenceEquals(l, null) || object.ReferenceEquals(r, null))
		{
			return false;
		}
		// Compares the plain fields, not the EntangledInt copies.
		return l.s == r.s && l.e == r.e && l.p == r.p;
	}

	public override string ToString()
	{
		return string.Format("s={0},e={1},p={2}", this.s, this.e, this.p);
	}

	public ExponentParam Clone()
	{
		// Shallow copy, so the clone shares the same EntangledInt instances.
		return (ExponentParam)base.MemberwiseClone();
	}

	public int s = 1;

	public int e = 1;

	public int p;

	private EntangledInt _s;

	private EntangledInt _e;

	private EntangledInt _p;
}
