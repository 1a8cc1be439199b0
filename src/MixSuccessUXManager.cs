/*
 * Plays a mix-success animation picked by growth type, as a MixUXcontroller.IUXPlayer whose owner
 * calls StartPlay, then PlayUpdate every frame, and polls isEnd. StartPlay selects one of three
 * prefabs and loads it if it is not cached; the phase stays Sync until the load callback runs
 * PlayUX. PlayUX builds the instance, applies any pending card texture, hides growth effect parts
 * beyond the material count and enters Start. PlayUpdate then moves through the start, loop and
 * result segments, each advanced by a touch release or by the segment stopping. End, Stop and Free
 * all reset to StandBy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SpriteStudioForUnity;


public class MixSuccessUXManager : MonoBehaviour, MixUXcontroller.IUXPlayer
{
	private Transform _cachedTransform;
	public Transform cachedTransform
	{
		get
		{
			if (!_cachedTransform)
			{
				_cachedTransform = transform;
			}
			return _cachedTransform;
		}
	}
	private GameObject _cachedGameObject;
	public GameObject cachedGameObject
	{
		get
		{
			if (!_cachedGameObject)
			{
				_cachedGameObject = gameObject;
			}
			return _cachedGameObject;
		}
	}

	private static readonly string[] cUXSuccessTypeNames = new string[]{
		"09_00005_kyouka_seikou.prefab",
		"09_00006_kyouka_daiseikou.prefab",
		"09_00007_kyouka_tyouseikou.prefab",
	};

	/// <summary>
	/// Parts named C_effect1 to C_effect10 are matched against the total material count.
	/// </summary>
	private const int cGrowthEffectMax = 10;
	private const string cSubFolder = "UX";

	private enum Phase
	{
		StandBy,
		Sync,
		Start,
		Loop,
		Exit,
		End,
	}

	public SceneManager sm { get { return SingleObject<SceneManager>.instance; } }
	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	private Phase phase = Phase.StandBy;

	private InputManager input = null;
	private bool inputCreate = false;
	private SSController[] successPrefabs = new SSController[cUXSuccessTypeNames.Length];
	private SSController success = null;
	private SSTRPlayer successPlayer = null;
	private Texture2D cardTexture;
	/// <summary>
	/// 2 selects the big prefab, 3 the largest, and any other value the normal one.
	/// </summary>
	private uint growth = 0;

	private void LoadUX()
	{
		int idx = 0;//通常
		switch (growth)
		{
			case 2:
				idx = 1;//大
				break;
			case 3:
				idx = 2;//極大
				break;
			default:
				idx = 0;
				break;
		}

		// Prefabs stay cached per index across plays.
		if (successPrefabs[idx])
		{
			//読み込み済みなら再生
			PlayUX(idx);
		}
		else
		{
			string prefabName = cUXSuccessTypeNames[idx];
			StartCoroutine(SingleObject<AssetBundleResource.ABRManager>.instance.LoadLanguageUXSpriteCoroutine(prefabName, cSubFolder, delegate(SSController controller)
			{
				ReceiveController(controller, idx);
			}));
		}
	}
	private void ReceiveController(SSController controller, int idx)
	{
		// A failed load returns here, so the phase stays Sync and PlayUpdate does nothing.
		if (controller == null)
		{
			return;
		}

		successPrefabs[idx] = controller;

		//再生
		PlayUX(idx);
	}

	//演出の再生
	private void PlayUX(int idx)
	{
		success = (SSController)Instantiate(successPrefabs[idx]);
		success.cachedTransform.parent = cachedTransform;
		success.cachedTransform.localPosition = Vector3.back;
		success.cachedTransform.localScale = Vector3.one;
		success.SetLayer(14);

		if (cardTexture)
		{
			success.SetTexture(0, cardTexture);
			success.SetTextureScale(0, MixUXcontroller.GetCardTextureScale(cardTexture));
			// A pending texture is applied once and then cleared.
			cardTexture = null;
		}

		successPlayer = success.cachedSSTRPlayer;
		successPlayer.startLabel = string.Empty;
		successPlayer.endLabel = "loop";
		successPlayer.Play(null, 1, false);

		//非表示処理
		int growthCount = 0;
		// Parts C_effect(n) with n above the summed material count are hidden; a total of 3 hides
		// C_effect4 to C_effect10.
		foreach (ExternalData.SelectUICharaData data in ed.selectMixMaterialCharaList)
		{
			growthCount += (int)data.num;
		}

		List<SSPart> ssparts = success.partList;
		for (int i = 0; i < cGrowthEffectMax; ++i)
		{
			if (i < growthCount)
			{
				continue;
			}

			string growthName = "C_effect" + (i + 1);
			for (int j = ssparts.Count - 1; 0 <= j; j--)
			{
				SSPart part = ssparts[j];
				if (String.Compare(part.name, growthName, true) != 0)
				{
					continue;
				}
				part.cachedGameObject.SetActive(false);
			}
		}
		ssparts = null;

		phase = Phase.Start;
	}

	public void StartPlay(uint growthType)
	{
		if (success)
		{
			Destroy(success.cachedGameObject);
		}

		growth = growthType;

		//同期処理 Start
		phase = Phase.Sync;
		LoadUX();

		input = InputManager.getInstance;
		// Creates an InputManager only when none exists and records that, so End deletes only one
		// made here.
		if (!input)
		{
			inputCreate = true;
			InputManager.Create();
			input = InputManager.getInstance;
		}
	}
	public bool isEnd()
	{
		return phase == Phase.End;
	}
	public void End()
	{
		phase = Phase.StandBy;

		if(inputCreate)
		{
			InputManager.Delete();
			input = null;
			inputCreate = false;
		}

		if (success)
		{
			Destroy(success.cachedGameObject);
			success = null;
			successPlayer = null;
		}
	}

	//プレイ中
	public bool isPlay() { return !isEnd(); }
	//停止
	public void Stop() { End(); }
	//リソース解放
	public void Free() { End(); }

	public void SetCardTexture(Texture2D cardTexture)
	{
		// Applied at once when an instance exists, otherwise kept for PlayUX; ed receives it
		// either way.
		if (success)
		{
			success.SetTexture(0, cardTexture);
			success.SetTextureScale(0, MixUXcontroller.GetCardTextureScale(cardTexture));
		}
		else
		{
			this.cardTexture = cardTexture;
		}

		ed.SetSelectCharaTexture(cardTexture);
	}

	//演出処理
	public void PlayUpdate()
	{
		switch (phase)
		{
			case Phase.StandBy:
				break;
			case Phase.Sync:
				break;
			case Phase.Start:
				// The first segment plays up to "loop"; a touch release or the segment stopping
				// moves on to the loop-to-result segment.
				if (input.isTouch_End() || successPlayer.stop)
				{
					successPlayer.startLabel = "loop";
					successPlayer.endLabel = "result";
					successPlayer.Play(null, 1, false);
					phase = Phase.Loop;
				}
				break;
			case Phase.Loop:
				if (input.isTouch_End() || successPlayer.stop)
				{
					successPlayer.startLabel = "result";
					successPlayer.endLabel = string.Empty;
					successPlayer.Play(null, 1, false);
					phase = Phase.Exit;
				}
				break;
			case Phase.Exit:
				// The successPlayer check matters because End may already have cleared it.
				if (successPlayer && successPlayer.stop)
				{
					Destroy(success.cachedGameObject);
					success = null;
					successPlayer = null;
					phase = Phase.End;
				}
				// End is reached once the result segment has stopped, and the instance is
				// destroyed at that point.
				break;
			case Phase.End:
				break;
		}
	}

	void OnDestroy()
	{
		if (success)
		{
			Destroy(success.cachedGameObject);
		}

		//controller
		if (successPrefabs != null) { for (int i = successPrefabs.Length - 1; 0 <= i; i--) { SafeDestroyResource(ref successPrefabs[i]); } }
		successPrefabs = null;
	}
	//リソースの解放（安全面重視）
	private void SafeDestroyResource(ref SSController ctrl)
	{
		if (ctrl)
		{
			ctrl.Free();
		}
		ctrl = null;
	}
}
