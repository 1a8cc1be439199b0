/*
 * Init sets the sprite listed for rarity _rare in GameConfig.dropIconList, and sets the label to
 * "x" plus the count, e.g. "x3".
 */
using UnityEngine;

public class UnitDropIconBase : LanguageUtil
{
	// =====定数・定義=====

	// =====パブリック=====
	public UISprite	dropIcon;	// ドロップアイコン
	public UILabel	count;	// カウント

	// =====プライベート=====

	// =====ライフサイクル=====
	public void Init(int _rare, int _count)
	{
		dropIcon.spriteName = GameConfig.dropIconList[_rare];
		count.text = "x" + _count;
	}

	void Start ()
	{
	}
	
	void Update ()
	{
	}
}
