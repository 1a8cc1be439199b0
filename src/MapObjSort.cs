using UnityEngine;

/// <summary>
/// A map object placed on the field: a texture (objTexture) or a SpriteStudio image
/// (spriteController), or the effect of a gimmick. Once dropped as lost data it fades out over
/// half a second and is destroyed.
/// </summary>
public class MapObjSort : MonoBehaviour, GameManager.ILostData
{
	public UITexture objTexture;
	[System.NonSerialized]
	public SpriteEffectController spriteController;
	[System.NonSerialized]
	public SpriteEffectController effect;
	[System.NonSerialized]
	public MapObj.Layer layer;
	[System.NonSerialized]
	public MapObj.Format format;
	[System.NonSerialized]
	public int mapGimmickId;
	[System.NonSerialized]
	public Vector2 mapPosition;
	[System.NonSerialized]
	public float baseLine;
	[System.NonSerialized]
	public bool isBackObj;
	[System.NonSerialized]
	public Gimmick.IGimmick gimmickLink;

	private bool _show = true;
	private float lostTime = 1f;
	private Vector3 basePosition;
	private bool hasBasePosition;

	private Transform _cachedTransform;
	public Transform cachedTransform { get { if (!_cachedTransform) _cachedTransform = transform; return _cachedTransform; } }

	private GameObject _cachedGameObject;
	public GameObject cachedGameObject { get { if (!_cachedGameObject) _cachedGameObject = gameObject; return _cachedGameObject; } }

	private SpriteEffectController sprite { get { return spriteController ?? effect; } }

	public bool show
	{
		get { return _show; }
		set
		{
			_show = value;
			if (sprite) sprite.show = value;
			if (objTexture) objTexture.enabled = value;
		}
	}

	/// <summary>
	/// Offset from the place the object had when first moved, so a shake comes back to rest.
	/// </summary>
	public Vector2 localPosition
	{
		set
		{
			if (!hasBasePosition)
			{
				basePosition = cachedTransform.localPosition;
				hasBasePosition = true;
			}
			cachedTransform.localPosition = basePosition + (Vector3)value;
		}
	}

	public Color mulColor
	{
		set
		{
			if (sprite) sprite.mulColor = value;
			if (objTexture) objTexture.color = value;
		}
	}

	public Color addColor
	{
		set
		{
			if (sprite) sprite.addColor = value;
		}
	}

	public void Pause(bool pause)
	{
		if (sprite) sprite.Pause(pause);
	}

	public bool LostUpdate()
	{
		lostTime = Mathf.Max(0f, lostTime - Time.deltaTime * 2f);
		mulColor = new Color(1f, 1f, 1f, lostTime);
		return lostTime <= 0f;
	}

	public void Trash()
	{
		Destroy(cachedGameObject);
	}

	public void UpdateReset()
	{
		Pause(true);
	}
}
