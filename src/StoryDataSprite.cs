/*
 * Shows a UISprite whose fields are driven by clip curves. Each frame it rebuilds geometry if the
 * color changed, swaps to spriteList[atlasId] when animeFlag is set, applies m_rotation about Z,
 * copies depthAnime into depth and passes the owning StoryDataList's current frame to its audio
 * data. Start resets atlasId and shows the first sprite.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Story data sprite.
/// Sprite画像を表示するスクリプト.
/// </summary>
[System.Serializable]
public class StoryDataSprite : UISprite {
	//カラーデータ
	protected Color cColor;
	//アニメーションフラグ
	public bool animeFlag = false;
	//画像ID
	public float atlasId = 0f;
	//Sプレビューで複数レンダーが発生するのを防止するために.
	public float depthAnime;
	//回転値
	public float m_rotation = 0f;
	//使用するスプライト名格納用
	public List<string> spriteList = new List<string>();
	//オーディオデータ
	public StoryDataAudio storyDataAudio = new StoryDataAudio();
	//オーナーを持っておこう...
	private StoryDataList parentStoryDataList;

	/// <summary>
	/// 初期設定.
	/// </summary>
	private void Start()
	{
		atlasId = 0;
		if( spriteList.Count > 0 )
		{
			spriteName = spriteList[ 0 ];
		}
		depthAnime = depth;
		cColor = color;
		// A parent is required; when it has no StoryDataList the owner stays null and audio is
		// never updated.
		parentStoryDataList = transform.parent.gameObject.GetComponent< StoryDataList >();
		base.Start();
	}

	/// <summary>
	/// 更新.
	/// </summary>
	private void Update()
	{
		//カラーが変わっていたらVBO作り直し(UIParentがActiveだったら再描画される)
		if( cColor.r != color.r || cColor.g != color.g || cColor.b != color.b || cColor.a != color.a )
		{
			base.Invalidate( true );
		}

		cColor = color;

		if( animeFlag )
		{
			//アニメーションの画像切り替え処理
			if( atlasId >= 0 && atlasId < spriteList.Count && this.spriteName != spriteList[ (int)atlasId ] )
			{
				spriteName    = spriteList[ (int)atlasId ];
			}
		}
		//回転値変更
		transform.localRotation = Quaternion.AngleAxis( m_rotation, Vector3.forward );

		if( depth != (int)depthAnime )
		{
			depth = (int)depthAnime;
		}

		if( parentStoryDataList != null )
		{
			storyDataAudio.Update( Mathf.RoundToInt( parentStoryDataList.currentTime ) );
		}

		base.Update();
	}

	/// <summary>
	/// 削除処理.
	/// </summary>
	private void OnDestroy ()
	{
		//Unityのバグでメモリリークを起こすらしいので回避.
		mAtlas = null;
	}
}
