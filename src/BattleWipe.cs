using System;
using UnityEngine;

/// <summary>
/// Covers the screen (WipeIn) and uncovers it (WipeOut) over the given time, with a black
/// texture over the virtual screen at startRenderQueue. It starts uncovered; each end calls its
/// callback once.
/// </summary>
public class BattleWipe : MonoBehaviour
{
	public int startRenderQueue;
	public VirtualResolution vrRoot;
	public Action wipeInEndCallBack;
	public Action wipeOutEndCallBack;

	private float cover;
	private float speed;
	private bool wipingIn;
	private bool wipingOut;
	private UITexture texture;

	private Transform _cacheTrans;
	public Transform cacheTrans { get { if (!_cacheTrans) _cacheTrans = transform; return _cacheTrans; } }

	private GameObject _cacheObject;
	public GameObject cacheObject { get { if (!_cacheObject) _cacheObject = gameObject; return _cacheObject; } }

	public bool isWipeInEnd { get { return !wipingIn && 1f <= cover; } }
	public bool isWipeOutEnd { get { return !wipingOut && cover <= 0f; } }
	public bool isWipeIdle { get { return !wipingIn && !wipingOut; } }

	public void WipeIn(float time)
	{
		wipingIn = true;
		wipingOut = false;
		speed = 1f / Mathf.Max(time, 0.0001f);
	}

	public void WipeOut(float time)
	{
		wipingOut = true;
		wipingIn = false;
		speed = 1f / Mathf.Max(time, 0.0001f);
	}

	private void Update()
	{
		if (wipingIn)
		{
			cover = Mathf.Min(1f, cover + Time.deltaTime * speed);
			if (1f <= cover)
			{
				wipingIn = false;
				Invoke(ref wipeInEndCallBack);
			}
		}
		else if (wipingOut)
		{
			cover = Mathf.Max(0f, cover - Time.deltaTime * speed);
			if (cover <= 0f)
			{
				wipingOut = false;
				Invoke(ref wipeOutEndCallBack);
			}
		}
		UpdateTexture();
	}

	/// <summary>
	/// The callback is cleared before it runs, so it may set the next one.
	/// </summary>
	private static void Invoke(ref Action callBack)
	{
		Action call = callBack;
		callBack = null;
		if (call != null)
		{
			call();
		}
	}

	private void UpdateTexture()
	{
		if (!texture)
		{
			texture = new GameObject("wipeTexture", typeof(UITexture)).GetComponent<UITexture>();
			texture.cachedTransform.parent = cacheTrans;
			texture.cachedTransform.localPosition = Vector3.zero;
			texture.cachedTransform.localScale = Vector3.one;
			texture.cachedGameObject.layer = cacheObject.layer;
			texture.mainTexture = Texture2D.whiteTexture;
			texture.width = (int)SystemConfig.virtualScreenWidth;
			texture.height = (int)SystemConfig.virtualScreenHeight;
		}
		texture.color = new Color(0f, 0f, 0f, cover);
		texture.enabled = 0f < cover;
	}
}
