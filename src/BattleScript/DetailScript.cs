/*
 * Holds the parsed numeric arguments of one battle script effect and serves them as integers,
 * floats, percentages and display strings. SetDetail must run first: it turns each command string
 * into a base value and, when a "/" separates two values, a per-level delta, and it records a text
 * type from any %, x or + marker. Rate and its variants add the delta times the level stored by
 * SetLevel, while GetLevelText and GetLevelValue take the level as an argument instead. Subclasses
 * supply effect-specific behaviour through the abstract members and read arguments by index
 * through these accessors.
 */
using System;
using UnityEngine;

namespace BattleScript
{
	public abstract class DetailScript
	{
		private bool _current = false;
		private bool _isLevel = false;
		/// <summary>
		/// Index of the lowest-numbered argument written in "a/b" form; stays -1 when no argument
		/// has one.
		/// </summary>
		private int _lvIdx = -1;
		private TextType[] _txtTypes = null;
		private float[] _values = null;
		/// <summary>
		/// Per-level deltas, stored as the second value minus the first, so the value at level L is
		/// _values[i] + _levels[i] * L; zero for arguments without "/".
		/// </summary>
		private float[] _levels = null;
		private int _length = 0;
		/// <summary>
		/// Level multiplier set by SetLevel; it starts at 0, so level-aware accessors return base
		/// values until it is set.
		/// </summary>
		private float _level = 0;

		// 基幹

		/// <summary>
		/// ファイルの種類
		/// </summary>
		public abstract ScriptType type { get; }

		/// <summary>
		/// 常駐処理で発動できるタイミング
		/// </summary>
		public abstract PassiveType passiveMask { get; }

		/// <summary>
		/// アシスト時は、スキルヒットタイプによって効果を発動させているがアシストでも発動できるかどうか
		/// </summary>
		public abstract ComHitType hitType { get; }

		/// <summary>
		/// アシストで発動できるかどうかを示す
		/// </summary>
		public abstract bool support { get; }

		/// <summary>
		/// シンクロスキル用の効果であるかどうかを示す
		/// </summary>
		public abstract bool isChain { get; }

		/// <summary>
		/// シンクロスキルの半分処理を共有している常駐効果かどうかを示す
		/// </summary>
		public abstract bool isShare { get; }

		/// <summary>
		/// 気絶削りスキップ
		/// </summary>
		public abstract bool isProtectSensor { get; }

		/// <summary>
		/// 複合条件に使用する引数
		/// </summary>
		public abstract int getExCounter { get; }

		/// <summary>
		/// 複合条件に使用する引数
		/// </summary>
		public abstract int getExCounterID { get; }

		/// <summary>
		/// ギミック処理
		/// </summary>
		public abstract bool isGimmick { get; }
		public abstract int gimmickId { get; }
		public abstract Gimmick.Data gimmick { get; }

		public abstract int buddyTextIdx { get; }

		public abstract int isTurnIndex { get; }

		/// <summary>
		/// 最低依存値
		/// </summary>
		public abstract int requiredValueCnt { get; }

		public abstract string RegexFormat(PassiveType type);

		/// <summary>
		/// PvP専用
		/// </summary>
		public abstract bool isPvPTimer { get; }

		public abstract void PassiveUpdate(PassiveType type, PassiveStatus passive);

		public abstract void FieldSetup(CharacterUnit owner, FieldBuff.Info field);

		public abstract void BuddySetup(BuddyBuff.Info buddy);

		public abstract void AbilitySetup(AbilityBuff.Info ability);

		public abstract void ConnectSetup(ConnectBuff.Info connect);

		public abstract void ConnectUpdate(CharacterUnit owner);

		public abstract bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info);

