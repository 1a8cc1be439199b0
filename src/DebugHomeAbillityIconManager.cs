/*
 * Adds touch selection to a row or column of ability icons through a single box collider that
 * covers them. Awake builds a hidden popup and picks the axis from the grid arrangement. A press
 * maps the touch point, in virtual-resolution units, to an icon index along that axis, plays a
 * select sound and sends m_OnPressFunction with the icon to m_EventTarget. Dragging re-tests the
 * point, and leaving the strip sends m_OnReleaseFunction. OnPressAbilityIcon and
 * OnReleaseAbilityIcon show and hide the popup with the icon's localized name and description.
 */
using System;
using UnityEngine;

public class DebugHomeAbillityIconManager : AbilityIconManager
{
	public enum Direction
	{
		None,
		UpDown,
		LeftRight,
	}
	
	/// <summary>
	/// Minimum collider thickness and the band size used for hit tests across the axis.
	/// </summary>
	private const float MINIMUM_SIZE = 88f;

	[SerializeField]
	private GameObject m_EventTarget;

	[SerializeField]
	private VirtualResolution m_VR;

	[SerializeField]
	private string m_OnPressFunction;

	[SerializeField]
	private string m_OnReleaseFunction;

	[SerializeField]
	private UIGrid m_Grid;

	[SerializeField]
	private BoxCollider m_Collider;

	private int SelectIndex {
		get;
		set;
	}

	private Popup m_AbilityWindow;

	private Direction m_Direction;

	/// <summary>
	/// Sentinel index returned when the touch is outside the strip.
	/// </summary>
	private const int INDEX_OUT_OF_RANDE = -1;

	private void Awake()
	{
		UnityEngine.Object asset = Resources.Load("Prefabs/Common/Popup");
		m_AbilityWindow = ((GameObject)UnityEngine.Object.Instantiate(asset)).GetComponent<Popup>();
		m_AbilityWindow.transform.SetParent(this.transform);
		m_AbilityWindow.transform.localPosition = Vector3.zero;
		m_AbilityWindow.transform.localScale = Vector3.one;
		// Sets the popup's layer to UI.
		m_AbilityWindow.gameObject.SetLayerRecursively(LayerMask.NameToLayer("UI"));
		// Sets the popup's alpha to 0, so it starts hidden.
		OnReleaseAbilityIcon();
		// Any other arrangement leaves m_Direction as None, so no collider sizing is done.
		switch (m_Grid.arrangement)
		{
		case UIGrid.Arrangement.Horizontal:
			m_Direction = Direction.LeftRight;
			break;
		case UIGrid.Arrangement.Vertical:
			m_Direction = Direction.UpDown;
			break;
		}
	}

	public void SetCollider(bool isEnable)
	{
		if (!isEnable)
		{
			m_Collider.enabled = isEnable;
			return;
		}

		// Sizing reads this[0] and this[AbilityCount - 1], so an empty list keeps the collider
		// off.
		if (AbilityCount == 0)
		{
			m_Collider.enabled = false;
			return;
		}

		m_Collider.enabled = true;

		switch (m_Direction)
		{
		case Direction.LeftRight:
			SetColliderSizeLR();
			break;
		case Direction.UpDown:
			SetColliderSizeUD();
			break;
		}
	}

	/// <summary>
	/// Example: three icons at x 0, 100 and 200 with scale 80 give a span of 200 and center x 100.
	/// The size becomes 288 × 88, because 88 is the larger of 88 and 80.
	/// </summary>
	private void SetColliderSizeLR()
	{
		Vector3 scale = this[0].Scale;
		float lengthX = this[AbilityCount - 1].LocalPosition.x - this[0].LocalPosition.x;
		float colliderCenterX = lengthX * 0.5f;
		lengthX += Mathf.Max(MINIMUM_SIZE, scale.x);
		m_Collider.center = m_Collider.center.SetX(colliderCenterX);
		m_Collider.size = new Vector3(lengthX, Mathf.Max(MINIMUM_SIZE, scale.y), 1f);
	}

