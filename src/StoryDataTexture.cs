/*
 * Shows a UITexture whose fields are driven by clip curves. Start creates every texture in
 * textureList, or an 8x8 white one when the list is empty, then caches depth and color and finds
 * the owning StoryDataList. Update works like StoryDataSprite but swaps both mainTexture and
 * material by atlasId and also passes a time vector named _MyTime to the material and the draw
 * call. OnDestroy destroys every loaded texture and empties the list.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Story data texture.
/// テクスチャを表示するスクリプト.
/// </summary>
[System.Serializable]
public class StoryDataTexture : UITexture {
	//カラーデータ
	protected Color cColor;
	//アニメーションフラグ
	public bool animeFlag = false;
	//画像ID
	public float atlasId = 0f;
	//テクスチャフラグ
	public bool textureFlag = false;
	//Sプレビューで複数レンダーが発生するのを防止するために.
	public float depthAnime;
	//回転値
	public float m_rotation = 0f;

	public List<LoadStoryDataTexture> textureList = new List<LoadStoryDataTexture>();
	//オーディオデータ
	public StoryDataAudio storyDataAudio = new StoryDataAudio();
	//オーナーを持っておこう...
	private StoryDataList parentStoryDataList;

	/// <summary>
	/// 初期設定.
	/// </summary>
	// Use this for initialization
	private void Start() {
		ResetTexture();
		depthAnime = depth;
		cColor = color;
		parentStoryDataList = transform.parent.gameObject.GetComponent< StoryDataList >();
		base.Start();
	}

	/// <summary>
	/// 削除処理.
	/// </summary>
	private void OnDestroy()
	{
		foreach(LoadStoryDataTexture g in textureList )
		{
			g.Destroy();
		}
		textureList.Clear();
	}
	
	/// <summary>
	/// 更新.
	/// </summary>
	// Update is called once per frame
	private void Update() {
		//カラーが変わっていたらVBO作り直し(UIParentがActiveだったら再描画される)
		if( cColor.r != color.r || cColor.g != color.g || cColor.b != color.b || cColor.a != color.a )
		{
			base.Invalidate( true );
		}

		cColor = color;

		if( animeFlag )
		{
			//アニメーションの画像切り替え処理
			if( atlasId >= 0 && atlasId < textureList.Count && this.mainTexture != textureList[ (int)atlasId ].texture )
			{
				this.mainTexture          = textureList[ (int)atlasId ].texture;
				this.material             = textureList[ (int)atlasId ].material;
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

		// Each component cycles from 0 to 1 at its own rate: at Time.time 10.5 the vector is
		// (0.525, 0.5, 0, 0.5).
		Vector4 vec = new Vector4(Time.time / 20 % 1,Time.time % 1,Time.time * 2 % 1,Time.time * 3 %1);
        if( material != null )
        {
		    material.SetVector("_MyTime",vec);
        }

        if( drawCall != null )
        {
			// The draw call's dynamic material gets the same vector as the widget's material.
			drawCall.dynamicMaterial.SetVector("_MyTime",vec);
        }

		base.Update();
	}

	/// <summary>
	/// テクスチャの初期化.
	/// </summary>
	public void ResetTexture()
	{
		if( textureList.Count > 0 )
		{
			for( int i = 0; i < textureList.Count; i ++ )
			{
				textureList[i].CreateTexture( null );
			}
			// Starts on the entry at atlasId truncated to int; unlike the sprite, Start does not
			// reset atlasId first.
			mainTexture    = textureList[ (int)atlasId ].texture;
			material       = textureList[ (int)atlasId ].material;
		}
		else
		{
			// -1 keeps Update's range check from replacing the white texture.
			atlasId = -1;
			Texture2D texture = CreateFrameTex( 8, 8, new Color( 1, 1, 1, 1 ) );
			mainTexture       = texture;
			material = ResourceManager.CreateMaterial(texture);
		}
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// 単色Texutreを作るための処理.
	/// </summary>
	/// <param name="w">The width.</param>
	/// <param name="h">The height.</param>
	/// <param name="color">Color.</param>
	private Texture2D CreateFrameTex(int w, int h, Color color)
	{
		Texture2D tex = new Texture2D(w, h);
		// DontSave keeps the generated texture out of saved scenes.
		tex.hideFlags = HideFlags.DontSave;
		
		for (int y = 0; y < h; ++y)
		{
			for (int x = 0; x < w; ++x)
			{
				tex.SetPixel(x, y, color);
			}
		}
		tex.Apply();

		// Point filtering with repeat wrap keeps the single color uniform at any size.
		tex.filterMode = FilterMode.Point;
		tex.wrapMode = TextureWrapMode.Repeat;
		return tex;
	}
}