		public abstract void CalculateStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status);

		public abstract void CalculateChainStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status);

		public abstract string DumpFormat();

		public bool Warning
		{
			get { return false; }
		}

		public bool debugLogSkip
		{
			set { }
			get { return false; }
		}

		public string debugScript
		{
			set { }
			get { return string.Empty; }
		}

		public int LvIdx { get { return _lvIdx; } }

		protected string debug_getAttributeName(int index)
		{
			return string.Empty;
		}

		protected string debug_getCharaTypeName(int index)
		{
			return string.Empty;
		}

		public bool current { get { return _current; } }

		/// <summary>
		/// ギミック用固定値参照用としてレベルごとの値であるかどうかを示す
		/// </summary>
		public bool isLevel { get { return _isLevel; } }

		/// <summary>
		/// 0 ~ length-1 の範囲で参照する
		/// </summary>
		public int length { get { return _length; } }

		/// <summary>
		/// 引数nに対して値が参照できるかどうかを示す
		/// </summary>
		public bool Check(int i) { return (0 <= i && i < _length);}

		/// <summary>
		/// 引数nに対して整数値を返す
		/// </summary>
		public int Fix(int i)
		{
			// Mathf.RoundToInt sends halves to the even neighbour, e.g. 2.5 gives 2 and 3.5 gives
			// 4.
			return Mathf.RoundToInt(Rate(i));
		}

		/// <summary>
		///  引数nに対して浮動小数点値を返す
		/// </summary>
		public float Rate(int i)
		{
			if (Check(i))
			{
				if (isLevel)
				{
					// isLevel is true if any argument had "/", but plain arguments have a delta of
					// 0, so they are unaffected. Example: "10/15" stores 10 and delta 5, so level
					// 2 returns 10 + 5 * 2 = 20.
					return _values[i] + _levels[i] * _level;
				}
				else
				{
					return _values[i];
				}
			}
			// An index out of range gives 0 rather than an error.
			return 0;
		}

		/// <summary>
		/// %を利用して0~100の値を出力する
		/// </summary>
		/// <param name="i"></param>
		/// <returns></returns>
		public int Par100(int i)
		{
			// The cast truncates toward zero, e.g. a rate of 0.257 gives 25.7 and then 25.
			return (int)( Rate(i) * 100 );
		}

		/// <summary>
		/// チェック無しの整数型値出力
		/// </summary>
		public int NoCheckFix(int i)
		{
			// No bounds check is made, so the caller must pass an index that Check accepts or the
			// array access throws.
			if( isLevel )
			{
				return Mathf.RoundToInt( _values[ i ] + _levels[ i ] * _level );
			}
			else
			{
				return Mathf.RoundToInt( _values[ i ] );
			}
		}

		/// <summary>
		/// チェック無しの浮動小数点型値出力
		/// </summary>
		public float NoCheckRate(int i)
		{
			if( isLevel )
			{
				return _values[ i ] + _levels[ i ] * _level;
			}
			else
			{
				return _values[ i ];
			}
		}

		/// <summary>
		/// 指定、__i が有効なものならその値を、無効のばあやデフォルト値を整数で返す
		/// </summary>
		/// <param name="i">引数の位置</param>
		/// <param name="__default__">デフォルト値</param>
		public int FixOrDefault( int i, int __default__ )
		{
			// Unlike Fix, a missing argument returns the caller's default instead of 0.
			return Check( i ) ? NoCheckFix( i ) : __default__;
		}

		/// <summary>
		/// 指定、__i が有効なものならその値を、無効のばあやデフォルト値を浮動小数点で返す
		/// </summary>
		/// <param name="i">引数の位置</param>
		/// <param name="__default__">デフォルト値</param>
		public float RateOrDefault( int i, float __default__ )
		{
			return Check( i ) ? NoCheckRate( i ) : __default__;
		}

		/// <summary>
		/// フィールドスキルに対して Bind 処理で値を Require する際に使用する
		/// </summary>
		/// <param name="level">レベル効果の差分値</param>
		public void SetLevel(float level)
		{
			// Read by Rate, Fix, Par100, the NoCheck methods and the OrDefault methods;
			// GetLevelText and GetLevelValue ignore it.
			_level = level;
		}

		public float GetLevel() { return _level; }

		/// <summary>
		/// UI用文字列を出力する
		/// </summary>
		/// <param name="level">レベル</param>
		public string GetLevelText( float level )
		{
			// Only the argument at _lvIdx is shown, so when several arguments use "a/b" only the
			// lowest-indexed one appears.
			if (_lvIdx < 0)
			{
				return string.Empty;
			}

			if (_txtTypes[_lvIdx] == TextType.Percent)
			{
				// Example: "20%/30%" stores 0.2 with delta 0.1, so level 1 prints 30%.
				return string.Format("{0:0.##}%", (_values[ _lvIdx ] + _levels[ _lvIdx ] * level) * 100);
			}
			else if (_txtTypes[_lvIdx] == TextType.Multi)
			{
				return string.Format("x{0:0.##}", _values[ _lvIdx ] + _levels[ _lvIdx ] * level);
			}
			else if (_txtTypes[_lvIdx] == TextType.Plus)
			{
				return string.Format("+{0:0.##}", _values[ _lvIdx ] + _levels[ _lvIdx ] * level);
			}
			else if (_txtTypes[_lvIdx] == TextType.Normal)
			{
				return string.Format("{0:0.##}", _values[ _lvIdx ] + _levels[ _lvIdx ] * level);
			}

			return string.Empty;
		}

		/// <summary>
		/// 指定のLvでの値を取得する
		/// </summary>
		public string GetLevelValue(float level)
		{
			if (_lvIdx < 0)
			{
				return string.Empty;
			}

			return string.Format("{0:0.##}", _values[_lvIdx] + _levels[_lvIdx] * level);
		}

		/// <summary>
		/// Skill効果一覧を出力する際に使用したりインフォーメーションを作る際に使用する
		/// </summary>
		/// <param name="i">引数の位置</param>
		public string GetValue(int i)
		{
			if (Check(i))
			{
				// Shows the base value only and ignores any level delta.
				if (_txtTypes[i] == TextType.Percent)
				{
					return string.Format("{0:0.##}%", _values[i] * 100);
				}
				else
				{
					return string.Format("{0:0.##}", _values[i]);
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// 文章整理等に使われる
		/// </summary>
		public string GetText()
		{
			// The argument index comes from the subclass's buddyTextIdx; if it is out of range the
			// result is empty.
			int i = buddyTextIdx;
			if (Check(i))
			{
				TextType txttype = _txtTypes[i];
				switch (txttype)
				{
					case (TextType.Percent):
						return string.Format("{0:0.##}%", _values[i] * 100);
					case (TextType.Multi):
						return string.Format("x{0:0.##}", _values[i]);
					case (TextType.Plus):
						return string.Format("+{0:0.##}", _values[i]);
					case (TextType.Normal):
						return string.Format("{0:0.##}", _values[i]);
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// 文章整理等に使われる
		/// </summary>
		public TextType? GetTextType(int i)
		{
			if (Check(i))
			{
				return _txtTypes[i];
			}
			return null;
		}

		/// <summary>
		/// 引数n1~n2からのLv効果を利用して、共有処理処理に使用する
		/// </summary>
		/// <param name="i">引数の位置</param>
		/// <param name="from">引数１</param>
		/// <param name="to">引数２</param>
		public void GetLevelT(int i, out float from, out float to)
		{
			if (Check(i))
			{
				// The outputs are the level-0 and level-1 values of one argument.
				from = _values[i];			   // Lv0
				to = from + _levels[i];		 // Lv1
			}
			else
			{
				from = to = 0f;
			}
		}

		/// <summary>
		/// 引数n1~n2からのLv効果を整数で取得する
		/// </summary>
		/// <param name="i">引数の位置</param>
		/// <param name="from">引数１</param>
		/// <param name="to">引数２</param>
		public void GetLevelT(int i, out int from, out int to)
		{
			if (Check(i))
			{
				from = Mathf.RoundToInt(_values[i]);				// Lv0
				// Each end is rounded on its own, so to minus from can differ from the rounded
				// delta.
				to = Mathf.RoundToInt(_values[i] + _levels[i]);	// Lv1
			}
			else
			{
				from = to = 0;
			}
		}

		/// <summary>
		/// データの解析
		/// BtlScript_Data.cs で呼ばれる
		/// </summary>
		/// <param name="commands">変数</param>
		public void SetDetail(string[] commands, bool _current)
		{
			// State is reset before parsing so that a reused instance does not keep an earlier
			// level index.
			this._current = _current;
			_isLevel = false;
			_length = commands.Length;
			_lvIdx = -1;

			// With no commands the earlier arrays stay allocated, but a length of 0 makes Check
			// fail for every index.
			if (_length == 0)
			{
				return;
			}

			_values = new float[ _length ];
			_levels = new float[ _length ];
			_txtTypes = new TextType[ _length ];

			// Runs from last to first, so _lvIdx ends at the lowest index that contains "/".
			for (int i = _length - 1; 0 <= i; i--)
			{
				int idx = commands[i].IndexOf('/');
				if (idx < 0)
				{
					//Lv対応しないおもの
					_values[ i ] = Parse(commands[i], out _txtTypes[ i ]);		// Lv0
					_levels[ i ] = 0;											// 上昇せず
				}
				else
				{
					//Lv対応する固定値のもの
					_lvIdx = i;
					_isLevel = true;
					_values[ i ] = Parse(commands[i].Substring(0, idx), out _txtTypes[ i ]);						// Lv0
					// Both halves write the same _txtTypes slot, so the right-hand value's marker
					// decides the text type; an unparsable half counts as 0.
					_levels[ i ] = Parse(commands[i].Substring(idx + 1, commands[i].Length - idx - 1), out _txtTypes[ i ]) - _values[ i ];	// Lv1 - Lv0
				}
			}
		}

		public bool isPassiveType(PassiveType type)
		{
			// Bit test: true when passiveMask shares any flag with type.
			return (passiveMask & type) != 0;
		}

		float Parse(string command, out TextType txt)
		{
			float result;
			// Markers and spaces are removed before parsing, so "+ 5" parses as 5; every "x" is
			// removed, not only a leading one.
			string str = command.Replace("%", string.Empty).
				Replace("x", string.Empty).
				Replace("+", string.Empty).
				Replace(" ", string.Empty);
			bool isSuccess = float.TryParse(str, out result);
			if (!isSuccess)
			{
				txt = TextType.Normal;
				// An unparsable string yields 0 with Normal type and no error.
				return 0f;
			}
			// Markers are tested in the order %, x, +, so a string holding both x and % counts as
			// a percentage; "50%" becomes 0.5.
			if (command.Contains("%"))
			{
				// %指定
				txt = TextType.Percent;
				result /= 100;
			}
			else if (command.Contains("x"))
			{
				// 乗算記法
				txt = TextType.Multi;
			}
			else if (command.Contains("+"))
			{
				// 加算記法
				txt = TextType.Plus;
			}
			else
			{
				// それ以外
				txt = TextType.Normal;
			}
			return result;
		}

		public string[] GetScriptTextParams(int defaultTurn)
		{
			var index = isTurnIndex;
			// Sized to hold every argument and the turn slot, even when isTurnIndex lies beyond
			// the arguments; slots that stay unfilled keep "##".
			var param = new string[ Mathf.Max(_length, index + 1) ];
			for (int i = param.Length - 1; 0 <= i; --i)
			{
				param[ i ] = "##";
			}
			if( 0 <= index )
			{
				// The turn text is written before the arguments, so when isTurnIndex falls below
				// length the argument's text replaces it.
				param[ index ] = defaultTurn.ToString();
			}
			for( int i = _length - 1; 0 <= i; --i )
			{
				param[ i ] = GetRegexParamText( i );
			}
			return param;
		}
		protected string GetRegexParamText( int i )
		{
			// Only Percent gets a special format; Multi and Plus print without their x or +
			// marker, and Rate adds the current level delta.
			switch( _txtTypes[ i ] )
			{
				case TextType.Percent:
					{
						return string.Format( "{0:0.##}%", Rate( i ) * 100 );
					}
			}
			return string.Format( "{0:0.##}", Rate( i ) );
		}

		public enum TextType
		{
			Normal,
			Plus,
			Multi,
			Percent,
		}
	}
}
