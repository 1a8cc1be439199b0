/*
 * Parses a passive-skill script into one or more effect entries and turns them back into display
 * text. CreateAssists splits the script on '/' and hands each piece to the constructor. The
 * constructor reads an optional filter before an apostrophe into typeMask and attrMask, then reads
 * the '&'-separated effects into the parallel listParam and listValue. Only entries whose parse
 * reached the end, leaving enabled true, are returned. GetPassiveSkillExplanationJP and the
 * value-text methods read those lists, and IsAssistable tests a unit's attr, type and type2
 * against the two masks.
 */
using System;
using System.Collections.Generic;

using UnityEngine;



/// <summary>
/// パッシブスキルアシスト
/// </summary>
public class PassiveSkillAssist
{
	/// <summary>パラメータの種類</summary>
	public enum State {
		/// <summary>
		/// Each value's number indexes stateNameTable, so the two must keep the same order.
		/// </summary>
		None = 0,
		SelfHpOver,
		SelfHpUnder,
		PartnerHpOver,
		PartnerHpUnder,
		AttackerCount,
		DefenderCount,
		MapTime,
		Partner,
	}

	/// <summary>限定条件の種類</summary>
	public enum Limited {
		/// <summary>
		/// Each value's number indexes limitedNameTable.
		/// </summary>
		None = 0,
		ToBoss,
		MapHeal,
	}
	
	/// <summary>適応パラメータ名</summary>
	public static string[] paramKeys = new string[] {
		"ATK",		// 攻撃力
		"DEF",		// 防御力
		"ASP",		// 攻撃速度
		"RSP",		// 回復速度
		"RNG",		// 射程
		"SPD",		// 移動速度
		"HP",		// HP量
		"MSP",		// 発動SP
	};

	/// <summary>パラメータ名</summary>
	public static string[] paramNames = new string[] {
		"攻撃力",	// 攻撃力
		"防御力",	// 防御力
		"攻撃速度",	// 攻撃速度
		"回復速度",	// 回復速度
		"射程",		// 射程
		"移動速度",	// 移動速度
		"HP",		// HP量
		"発動SP",	// 発動SP
	};

	/// <summary>
	/// パラメータの種類
	/// 設定したenumをインデックスにして、パラメータの配列を使用出来る。
	/// </summary>
	public enum Param
	{
		/// <summary>
		/// The constructor turns a key's position in paramKeys into this value, and paramNames and
		/// spriteNames are read at the same index, so all four must keep one order.
		/// </summary>
		Atk		= 0,
		Def,
		Asp,
		Rsp,
		Range,
		Speed,
		Hp,
		Msp,
	};

	/// <summary>
	/// パラメータのスプライト
	/// </summary>
	public static string[] spriteNames = new string[] {
		"status_icon_s_2",	// 攻撃力
		"status_icon_s_6",	// 防御力
		"status_icon_s_3",	// 攻撃速度
		"status_icon_s_5",	// 回復速度
		"status_icon_s_4",	// 射程
		"status_icon_s_7",	// 移動速度
		"status_icon_s_1",	// HP量
		"status_icon_s_8",	// 発動SP
	};

	/// <summary>ステート名</summary>
	public static string[] stateNameTable = new string[] {
		"条件なし",
		"後衛HPがｘ％以上",
		"後衛HPがｘ％以下",
		"前衛HPがｘ％以上",
		"前衛HPがｘ％以下",
		"敵がｘ体",
		"味方がｘ体",
		"マップ開始ｘ秒",
		"前衛がｘ",
	};

	/// <summary>限定条件名</summary>
	public static string[] limitedNameTable = new string[] {
		"限定なし",
		"ボスに対して",
		"ﾏｯﾌﾟHP回復無効",
	};

	/// <summary>
	/// スクリプトから分解したパラーメタであり、さらに分解したので表示には使用しない
	/// </summary>
	public bool enabled;
	/// <summary>
	/// 'A' sets bit 1, 'B' bit 2, up to 'Z' at bit 26; -1 means the script gave no filter, so every
	/// bit matches.
	/// </summary>
	public int  typeMask;
	/// <summary>
	/// '1' sets bit 1 up to '9' at bit 9, with the same -1 meaning as typeMask.
	/// </summary>
	public int  attrMask;
	public State    state;
	/// <summary>
	/// Stored as given and shown by GetStateText as a percentage, a count or seconds, depending on
	/// state.
	/// </summary>
	public int  stateParam;
	/// <summary>
	/// Upper bound of a count range in GetStateText; 0 shows a single count.
	/// </summary>
	public int  stateParam2;
	public Limited limited;
	
