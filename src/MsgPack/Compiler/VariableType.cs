/*
 * Distinguishes local variables from method arguments within the MsgPack compiler.
 */
namespace MsgPack.Compiler
{
	public enum VariableType
	{
		Local,
		Arg,
	}
}
