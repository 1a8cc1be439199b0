/*
 * Declares a contract for objects that count down per turn, can be reset, and release their state
 * when finished.
 */
namespace BattleCompute
{
	public interface ITurn
	{
		void TurnDecrement();

		//Resetもインターフェイスで良いよね
		void Reset();

		//いわゆるデストラクタ的な関数を
		void CleanUp();
	}
}
