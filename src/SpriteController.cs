using System;
using System.Collections.Generic;
using SpriteStudioForUnity;
using UnityEngine;
using GameBattle;
using ICallObject = SpriteUserSettingManager.ICallObject;
using HitType = SpriteUserSettingManager.HitType;
using SumiData = SpriteUserSettingManager.SumiData;
using BossData = SpriteUserSettingManager.BossData;

/// <summary>
/// Drives one SpriteStudio sprite (root and its SSTRPlayer) for units and effects: layer, render
/// queue, pause and visibility, the end of play, and the sprite's user-data events, which
/// SpriteUserSettingManager turns into the callbacks set here.
/// </summary>
public abstract class SpriteController : MonoBehaviour, ICallObject
{
	/// <summary>
	/// Controllers playing a skill effect of their own (centerMode); LastUpdateController drops
	/// the ones that ended.
	/// </summary>
	private static List<SpriteController> centerControllers = new List<SpriteController>();

	private SSController _root;
	public SSController root { get { return _root; } }
	public bool isRoot { get { return _root != null; } }
	protected SSTRPlayer player { get { return _root ? _root.cachedSSTRPlayer : null; } }

	[NonSerialized]
	public SpriteController parentLink;
	[NonSerialized]
	public bool centerMode;
	[NonSerialized]
	public Vector3 makeOffset = Vector3.zero;
	[NonSerialized]
	public bool rare;

	protected int hitCount;
	protected int _renderQueue;

	private bool _show = true;
	private bool hasParentLink;
	private bool playEndDestroy;
	private bool stopDisable;
	private string voice = string.Empty;
	private ICallObject[] targets;
	private ICallObject[] otherTargets;
	private Action destroyEndCallback;
	private Action cutInCallBack;
	private Action blowCallBack;
	private Action bossDamageCallback;
	private Action<bool> bossEnableCallback;
	private Action<BossData> bossAnimationCallback;
	private Func<CharacterUnit, HitType, string, bool, bool> hitCallBack;
	private Func<HitType, string, bool, bool> hitMotionCallBack;
	private Action<string, float, float> hitPlayCallBack;
	private Action<SumiData> sumiBlurOnCallback;
	private Action sumiBlurOffCallback;
	private Action<SumiData> sumiDamageSplashCallerCallback;
	private Action<SumiData, bool> sumiDamageSplashTargetCallback;

	private Transform _cachedTransform;
	public Transform cachedTransform { get { if (!_cachedTransform) _cachedTransform = transform; return _cachedTransform; } }

	private GameObject _cachedGameObject;
	public GameObject cachedGameObject { get { if (!_cachedGameObject) _cachedGameObject = gameObject; return _cachedGameObject; } }

	public bool isActive { get { return cachedGameObject.activeSelf; } }

	public bool show
	{
		get { return _show; }
		set
		{
			_show = value;
			if (_root) _root.show = value;
		}
	}

	#region root
	/// <summary>
	/// Takes the sprite as this controller's child and drives it.
	/// </summary>
	public void InitRoot(SSController target)
	{
		target.cachedTransform.parent = cachedTransform;
		target.cachedTransform.localPosition = Vector3.zero;
		target.cachedTransform.localRotation = Quaternion.identity;
		target.cachedTransform.localScale = Vector3.one;
		SetRoot(target);
	}

	protected void SetRoot(SSController target)
	{
		_root = target;
		if (!_root) return;
		_root.OnStringEvent = FunctionUserData;
		if (player) player.ctrl = _root;
	}

	/// <summary>
	/// A user-data event of the playing animation.
	/// </summary>
	protected virtual void FunctionUserData(string value)
	{
		SpriteUserSettingManager.SetUserTextCall(value, this);
	}
	#endregion

	#region play
	public virtual bool isPlay()
	{
		return player && !player.stop;
	}

	public virtual bool isPlayLoop()
	{
		return player && player.playCountOrder == 0;
	}

	public virtual void SetReverse(bool reverse) { }
	public virtual bool GetReverse() { return false; }

	public void Pause(bool pause)
	{
		if (player) player.pause = pause;
	}

	public void Stop()
	{
		if (player) player.Stop();
	}

	public void SetPlaySpeed(float speed)
	{
		if (player) player.playSpeed = speed;
	}

	/// <summary>
	/// Played position of the animation from 0 to 1.
	/// </summary>
	public float GetPlayTimeT()
	{
		return player ? player.getT : 0f;
	}

	/// <summary>
	/// Shows the animation at t (0 to 1) instead of playing it on.
	/// </summary>
	public void SetLerpPlayer(float t)
	{
		if (!player) return;
		player.SetPlayType(SSTRPlayer.PlayType.Lerp);
		player.SetLerpT(t);
	}

	public void SetSyncPlayer(SpriteController parent)
	{
		if (!player || !parent || !parent.player) return;
		player.SetSyncParent(parent.player);
		player.SetPlayType(SSTRPlayer.PlayType.Sync);
	}

	public void ResetSyncPlayer()
	{
		if (!player) return;
		player.SetSyncParent(null);
		player.SetPlayType(SSTRPlayer.PlayType.Normal);
	}

	/// <summary>
	/// Destroy the controller when its animation ends.
	/// </summary>
	public void SetPlayEndDestroy(bool destroy)
	{
		playEndDestroy = destroy;
	}

	/// <summary>
	/// Hide the controller when its animation stops.
	/// </summary>
	public void SetStopDisable(bool disable)
	{
		stopDisable = disable;
	}

	public void SetDestroyEndCallback(Action callback)
	{
		destroyEndCallback = callback;
	}

	public static void AddCenterController(SpriteController controller)
	{
		controller.centerMode = true;
		if (!centerControllers.Contains(controller)) centerControllers.Add(controller);
	}