	/// <summary>
	/// Parallel to listValue: entry i of each describes one effect.
	/// </summary>
	public List<Param> listParam = new List<Param>();
	public List<float> listValue = new List<float>();

	public PassiveSkillAssist(string script, State state, int param1, int param2, Limited limited)
	{
		this.listParam.Clear();		this.listValue.Clear();
		// An empty script yields an enabled entry with no effects and both masks 0, which
		// GetPassiveSkillExplanationJP turns into an empty string.
		if (script == string.Empty) {
			this.enabled = true;	return;
		}

		// 条件と効果を分割する
		int salet = script.IndexOf('*');
		int plt   = script.IndexOf('+');
		int menit = script.IndexOf('-');
		// Mathf.Max of the first '*', '+' and '-' positions; if none of the three appears, div_i
		// is -1 and the constructor returns with enabled false. The result also limits the search
		// for the filter apostrophe to the text before that operator.
		int div_i = Mathf.Max(salet, plt, menit);
		if (div_i < 0)
			{ return; }
		string before = script.Substring(0, div_i);

		// 条件と効果を一項目ずつ取得する
		string next, front;
		// Example: for "AB1'ATK*1.5&DEF+10", div_i is 15 (the '+'), before is "AB1'ATK*1.5&DEF"
		// and the apostrophe is at 3, so next is "AB1" and front is "ATK*1.5&DEF+10". Without an
		// apostrophe the whole script is read as effects.
		int between = before.IndexOf('\'');
		if (between < 0) {
			next  = string.Empty;
			front = script;
		} else {
			next  = before.Substring(0, between);
			front = script.Substring(between+1);
		}

		// 条件処理
		for (int i=0; i<next.Length; i++) {
			char c = next[i];
			if (c >= 'A' && c <= 'Z')
				typeMask |= (1 << (1 + c - 'A'));
			if (c >= '1' && c <= '9')
				attrMask |= (1 << (1 + c - '1'));
		}
		// With no filter characters both masks become -1, so IsAssistable matches every attr and
		// type.
		if (typeMask == 0 && attrMask == 0) {
			typeMask = -1;
			attrMask = -1;
		}
		
		// 効果処理
		while (true) {
			string curr;
			// Effects are taken one '&'-separated item at a time from the front; empty items, as
			// from "&&", are skipped.
			between = front.IndexOf('&');
			
			if (between < 0)
				curr = front;
			else {
				curr  = front.Substring(0, between);
				front = front.Substring(between+1);
			}
			
			if (curr != string.Empty) {
				// 式を評価
				salet    = curr.IndexOf('*');
				plt      = curr.IndexOf('+');
				menit    = curr.IndexOf('-');
				div_i    = Mathf.Max(salet, plt, menit);

				// An item with no operator discards every effect parsed so far and returns with
				// enabled false.
				if (div_i < 0) {
					this.listParam.Clear();		this.listValue.Clear();
					return;
				}
				
				// The key is everything before the last of the item's first '*', '+' or '-', and
				// the value is everything after it.
				string key = curr.Substring(0, div_i);
				string val = curr.Substring(div_i + 1);				
				
				// A placeholder of -1 is appended first so index pi exists; the lookup below
				// replaces it when the key is in paramKeys.
				int pi  = this.listParam.Count;
				this.listParam.Add((Param)(-1));
				this.listValue.Add(0f);
				
				this.listParam[pi] = (Param)(-1);
				for (int pidx=0; pidx<paramKeys.Length; pidx++) {
					if (paramKeys[pidx] == key) {
						this.listParam[pi] = (Param)pidx;
						break;
					}
				}
				// An unknown key returns with enabled false and leaves the -1 entry in the lists;
				// CreateAssists then drops this object.
				if ((int)this.listParam[pi] < 0)
					{ return; }
				
				// Digits are read by hand: before a '.' each digit shifts num by ten, after it
				// each digit adds dec times the digit and dec shrinks tenfold; other characters
				// are skipped. For "1.5": num is 1, '.' sets dec to 0.1, then num becomes 1 + 0.5
				// = 1.5.
				float num = 0f, dec = 0f;
				for (int i=0; i<val.Length; i++) {
					if (val[i] >= '0' && val[i] <= '9') {
						int num_i = val[i] - '0';
						if (dec == 0f) {
							num = num * 10f + num_i;
						} else {
							num += dec * num_i;
							dec *= 0.1f;
						}
					} else if (val[i] == '.') {
						dec = 0.1f;
					}
				}
				
				// The operator only decides the sign: a '-' anywhere in the item negates the
				// value, while '*' and '+' keep it positive, so "DEF-5" stores -5.
				if (menit >= 0)
					{ num = -num; }
				
				this.listValue[pi] = num;
			}
			
			if (between < 0)
				{ break; }
		}
		
		// The state settings are stored only after every effect has parsed.
		this.state      = state;
		this.stateParam = param1;
		this.stateParam2= param2;
		this.limited    = limited;
		
		this.enabled = true;
	}
	
