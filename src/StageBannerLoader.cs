/*
 * Shows a stage banner on a UITexture by polling StageBannerManager every frame. LoadIconTexture
 * stores the category and image ID and queues a request. Update then reads the state for that
 * pair, spins the loading sprite until it is Loaded, and re-requests if the state drops to None.
 * On Loaded it assigns the cached texture and fires the callback, and isSetted keeps that to once
 * per request.
 */
using System;
using AssetBundleResource;
using UnityEngine;
/// <summary>
/// ステージバナー画像の表示管理クラス(ロード処理はStageBannerManagerへ)
/// </summary>
public class StageBannerLoader : MonoBehaviour
{
	/// <summary>
	/// テクスチャ(外で制御する場合があるのでpublic)
	/// </summary>
	[SerializeField]
	public UITexture texture = null;

	/// <summary>
	/// ロード中を示す時計マーク
	/// </summary>
	UISprite loadingSprite;

	/// <summary>
	/// ステージのカテゴリ
	/// </summary>
	GameConfig.StageCategory category;

	/// <summary>
	/// 要求した画像ID
	/// </summary>
	int imageId;

	/// <summary>
	/// ロード済み判定
	/// </summary>
	bool isSetted;

	/// <summary>
	/// ロード完了通知コールバック
	/// </summary>
	System.Action loadedCallback;

	/// <summary>
	/// Awake
	/// </summary>
	void Awake()
	{
		this.imageId = 0;
		this.isSetted = false;
		this.loadedCallback = null;
	}

	/// <summary>
	/// OnDestroy
	/// </summary>
	void OnDestroy()
	{
		// The texture is the manager's cached instance, so only this reference is dropped and the
		// manager keeps the asset.
		if (this.texture != null)
			texture.mainTexture = null;
	}

	/// <summary>
	/// ロード処理
	/// </summary>
	void Update()
	{
		StageBannerManager.State state = SingleObject<StageBannerManager>.instance.GetState(this.category, this.imageId);

		if (this.loadingSprite != null)
		{
			if (state == StageBannerManager.State.Loaded)
			{
				if (loadingSprite.isActiveAndEnabled)
					loadingSprite.gameObject.SetActive(false);
			}
			else
			{
				if (!loadingSprite.isActiveAndEnabled)
					loadingSprite.gameObject.SetActive(true);
				Vector3 euler = this.loadingSprite.transform.localEulerAngles;
				// Subtracting deltaTime × 360 turns the sprite one full revolution per second
				// regardless of frame rate; half a second of frames adds up to 180 degrees.
				this.loadingSprite.transform.localEulerAngles = new Vector3(euler.x, euler.y, euler.z - (Time.deltaTime * 360.0f));
			}
		}

		switch (state)
		{
		case StageBannerManager.State.None:
			//	マネージャーにロードを依頼
			if (!isSetted && imageId > 0)
			{
				SingleObject<StageBannerManager>.instance.LoadRequest(category, imageId);
			}
			break;
		case StageBannerManager.State.Loading:
			break;
		case StageBannerManager.State.Loaded:
			if (!isSetted)
			{
				isSetted = true;
				if (texture != null)
				{
					texture.mainTexture = SingleObject<StageBannerManager>.instance.GetTexture(category, this.imageId);
					texture.enabled = true;
				}
				if (loadedCallback != null)
					loadedCallback();
			}
			break;
		}
	}

	/// <summary>
	/// 画像ロードリクエスト
	/// </summary>
	public void LoadIconTexture(GameConfig.StageCategory _category, int imageId, System.Action callback)
	{
		if (texture == null)
			return;
		// An ID of 0 or below means no banner, so the texture stays hidden and callback runs at
		// once; it must not be null here.
		if (imageId <= 0)
		{
			this.category = _category;
			this.imageId = imageId;
			texture.enabled = false;
			callback();
			return;
		}

		this.category = _category;
		this.imageId = imageId;
		isSetted = false;
		this.loadedCallback = callback;
		texture.enabled = false;
		SingleObject<StageBannerManager>.instance.LoadRequest(_category, imageId);
	}

}
