/*
 * Lets effect playback be requested before the sprite animation player has finished loading. While
 * no player exists, PlayEffect and PlayEffectLabelNext store only the latest request in a PlayData
 * record. SyncLoadEnd clears the wait flag, hands the root controller to any waiting callback and
 * then replays that stored request. Label-stepping methods pick a start and end label from the
 * animation's label array by index. On destroy, the root goes back to the EffectSpriteCreate pool
 * unless caching was turned off or a resource to free was supplied; that resource is freed after
 * the base cleanup.
 */
using SpriteStudioForUnity;
using System;
using System.Linq;
using UnityEngine;

public class SpriteEffectController : SpriteController
{
	/// <summary>
	/// Pending playback request. A labelNext of -1 means a plain label-range play, and any other
	/// value means a label-index step.
	/// </summary>
	private class PlayData
	{
		public int count;

		public bool random;

		public string start = string.Empty;

		public string end = string.Empty;

		public int labelNext = -1;
	}

	public class FadeOutEffect : GameManager.ILostData
	{
		public void UpdateReset()
		{
		}

		public bool LostUpdate()
		{
			return false;
		}

		public void Trash()
		{
		}
	}

	private EffectSpriteCreate.LoadType loadType;

	private bool isCache = true;

	private bool isSyncWait = true;

	private PlayData playData;

	private Action<SSController> sendCallback;

	private SSController unloadResource;

	/// <summary>
	/// Each of these color setters overwrites both the multiply and the addition colors, so they do
	/// not combine. Null resets to white multiply with clear addition.
	/// </summary>
	public Color? mulColor
	{
		set
		{
			if (value.HasValue)
			{
				base.root.SetColorAndAddition((Vector4)value.Value, (Vector4)Color.clear);
			}
			else
			{
				root.SetColorAndAddition((Vector4)Color.white, (Vector4)Color.clear);
			}
		}
	}

	public Color? addColor
	{
		set
		{
			if (value.HasValue)
			{
				root.SetColorAndAddition((Vector4)Color.white, (Vector4)value.Value);
			}
			else
			{
				root.SetColorAndAddition((Vector4)Color.white, (Vector4)Color.clear);
			}
		}
	}

	public Color? mixColor
	{
		set
		{
			if (value.HasValue)
			{
				root.SetColorAndAddition((Vector4)Color.black, (Vector4)value.Value);
			}
			else
			{
				root.SetColorAndAddition((Vector4)Color.white, (Vector4)Color.clear);
			}
		}
	}

	public override bool isPlay()
	{
		// Reports playing while the load is still pending, so callers do not treat an unloaded
		// effect as finished.
		return isSyncWait || base.isPlay();
	}

	public override bool isPlayLoop()
	{
		if (!player)
		{
			// With no player, the effect is reported as looping.
			return true;
		}
		// A play count of 0 means loop, matching the count that the loop overloads pass.
		return player.playCountOrder == 0;
	}

	public void TextureChange(int index, Texture2D tex)
	{
		base.root.SetTexture(index, tex);
	}

	public void OffsetFrame(int frame)
	{
		if ((bool)player)
		{
			player.offsetFrame = frame;
		}
	}

	public float GetCurrentLabelTime()
	{
		if (!player)
		{
			return 0f;
		}
		return GetLabelTime(player.startLabel, player.endLabel);
	}

	public float GetLabelTime(string startLabel, string endLabel)
	{
		if (!player)
		{
			return 0f;
		}
		SSTRData animeData = player.animeData;
		float labelTime = animeData.GetLabelTime(endLabel);
		float labelTime2 = animeData.GetLabelTime(startLabel);
		// Example: end label at 2.0 and start at 0.5 gives 1.5. A missing label returns a negative
		// time, so a missing end falls back to the full length and a missing start falls back to
		// 0.
		return ((!(labelTime < 0f)) ? labelTime : animeData.length) - ((!(labelTime2 < 0f)) ? labelTime2 : 0f);
	}

	public float GetTimeLength()
	{
		if (!player)
		{
			return 0f;
		}
		return player.animeData.length;
	}

	public void PlayEffect()
	{
		PlayEffect(string.Empty, string.Empty, 1, false);
	}

	public void PlayEffect(bool loop, bool isRandomTime = false)
	{
		string start = string.Empty;
		string end = string.Empty;
		// Count 0 loops and count 1 plays once.
		int count = ((!loop) ? 1 : 0);
		PlayEffect(start, end, count, isRandomTime);
	}

	public void PlayEffect(int count)
	{
		PlayEffect(string.Empty, string.Empty, count, false);
	}

	public void PlayEffect(string start, string end)
	{
		PlayEffect(start, end, 1, false);
	}

	public void PlayEffect(string start, string end, bool loop, bool isRandomTime = false)
	{
		string str = start;
		string end2 = end;
		int count = ((!loop) ? 1 : 0);
		PlayEffect(str, end2, count, isRandomTime);
	}

	public void PlayEffect(string start, string end, int count, bool isRandomTime = false)
	{
		if ((bool)player)
		{
			player.startLabel = start;
			player.endLabel = end;
			player.Play(null, count, isRandomTime);
			return;
		}
		// No player yet, so the request is saved for SyncLoadEnd and overwrites any earlier one.
		if (playData == null)
		{
			playData = new PlayData();
		}
		playData.start = start;
		playData.end = end;
		playData.count = count;
		playData.random = isRandomTime;
		playData.labelNext = -1;
	}