	/// <summary>
	/// Later icons usually sit lower, so the span is negative and the center follows it. Example:
	/// icons at y 0, -100 and -200 give center -100 and height 200 + 88 = 288, with Abs removing
	/// the sign.
	/// </summary>
	private void SetColliderSizeUD()
	{
		Vector3 scale = this[0].Scale;
		float lengthY = this[AbilityCount - 1].LocalPosition.y - this[0].LocalPosition.y;
		float colliderCenterY = lengthY * 0.5f;
		lengthY = Mathf.Abs(lengthY) + Mathf.Max(MINIMUM_SIZE, scale.y);
		m_Collider.center = m_Collider.center.SetY(colliderCenterY);
		m_Collider.size = new Vector3(Mathf.Max(MINIMUM_SIZE, scale.x), lengthY, 1f);
	}

	private void OnChangeSelectItem(AbilityIcon icon)
	{
		icon.OnSelect();
		SingleObject<AudioManager>.instance.SEPlay("SE_1_menu_slct", 1f, false);
		// The message carries this[SelectIndex], which both callers make equal to icon.
		m_EventTarget.SendMessage(m_OnPressFunction, this[SelectIndex]);
	}

	private void OnGrab()
	{
		switch (m_Direction)
		{
		case Direction.LeftRight:
			OnGrabLR();
			break;
		case Direction.UpDown:
			OnGrabUD();
			break;
		}

		OnChangeSelectItem(this[SelectIndex]);
	}

	/// <summary>
	/// Unlike dragging, a grab always picks an icon. Example: a touch 160 right of the root with
	/// cellWidth 100 rounds 1.6 to 2, which is then clamped to 0..AbilityCount-1.
	/// </summary>
	private void OnGrabLR()
	{
		Vector3 rootPosition = m_VR.TransformToVirtual(this.transform.position);
		Vector3 touchPosition = m_VR.GetMousePosition(Input.mousePosition);
		float moveLength = touchPosition.x - rootPosition.x;
		SelectIndex = Mathf.Clamp(Mathf.RoundToInt(moveLength / m_Grid.cellWidth), 0, AbilityCount - 1);
	}

	private void OnGrabUD()
	{
		Vector3 rootPosition = m_VR.TransformToVirtual(this.transform.position);
		Vector3 touchPosition = m_VR.GetMousePosition(Input.mousePosition);
		// Negated because icons run downward. Example: a touch 130 below the root with cellHeight
		// 100 rounds 1.3 to 1.
		float moveLength = (touchPosition.y - rootPosition.y) * -1;
		SelectIndex = Mathf.Clamp(Mathf.RoundToInt(moveLength / m_Grid.cellHeight), 0, AbilityCount - 1);
	}

	private void OnDrop()
	{
		m_EventTarget.SendMessage(m_OnReleaseFunction);
	}

	private void OnDrag(Vector2 delta)
	{
		int index = CheckInCollider();

		// Only a change of index triggers selection, so small moves inside one cell stay quiet.
		if (index == SelectIndex)
		{
			return;
		}

		SelectIndex = index;

		// Leaving the strip sends the release message. Because SelectIndex stays at -1, coming
		// back reselects the icon.
		if (SelectIndex == INDEX_OUT_OF_RANDE)
		{
			OnDrop();
			return;
		}

		OnChangeSelectItem(this[SelectIndex]);
	}

	private int CheckInCollider()
	{
		Vector3 rootPosition = m_VR.TransformToVirtual(this.transform.position);
		Vector3 touchPosition = m_VR.GetMousePosition(Input.mousePosition);

		switch (m_Direction)
		{
		case Direction.LeftRight:
			return CheckInColliderLR(rootPosition, touchPosition);
		case Direction.UpDown:
			return CheckInColliderUD(rootPosition, touchPosition);
		}

		// With no axis set, the touch always maps to index 0.
		return 0;
	}

