namespace AIPattern
{
	public static class AIAction
	{
		public enum Type
		{
			Attack,  // 攻撃
			Skill,   // スキル
			Escape,  // 離脱
			Change,  // 交代
			Resurrect,  // 復帰
			Create,  // 召還
			Split,  // 分離
			Buff,  // 強化
			Stop,  // 停止
			/// <summary>
			/// Max is a count sentinel equal to the number of real actions, so new actions must go
			/// above it to keep loops and arrays sized by Max in step.
			/// </summary>
			Max,
		}
	}
	
	public static class AIEnum
	{
		public enum Type
		{
			/// <summary>
			/// Both values are negative so they can never collide with a real AI ID, which is zero
			/// or above.
			/// </summary>
			Default = -1,  // 別のAIに遷移
			Keep = -2,  // AIを続ける
		}
	}
	
	public static class AIRange
	{
		public enum Type
		{
			Random,  // 完全ランダム
			Near,  // 相手の近くにいるキャラ
			Center,  // 相手のライン真ン中向近くにいるキャラ
			Far,  // 相手の遠くにいるキャラ
			Max,
		}
	}
	
	public static class AISelectEnum
	{
		public enum Type
		{
			Percent,
		}
	}
	
	public interface IAIPatternChara
	{
		float _HpRatio { get; }  // 体力割合
		int _Turn { get; }  // 経過ターン数
		string _Name { get; }  // 名前
		AIType.Type _DefaultAI { get; }  // 標準AI
		bool _IsSkillSeal { get; }  // スキルシール状態か
		int AIID { get; }  // AIのID
		int _ReactiveType { get; }	// ダメージを受けた時の反応
		/// <summary>
		/// The deck is exposed as an IEnumerable so implementers can hand back a live sequence;
		/// callers must not assume it is a list or can be indexed.
		/// </summary>
		System.Collections.Generic.IEnumerable<CharacterUnit> _AllCurrentDeck { get; }  // 攻撃対象のデッキ
	}
	
	public static class StateType
	{
		/// <summary>
		/// -1 marks "no state" and lies outside every StateType.Type value, which start at zero.
		/// </summary>
		public const int INVALID_STATEID = -1;
		
		public enum Type
		{
			None,  // 空(初期ステート )
			Init,  // 初期化
			Switch,  // 遷移処理
			Max,
		}
	}
	
	public static class TransitType
	{
		public enum Type
		{
			Percent,  // 確率
			Hp,  // 体力指定
			Turn,  // ターン指定
			ALive,  // 生存数指定
			Dead,  // 死亡数指定
			Reactive,  // ダメージを受けた時の反応
			Max,
		}
	}
}