	public void SyncLoadEnd(SSController unloadResource, EffectSpriteCreate.LoadType loadType)
	{
		isSyncWait = false;
		this.unloadResource = unloadResource;
		this.loadType = loadType;
		if (sendCallback != null)
		{
			// The callback runs before the deferred play, so it sees the root before playback
			// starts.
			sendCallback(root);
			sendCallback = null;
		}
		if (playData != null)
		{
			if (playData.labelNext < 0)
			{
				PlayEffect(playData.start, playData.end, playData.count, playData.random);
			}
			else
			{
				// The loop flag is recovered from count 0. The index being advanced belongs to
				// playData, so the original caller's variable is not advanced.
				PlayEffectLabelNext(ref playData.labelNext, playData.count == 0, playData.random);
			}
			playData = null;
		}
	}

	public void SetNoCache()
	{
		isCache = false;
	}

	public void PlayEffectLabelNext(ref int index)
	{
		PlayEffectLabelNext(ref index, false, false);
	}

	public void PlayEffectLabelNext(ref int index, bool isLoop)
	{
		PlayEffectLabelNext(ref index, isLoop, false);
	}

	public void PlayEffectLabelNext(ref int index, bool isLoop, bool isRandomTime)
	{
		if (!player)
		{
			if (playData == null)
			{
				playData = new PlayData();
			}
			playData.start = string.Empty;
			playData.end = string.Empty;
			playData.count = ((!isLoop) ? 1 : 0);
			playData.random = isRandomTime;
			playData.labelNext = index;
			return;
		}
		if (player.animeData == null)
		{
			int count = ((!isLoop) ? 1 : 0);
			PlayEffect(string.Empty, string.Empty, count, isRandomTime);
			return;
		}
		SSTRData.LabelData[] labels = player.animeData.labels;
		int num = labels.Length;
		if (num == 0)
		{
			int count2 = ((!isLoop) ? 1 : 0);
			PlayEffect(string.Empty, string.Empty, count2, isRandomTime);
			return;
		}
		// Index may equal the label count. Example with 3 labels: index 0 plays from the start to
		// label 0, index 3 plays from label 2 to the end, and index 4 wraps to 0.
		if (num < index)
		{
			index = 0;
		}
		player.startLabel = ((index != 0) ? labels[index - 1].label : string.Empty);
		player.endLabel = ((num != index) ? labels[index].label : string.Empty);
		int count3 = ((!isLoop) ? 1 : 0);
		player.Play(null, count3, isRandomTime);
		// Advancing the caller's index lets repeated calls step through successive label ranges.
		index++;
	}

	/// <summary>
	/// Selects a label range by the same rules as PlayEffectLabelNext without playing it. Needs a
	/// loaded player.
	/// </summary>
	public void SetIndexLabel(int index)
	{
		if (player.animeData == null)
		{
			player.startLabel = string.Empty;
			player.endLabel = string.Empty;
			return;
		}
		SSTRData.LabelData[] labels = player.animeData.labels;
		int num = labels.Length;
		if (num == 0)
		{
			player.startLabel = string.Empty;
			player.endLabel = string.Empty;
			return;
		}
		if (num < index)
		{
			index = 0;
		}
		player.startLabel = ((index != 0) ? labels[index - 1].label : string.Empty);
		player.endLabel = ((num != index) ? labels[index].label : string.Empty);
	}

	public void SetHit()
	{
		SpriteUserSettingManager.UserDataDetail userDataDetail = SpriteUserSettingManager.GetUserDataDetail(player.animeData);
		// Hit count comes from the user settings for the current label range, or 0 when the
		// animation has no settings.
		hitCount = ((userDataDetail == null) ? 0 : userDataDetail.GetLabelHitCount(player.startLabel, player.endLabel));
	}

	public bool IsLabelData()
	{
		return player && !(player.animeData == null) && player.animeData.labels.Any();
	}

	public bool IsLoadFailed()
	{
		// Failure means the load has ended but no player was set.
		return !isSyncWait && !player;
	}

	public void ChangePlayStyle_Lerp(float t)
	{
		// A t inside [0,1] selects lerp mode and any other t selects normal mode, but t is stored
		// either way.
		player.SetPlayType((Mathf.Clamp01(t) == t) ? SSTRPlayer.PlayType.Lerp : SSTRPlayer.PlayType.Normal);
		player.SetLerpT(t);
	}

	private void Update()
	{
		DefaultUpdate();
	}

	public void CloneSet()
	{
		// Uses the first SSController among the children, inactive ones included.
		SetRoot(GetComponentsInChildren<SSController>(true)[0]);
	}

	public void SendConstroller(Action<SSController> callback)
	{
		if (callback == null)
		{
			return;
		}
		// Only a non-root effect that is still loading defers the callback. Only one callback is
		// kept, so a later one replaces an earlier one.
		if (!base.isRoot && isSyncWait)
		{
			sendCallback = callback;
		}
		else
		{
			callback(root);
		}
	}

	public override bool GetReverse()
	{
		return false;
	}

	public override void SetReverse(bool reverse)
	{
	}

	protected override void OnDestroy()
	{
		// The root is pooled only while the pool singleton exists.
		if (isCache && !unloadResource && SingleObject<EffectSpriteCreate>.isInstance)
		{
			SingleObject<EffectSpriteCreate>.instance.PoolCache(root, loadType);
		}
		base.OnDestroy();
		// The supplied resource is freed after the base cleanup has run.
		if ((bool)unloadResource)
		{
			unloadResource.Free();
		}
		unloadResource = null;
	}
}
