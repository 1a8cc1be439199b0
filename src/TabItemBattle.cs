using UnityEngine;

/// <summary> バトルのキャラ詳細のスキルタブ (選択中のタブが手前に来る) </summary>
public class TabItemBattle : MonoBehaviour
{
	public UILabel label;
	public UISprite closeSprite;

	/// <summary> 選択状態と奥行きを設定 (非選択の時だけ閉じたタブの絵を出す) </summary>
	public void SetActive( bool _isActive, int _labelDepth, int _closeSpriteDepth )
	{
		label.depth = _labelDepth;
		closeSprite.depth = _closeSpriteDepth;
		closeSprite.enabled = !_isActive;
	}
}
