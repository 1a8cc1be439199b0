/// <summary>
/// Lettered spec kinds A to H take values 0 to 7, and LAST is 8, which equals the number of
/// lettered members.
/// </summary>
public enum GashaSpecType
{
	A,
	B,
	C,
	D,
	E,
	F,
	G,
	H,
	LAST
}
