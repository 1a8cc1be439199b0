/*
 * Plain list row that sets its new and clear marks and its labels from SetState's arguments; the
 * id is padded to three digits, so 5 shows as STAGE 005.
 */
using UnityEngine;
using Net;

/// <summary>
/// ミッション選択内のリストアイテム.
/// </summary>
public class StoryStageItem : MonoBehaviour
{
	public	Transform			banner;			/// 各ミッションのバナー.
	public	UILabel				stageId;		/// ミッションID.
	public	UILabel				stageName;	/// 各ミッションの「ミッション1」などの名称.
	public	GameObject			New;			/// はじめてプレイするミッションのマーク.
	public	GameObject			Clear;		/// 現地点より低いミッションのマーク.
	public	UIDragScrollView	dragScrollView;			/// ドラッグ可能を知らせる用.
	public	UIButtonMessage		message;			/// クリック時処理.

	/// ステージ更新.
	public void SetState( bool _new, bool _clear, int _stageId, string _stageName )
	{
		New.SetActive(_new);
		Clear.SetActive(_clear);
		stageId.text = string.Format("STAGE {0:D3}", _stageId);
		stageName.text = _stageName;
	}
}
