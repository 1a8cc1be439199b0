/*
 * A guide icon that shows the sprite and sub-root for its type and can be moved between a pool and
 * the left or right grid. Reset hides all parts and returns the anchor to Pool. Setup enables the
 * Arena, Tower or League sprite, together with openRoot for Arena and Tower or rankingRoot for
 * League, and stores the manager that receives clicks. SetAnchor reparents the icon, zeroes its
 * local position, and mirrors bgAnchor through its x scale.
 */
using UnityEngine;

public class HomeGuideIcon : MonoBehaviour {

	public enum IconType
	{
		Arena,
		Tower,
		League,
	}

	public enum Anchor
	{
		Pool,
		Left,
		Right,
	}

	public IconType iconType;
	public Anchor anchor;
	public Transform bgAnchor;
	public UISprite arenaSprite;
	public UISprite towerSprite;
	public UISprite leagueSprite;
	public GameObject openRoot;
	public GameObject rankingRoot;

	public int target;
	[System.NonSerialized]
	public HomeGuideIconManager hgim;

	private Transform _cachedTransform;

	/// <summary>
	/// Caches transform once for the repeated reparenting in SetAnchor.
	/// </summary>
	private Transform cachedTransform
	{
		get
		{
			if (_cachedTransform == null)
			{
				_cachedTransform = transform;
			}
			return _cachedTransform;
		}
	}

	public void Awake()
	{
		Reset();
	}

	public void Start()
	{

	}

	public void Reset()
	{
		anchor = Anchor.Pool;

		bgAnchor.localScale = Vector3.one;

		arenaSprite.enabled = false;
		towerSprite.enabled = false;
		leagueSprite.enabled = false;

		openRoot.SetActive(false);
		rankingRoot.SetActive(false);
	}

	public void Setup(IconType _iconType,HomeGuideIconManager _hgim)
	{
		iconType = _iconType;
		hgim = _hgim;

		switch (iconType)
		{
			case IconType.Arena:
				arenaSprite.enabled = true;
				openRoot.SetActive(true);
				break;
			case IconType.Tower:
				towerSprite.enabled = true;
				openRoot.SetActive(true);
				break;
			case IconType.League:
				leagueSprite.enabled = true;
				rankingRoot.SetActive(true);
				break;
		}
	}

	/// <summary>
	/// Pool always sets x scale 1. For non-League icons on the Left, display state true gives 1 and
	/// false gives -1; on the Right this is reversed. League gets -1 when display state is true on
	/// either side and 1 otherwise. Every case returns true.
	/// </summary>
	public bool SetAnchor(IconType icontype,Anchor _anchor, Transform _parent, bool _uiDisplayState)
	{
		anchor = _anchor;
		cachedTransform.parent = _parent;
		cachedTransform.localScale = Vector3.one;
		cachedTransform.localPosition = Vector3.zero;

		switch (anchor)
		{
			case Anchor.Pool:
				bgAnchor.localScale = Vector3.one;
				break;
			case Anchor.Left:
				if (icontype==IconType.League)
				{
					if (_uiDisplayState)
					{
						bgAnchor.localScale = new Vector3(-1f, 1f, 1f);
					}
					else
					{
						bgAnchor.localScale = new Vector3(1f, 1f, 1f);
					}
				}
				else
				{
					if (_uiDisplayState)
					{
						bgAnchor.localScale = new Vector3(1f, 1f, 1f);
					}
					else
					{
						bgAnchor.localScale = new Vector3(-1f, 1f, 1f);
					}
				}
				break;
			case Anchor.Right:
				if (icontype == IconType.League)
				{
					if (_uiDisplayState)
					{
						bgAnchor.localScale = new Vector3(-1f, 1f, 1f);
					}
					else
					{
						bgAnchor.localScale = new Vector3(1f, 1f, 1f);
					}
				}
				else
				{
					if (_uiDisplayState)
					{
						bgAnchor.localScale = new Vector3(-1f, 1f, 1f);
					}
					else
					{
						bgAnchor.localScale = new Vector3(1f, 1f, 1f);
					}
				}
				break;
		}
		return true;
	}

	/// <summary>
	/// Forwards the click with this icon's type; before Setup assigns hgim, a click does nothing.
	/// </summary>
	public void OnClickHomeGuidIcon()
	{
		if (hgim != null)
		{
			hgim.OnClickHomeGuidIcon(iconType);
		}
	}
}