	public int GetParamCount ()
	{
		// The constructor always adds to and clears both lists together; taking the minimum keeps
		// callers' loops within both anyway.
		return Math.Min(this.listParam.Count, this.listValue.Count);
	}

	public string GetParamValueText ( int index = 0 )
	{
		string ret;
		if (index < this.listParam.Count && index < this.listValue.Count) {
			// Def, Asp, Range, Speed and Msp are shown as signed amounts (10 gives "+10", -5 gives
			// "-5"); Atk, Rsp and Hp fall to the default and show as multipliers (1.5 gives
			// "1.5倍に"). An index past the lists gives an empty string.
			switch (this.listParam[index]) {
						case Param.Def:     // 防御力
						case Param.Asp:     // 攻撃速度
						case Param.Range:   // 射程
						case Param.Speed:   // 移動速度
						case Param.Msp:     // 発動SP
							if (this.listValue[index] >= 0)
								{ ret = string.Format("+{0}", this.listValue[index]); }
							else
								{ ret = string.Format("-{0}", -this.listValue[index]); }
							break;
						default:
							ret = string.Format("{0}倍に", this.listValue[index]);
							break;
			}
		} else {
			ret = string.Empty;
		}
		return ret;
	}

	public string GetParamValueTextAtDeckIcon ( int index = 0 )
	{
		string ret;
		if (index < this.listParam.Count && index < this.listValue.Count) {
			// Same split as GetParamValueText, but the multiplier form is the shorter "x1.5".
			switch (this.listParam[index]) {
						case Param.Def:     // 防御力
						case Param.Asp:     // 攻撃速度
						case Param.Range:   // 射程
						case Param.Speed:   // 移動速度
						case Param.Msp:     // 発動SP
							if (this.listValue[index] >= 0)
								{ ret = string.Format("+{0}", this.listValue[index]); }
							else
								{ ret = string.Format("-{0}", -this.listValue[index]); }
							break;
						default:
							ret = string.Format("x{0}", this.listValue[index]);
							break;
			}
		} else {
			ret = string.Empty;
		}
		return ret;
	}

	/// <summary>
	/// パッシブスキルアシストのリストを作る
	/// </summary>
	public static List<PassiveSkillAssist> CreateAssists (string script, int state, int param1, int param2, int limited)
	{
		// Casts the stored integers to the enums and forwards to the typed overload.
		return CreateAssists (script, (PassiveSkillAssist.State)state, param1, param2, (PassiveSkillAssist.Limited)limited);
	}

