/*
 * Bit flags for unit display states, each a distinct power of two combinable with |.
 */
namespace GameBattle
{
	public enum StateColor
	{
		None			= 0,
		PauseLock		= 1 << 0,
		Target			= 1 << 1,
		Select			= 1 << 2,
		Translucent		= 1 << 3,
		StartUp			= 1 << 4,
		Shadow			= 1 << 5,
		Blow			= 1 << 6,
		Blind			= 1 << 7,
	}
}