	private int CheckInColliderLR(Vector3 rootPosition, Vector3 touchPosition)
	{
		// The touch must stay within about half of 88 units of the row's line; otherwise
		// RoundToInt gives a nonzero value and the touch counts as outside.
		float diff = touchPosition.y - rootPosition.y;
		int value = Mathf.Abs(Mathf.RoundToInt(diff / MINIMUM_SIZE));

		if (value != 0)
		{
			return INDEX_OUT_OF_RANDE;
		}

		float lengthX = touchPosition.x - rootPosition.x;
		int index = Mathf.RoundToInt(lengthX / m_Grid.cellWidth);

		if (index < 0 || index > AbilityCount - 1)
		{
			return INDEX_OUT_OF_RANDE;
		}

		return index;
	}

	private int CheckInColliderUD(Vector3 rootPosition, Vector3 touchPosition)
	{
		float diff = touchPosition.x - rootPosition.x;
		int value = Mathf.RoundToInt(diff / MINIMUM_SIZE);

		if (value != 0)
		{
			return INDEX_OUT_OF_RANDE;
		}

		// Flipped so that going down gives positive indexes; unlike OnGrabUD, indexes outside the
		// list are rejected instead of clamped.
		float lengthY = (touchPosition.y - rootPosition.y) * -1;
		int index = Mathf.RoundToInt(lengthY / m_Grid.cellHeight);

		if(index < 0 || index > AbilityCount - 1)
		{
			return INDEX_OUT_OF_RANDE;
		}

		return index;
	}

	private void OnPress(bool isPressed)
	{
		// Without an event target, presses are ignored entirely.
		if(m_EventTarget == null)
		{
			return;
		}

		if (isPressed)
		{
			OnGrab();
		}
		else
		{
			OnDrop();
		}
	}

	private void OnPressAbilityIcon(AbilityIcon icon)
	{
		ExternalData ed = SingleObject<ExternalData>.instance;
		string name = ed.GetLanguageData(icon.GetName());
		// Name and description are both resolved through ExternalData: the name from a language
		// key, the description from the icon's ability.
		string exp = ed.GetAbilitySkillInfoText(icon.Ability);

		switch (m_Direction)
		{
		case Direction.UpDown:
			ShowWindowUD(icon, name, exp);
			break;
		case Direction.LeftRight:
			ShowWindowLR(icon, name, exp);
			break;
		}
	}

	private void ShowWindowLR(AbilityIcon icon, string name, string exp)
	{
		Vector3 position = icon.transform.localPosition;
		// Places the window 100 units above the icon.
		position.y += 100f;
		m_AbilityWindow.panel.alpha = 1f;
		// The first Initialize lays out the text so that Bg.width is current. The second call then
		// shifts the window right by half the icon width plus half the background width.
		m_AbilityWindow.Initialize(name, exp, position, 0f, 0f);
		position.x += icon.IconWidth * 0.5f + m_AbilityWindow.Bg.width * 0.5f;
		m_AbilityWindow.Initialize(name, exp, position, 0f, 0f);
	}

	private void ShowWindowUD(AbilityIcon icon, string name, string exp)
	{
		Vector3 position = icon.transform.localPosition;
		position.x -= 40f;
		// Keeps the window at -60 or lower. Example: icon y 0 with height 80 gives -80; icon y 50
		// gives min(-30, -60) = -60.
		position.y = Mathf.Min(position.y - icon.IconHeight, -60f);
		m_AbilityWindow.panel.alpha = 1f;
		m_AbilityWindow.Initialize(name, exp, position, 0f, 0f);
	}

	private void OnReleaseAbilityIcon()
	{
		// Only the alpha is changed; the popup object stays active.
		m_AbilityWindow.panel.alpha = 0f;
	}
}
