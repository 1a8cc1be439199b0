/*
 * A list entry for one event stage that shows its New and Clear badges, a zero-padded stage number
 * and a stage name.
 */
using UnityEngine;

public class EventStageItem : MonoBehaviour
{
	public Transform	banner;
	public UILabel		stageId;			//ステージID
	public UILabel		stageName;			//ステージ名
	public GameObject	New;
	public GameObject	Clear;

	//ドラッグスクロールのためのDragScriolView
	public UIDragScrollView		dragScrollView;
	//クリックショートのメッセージ発信用コンポーネント
	public UIButtonMessage message;

	public void	SetState( bool _new, bool _clear, int _stageId, string _stageName )
	{
		New.SetActive( _new );
		Clear.SetActive( _clear );
		
		// The D3 format pads the ID to three digits, so 7 shows as "STAGE 007". A value such as
		// 1234 keeps all four digits. Both labels are optional, but New and Clear must be
		// assigned.
		if( stageId != null )		stageId.text = string.Format( "STAGE {0:D3}", _stageId );
		if( stageName != null )		stageName.text = _stageName;
	}
}
