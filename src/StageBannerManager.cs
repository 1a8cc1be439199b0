/*
 * Caches stage banner textures per category and image ID and throttles their loading. Callers
 * queue requests through LoadRequest. Update drains at most MaxUpdateQueue of them per frame into
 * LoadTexture, which marks the pair in loadings and starts an ABRManager coroutine. That
 * coroutine's callback stores the texture and clears the mark. GetState derives None, Loading or
 * Loaded from these three collections, so they must stay consistent for the loaders polling it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AssetBundleResource;
using UnityEngine;
/// <summary>
/// ステージバナーのロードを一元管理(テクスチャの保持・ロード)
/// </summary>
public class StageBannerManager : SingleObject<StageBannerManager>
{
	/// <summary>
	/// 状態
	/// </summary>
	public enum State
	{
		None,
		Loading,
		Loaded,
	}

	void Awake()
	{
		textures = new Dictionary<GameConfig.StageCategory, Dictionary<int, Texture2D>>();
		loadings = new List<KeyValuePair<GameConfig.StageCategory, int>>();
		queue = new Queue<StageBannerLoadQueue>();
	}

	/// <summary>
	/// 読み込みキュー
	/// </summary>
	public class StageBannerLoadQueue
	{
		public int imageId;
		public GameConfig.StageCategory category;

		public StageBannerLoadQueue()
		{
		}

		public StageBannerLoadQueue(GameConfig.StageCategory _category, int _imageId)
		{
			this.imageId = _imageId;
			this.category = _category;
		}
	}

	/// <summary>
	/// ロードパラメータ
	/// </summary>
	class LoadParam
	{
		public int imageId;
		public System.Action loadedCallback;

		public LoadParam()
		{
		}

		public LoadParam(int imageId, System.Action callback)
		{
			this.imageId = imageId;
			this.loadedCallback = callback;
		}
	}

	/// <summary>
	/// ロード済みテクスチャ
	/// </summary>
	Dictionary<GameConfig.StageCategory, Dictionary<int, Texture2D>> textures;

	/// <summary>
	/// ロード中カテゴリ・イメージIDリスト
	/// </summary>
	List<KeyValuePair<GameConfig.StageCategory, int>> loadings;

	/// <summary>
	/// 読み込みキュー
	/// </summary>
	Queue<StageBannerLoadQueue> queue;

	/// <summary>
	/// 処理中イメージロード最大数
	/// </summary>
	const int MaxUpdateQueue = 3;

	void Update()
	{
		// Up to three requests start per frame; with five queued, three start now and two start on
		// the next frame.
		for (var i = 0; i < MaxUpdateQueue; i++)
		{
			if (queue.Any())
			{
				var param = queue.Dequeue();
				LoadTexture(param.category, param.imageId);
			}
		}
	}

	public State GetState(GameConfig.StageCategory _category, int imageId)
	{
		if (GetTexture(_category, imageId) != null)
		{
			return State.Loaded;
		}

		if (loadings.Contains(new KeyValuePair<GameConfig.StageCategory, int>(_category, imageId)))
		{
			return State.Loading;
		}

		// A request still waiting in the queue also counts as Loading, so LoadRequest won't
		// enqueue the same pair twice.
		if (queue.Any(q => q.category == _category && q.imageId == imageId))
		{
			return State.Loading;
		}

		return State.None;
	}

	/// <summary>
	/// ロードリクエスト
	/// </summary>
	public void LoadRequest(GameConfig.StageCategory _category, int imageId)
	{
		if (GetState(_category, imageId) == State.None)
		{
			queue.Enqueue(new StageBannerLoadQueue(_category, imageId));
		}
	}

	public void LoadTexture(GameConfig.StageCategory _category, int imageId)
	{
		var loading = new KeyValuePair<GameConfig.StageCategory, int>(_category, imageId);
		// The state is checked again because this method is public and the pair may already be
		// loading or cached; only None starts a load.
		switch (GetState(_category, imageId))
		{
		case State.None:
			//	ロード開始
			loadings.Add(loading);
			switch (_category)
			{
			case GameConfig.StageCategory.Story:
				StartCoroutine(
					SingleObject<ABRManager>.instance
						.LoadStoryEditorTextureCoroutine(ResourceManager.TextureNamesType.StageBannerStory,
							imageId,
							(Texture2D texture) =>
							{
								// The texture is cached before the pair leaves loadings, so
								// GetState goes straight from Loading to Loaded.
								SetTexture(_category, imageId, texture);

								if (loadings.Contains(loading))
									loadings.Remove(loading);
							}));
				break;
			case GameConfig.StageCategory.SideStory:
				StartCoroutine(
					SingleObject<ABRManager>.instance
						.LoadStageBannerGaidenTextureCoroutine(imageId, true,
							(Texture2D texture) =>
							{
								SetTexture(_category, imageId, texture);

								if (loadings.Contains(loading))
									loadings.Remove(loading);
							}));
				break;
			}
			break;
		case State.Loading:
			break;
		case State.Loaded:
			break;
		}
	}

	/// <summary>
	/// テクスチャ取得
	/// </summary>
	public Texture2D GetTexture(GameConfig.StageCategory _category, int imageID)
	{
		Dictionary<int, Texture2D> textureList;
		Texture2D _texture;
		// A missing category or ID returns null, which GetState reads as not loaded.
		if (textures.TryGetValue(_category, out textureList) && textureList.TryGetValue(imageID, out _texture))
		{
			return _texture;
		}

		return null;
	}

	/// <summary>
	/// テクスチャ設定
	/// </summary>
	private void SetTexture(GameConfig.StageCategory _category, int imageId, Texture2D texture)
	{
		if (!textures.ContainsKey(_category))
			textures.Add(_category, new Dictionary<int, Texture2D>());
		// The first texture stored for a pair is kept, and a later one for the same pair is
		// ignored.
		if (!textures[_category].ContainsKey(imageId))
			textures[_category].Add(imageId, texture);
	}

	public void DestoryTextures()
	{
		// Stopping coroutines first keeps in-flight callbacks from refilling the cache after it is
		// cleared; the Texture2D objects are only dereferenced, not destroyed.
		StopAllCoroutines();
		loadings.Clear();
		queue.Clear();
		foreach (var values in textures)
		{
			values.Value.Clear();
		}
		textures.Clear();
	}

	/// <summary>
	/// リクエストキャンセル
	/// </summary>
	public void CancelLoadRequest(List<int> imageIds)
	{
		if (queue.Count == 0)
			return;
		Queue<StageBannerLoadQueue> tmpQueue = new Queue<StageBannerLoadQueue>();
		// Keeps, in order, only the queued entries whose imageId is in imageIds, whatever their
		// category; a queue of 5, 7, 9 with imageIds {7} leaves just 7. Contains on tmpQueue
		// compares entry references.
		foreach (StageBannerLoadQueue q in queue)
		{
			if (imageIds.Contains(q.imageId) && !tmpQueue.Contains(q))
			{
				tmpQueue.Enqueue(q);
			}
		}
		queue = tmpQueue;
	}

}
