/*
 * Shows a gacha background for an image id. Initialize applies the texture from the download cache
 * right away when one exists. The Start coroutine waits for Initialize and, only when no cached
 * texture was used, loads the texture through the asset-bundle manager. Both paths size the
 * texture to 750 by 492.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ユニットガシャの背景生成
/// </summary>
public class UnitGashaBgBase : MonoBehaviour
{
	// =====定数・定義=====

	// =====パブリック=====
	/// <summary>
	/// ユニットガシャ背景テクスチャ
	/// </summary>
	public UITexture uiTexture;
	
	// =====プライベート=====

	/// <summary>
	/// データ用意完了フラグ
	/// </summary>
	bool				isIsInitialize = false;
	/// <summary>
	/// 画像番号
	/// </summary>
	int					imageId = 0;

	/// <summary>
	/// メモリキャッシュの使用フラグ
	/// </summary>
	bool isUseMemCache = false;

	// =====プロパティ=====
	public ExternalData		ed{
		get{ return SingleObject<ExternalData>.instance; }
	}

	// =====イベントレシーバ=====
	public void Initialize(int _imageId)
	{
		isUseMemCache = ed.rm.IsDownLoadResourceCache(ResourceManager.TextureNamesType.UnitGashaBg, _imageId);
		if (isUseMemCache) {
			Texture2D tex = ed.rm.GetDownLoadResourceCache ( ResourceManager.TextureNamesType.UnitGashaBg, _imageId);
			uiTexture.mainTexture = tex;
			uiTexture.material = ResourceManager.CreateMaterial (tex);
			uiTexture.width = 750;
			uiTexture.height = 492;
		}
		imageId = _imageId;
		isIsInitialize = true;
	}

	// =====ライフサイクル=====
	IEnumerator Start ()
	{
		// Start can run before Initialize, so it polls every frame until Initialize has recorded
		// the id.
		while(!isIsInitialize){
			yield return null;
		}

		// メモリキャッシュあり（画像の切り替えなし）
		if (isUseMemCache) {
			yield break;
		}

		// 画像読み込み
		yield return StartCoroutine(ed.abrm.LoadUnitGashaBgTextureCoroutine(imageId, delegate(Texture2D textrue) {
			uiTexture.mainTexture = textrue;
			uiTexture.material = ResourceManager.CreateMaterial (textrue);
			uiTexture.width = 750;
			uiTexture.height = 492;
		}));
	}
}
