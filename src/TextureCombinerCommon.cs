using UnityEngine;

/// <summary>
/// Shows one cell of a TextureCombiner atlas on a UITexture.
/// </summary>
public class TextureCombinerCommon : MonoBehaviour
{
	/// <summary>
	/// 画像を表示するUITexture.
	/// </summary>
	public UITexture texture;
	/// <summary>
	/// データを読み込んでいるTextureCombiner.
	/// </summary>
	protected TextureCombiner textureCombiner;


	public ExternalData ed
	{
		get {
			return SingleObject<ExternalData>.instance;
		}
	}

	
	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="_imageId">Image identifier.</param>
	public virtual void Initialize(uint _imageId)
	{
		//表示する画像を指定
		SetUV(_imageId);
		//カラー情報をデフォルト(白1,完全透過を戻す)
		SetColor(Color.white);//白1 / Alpha=1
	}

	/// <summary>
	/// 色を指定.
	/// </summary>
	/// <param name="_color">Color.</param>
	public void SetColor(Color _color)
	{
		texture.color = _color;
	}
	
	/// <summary>
	/// 深度を指定.
	/// </summary>
	/// <param name="_depth">Depth.</param>
	public void SetDepth(int _depth)
	{
		texture.depth = _depth;
	}

	/// <summary>
	/// マテリアルを取得
	/// </summary>
	/// <param name="_imageId"></param>
	protected void SetMaterial(uint _imageId)
	{
		// textureCombiner is never assigned here; it must be set before SetUV runs.
		texture.material = textureCombiner.GetMaterial(_imageId);
	}

	/// <summary>
	/// UVを指定.
	/// </summary>
	/// <param name="_imageId">Image identifier.</param>
	protected void SetUV(uint _imageId)
	{
		if(!texture)
		{
			return;
		}

		//EmptyTex対応
		if(_imageId < 1)
		{ 
			return;
		}
		SetMaterial(_imageId);
		//0=画像がなかった場合は完全透過
		texture.alpha = (_imageId < 1 ? 0 : 1);

		//UV
		Vector2 uv = textureCombiner.GetUV(_imageId);

		//横幅縦幅 TexCombのスケール情報から取得されるものにして見る
		int contentWigth = textureCombiner.contentsWidth;
		int contentHeight = textureCombiner.contentsHeight;

		//分母
		float invContentWigth = textureCombiner.atlasInvWidth;
		float invContentHeight = textureCombiner.atlasInvHeight;
		
		// Width and height in UV units are the cell's pixel size times the inverse atlas size.
		texture.uvRect = new Rect(uv.x, uv.y, contentWigth*invContentWigth, contentHeight*invContentHeight);
	}
}
