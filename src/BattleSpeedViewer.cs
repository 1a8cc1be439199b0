/*
 * Holds speed icons under one root and opens or shuts the gauge by scaling its height with an
 * eased progress value from 0 to 1, which BattleUpdate advances each frame.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The league speed gauge: holds the icons on a track iconWidth long and slides open and shut.
/// </summary>
public class BattleSpeedViewer : MonoBehaviour
{
	/// <summary>
	/// Seconds needed for a full open or a full close.
	/// </summary>
	private const float cOpenTime = 0.25f;

	public Transform iconRoot;
	public float iconWidth = 600f;
	public float offset;

	private List<BattleSpeedIcon> icons = new List<BattleSpeedIcon>();
	private float openT;
	private bool open;

	private Transform _cachedTransform;
	public Transform cachedTransform { get { if (!_cachedTransform) _cachedTransform = transform; return _cachedTransform; } }

	public float getIconWidth { get { return iconWidth; } }
	public float getOffset { get { return offset; } }

	/// <summary>
	/// True once the gauge has finished opening.
	/// </summary>
	public bool isOpen { get { return open && 1f <= openT; } }

	public void Initialize()
	{
		openT = 0f;
		open = false;
		SetOpenScale();
	}

	public void Open()
	{
		open = true;
	}

	public void Close()
	{
		open = false;
	}

	public void AddSpeedIcon(BattleSpeedIcon icon)
	{
		// Icons go under iconRoot when it is set, and under this object otherwise.
		GameBattle.GameUtility.SetTransIdentity(icon.cachedTransform, iconRoot ? iconRoot : cachedTransform);
		icons.Add(icon);
	}

	public void RemoveSpeedIcon(BattleSpeedIcon icon)
	{
		icons.Remove(icon);
		// Unity's null check skips icons that are already destroyed; the icon leaves the list
		// either way.
		if (icon)
		{
			Destroy(icon.gameObject);
		}
	}

	public void BattleUpdate()
	{
		// For example, at 60 fps each frame adds (1/60)/0.25 ≈ 0.067, so opening takes 15 frames;
		// the clamp keeps openT within 0..1.
		openT = Mathf.Clamp01(openT + (open ? Time.deltaTime : -Time.deltaTime) / cOpenTime);
		SetOpenScale();
	}

	private void SetOpenScale()
	{
		cachedTransform.localScale = new Vector3(1f, GameBattle.GameUtility.EaseOutCubic(openT), 1f);
	}
}
