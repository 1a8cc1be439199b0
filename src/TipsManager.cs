/*
 * Rotates tip images under root. Once Start has called Initialize, Update picks a random id from
 * imageIds every five seconds and loads its material through ABRManager in a coroutine. When
 * loading finishes, a container with a child UITexture is built, every previously stored image is
 * unloaded, and the new one is stored, so the dictionary holds one entry after each load.
 * OnDestroy unloads all Tips textures and destroys their objects.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using AssetBundleResource;

public class TipsManager : MonoBehaviour
{
	public Transform root;
	public List<int> imageIds;

	/// <summary>
	/// Maps each image id to the container transform built for it.
	/// </summary>
	private Dictionary<int, Transform> images = new Dictionary<int, Transform>();
	private const float IMAGE_CHANGE_TIME = 5.0f;
	private bool isInitialied;
	private int imageIndex;
	private float timer;

	private void Awake()
	{
		this.isInitialied = false;
	}

	private void Start()
	{
		this.Initialize();
	}

	private void Update()
	{
		// With an empty imageIds list, rotation is skipped entirely.
		if (!this.isInitialied || this.imageIds.Count == 0)
		{
			return;
		}

		this.timer += Time.deltaTime;
		if (this.timer >= IMAGE_CHANGE_TIME)
		{
			this.timer = 0.0f;
			// The integer Range excludes the upper bound, so the index is always valid, and the
			// same id can be picked twice in a row.
			this.imageIndex = UnityEngine.Random.Range(0, this.imageIds.Count);

			int id = this.imageIds[this.imageIndex];
			this.LoadImage(id, (imageMaterial) =>
			{
			});
		}
	}

	private void OnDestroy()
	{
		this.Destroy();
	}

	/// <summary>
	/// 画像ロード.
	/// </summary>
	/// <param name="imageId">Image identifier.</param>
	/// <param name="callback">Callback.</param>
	private void LoadImage(int imageId, Action<Transform> callback)
	{
		{
			Transform imageTrans;
			// An image that is already stored is handed to the callback at once; the load below
			// runs in either case.
			if (this.images.TryGetValue(imageId, out imageTrans))
			{
				//存在が確認されている
				if (callback != null)
				{
					callback(imageTrans);
				}
			}
		}

		StartCoroutine(SingleObject<ABRManager>.instance.LoadCommonTextureMaterialCoroutine(ABRManager.CommonTextureType.Tips, imageId, (imageMaterial) =>
		{
			GameObject root = new GameObject(string.Format("image_{0}", imageId.ToString()));
			Transform imageTrans = root.transform;
			imageTrans.parent = this.root;
			imageTrans.localScale = Vector3.one;
			imageTrans.localPosition = Vector3.zero;

			GameObject image = new GameObject("Image");
			image.transform.parent = imageTrans;
			image.transform.localPosition = Vector3.zero;
			image.transform.localScale = Vector3.one;

			UITexture texture = image.AddComponent<UITexture>();
			texture.mainTexture = (imageMaterial as Material).mainTexture;
			texture.material = imageMaterial;
			texture.width = 750;
			texture.height = 422;
			texture.depth = 62;

			// ToArray copies the keys because UnloadImage removes entries from the dictionary
			// inside this loop.
			while (this.images.Count > 0)
			{
				UnloadImage(this.images.Keys.ToArray()[0]);
			}

			this.images.Add(imageId, imageTrans);
			if (callback != null)
			{
				callback(imageTrans);
			}
		}));
	}

	/// <summary>
	/// 指定画像を消去
	/// </summary>
	private void UnloadImage(int imageId)
	{
		SingleObject<ABRManager>.instance.UnloadCommonTextureMaterial(imageId);

		Transform imageRoot;
		if (images.TryGetValue(imageId, out imageRoot))
		{
			// Children are passed to ABRManager one at a time, and the container is destroyed
			// afterwards.
			while (imageRoot.childCount != 0)
			{
				Transform image = imageRoot.GetChild(0);
				SingleObject<ABRManager>.instance.DestroyTextureObject(image);
			}
			DestroyObject(imageRoot.gameObject);
		}

		// The entry is removed even if it was not found; Remove on a missing key simply returns
		// false.
		this.images.Remove(imageId);
	}

	/// <summary>
	/// すべての画像を消去
	/// </summary>
	private void UnloadAllImages()
	{
		// Unloads by type, covering every Tips material rather than a single id.
		SingleObject<ABRManager>.instance.UnloadCommonTextureMaterial(ABRManager.CommonTextureType.Tips);

		foreach (var imageRoot in images.Values)
		{
			while (imageRoot.childCount != 0)
			{
				Transform image = imageRoot.GetChild(0);
				SingleObject<ABRManager>.instance.DestroyTextureObject(image);
			}
			DestroyObject(imageRoot.gameObject);
		}

		this.images.Clear();
	}

	public void Initialize()
	{
		if (this.isInitialied)
		{
			return;
		}

		// Starting the timer at the interval makes the first Update load an image straight away.
		this.timer = IMAGE_CHANGE_TIME;		//初期状態で選ばれるように
		this.isInitialied = true;
	}

	public void Destroy()
	{
		//画像の破棄
		this.UnloadAllImages();
	}
}
