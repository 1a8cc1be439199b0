/*
 * Manages one header page whose visibility follows the current transition. Each frame, Update
 * compares the transition target with the one last handled. On a change it either fills the header
 * with that transition's label and opens it, or moves to SystemText_None to hide it. A transition
 * shows the header only when it has label data that sceneLabelContents does not disable.
 * IsCloseHeader lets callers close the header before a transition, and HelpButtonState also stores
 * the help destination.
 */
using UnityEngine;

/// <summary> シーン名ヘッダーのページ管理 (現在の遷移にラベルがあればヘッダーを出す) </summary>
public class SystemTextPageManager : ManagerPageBase
{
	public Transform rootPageHeader;

	/// <summary> ヘッダーの中身 </summary>
	public SceneLabelContents sceneLabelContents;

	/// <summary> ヘルプを開いた元のシーン (閉じた時に戻る、無ければnull) </summary>
	[HideInInspector]
	public TransitParam helpTransitParam;

	/// <summary> ヘッダーに出している遷移 </summary>
	private uint labelTransit;

	/// <summary> ヘッダー </summary>
	private class PageHeader : PageBase
	{
		public PageHeader( ManagerPageBase mpb, Transform root ) : base( mpb, root ) {}

		public override bool isOnTransitMode( TransitMode transitMode )
		{
			return TransitMode.SystemText_Header == transitMode;
		}
	}

	private void Start()
	{
		pages.AddPage( new PageHeader( this, rootPageHeader ) );
	}

	/// <summary> 遷移が変わったらヘッダーを合わせる </summary>
	protected override void Update()
	{
		base.Update();
		// A null transitParam leaves the header as it is. Because labelTransit starts at 0, a
		// target of 0 counts as already handled.
		if( ed.transitParam == null || ed.transitParam.to == labelTransit ){ return; }
		labelTransit = ed.transitParam.to;
		TransitMode mode = (TransitMode)labelTransit;
		if( IsHeaderMode( mode ) )
		{
			sceneLabelContents.SetSceneLabel( mode );
			OpenHeader();
		}
		else
		{
			TransitPage( TransitMode.SystemText_None );
		}
	}

	/// <summary> 遷移のラベル (無ければnull) </summary>
	public SceneLabelContentsAsset GetLabelContentsData( TransitMode _mode )
	{
		return new SceneLabelContentsData().GetData( _mode );
	}

	/// <summary> 次の遷移でヘッダーを閉じるなら閉じ始めてtrue </summary>
	public bool IsCloseHeader( TransitMode _nextMode )
	{
		// Returns false without acting when the header is not open or the next mode also shows it.
		if( transitMode != TransitMode.SystemText_Header || IsHeaderMode( _nextMode ) ){ return false; }
		TransitPage( TransitMode.SystemText_None );
		return true;
	}

	public void OpenHeader()
	{
		TransitPage( TransitMode.SystemText_Header );
	}

	/// <summary> 現在の遷移のヘルプボタンの種類 (そのヘルプの行き先を ExternalData に設定する) </summary>
	public TransitModeParamData.HelpType HelpButtonState()
	{
		SceneLabelContentsAsset data = GetLabelContentsData( ed.transitParamTo );
		// Without label data, a default TransitParamHelp is stored, so the previous transition's
		// help selection is replaced.
		TransitParamHelp help = ( data != null ) ? data.transitParamHelp : new TransitParamHelp();
		ed.SetSelectHelpPage( help );
		return help.helpButton_state;
	}

	/// <summary> ヘッダーを出す遷移か </summary>
	private bool IsHeaderMode( TransitMode _mode )
	{
		SceneLabelContentsAsset data = GetLabelContentsData( _mode );
		return data != null && !sceneLabelContents.IsDisableHeader( data );
	}
}
