/*
 * Shows one stamp image by pointing a UITexture at that stamp's cell in a shared atlas material.
 */
using UnityEngine;
/// <summary>
/// マルチスタンプ１
/// </summary>
public class MultiStampItem : LanguageUtil
{
	/********************************
			public パラメータ
	********************************/
	public UITexture uiTexture;
	/********************************
			初期化関数
	********************************/
	public void Awake()
	{
	}
	/********************************
			アクティブ化
	********************************/
	public void SetState(MultiStampData _data)
	{
		SetUV(_data);
	}
	/********************************
			ｕｖ設定
	********************************/
	void SetUV(MultiStampData _data)
	{
		// Stamps with enabled below 1 leave the texture as it was.
		if (!uiTexture || _data.enabled < 1)
		{
			return;
		}
		
		this.uiTexture.material = this.ed.rm.multiStampTextureCombiner.GetMaterial((uint)_data.imageId);
		// The texture is hidden for an imageId of 0 or less.
		this.uiTexture.enabled = 0 < _data.imageId;
		Vector2 vUV = this.ed.rm.multiStampTextureCombiner.GetUV((uint)_data.imageId);
		float width = this.ed.rm.multiStampTextureCombiner.contentsWidth;
		float height = this.ed.rm.multiStampTextureCombiner.contentsWidth;
		
		float invWidth = this.ed.rm.multiStampTextureCombiner.atlasInvWidth;
		float invHeight = this.ed.rm.multiStampTextureCombiner.atlasInvHeight;
		
		// The rect size is the cell size scaled into UV space. For example, a 128 cell in a 1024
		// atlas gives 128 times 1/1024, which is 0.125.
		uiTexture.uvRect = new Rect( vUV.x, vUV.y, width * invWidth, height * invHeight);
		uiTexture.depth = 75;
		uiTexture.width = 128;
		uiTexture.height = 128;
	}
}
