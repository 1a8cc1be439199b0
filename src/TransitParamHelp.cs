/// <summary> ヘルプボタン[?]の遷移先情報 </summary>
public class TransitParamHelp
{
	/// <summary> ヘルプボタンの種類 </summary>
	public TransitModeParamData.HelpType helpButton_state = TransitModeParamData.HelpType.Non;
	/// <summary> ヘルプメインID (詳細説明ではその説明ID) </summary>
	public int helpMaineId = -1;
	/// <summary> ヘルプサブID </summary>
	public int helpSubId = -1;

	public TransitParamHelp()
	{
	}

	/// <summary> ヘルプページ指定 </summary>
	public TransitParamHelp( int _mainId, int _subId )
	{
		helpButton_state = TransitModeParamData.HelpType.Help;
		helpMaineId = _mainId;
		helpSubId = _subId;
	}

	/// <summary> 詳細説明指定 </summary>
	public TransitParamHelp( int _descriptionId )
	{
		helpButton_state = TransitModeParamData.HelpType.Description;
		helpMaineId = _descriptionId;
	}

	/// <summary> 種類を直接指定 (シーンと遷移先は呼び出し元の目印) </summary>
	public TransitParamHelp( SceneList _scene, TransitMode _to, int _mainId, int _subId, int _state )
	{
		helpButton_state = (TransitModeParamData.HelpType)_state;
		helpMaineId = _mainId;
		helpSubId = _subId;
	}
}
