/*
 * Runs a gacha pull animation as a phase state machine that advances in LateUpdate. StartPlay
 * resets state and flags which branch prefab, drop prefab and rarity frame textures this result
 * needs. It then chains the loads start → effect → branch → drop → textures, each step continuing
 * in the previous load's callback, and the last step sets syncExit. LateUpdate then moves through
 * sync, start, pull (an upward drag drives playback), branch, drop and end, and a touch release
 * during branch or drop jumps straight to end. Only one sprite instance is kept, and SetSprite
 * replaces it; loaded assets are cached across plays and released in OnDestroy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SpriteStudioForUnity;


public class GashaUXManager : MonoBehaviour
{
	private const float cPullMaxHeight = 200f;
	/// <summary>
	/// Reciprocal of cPullMaxHeight, so a drag of the full 200 units maps pullT to exactly 1.
	/// </summary>
	private const float cPullMaxHeightInv = 0.005f;
	private const float cPullStartLimit = (200f + 800f + 84f);
	private const int cPullMax = 4;//0:N 1:B 2:S 3:SS
	private const int cCharaTexOffset = 0;
	/// <summary>
	/// Decay rate of pullT per second while it is not being pulled, so pullT falls from 1 to 0 in
	/// 0.3 seconds.
	/// </summary>
	private const float cPullCancelTime = 10f / 3f;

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

	private const string cUXStartName = "01_start.prefab";
	private const string cUXEffectName = "03_effect.prefab";

	private static readonly string[] cUXBranchNames = new string[]{
		"02_branch00.prefab",
		"02_branch01.prefab",
	};

	private static readonly string[] cUXDropNames = new string[]{
		"02_drop01.prefab",
		"02_drop10.prefab",
	};

	private static readonly string[] cUXRareNames = new string[]{
		"rare_01.png",
		"rare_02.png",
		"rare_03.png",
		"rare_04.png",
		"rare_le.png",
	};

	/// <summary>
	/// The same value is given to player.offsetFrame in SetSprite and loaded into waitChildFrame by
	/// PlaySprite.
	/// </summary>
	private const int cWaitChildFrame = 1;//指定した次のフレームで非表示にする

	private SSController startPrefab = null;
	private SSController effectPrefab = null;
	private SSController[] branchPrefab = null;
	private SSController[] dropPrefab = null;
	private Texture2D[] rareTextures = null;

	/// <summary>
	/// One flag per asset slot, set when the current play needs that slot; indexes match the name
	/// arrays and the loaded arrays.
	/// </summary>
	private bool[] branchLoad = new bool[cUXBranchNames.Length];
	private bool[] dropLoad = new bool[cUXDropNames.Length];
	private bool[] rareLoad = new bool[cUXRareNames.Length];
	/// <summary>
	/// -1 means no hide is pending; otherwise LateUpdate counts it down and deactivates child once
	/// the count has passed 0.
	/// </summary>
	private int waitChildFrame = -1;

	public ExternalData ed{get{return SingleObject<ExternalData>.instance;}}

	private const string cUXEffectNodeName = "C_effect";

	public enum Phase
	{
		standby,
		sync,
		start,
		pull,
		branch,
		drop,
		end,
	}

	public enum BranchPattern
	{
		None,
		First,
		Second,
		Secret,
	}

	public enum PlayLabel
	{
		start,
		wait,
		loop,
		shoot,
		none,
		_001,
		_002,
		_003,
		Length,
	}
	/// <summary>
	/// Indexed by PlayLabel: Key is the start label and Value is the end label given to the player,
	/// so start plays from the beginning up to "wait_start". Length has no entry, and PlaySprite
	/// clears both labels for it.
	/// </summary>
	private static readonly KeyValuePair<string, string>[] cPlayLabels = new KeyValuePair<string, string>[(int)PlayLabel.Length]{
		new KeyValuePair<string, string>(string.Empty, "wait_start"),//start
		new KeyValuePair<string, string>("wait_start", "wait_end"),//wait
		new KeyValuePair<string, string>("loop", "loop_end"),//loop
		new KeyValuePair<string, string>("shoot", "shoot_end"),//shoot
		new KeyValuePair<string, string>("none", "none_end"),//none
		new KeyValuePair<string, string>("none", "001_end"),//001
		new KeyValuePair<string, string>("none", "002_end"),//002
		new KeyValuePair<string, string>("003", "003_end"),//003
	};

	private const string cSubFolder = "Gasha";

	/// <summary>
	/// Loads finish inside coroutine callbacks, so the last load step sets this flag and LateUpdate
	/// polls it during the sync phase.
	/// </summary>
	private bool syncExit = false;

	private Phase phase = Phase.standby;
	private SSController sprite = null;
	private SSController child = null;
	private SSTRPlayer player = null;
	/// <summary>
	/// Length means nothing has played yet, so the first PlaySprite call with a real label is never
	/// skipped as a repeat.
	/// </summary>
	private PlayLabel last = PlayLabel.Length;
	/// <summary>
	/// Touch Y minus the current pull offset, taken when the touch begins; reset to 0 on release,
	/// and a non-positive value then blocks the branch trigger.
	/// </summary>
	private float catchY = 0f;
	private BranchPattern branch = BranchPattern.None;
	private GashaSpecType spec = GashaSpecType.A;
	private bool skip = false;

	private InputManager input = null;
	/// <summary>
	/// pullT below 0 plays wait, 0 to 1 drives loop, and above 1 plays shoot; pullS records whether
	/// a Touch began the current drag.
	/// </summary>
	private float pullT;
	private bool pullS;

	//スプライトを生成
	private void SetSprite(SSController sample, bool efChild)
	{
		//既存の削除
		if (sprite)
		{
			// Destroy takes effect at the end of the frame, so the old instance is still alive
			// while the new one is built.
			Destroy(sprite.cachedGameObject);
		}

		//生成
		sprite = (SSController)Instantiate(sample);
		// Routes string events from the animation into SpriteUserData.
		sprite.OnStringEvent = SpriteUserData;
		sprite.cachedTransform.parent = cachedTransform;
		sprite.cachedTransform.localPosition = Vector3.zero;
		sprite.cachedTransform.localScale = Vector3.one;
		sprite.SetLayer(12);

		if (efChild)
		{
			// Parts are searched from last to first. An effect instance is made only while child
			// is unset or its object is gone, so only the first matching part gets one.
			for (int i = sprite.partList.Count - 1; 0 <= i; i--)
			{
				SSPart part = sprite.partList[i];
				if (!child)
				{
					if (String.Compare(part.name, cUXEffectNodeName, true) == 0)
					{
						child = (SSController)Instantiate(effectPrefab);
						child.cachedTransform.parent = part.cachedTransform;
						child.cachedTransform.localPosition = Vector3.zero;
						child.cachedTransform.localScale = Vector3.one;
						child.SetLayer(12);
						// The effect starts hidden, and PlaySprite shows it only for the loop
						// label.
						child.cachedGameObject.SetActive(false);
						sprite.AttachPartPlay(child);
					}
				}
			}
		}
		else
		{
			child = null;
		}

		//プレイヤー取得
		player = sprite.cachedSSTRPlayer;
		player.offsetFrame = cWaitChildFrame;
	}

	//プレイ中か
	private bool isPlay()
	{
		// False when there is no sprite or its player has stopped; LateUpdate uses this to move
		// from one phase to the next.
		return sprite && !player.stop;
	}

	//再生
	private void PlaySprite(PlayLabel label, bool loop)
	{
		//前回と同じなら何もしない
		if (!sprite || last == label)
		{
			return;
		}

		if (label == PlayLabel.Length)
		{
			player.startLabel = string.Empty;
			player.endLabel = string.Empty;
		}
		else
		{
			//再生チェンジ
			KeyValuePair<string, string> data = cPlayLabels[(int)label];
			player.startLabel = data.Key;
			player.endLabel = data.Value;
		}
		//子も
		if (child)
		{
			// loop shows and restarts the effect. Any other label schedules hiding it
			// cWaitChildFrame frames later through LateUpdate.
			if (label == PlayLabel.loop)
			{
				child.cachedGameObject.SetActive(true);
				child.cachedSSTRPlayer.Play(null, 0, false);
				waitChildFrame = -1;
			}
			else
			{
				waitChildFrame = cWaitChildFrame;
			}
		}
		// Passes 0 as the second argument for looping labels and 1 otherwise.
		player.Play(null, loop ? 0 : 1, false);

		last = label;
	}

	//ユーザーデータ
	public void SpriteUserData(string dataText)
	{
		if (string.IsNullOrEmpty(dataText))
		{
			return;
		}

		// Entries are separated by ';'. Each entry's first line is the command and its next line
		// is the argument, so "se\nclick" plays the sound effect "click".
		string[] datas = dataText.Split(';');
		foreach (string data in datas)
		{
			if (string.IsNullOrEmpty(data))
			{
				continue;
			}

			// 改行文字を使用して分割する
			string[] splitData = data.Split('\n', '\r');

			string element = splitData[0];
			// Commands are matched case-insensitively.
			switch (element.ToLower())
			{
				case "open":
					break;
				case "se":
					if (1 < splitData.Length)
					{
						SingleObject<AudioManager>.instance.SEPlay(splitData[1], ed.getSEVolume, false);
					}
					break;
				default:
					break;
			}
		}
	}

	void Start()
	{
		// Paired with ConnectClose in SyncExit, which runs once all loads have finished.
		SingleObject<CommonManager>.instance.ConnectOpen(null);
	}

	public void StartPlay()
	{
		// Destroys any previous sprite and resets phase and the last label.
		Refresh();
		phase = Phase.sync;
		syncExit = false;

		// Load flags are rebuilt each play; slots already loaded are kept and only flagged slots
		// that are still empty get loaded.
		for (int i = branchLoad.Length - 1; 0 <= i; i--)
		{
			branchLoad[i] = false;
		}
		for (int i = dropLoad.Length - 1; 0 <= i; i--)
		{
			dropLoad[i] = false;
		}
		for (int i = rareLoad.Length - 1; 0 <= i; i--)
		{
			rareLoad[i] = false;
		}

		// Ends as the highest rarity among the drops, or 0 when the list is empty.
		int rare = 0;
		for (int i = ed.dropResultDataList.Count - 1; 0 <= i; i--)
		{
			int r = ed.dropResultDataList[i].unit.rare;
			rare = Mathf.Max(rare, r);
			rareLoad[GetDropRarityIndex(r)] = true;
		}

		PlayerParamInfo info = ed.playerParamInfo;
		GashaSpec[] specs = info.GashaSpecList;
		// Rarity 1 selects spec index 0, and the clamp sends other rarities to the first or last
		// entry; for example rare 5 with four specs gives index 3.
		spec = specs[Mathf.Clamp(rare - 1, 0, specs.Length - 1)].GetSpecType();
		// Specs before E use branch prefab 0, and E and later use prefab 1; the same rule picks
		// the prefab when the branch starts.
		branchLoad[(int)spec < (int)GashaSpecType.E ? 0 : 1] = true;

		// Zero or one drop uses drop prefab 0, and two or more drops use prefab 1.
		int dropIdx = Mathf.Clamp(ed.dropResultDataList.Count, 1, dropLoad.Length) - 1;
		dropLoad[dropIdx] = true;

		LoadStart();
	}
	private void LoadStart()
	{
		if (!startPrefab)
		{
			// The start prefab uses the language loader and the effect uses the common loader;
			// each callback continues the chain.
			StartCoroutine(SingleObject<AssetBundleResource.ABRManager>.instance.LoadLanguageUXSpriteCoroutine(cUXStartName, cSubFolder, delegate(SSController controller)
			{
				startPrefab = controller;
				LoadEffect();
			}));
		}
		else
		{
			LoadEffect();
		}
	}
	private void LoadEffect()
	{
		if (!effectPrefab)
		{
			StartCoroutine(SingleObject<AssetBundleResource.ABRManager>.instance.LoadCommonUXSpriteCoroutine(cUXEffectName, cSubFolder, delegate(SSController controller)
			{
				effectPrefab = controller;
				LoadBranch();
			}));
		}
		else
		{
			LoadBranch();
		}
	}
	private void LoadBranch()
	{
		// Arrays are created once. NeedLoad checks only the flagged slots that are still empty, so
		// assets loaded in earlier plays are reused.
		if (branchPrefab == null || NeedLoad(branchPrefab, branchLoad))
		{
			int length = cUXBranchNames.Length;
			branchPrefab = branchPrefab ?? new SSController[length];
			// Starting at idx -1 means the first call stores nothing.
			RepeatLoadController(cUXBranchNames, branchPrefab, branchLoad, -1, length, true, null, () => LoadDrop());
		}
		else
		{
			LoadDrop();
		}
	}
	private void LoadDrop()
	{
		if (dropPrefab == null || NeedLoad(dropPrefab, dropLoad))
		{
			int length = cUXDropNames.Length;
			dropPrefab = dropPrefab ?? new SSController[length];
			RepeatLoadController(cUXDropNames, dropPrefab, dropLoad, -1, length, false, null, () => LoadRareTexture());
		}
		else
		{
			LoadRareTexture();
		}
	}
	private void LoadRareTexture()
	{
		if (rareTextures == null || NeedLoad(rareTextures, rareLoad))
		{
			int length = cUXRareNames.Length;
			rareTextures = rareTextures ?? new Texture2D[length];
			RepeatLoadTexture(cUXRareNames, rareTextures, rareLoad, -1, length, null, () =>
			{
				syncExit = true;
			});
		}
		else
		{
			syncExit = true;
		}
	}

	//リピートロードコントローラ
	private void RepeatLoadController(string[] name, SSController[] result, bool[] checker, int idx, int length, bool language, SSController ctrl, System.Action end)
	{
		// Walks the slots recursively. Each call stores the controller delivered for the previous
		// slot, then either loads the next flagged empty slot and re-enters from the load
		// callback, or recurses at once. With checker {false,true}, slot 0 is stored back
		// unchanged, slot 1 is loaded, its callback stores the controller at 1, and end runs.
		if (0 <= idx)
		{
			result[idx] = ctrl;
		}
		
		// The lambdas capture the incremented idx, so each callback stores its result in the slot
		// that was loaded.
		if (++idx < length)
		{
			if (checker[idx] && !result[idx])
			{
				if (language)
				{
					StartCoroutine(SingleObject<AssetBundleResource.ABRManager>.instance.LoadLanguageUXSpriteCoroutine(name[idx], cSubFolder, c => RepeatLoadController(name, result, checker, idx, length, language, c, end)));
				}
				else
				{
					StartCoroutine(SingleObject<AssetBundleResource.ABRManager>.instance.LoadCommonUXSpriteCoroutine(name[idx], cSubFolder, c => RepeatLoadController(name, result, checker, idx, length, language, c, end)));
				}
			}
			else
			{
				// A slot that is unflagged or already loaded passes its own value, so the store
				// leaves it unchanged.
				RepeatLoadController(name, result, checker, idx, length, language, result[idx], end);
			}
		}
		else if (end != null)
		{
			end();
		}
	}
	//リピートロードテクスチャ
	private void RepeatLoadTexture(string[] name, Texture2D[] result, bool[] checker, int idx, int length, Texture2D tex, System.Action end)
	{
		// Same slot walk as RepeatLoadController, always using the common texture loader.
		if (0 <= idx)
		{
			result[idx] = tex;
		}

		if (++idx < length)
		{
			if (checker[idx] && !result[idx])
			{
				StartCoroutine(SingleObject<AssetBundleResource.ABRManager>.instance.LoadCommonUXTextureCoroutine(name[idx], t => RepeatLoadTexture(name, result, checker, idx, length, t, end)));
			}
			else
			{
				RepeatLoadTexture(name, result, checker, idx, length, result[idx], end);
			}
		}
		else if (end != null)
		{
			end();
		}
	}

	//未ロードの必要スロットがあるか
	private bool NeedLoad(UnityEngine.Object[] result, bool[] checker)
	{
		for (int i = checker.Length - 1; 0 <= i; i--)
		{
			// Also true for a destroyed object, because the Unity bool conversion treats it as
			// missing.
			if (checker[i] && !result[i])
			{
				return true;
			}
		}
		return false;
	}

	//同期終了
	private void SyncExit()
	{
		SingleObject<AudioManager>.instance.BGMPlay("bgm_7_gasha", ed.getBgmVolume, true);
		SingleObject<CommonManager>.instance.ConnectClose();

		// The start animation gets the effect child, while branch and drop sprites are built
		// without one.
		SetSprite(startPrefab, true);
		PlaySprite(PlayLabel.start, false);

		skip = false;
		phase = Phase.start;

		// Specs A/E, B/F, C/G and D/H share a branch pattern; any other spec leaves branch at its
		// previous value.
		switch(spec)
		{
			case GashaSpecType.A:
			case GashaSpecType.E:
				branch = BranchPattern.None;
				break;
			case GashaSpecType.B:
			case GashaSpecType.F:
				branch = BranchPattern.First;
				break;
			case GashaSpecType.C:
			case GashaSpecType.G:
				branch = BranchPattern.Second;
				break;
			case GashaSpecType.D:
			case GashaSpecType.H:
				branch = BranchPattern.Secret;
				break;
		}
		// Hides the frame camera and last layer during the animation; they are shown again on
		// reaching end.
		ActiveBG(false);

		input = InputManager.getInstance;
	}

	//終わったか
	public bool isEnd()
	{
		return phase == Phase.end;
	}
	//終了
	public void End()
	{
		// Sets phase back to standby, so isEnd returns false afterwards.
		Refresh();
	}

	//リソースの解放
	void OnDestroy()
	{
		// Prefabs are released with Free and textures with Resources.UnloadAsset, then the arrays
		// are dropped so they are rebuilt on the next play.
		Refresh();

		//controller
		SafeDestroyResource(ref startPrefab);
		SafeDestroyResource(ref effectPrefab);

		if (branchPrefab != null) { for (int i = branchPrefab.Length - 1; 0 <= i; i--) { SafeDestroyResource(ref branchPrefab[i]); } }
		if (dropPrefab != null) { for (int i = dropPrefab.Length - 1; 0 <= i; i--) { SafeDestroyResource(ref dropPrefab[i]); } }
		//texture
		if (rareTextures != null) { for (int i = rareTextures.Length - 1; 0 <= i; i--) { SafeDestroyResource(ref rareTextures[i]); } }

		branchPrefab = null;
		dropPrefab = null;
		rareTextures = null;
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
	//リソースの解放（安全面重視）
	private void SafeDestroyResource(ref Texture2D tex)
	{
		if (tex)
		{
			Resources.UnloadAsset(tex);
		}
		tex = null;
	}

	//リフレッシュ
	private void Refresh()
	{
		if (sprite)
		{
			Destroy(sprite.cachedGameObject);
		}
		player = null;
		phase = Phase.standby;
		last = PlayLabel.Length;
	}

	void LateUpdate()
	{
		if (0 <= waitChildFrame)
		{
			// Post-decrement: starting from 1, the first frame only counts down and the second
			// frame hides the child.
			if (0 == waitChildFrame-- && child)
			{
				child.cachedGameObject.SetActive(false);
			}
		}

		switch (phase)
		{
			case Phase.standby://待機中
				break;
			case Phase.sync://同期中
				if (syncExit)
				{
					SyncExit();
				}
				break;
			case Phase.start://演出：開始
				if (!isPlay())
				{
					// When the start animation finishes, the looping wait plays and pullT starts
					// at -1, so no pull is in progress.
					PlaySprite(PlayLabel.wait, true);
					phase = Phase.pull;
					pullT = -1f;
				}
				break;
			case Phase.pull://演出：プル
				switch (input.Action)
				{
					case InputManager.TouchAction.None:
						pullT = Mathf.Max(-1f, pullT - Time.deltaTime * cPullCancelTime);
						pullS = false;
						break;
					case InputManager.TouchAction.Touch:
						pullS = true;
						// Keeps the current pull when the finger comes back: at pullT 0.5, catchY
						// is the touch Y minus 100, so the same spot gives 0.5 again.
						catchY = input.TouchPos.y - (Mathf.Clamp01(pullT) * cPullMaxHeight);
						break;
					case InputManager.TouchAction.Hold:
					case InputManager.TouchAction.Move:
						if (!pullS)
						{
							// A Hold or Move without a preceding Touch is first handled as a
							// Touch.
							goto case InputManager.TouchAction.Touch;
						}
						if (cPullStartLimit < catchY)
						{
							pullT = Mathf.Max(-1f, pullT - Time.deltaTime * cPullCancelTime);
						}
						else
						{
							// A drag of 100 units above catchY gives 0.5. The value is not capped,
							// so dragging past 200 gives more than 1 and plays shoot.
							pullT = Mathf.Max(0f, (input.TouchPos.y - catchY) * cPullMaxHeightInv);
						}
						break;
					case InputManager.TouchAction.End:
						if (0f < catchY)
						{
							if (catchY <= cPullStartLimit)
							{
								// The branch starts only on a release at least cPullMaxHeight
								// above catchY; otherwise catchY is reset and the pull phase
								// continues.
								if (cPullMaxHeight <= (input.TouchPos.y - catchY))
								{
									SetSprite(branchPrefab[(int)spec < (int)GashaSpecType.E ? 0 : 1], false);
									switch (branch)
									{
										case BranchPattern.None:
											PlaySprite(PlayLabel.none, false);
											break;
										case BranchPattern.First:
											PlaySprite(PlayLabel._001, false);
											break;
										case BranchPattern.Second:
											PlaySprite(PlayLabel._002, false);
											break;
										case BranchPattern.Secret:
											// Secret begins with _002 like Second; the branch
											// phase adds _003 after it.
											PlaySprite(PlayLabel._002, false);
											break;
									}
									phase = Phase.branch;
								}
							}
						}
						catchY = 0f;
						break;
				}
				// Chooses the label from pullT's range every frame, and PlaySprite ignores the
				// calls that repeat the current label.
				if (phase == Phase.pull)
				{
					if (pullT < 0f)
					{
						player.SetPlayType(SSTRPlayer.PlayType.Normal);
						player.playSpeed = 1f;
						PlaySprite(PlayLabel.wait, true);
					}
					else if (1f < pullT)
					{
						player.SetPlayType(SSTRPlayer.PlayType.Normal);
						player.playSpeed = 1f;
						PlaySprite(PlayLabel.shoot, true);
					}
					else
					{
						player.SetPlayType(SSTRPlayer.PlayType.Lerp);
						player.SetLerpT(pullT);
						PlaySprite(PlayLabel.loop, true);
						// Effect speed grows from 1 to 2 as pullT goes from 0 to 1.
						child.cachedSSTRPlayer.playSpeed = 1f + pullT;
					}
				}
				break;
			case Phase.branch://演出：分岐（！スキップ対象）
				if (input.isTouch_End())
				{
					// A touch release sets skip, which is handled after the switch.
					skip = true;
				}
				if (!isPlay())
				{
					// For Secret, _003 plays once _002 stops; only after that does the drop start.
					if (branch == BranchPattern.Secret && last == PlayLabel._002)
					{
						PlaySprite(PlayLabel._003, false);
					}
					else
					{
						phase = Phase.drop;

						int dropNum = Mathf.Clamp(ed.dropResultDataList.Count, 1, dropPrefab.Length) - 1;
						SetSprite(dropPrefab[dropNum], false);
						// Length clears both labels, so the drop animation plays without a label
						// range.
						PlaySprite(PlayLabel.Length, false);

						// Texture slot i gets the frame for drop i's rarity; StartPlay flagged
						// these textures for loading.
						for (int i = ed.dropResultDataList.Count - 1; 0 <= i; i--)
						{
							ExternalData.DropResultData d = ed.dropResultDataList[i];
							Texture2D tex = rareTextures[GetDropRarityIndex(d.unit.rare)];
							sprite.SetTexture(i, tex);
						}
					}
				}
				break;
			case Phase.drop://演出：ドロップ
				if (input.isTouch_End())
				{
					skip = true;
				}
				if (!isPlay())
				{
					ActiveBG(true);
					phase = Phase.end;
				}
				break;
			case Phase.end:
				// Clears skip so it does not fire again once end is reached.
				skip = false;
				break;
		}
		if (skip)
		{
			// Jumps straight to end; the current sprite stays until End or Refresh destroys it.
			ActiveBG(true);
			phase = Phase.end;
		}
	}

	//phaseによる背景アクティブ制御
	private void ActiveBG(bool enabled)
	{
		GameObject frame = SingleObject<ProjectManager>.instance.frameCameraObject;
		if (frame)
		{
			frame.SetActive(enabled);
		}
		GameObject last = SingleObject<CommonManager>.instance.LastLayer;
		if (last)
		{
			last.SetActive(enabled);
		}
	}

	//レアリティから描画テクスチャのインデックス値に変換
	private int GetDropRarityIndex(int rare)
	{
		//金枠
		switch (rare)
		{
			case 0: case 1: case 2: return 0;//N
			case 3: return 1;//R
			case 4: return 2;//SR
			case 5: case 6: case 7: case 8: case 9: case 10: return 3;//SSR
			default: return 4;//UR
		}
	}
}
