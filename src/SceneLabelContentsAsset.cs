/*
 * Settings for a scene title label: text, back-button and change flags, optional character name
 * and rarities, color, on-screen position and transition parameters. Each constructor fills every
 * field from a default or an argument, except charaSubName, which is set only by the CharaData
 * overload. The overloads differ only in which values the caller supplies, and the character
 * overloads look data up in ExternalData. SetCharacterLabelData later swaps in another character
 * while leaving the other settings as they were.
 */
using UnityEngine;

public class SceneLabelContentsAsset {
	public bool isBackButton;
	public bool isChange;
	public string language;
	public string charaName;
	/// <summary>
	/// charaSubName stays null unless the CharaData overload or SetCharacterLabelData sets it.
	/// </summary>
	public string charaSubName;
	/// <summary>
	/// Set from the unit's albumId in the lookup paths, or taken as given in the explicit overload.
	/// </summary>
	public uint charaId;
	public uint rare;
	public uint maxEvoRare;
	public SceneLabelContentsAsset.LabelColor color;
	/// <summary>
	/// The label anchor is (-307, 427) by default and (-307, 600) when an _isHeight overload
	/// receives true.
	/// </summary>
	public Vector3 position;
	public TransitParam transitParam;
	public TransitParamHelp transitParamHelp;
	/// <summary>
	/// Every constructor and SetCharacterLabelData set this to 0.
	/// </summary>
	public int description_id;