	public static void LastUpdateController()
	{
		centerControllers.RemoveAll(c => !c || !c.centerMode || !c.isPlay());
	}

	/// <summary>
	/// The end of play (destroy or hide) and the link to the parent, which takes this one with it
	/// when it goes.
	/// </summary>
	protected void DefaultUpdate()
	{
		if (parentLink) hasParentLink = true;
		else if (hasParentLink)
		{
			Destroy(cachedGameObject);
			return;
		}
		if (isPlay()) return;
		if (playEndDestroy) Destroy(cachedGameObject);
		else if (stopDisable) SetActive(false);
	}

	protected virtual void Update()
	{
		DefaultUpdate();
	}

	protected virtual void OnDestroy()
	{
		centerControllers.Remove(this);
		Action callback = destroyEndCallback;
		destroyEndCallback = null;
		if (callback != null) callback();
	}
	#endregion

	#region view
	public void SetActive(bool active)
	{
		cachedGameObject.SetActive(active);
	}

	public void SetLayer(int layer)
	{
		cachedGameObject.layer = layer;
		if (_root) _root.SetLayer(layer);
	}

	public void SetRenderQueue(int renderQueue)
	{
		_renderQueue = renderQueue;
		if (_root) _root.SetRenderQueue(renderQueue);
	}

	public int GetRenderQueue()
	{
		return _renderQueue;
	}

	public void SetOrderLayer(GameUtility.OrderLayer layer)
	{
		if (_root) _root.SetSortingOrder(GameUtility.GetOrderLayerValue(layer));
	}

	/// <summary>
	/// The part (bone) of the name; null when the sprite has none.
	/// </summary>
	public SSPart GetBoneNode(string name)
	{
		return _root ? _root.partList.Find(p => p && p.name == name) : null;
	}
	#endregion

	#region user data
	public ICallObject[] getTargets { get { return targets; } }
	public string getVoice { get { return voice; } }

	public void SetTarget(ICallObject[] targets) { this.targets = targets; }
	public void SetOtherTarget(ICallObject[] targets) { otherTargets = targets; }
	/// <summary>
	/// One of the given voices, picked at random, plays at the voice event; none clears it.
	/// </summary>
	public void SetVoice(string[] voices) { voice = voices.Length == 0 ? string.Empty : voices[UnityEngine.Random.Range(0, voices.Length)]; }

	public bool isRare() { return rare; }

	/// <summary>
	/// Each hit event uses up one of the label's hits; true on the last one.
	/// </summary>
	public bool isLastHit()
	{
		if (0 < hitCount) hitCount--;
		return hitCount <= 0;
	}

	public void SetCutInCallBack(Action callback) { cutInCallBack = callback; }
	public void SetBlowCallBack(Action callback) { blowCallBack = callback; }
	public void SetHitCallBack(Func<CharacterUnit, HitType, string, bool, bool> callback) { hitCallBack = callback; }
	public void SetHitMotionCallBack(Func<HitType, string, bool, bool> callback) { hitMotionCallBack = callback; }
	public void SetHitPlayCallBack(Action<string, float, float> callback) { hitPlayCallBack = callback; }
	public void SetSumiBlurOnCallback(Action<SumiData> callback) { sumiBlurOnCallback = callback; }
	public void SetSumiBlurOffCallback(Action callback) { sumiBlurOffCallback = callback; }
	public void SetSumiDamageSplashCallerCallback(Action<SumiData> callback) { sumiDamageSplashCallerCallback = callback; }
	public void SetSumiDamageSplashTargetCallback(Action<SumiData, bool> callback) { sumiDamageSplashTargetCallback = callback; }
	public void SetBossAnimationCallback(Action<BossData> callback) { bossAnimationCallback = callback; }
	public void SetBossEnableCallback(Action<bool> callback) { bossEnableCallback = callback; }
	public void SetBossDamageCallback(Action callback) { bossDamageCallback = callback; }

	public void CutInCallBack() { if (cutInCallBack != null) cutInCallBack(); }
	public void BlowCallBack() { if (blowCallBack != null) blowCallBack(); }
	public void BossDamageCallback() { if (bossDamageCallback != null) bossDamageCallback(); }
	public void BossEnable(bool enable) { if (bossEnableCallback != null) bossEnableCallback(enable); }
	public void BossAnimationCallback(BossData bossData) { if (bossAnimationCallback != null) bossAnimationCallback(bossData); }

	public bool HitCallBack(CharacterUnit caller, HitType hitType, string endLabel, bool lastHit)
	{
		return hitCallBack != null && hitCallBack(caller, hitType, endLabel, lastHit);
	}

	public bool HitMotionCallBack(HitType hitType, string endLabel, bool lastHit)
	{
		return hitMotionCallBack != null && hitMotionCallBack(hitType, endLabel, lastHit);
	}

	public void HitPlayCallBack(string endLabel, float startTime, float stopTime)
	{
		if (hitPlayCallBack != null) hitPlayCallBack(endLabel, startTime, stopTime);
	}

	public void SumiBlurOnCallback(SumiData sumiData) { if (sumiBlurOnCallback != null) sumiBlurOnCallback(sumiData); }
	public void SumiBlurOffCallback() { if (sumiBlurOffCallback != null) sumiBlurOffCallback(); }
	public void SumiDamageSplashCallerCallback(SumiData sumiData) { if (sumiDamageSplashCallerCallback != null) sumiDamageSplashCallerCallback(sumiData); }
	public void SumiDamageSplashTargetCallback(SumiData sumiData, bool isFlipX) { if (sumiDamageSplashTargetCallback != null) sumiDamageSplashTargetCallback(sumiData, isFlipX); }
	#endregion
}
