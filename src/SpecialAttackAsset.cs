/*
 * Describes special attack settings and turns them into tab-separated text rows. SpecialAttackData
 * holds one entry with its list of SpecialAttackInputParam rows; Export lays out its scalar fields
 * and, through CharaIdDatasString, one comma-joined column per inputParamType, in the column order
 * of headerNames. GetTsvFormat builds the placeholder pattern for that row, and the path helpers
 * name the prefab and TSV locations. The copy constructors duplicate entries and parameter rows
 * field by field, so copies share no lists or arrays.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class SpecialAttackAssetData
{
	public List<SpecialAttackData> dataList = new List<SpecialAttackData>();

	public SpecialAttackAssetData()
	{
		dataList = new List<SpecialAttackData>();
	}
}

[Serializable]
public class SpecialAttackAsset : MonoBehaviour
{
	public enum DifferenceType
	{
		delete = 0,
		change = 1,
		addTo = 2,
	}

	public enum categoryType
	{
		status = 0,
		remuneration = 1,
		point = 2,
	}

	/// <summary>
	/// Each value selects one SpecialAttackInputParam field in CharaIdDatasString, and its value
	/// plus 5 is its column in headerNames, e.g. hpRates 1 sits in column 6.
	/// </summary>
	public enum inputParamType
	{
		charaIds = 0,
		hpRates = 1,
		attackRates = 2,
		speedRates = 3,
		skillIds = 4,
		sskillIds = 5,
		connectSkill1s = 6,
		connectSkill2s = 7,
		connectSkill3s = 8,
		connectSkill4s = 9,
		connectSkill5s = 10,
		fieldSkillRates = 11,
		buddySkillRates = 12,
		grannyCatCoinRates = 13,
		leagueCoinRates = 14,
		trialCoinRates = 15,
		rareMapRates = 16,
		arenaPoints = 17,
		titlePoints = 18,
		rankPoints = 19,
	}

	/// <summary>
	/// Column headings of an exported row; Export must supply one value per heading in this order,
	/// 26 in all, since GetTsvFormat sizes the pattern from this length.
	/// </summary>
	static string[] headerNames = new string[]
	{
		"isEnable",
		"specialId",
		"name",
		"category",
		"targetId",
		"charaIds",
		"hpRates",
		"attackRates",
		"speedRates",
		"skillIds",
		"sskillIds",
		"connectSkill1s",
		"connectSkill2s",
		"connectSkill3s",
		"connectSkill4s",
		"connectSkill5s",
		"fieldSkillRates",
		"buddySkillRates",
		"grannyCatCoinRates",
		"leagueCoinRates",
		"trialCoinRates",
		"rareMapRates",
		"arenaPoints",
		"titlePoints",
		"rankPoints",
		"sortNo",
	};

	/// <summary>
	/// Entry i holds the name for category id i, 0 to 8; GetCategoryName reads no static field, so
	/// its results do not depend on initializer order.
	/// </summary>
	public static string[] categoryNames = new string[]
	{
		GetCategoryName(0),
		GetCategoryName(1),
		GetCategoryName(2),
		GetCategoryName(3),
		GetCategoryName(4),
		GetCategoryName(5),
		GetCategoryName(6),
		GetCategoryName(7),
		GetCategoryName(8),
	};

	public SpecialAttackAssetData specialAttackData = new SpecialAttackAssetData();

	public static string GetAssetBinDir()
	{
		string res = "Assets/SourceResources/SpecialAttack/";
		return res;
	}

	public static string GetAssetName()
	{
		string res = "SpecialAttackDatas.prefab";
		return res;
	}

	public static string GetAssetPath()
	{
		string res = GetAssetBinDir() + GetAssetName();
		return res;
	}

	public static string GetTSVPath()
	{
		string res = "Assets/../TsvData/" + GetTSVName();
		return res;
	}

	public static string GetTSVName()
	{
		string res = "SpecialAttackData.tsv";
		return res;
	}

	/// <summary>
	/// Cases are listed out of numeric order, but each id from 0 to 8 has a name; any other id
	/// gives an empty string.
	/// </summary>
	public static string GetCategoryName(int id)
	{
		switch (id)
		{
		case 0:
			return "ストーリー";
		case 2:
			return "ストーリー(ハード)";
		case 7:
			return "外伝ストーリー";
		case 8:
			return "外伝ストーリー(ハード)";
		case 1:
			return "緊急任務";
		case 4:
			return "試練任務";
		case 3:
			return "忍ロード";
		case 6:
			return "無幻城";
		case 5:
			return "忍界武闘場";
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Builds 26 values in headerNames order; the final sortNo column is filled from id, and the
	/// result ends with a tab because each placeholder is followed by one.
	/// </summary>
	public static string Export( SpecialAttackData specialAttackData )
	{
		List<SpecialAttackInputParam> paramList = specialAttackData.specialAttackInputParamList;
		object[] values = new object[]
		{
			specialAttackData.isEnable,
			specialAttackData.specialId,
			specialAttackData.name,
			specialAttackData.category,
			specialAttackData.targetId,
			CharaIdDatasString(paramList, (int)inputParamType.charaIds),
			CharaIdDatasString(paramList, (int)inputParamType.hpRates),
			CharaIdDatasString(paramList, (int)inputParamType.attackRates),
			CharaIdDatasString(paramList, (int)inputParamType.speedRates),
			CharaIdDatasString(paramList, (int)inputParamType.skillIds),
			CharaIdDatasString(paramList, (int)inputParamType.sskillIds),
			CharaIdDatasString(paramList, (int)inputParamType.connectSkill1s),
			CharaIdDatasString(paramList, (int)inputParamType.connectSkill2s),
			CharaIdDatasString(paramList, (int)inputParamType.connectSkill3s),
			CharaIdDatasString(paramList, (int)inputParamType.connectSkill4s),
			CharaIdDatasString(paramList, (int)inputParamType.connectSkill5s),
			CharaIdDatasString(paramList, (int)inputParamType.fieldSkillRates),
			CharaIdDatasString(paramList, (int)inputParamType.buddySkillRates),
			CharaIdDatasString(paramList, (int)inputParamType.grannyCatCoinRates),
			CharaIdDatasString(paramList, (int)inputParamType.leagueCoinRates),
			CharaIdDatasString(paramList, (int)inputParamType.trialCoinRates),
			CharaIdDatasString(paramList, (int)inputParamType.rareMapRates),
			CharaIdDatasString(paramList, (int)inputParamType.arenaPoints),
			CharaIdDatasString(paramList, (int)inputParamType.titlePoints),
			CharaIdDatasString(paramList, (int)inputParamType.rankPoints),
			specialAttackData.id,
		};
		return string.Format(GetTsvFormat(headerNames.Length), values);
	}

	/// <summary>
	/// Joins the chosen field of every row with commas and no trailing comma: rows with charaId 10
	/// and 20 give "10,20", an empty list gives an empty string, and an unlisted type still yields
	/// the commas, such as ",," for three rows.
	/// </summary>
	public static string CharaIdDatasString(List<SpecialAttackInputParam> paramList, int type)
	{
		string res = string.Empty;
		for (int i = 0; i < paramList.Count; ++i)
		{
			SpecialAttackInputParam param = paramList[i];
			switch ((inputParamType)type)
			{
			case inputParamType.charaIds:			res += param.charaId.ToString();			break;
			case inputParamType.hpRates:			res += param.hpRate.ToString();				break;
			case inputParamType.attackRates:		res += param.attackRate.ToString();			break;
			case inputParamType.speedRates:			res += param.speedRate.ToString();			break;
			case inputParamType.skillIds:			res += param.skillId.ToString();			break;
			case inputParamType.sskillIds:			res += param.sskillId.ToString();			break;
			// Needs connectSkillIds to hold at least five entries, as both constructors of
			// SpecialAttackInputParam allocate.
			case inputParamType.connectSkill1s:		res += param.connectSkillIds[0].ToString();	break;
			case inputParamType.connectSkill2s:		res += param.connectSkillIds[1].ToString();	break;
			case inputParamType.connectSkill3s:		res += param.connectSkillIds[2].ToString();	break;
			case inputParamType.connectSkill4s:		res += param.connectSkillIds[3].ToString();	break;
			case inputParamType.connectSkill5s:		res += param.connectSkillIds[4].ToString();	break;
			case inputParamType.fieldSkillRates:	res += param.fieldSkillID.ToString();		break;
			case inputParamType.buddySkillRates:	res += param.buddySkillID.ToString();		break;
			case inputParamType.grannyCatCoinRates:	res += param.grannyCatCoinRate.ToString();	break;
			case inputParamType.leagueCoinRates:	res += param.leagueCoinRate.ToString();		break;
			case inputParamType.trialCoinRates:		res += param.trialCoinRate.ToString();		break;
			case inputParamType.rareMapRates:		res += param.rareMapRate.ToString();		break;
			case inputParamType.arenaPoints:		res += param.arenaPoint.ToString();			break;
			case inputParamType.titlePoints:		res += param.titlePointRate.ToString();		break;
			case inputParamType.rankPoints:			res += param.rankPointRate.ToString();		break;
			}
			if (i < paramList.Count - 1)
			{
				res += ",";
			}
		}
		return res;
	}

	/// <summary>
	/// For n of 3 returns "{0}\t{1}\t{2}\t"; n of 0 or less returns an empty string.
	/// </summary>
	public static string GetTsvFormat(int n)
	{
		string s = string.Empty;
		for (int i = 0; i < n;++i )
		{
			s += "{" + i + "}\t";
		}
		return s;
	}
}

[Serializable]
public class SpecialAttackData
{
	public int no;
	public int id;
	public int specialId;
	public string name;
	public int isEnable;
	public int isDebugEnable;
	public int category;
	public int targetId;
	public int targetIdListNo;
	public List<SpecialAttackInputParam> specialAttackInputParamList = new List<SpecialAttackInputParam>();

	/// <summary>
	/// -1 is the not-given marker for both arguments and maps to 0; a new entry starts with one
	/// default parameter row.
	/// </summary>
	public SpecialAttackData(int _id = -1, int _no = -1)
	{
		no = (_no != -1) ? _no : 0;
		id = (_id != -1) ? _id : 0;
		specialId = 0;
		name = string.Empty;
		isEnable = 0;
		isDebugEnable = 0;
		category = 0;
		targetId = 0;
		targetIdListNo = 0;
		specialAttackInputParamList.Clear();
		specialAttackInputParamList.Add(new SpecialAttackInputParam());
	}

	/// <summary>
	/// Passing an id marks the result as a new entry, so isEnable and isDebugEnable restart at 0;
	/// without one both flags are copied.
	/// </summary>
	public SpecialAttackData(SpecialAttackData _specialAttackData, int _id = -1, int _no = -1)
	{
		no = (_no != -1) ? _no : _specialAttackData.no;
		id = (_id != -1) ? _id : _specialAttackData.id;
		specialId = _specialAttackData.specialId;
		name = _specialAttackData.name;
		isEnable = (_id != -1) ? 0 : _specialAttackData.isEnable;
		isDebugEnable = (_id != -1) ? 0 : _specialAttackData.isDebugEnable;
		category = _specialAttackData.category;
		targetId = _specialAttackData.targetId;
		targetIdListNo = _specialAttackData.targetIdListNo;

		// Copies each row field by field into a list that starts empty, so the new entry has
		// exactly as many rows as the source.
		foreach (SpecialAttackInputParam source in _specialAttackData.specialAttackInputParamList)
		{
			SpecialAttackInputParam param = new SpecialAttackInputParam();
			param.no = source.no;
			param.charaId = source.charaId;
			param.isStatus = source.isStatus;
			param.isReward = source.isReward;
			param.isPoint = source.isPoint;
			param.hpRate = source.hpRate;
			param.attackRate = source.attackRate;
			param.speedRate = source.speedRate;
			param.skillId = source.skillId;
			param.sskillId = source.sskillId;
			param.fieldSkillID = source.fieldSkillID;
			param.buddySkillID = source.buddySkillID;
			param.grannyCatCoinRate = source.grannyCatCoinRate;
			param.leagueCoinRate = source.leagueCoinRate;
			param.trialCoinRate = source.trialCoinRate;
			param.rareMapRate = source.rareMapRate;
			param.arenaPoint = source.arenaPoint;
			param.titlePointRate = source.titlePointRate;
			param.rankPointRate = source.rankPointRate;
			// The target array was just created with five entries, so a source array longer than
			// five would throw, and a shorter one leaves the rest at 0.
			for (int i = 0; i < source.connectSkillIds.Length; ++i)
			{
				param.connectSkillIds[i] = source.connectSkillIds[i];
			}
			specialAttackInputParamList.Add(param);
		}
	}
}

[Serializable]
public class SpecialAttackInputParam
{
	public int no;
	public int charaId;
	public int isStatus;
	public int isReward;
	public int isPoint;
	public int hpRate;
	public int attackRate;
	public int speedRate;
	public int skillId;
	public int sskillId;
	public int fieldSkillID;
	public int buddySkillID;
	public int grannyCatCoinRate;
	public int leagueCoinRate;
	public int trialCoinRate;
	public int rareMapRate;
	public int arenaPoint;
	public int titlePointRate;
	public int rankPointRate;
	public int[] connectSkillIds;

	/// <summary>
	/// Chains to the numbered constructor with -1, which yields no 0 and a five-entry
	/// connectSkillIds.
	/// </summary>
	public SpecialAttackInputParam()
		: this(-1)
	{
	}

	public SpecialAttackInputParam(int _no)
	{
		no = (_no != -1) ? _no : 0;
		charaId = 0;
		isStatus = 0;
		isReward = 0;
		isPoint = 0;
		hpRate = 0;
		attackRate = 0;
		speedRate = 0;
		skillId = 0;
		sskillId = 0;
		fieldSkillID = 0;
		buddySkillID = 0;
		grannyCatCoinRate = 0;
		leagueCoinRate = 0;
		trialCoinRate = 0;
		rareMapRate = 0;
		arenaPoint = 0;
		titlePointRate = 0;
		rankPointRate = 0;
		connectSkillIds = new int[5];
	}

	/// <summary>
	/// Copies every field of data; _no replaces the number unless it is -1, and connectSkillIds
	/// gets its own five-entry array so the copy shares no array with data.
	/// </summary>
	public SpecialAttackInputParam(SpecialAttackInputParam data, int _no = -1)
	{
		no = (_no != -1) ? _no : data.no;
		charaId = data.charaId;
		isStatus = data.isStatus;
		isReward = data.isReward;
		isPoint = data.isPoint;
		hpRate = data.hpRate;
		attackRate = data.attackRate;
		speedRate = data.speedRate;
		skillId = data.skillId;
		sskillId = data.sskillId;
		fieldSkillID = data.fieldSkillID;
		buddySkillID = data.buddySkillID;
		grannyCatCoinRate = data.grannyCatCoinRate;
		leagueCoinRate = data.leagueCoinRate;
		trialCoinRate = data.trialCoinRate;
		rareMapRate = data.rareMapRate;
		arenaPoint = data.arenaPoint;
		titlePointRate = data.titlePointRate;
		rankPointRate = data.rankPointRate;
		connectSkillIds = new int[5];
		for (int i = 0; i < data.connectSkillIds.Length; ++i)
		{
			connectSkillIds[i] = data.connectSkillIds[i];
		}
	}
}