	/// <summary>
	/// Back button on, normal color, and no character data.
	/// </summary>
	public SceneLabelContentsAsset(string _language, TransitParam _transitParam, TransitParamHelp _transitParamHelp = null)
    {
		isBackButton = true;
		isChange = true;
		language = _language;
		charaName = string.Empty;
		charaId = 0;
		rare = 0;
		maxEvoRare = 0;
		color = LabelColor.Normal;
		transitParam = _transitParam;
		position = new Vector3(-307f, 427f);
		// A null help argument is replaced with a fresh TransitParamHelp, so the field is not null
		// after construction.
		transitParamHelp = (_transitParamHelp != null) ? _transitParamHelp : new TransitParamHelp();
		description_id = 0;
	}
	public SceneLabelContentsAsset(string _language, bool _isBackButton, TransitParam _transitParam, TransitParamHelp _transitParamHelp = null)
    {
		isBackButton = _isBackButton;
		isChange = true;
		language = _language;
		charaName = string.Empty;
		charaId = 0;
        rare = 0;
		maxEvoRare = 0;
		color = LabelColor.Normal;
		transitParam = _transitParam;
		position = new Vector3(-307f, 427f);
		transitParamHelp = (_transitParamHelp != null) ? _transitParamHelp : new TransitParamHelp();
		description_id = 0;
	}
	/// <summary>
	/// Works like the string, bool overload, but builds its own new TransitParam and can raise the
	/// label.
	/// </summary>
	public SceneLabelContentsAsset(string _language, bool _isBackButton, bool _isHeight, TransitParamHelp _transitParamHelp = null)
    {
		isBackButton = _isBackButton;
        isChange = true;
		language = _language;
		charaName = string.Empty;
		charaId = 0;
		rare = 0;
		maxEvoRare = 0;
		color = LabelColor.Normal;
		transitParam = new TransitParam();
		position = (_isHeight) ? new Vector3(-307f, 600f) : new Vector3(-307f, 427f);
		transitParamHelp = (_transitParamHelp != null) ? _transitParamHelp : new TransitParamHelp();
		description_id = 0;
	}
	/// <summary>
	/// Lets the caller choose the color; the next overload adds a leading back-button flag.
	/// </summary>
	public SceneLabelContentsAsset(string _language, LabelColor _color, TransitParam _transitParam, TransitParamHelp _transitParamHelp = null)
    {
		isBackButton = true;
		isChange = true;
		language = _language;
		charaName = string.Empty;
		charaId = 0;
		rare = 0;
		maxEvoRare = 0;
		color = _color;
		transitParam = _transitParam;
		position = new Vector3(-307f, 427f);
		transitParamHelp = (_transitParamHelp != null) ? _transitParamHelp : new TransitParamHelp();
		description_id = 0;
	}
	public SceneLabelContentsAsset(bool _isBackButton, string _language, LabelColor _color, TransitParam _transitParam, TransitParamHelp _transitParamHelp = null)
    {
		isBackButton = _isBackButton;
		isChange = true;
		language = _language;
		charaName = string.Empty;
		charaId = 0;
        rare = 0;
		maxEvoRare = 0;
		color = _color;
		transitParam = _transitParam;
		position = new Vector3(-307f, 427f);
		transitParamHelp = (_transitParamHelp != null) ? _transitParamHelp : new TransitParamHelp();
		description_id = 0;
	}
	/// <summary>
	/// This overload and the next are the only ones that let the caller turn isChange off.
	/// </summary>
	public SceneLabelContentsAsset(string _language, bool _isBackButton, bool _isChange, TransitParam _transitParam, TransitParamHelp _transitParamHelp = null)
    {
		isBackButton = _isBackButton;
		isChange = _isChange;
		language = _language;
		charaName = string.Empty;
		charaId = 0;
		rare = 0;
		maxEvoRare = 0;
		color = LabelColor.Normal;
		transitParam = _transitParam;
		position = new Vector3(-307f, 427f);
		transitParamHelp = (_transitParamHelp != null) ? _transitParamHelp : new TransitParamHelp();
		description_id = 0;
	}
	public SceneLabelContentsAsset(string _language, bool _isBackButton, bool _isChange, bool _isHeight, TransitParam _transitParam, TransitParamHelp _transitParamHelp = null)
    {
		isBackButton = _isBackButton;
		isChange = _isChange;
		language = _language;
		charaName = string.Empty;
		charaId = 0;
		rare = 0;
		maxEvoRare = 0;
		color = LabelColor.Normal;
		transitParam = _transitParam;
		position = (_isHeight) ? new Vector3(-307f, 600f) : new Vector3(-307f, 427f);
		transitParamHelp = (_transitParamHelp != null) ? _transitParamHelp : new TransitParamHelp();
		description_id = 0;
	}
	/// <summary>
	/// Looks the unit up by chara_id in Normal mode and leaves language empty. charaId becomes the
	/// unit's albumId, while maxEvoRare is looked up by the unit's id.
	/// </summary>
	public SceneLabelContentsAsset(bool _isBackButton, Net.CharaData _charaData, TransitParam _transitParam, TransitParamHelp _transitParamHelp = null)
    {
		Unit unit = SingleObject<ExternalData>.instance.GetUnit(_charaData.chara_id, GameConfig.BattleMode.Normal);
		isBackButton = _isBackButton;
		isChange = true;
		language = string.Empty;
		charaName = SingleObject<ExternalData>.instance.GetLanguageData(unit.langId);
		charaSubName = SingleObject<ExternalData>.instance.GetLanguageData(unit.langId2);
		charaId = unit.albumId;
		rare = (uint)unit.rare;
		maxEvoRare = (uint)SingleObject<ExternalData>.instance.GetMaxEvoRareValue(unit.id);
		color = LabelColor.Normal;
		transitParam = _transitParam;
		position = new Vector3(-307f, 427f);
		transitParamHelp = (_transitParamHelp != null) ? _transitParamHelp : new TransitParamHelp();
		description_id = 0;
	}
	/// <summary>
	/// Takes the name and ids as given. maxEvoRare is looked up with _charaId, the same value
	/// stored in charaId, and charaSubName is left unset.
	/// </summary>
	public SceneLabelContentsAsset(bool _isBackButton, string _language, string _charaName, uint _charaId, uint _rare, LabelColor _color, TransitParam _transitParam, TransitParamHelp _transitParamHelp = null)
    {
		isBackButton = _isBackButton;
		isChange = true;
		language = _language;
		charaName = _charaName;
		charaId = _charaId;
		rare = _rare;
		maxEvoRare = (uint)SingleObject<ExternalData>.instance.GetMaxEvoRareValue(_charaId);
		color = _color;
		transitParam = _transitParam;
		position = new Vector3(-307f, 427f);
		transitParamHelp = (_transitParamHelp != null) ? _transitParamHelp : new TransitParamHelp();
		description_id = 0;
	}
	/// <summary>
	/// No text, no back button and the default color.
	/// </summary>
	public SceneLabelContentsAsset(TransitParam _transitParam, TransitParamHelp _transitParamHelp = null)
    {
		isBackButton = false;
		isChange = true;
		language = string.Empty;
		charaName = string.Empty;
		charaId = 0;
        rare = 0;
		maxEvoRare = 0;
		color = LabelColor.Normal;
		transitParam = _transitParam;
		position = new Vector3(-307f, 427f);
		transitParamHelp = (_transitParamHelp != null) ? _transitParamHelp : new TransitParamHelp();
		description_id = 0;
	}
	public void SetCharacterLabelData(bool _isBackButton, TransitParam _transitParam)
    {
		// Reads chara_id from ExternalData's getDatailCharaData and refreshes only the character
		// fields, the back flag, the transition and description_id. Language, color, position,
		// isChange and help keep their values.
		Unit unit = SingleObject<ExternalData>.instance.GetUnit(SingleObject<ExternalData>.instance.getDatailCharaData.chara_id, GameConfig.BattleMode.Normal);
		isBackButton = _isBackButton;
		charaName = SingleObject<ExternalData>.instance.GetLanguageData(unit.langId);
		charaSubName = SingleObject<ExternalData>.instance.GetLanguageData(unit.langId2);
		charaId = unit.albumId;
		rare = (uint)unit.rare;
		maxEvoRare = (uint)SingleObject<ExternalData>.instance.GetMaxEvoRareValue(unit.id);
		transitParam = _transitParam;
		description_id = 0;
	}
	/// <summary>
	/// Values count up from White = 0, so Normal, the default, is 6.
	/// </summary>
	public enum LabelColor { White = 0, Gold, Blue, Red, Violet, Yellow, Normal, StageType, White_RedFrame }
}
