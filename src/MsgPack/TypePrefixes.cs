/*
 * Leading bytes of the MessagePack format. Fix types carry a small value or length in their low
 * bits; for example FixArray 0x90 plus 3 gives 0x93 for a three-element array.
 */
namespace MsgPack
{
	public enum TypePrefixes : byte
	{
		PositiveFixNum = 0x00,
		NegativeFixNum = 0xe0,
		Nil = 0xc0,
		False = 0xc2,
		True = 0xc3,
		Float = 0xca,
		Double = 0xcb,
		UInt8 = 0xcc,
		UInt16 = 0xcd,
		UInt32 = 0xce,
		UInt64 = 0xcf,
		Int8 = 0xd0,
		Int16 = 0xd1,
		Int32 = 0xd2,
		Int64 = 0xd3,
		Raw16 = 0xda,
		Raw32 = 0xdb,
		Array16 = 0xdc,
		Array32 = 0xdd,
		Map16 = 0xde,
		Map32 = 0xdf,
		FixRaw = 0xa0,
		FixArray = 0x90,
		FixMap = 0x80,
	}
}
