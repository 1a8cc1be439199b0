/// <summary>
/// レアリティ(低い順)
/// </summary>
public enum Rare
{
	N = 1,
	R,
	SR,
	SSR,
	EM_AMDIS,
}