	public static List<PassiveSkillAssist> CreateAssists (string script, PassiveSkillAssist.State state, int param1, int param2, PassiveSkillAssist.Limited limited)
	{
		List<PassiveSkillAssist> assists = new List<PassiveSkillAssist>();
		// Splits on '/' and parses each non-empty piece as its own entry sharing the same state
		// and limited settings; a piece that fails to parse is left out, so "ATK*2/XYZ*1" yields
		// one entry.
		while (true) {
			string curr;
			int end = script.IndexOf('/');
			
			if (end < 0)
				curr = script;
			else {
				curr   = script.Substring(0, end);
				script = script.Substring(end+1);
			}
			
			if (curr != string.Empty) {
				// アシスト
				var assist = new PassiveSkillAssist(curr, state, param1, param2, limited);
				if (assist.enabled) {
					assists.Add(assist);
				}
			}

			//ループの終了判定
			if (end < 0)
				break;
		}
		return assists;
	}
	
   
	/// <summary>
	/// パッシブスキルのステート文字列を取得(UIで使用する際は日本語に)
	/// </summary>
    public static string GetStateText(int stateType, int param1, int param2, Dictionary<uint, Unit> units)
    {
        return GetStateText((PassiveSkillAssist.State)stateType, param1, param2, units);
    }
    public static string GetStateText(PassiveSkillAssist.State stateType, int param1, int param2, Dictionary<uint, Unit> units)
    {
        string ret = string.Empty;
        switch (stateType)
        {
            // None and Partner produce an empty string, so no condition text leads the
            // explanation.
            case State.None:
                break;
            case State.SelfHpOver:
                ret = string.Format("後衛HPが{0}%以上の時", param1);
                break;
            case State.SelfHpUnder:
                ret = string.Format("後衛HPが{0}%以下の時", param1);
                break;
            case State.PartnerHpOver:
                ret = string.Format("前衛HPが{0}%以上の時", param1);
                break;
            case State.PartnerHpUnder:
                ret = string.Format("前衛HPが{0}%以下の時", param1);
                break;
            case State.AttackerCount:
                // param2 of 0 means an exact count; otherwise the text shows the range param1 to
                // param2.
                if (param2 == 0)
                {
                    ret = string.Format("敵が{0}体の時", param1);
                }
                else
                {
                    ret = string.Format("敵が{0}～{1}体の時", param1, param2);
                }
                break;
            case State.DefenderCount:
                if (param2 == 0)
                {
                    ret = string.Format("味方が{0}体の時", param1);
                }
                else
                {
                    ret = string.Format("味方が{0}～{1}体の時", param1, param2);
                }
                break;
            case State.MapTime:
                ret = string.Format("マップ開始{0}秒まで", param1);
                break;
            case State.Partner:        // 指定したユニットの場合
                break;
        }
        return ret;
    }
	
	/// <summary>
	/// パッシブの説明を取得する
	/// </summary>
	public string GetPassiveSkillExplanationJP (PlayerParamInfo playerParamInfo, Dictionary<uint, Unit> units)
	{
		// Returns a fixed error text when the constructor did not finish parsing.
		if (!this.enabled) {
			return "スクリプトエラー";
		}
		
		// Both masks stay 0 only for an empty script, which has no effects to describe.
		if (this.typeMask == 0 && this.attrMask == 0) {
			return string.Empty;
		}

		string ret = string.Empty;
		string stateExplanation = PassiveSkillAssist.GetStateText(this.state, this.stateParam, this.stateParam2, units);
		string filterExplanation = playerParamInfo.MakeFilterText(this.typeMask, this.attrMask);

		
		if (stateExplanation != string.Empty)
		{
			ret = stateExplanation;
		}

		if (filterExplanation != string.Empty)
		{
			// The filter text, when present, is followed by 'の' to attach it to the effect names.
			ret = ret + filterExplanation + "の";
		}
		
		int count = this.GetParamCount();
		for (int i=0; i<count; i++) {
			string paramName = PassiveSkillAssist.paramNames[(int)this.listParam[i]];
			string valueText = this.GetParamValueText(i);
			// Each effect appends its name, 'を' and its value text, separated by '、' with 'する'
			// after the last; with Atk 1.5 and Def 10, the effect part reads
			// "攻撃力を1.5倍に、防御力を+10する".
			ret = string.Format("{0}{1}を{2}{3}", ret, paramName, valueText, (i < count - 1) ? "、" : "する");
		}
		
		return ret;
	}
	
	/// <summary>
	/// パッシブの説明を取得する
	/// </summary>
	public string GetPassiveSkillExplanationUS (PlayerParamInfo playerParamInfo)
	{
		if (!this.enabled) {
			return "Script Error";
		}
		
		return "Not implemented";
	}
	
	/// <summary>
	/// passiveSkill を access できるかどうかを判定する
	/// </summary>
	public static bool IsAssistable (PassiveSkillAssist assist, Unit unit)
	{
		// Bit positions match the constructor: unit.type 1 tests the 'A' bit and unit.attr 1 tests
		// the '1' bit; masks of -1 have every bit set.
		bool attr = (assist.attrMask & (1 << unit.attr)) != 0;
		bool type = (assist.typeMask & (1 << unit.type)) != 0;
		// A second type is checked only when it is above 0.
		bool unitBtype2 = (unit.type2 > 0) && ((assist.typeMask & (1 << unit.type2)) != 0);
		

		// 属性・種別フィルタのいずれかを満たしている必要がある
		if (attr || type || unitBtype2) {
			// A Partner condition with a positive stateParam is refused here even when the filters
			// match.
			if (assist.state == State.Partner && assist.stateParam > 0) {
				return false;
			}
			
			return true;
		}

		return false;
	}
}
