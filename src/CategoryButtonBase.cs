/*
 * Base class for one category button. A subclass chooses its sprite in the constructor. The name
 * of that enum value becomes CategorySpriteName, which SetButton uses to build the click handler
 * name and the child sprite names. Enable moves the created button under the visible root, and
 * Disable moves it back under CacheRoot. Id is a single bit, so a set of buttons can be compared
 * as one integer. SetButton must run before Enable, Disable or the position and scale setters,
 * because they all use ButtonMessage.
 */
using UnityEngine;
public abstract class CategoryButtonBase
{
	/// <summary>
	/// Together with CategorySpriteName this forms the message name; for example, Menu gives
	/// "OnClickButtonMenu".
	/// </summary>
	private const string PREFIX_FUNCTION_NAME = "OnClickButton";
	private const string PREFIX_CATEGORY_NAME = "Category";
	private const string SUFFIX_CATEGORY_FONT = "_font";
	private const string CATEGORY_BASE_NAME = "_base";

	/// <summary>
	/// These positions define the bits in InternalId.
	/// </summary>
	public enum Index : int
	{
		Menu = 0,
		StoryMission,
		EventMission,
		Arena,
	}

	/// <summary>
	/// The member names are used as text by SetSpriteName, so renaming a member changes the sprite
	/// and handler names.
	/// </summary>
	protected enum SpriteType : int
	{
		Menu = 0,
		StoryMission,
		EventMission,
		Arena,
	}

	[System.Flags]
	protected enum InternalId : int
	{
		/// <summary>
		/// These give the bit values Menu 1, StoryMission 2, EventMission 4 and Arena 8.
		/// </summary>
		Menu = 1 << (int)Index.Menu,
		StoryMission = 1 << (int)Index.StoryMission,
		EventMission = 1 << (int)Index.EventMission,
		Arena = 1 << (int)Index.Arena,
	}

	/// <summary>
	/// This constructor leaves CacheRoot null.
	/// </summary>
	protected CategoryButtonBase() { }
	public CategoryButtonBase(Transform cacheTransform)
	{
		CacheRoot = cacheTransform;
	}

	public abstract bool CheckValid();

	public Transform CacheRoot { get; protected set; }
	public string CategorySpriteName { get; protected set; }
	public string CategoryMarkerName { get; protected set; }
	public UIButtonMessage ButtonMessage { get; protected set; }
	public float SelectScale { get; set; }
	public bool IsEnable { get; set; }

	public void SetButton(GameObject eventTarget, GameObject buttonPrefab)
	{
		ButtonMessage = buttonPrefab.Instantiate<UIButtonMessage>(CacheRoot);
		ButtonMessage.target = eventTarget;
		ButtonMessage.functionName = PREFIX_FUNCTION_NAME + CategorySpriteName;
		
		// Relies on the prefab's child order: the second UISprite is the icon and the third is the
		// label. For StoryMission they become "CategoryStoryMission" and
		// "CategoryStoryMission_font".
		var data = ButtonMessage.GetComponentsInChildren<UISprite>();
		//data[0] = basecolor
		data[1].spriteName = PREFIX_CATEGORY_NAME + CategorySpriteName;
		data[2].spriteName = PREFIX_CATEGORY_NAME + CategorySpriteName + SUFFIX_CATEGORY_FONT;
		//data[3] = touch event

		var tween = ButtonMessage.GetComponentsInChildren<TweenColor>();
		// Every TweenColor in the button gets the subclass's effect colour as its target.
		foreach (var colors in tween)
		{
			colors.to = EffectColor();
		}

	}
	public abstract Color EffectColor();

	protected void SetSpriteName(SpriteType type)
	{
		// Stores the enum value's name, such as "EventMission".
		CategorySpriteName = System.Enum.GetName(typeof(SpriteType), type);
	}

	public void Enable(Transform rootButton)
	{
		// The scale is reset to 1 each time the button is activated.
		SelectScale = 1.0f;

		SetButtonParent(rootButton);
	}

	public void Disable()
	{
		// Setting Transform.parent directly keeps the button's world position.
		ButtonMessage.transform.parent = CacheRoot;
	}
	private void SetButtonParent(Transform rootObject)
	{
		CYSAREX.Utility.SetParentIdentity(rootObject.gameObject, ButtonMessage.gameObject);
	}

	public void SetButtonPosition(Vector3 localPosition)
	{
		ButtonMessage.transform.localPosition = localPosition;
	}

	public void SetButtonScale(Vector3 localScale)
	{
		ButtonMessage.transform.localScale = localScale;
	}

	public abstract int Id { get; }
}
