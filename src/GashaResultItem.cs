/*
 * Gives a result entry a unit icon on wake: a UnitIconBase is created under this object and a
 * UITexture under that base becomes its icon texture.
 */
using UnityEngine;

public class GashaResultItem : MonoBehaviour {
	/// <summary>
	/// キャラクター画像
	/// </summary>
	[SerializeField]
	public UISprite sprite;
	
	/// <summary>
	/// ユニットアイコンベースのプレハブ設定
	/// </summary>
	[SerializeField]
	public GameObject unitIconBasePrefab;
	
	/// <summary>
	/// ユニットアイコンテクスチャーベースのプレハブ設定
	/// </summary>
	[SerializeField]
	public GameObject unitIconTextrueBasePrefab;

	/// <summary>
	/// ユニットアイコンベース
	/// </summary>
	private UnitIconBase unitIconBase;

	void Awake() {
		unitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab,transform);
		// The texture is parented to the icon base, so it moves with the icon.
		unitIconBase.iconTexture  = ResourceManager.CreateObject<UITexture>(unitIconTextrueBasePrefab,unitIconBase.transform );
	}
}
