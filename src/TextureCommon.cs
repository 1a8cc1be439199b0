/*
 * Loads a common texture by imageID into the sibling UITexture when the object is enabled and
 * releases it when the object is destroyed. SetTexture reloads only when no UITexture or material
 * is held or the id differs from the last successful load. It resets first, then starts an asset
 * bundle coroutine whose callback builds a material, copies the image size, sets white and records
 * lastImageID. ResetTexture destroys the held material and drops the cached UITexture.
 */
using UnityEngine;

[RequireComponent(typeof(UITexture))]
public class TextureCommon : MonoBehaviour
{
	// 表示する画像のID.
	public int imageID = -1;

	public ExternalData ed {
		get {
			return SingleObject<ExternalData>.instance;
		}
	}

	// UITexture.
	private UITexture texture;
	// 使用するテクスチャー
	private Texture2D target;
	//前回に読み込んだ時の画像ID 重複読込の抑制
	private int lastImageID = 0;

	// キャッシュ化.
	private new Transform _cachedTransform;
	// キャッシュ化.
	private new GameObject _cachedGameObject;
	// 再生成時のために記憶
	[HideInInspector] public int renderQueue;


	/// <summary>
	/// The transform is fetched on first access and then reused.
	/// </summary>
	public Transform cachedTransform
	{
		get
		{
			if(_cachedTransform == null)
			{
				_cachedTransform = base.transform;
			}
			return _cachedTransform;
		}
	}

	/// <summary>
	/// The GameObject is fetched on first access and then reused.
	/// </summary>
	public GameObject cachedGameObject
	{
		get
		{
			if(_cachedGameObject == null)
			{
				_cachedGameObject = base.gameObject;
			}
			return _cachedGameObject;
		}
	}

	/// <summary>
	/// 説明文に乗せてるときに親パネルのAttanchermentを作ってるとUITexture.width,heightが
	/// on/offを複数回越えると初回に入ったサイズが固定する場合対策
	/// TextureCommonコンポーネントにAlpha制御するとき用に色設定ゲッターセッターを用意
	/// </summary>
	public Color color {
		get {
			// This returns Color.clear while no UITexture is cached, for example before a load or
			// after a reset.
			return texture ? texture.color : Color.clear  ;
		}
		set {
			if ( texture ) {
				texture.color = value;
			}
		}
	}

	/// <summary>
	/// 表示時の処理 初期化
	/// </summary>
	public void OnEnable()
	{
		SetTexture(ResourceManager.ShaderFormat.RGBA);
	}
	
	/// <summary>
	/// 破壊時の処理.
	/// </summary>
	/// <remarks>
	/// リソース・マネージャを使って読み込んだマテリアルリソースは、Scene遷移時等に、
	/// それ以外の場合はScript側から、リソースを破棄しないといけません。
	/// リソースを破棄しなかった場合、メモリ使用量が溢れ、いつか強制終了する
	/// ため、この関数で破棄を行っています。
	/// </remarks>
	public void OnDestroy()
	{
		ResetTexture();
	}

	/// <summary>
	/// 指定のコンポーネント
	/// </summary>
	/// <param name="format"></param>
	public void SetTexture ( ResourceManager.ShaderFormat format = ResourceManager.ShaderFormat.RGBA )
	{
		// 取得できていなければ何もしない.
		if (imageID < 0) {
			// imageID defaults to -1, so nothing loads until it is set to zero or more.
			return;
		}

		//前取ってしまったテクスチャのキャッシュ破棄処理があった場合
		if(texture == null || texture.material == null || lastImageID != imageID)
		{
			//再読込用リセット
			ResetTexture();
			//テクスチャコンポーネントのキャッシュ再確保
			if (texture == null) {
				// 取得できていなければ何もしない.
				texture = GetComponent<UITexture>();
				// Without a UITexture on this object, no load is started.
				if (texture == null) {
					return;
				}
			}

			//テクスチャ読み込み
			GlobalCoroutine.Go ( SingleObject<AssetBundleResource.ABRManager>.instance.LoadCommonTextureCoroutine ( imageID, delegate ( Texture2D target ) {
				// texture is read when the callback runs, so a reset or destroy before the load
				// finishes leaves the result unapplied.
				if(target != null && texture != null)
				{
					// マテリアル作成
					texture.mainTexture = target;
					// The format captured from the SetTexture call is used here, and a positive
					// renderQueue then overrides the material's queue.
					texture.material = ResourceManager.CreateMaterial(target, format);
					// 優先順位を指定
					if ( 0 < renderQueue ) texture.material.renderQueue = renderQueue;
					// 画像サイズを上書き
					texture.width  = target.width;
					// The widget takes the loaded image's pixel size.
					texture.height = target.height;
					// カラー設定
					texture.color = Color.white;
					// 追跡用記憶
					lastImageID = imageID;
				}
			}, true));
		}
	}
	/// <summary>
	/// 指定のコンポーネントをリセットする
	/// </summary>
	public void ResetTexture()
	{
		//テクスチャコンポーネントの破棄
		if(texture != null)
		{
			//マテリアルコンポーネントの破棄
			if(texture.material != null)
			{
				// リソース・マネージャが使い回ししているリソースなので注意する。
				DestroyImmediate(texture.material);
				// The reference is cleared so the next SetTexture sees a missing material and
				// reloads.
				texture.material = null;
			}
			// Dropping the cached component makes SetTexture fetch it again with GetComponent.
			texture = null;
		}
		if ( target != null ) {
			DestroyImmediate ( target );
			target = null;
		}
	}
}
