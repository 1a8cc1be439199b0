/*
 * Acts as a clickable stamp button. It creates its MultiStampItem child the first time it is set
 * up, and on click runs the interval callback and then cm.multiStampCallback with the stamp's id.
 * SetActive and SetActiveCollider gray the item and switch its collider.
 */
using UnityEngine;
/// <summary>
/// マルチアイテム。
/// </summary>
public class MultiStampItemButton : LanguageUtil
{
	/********************************
			public パラメータ
	********************************/
	public GameObject multiStampItemPrefab;

	[HideInInspector]
	public MultiStampData multiStampData;

	[HideInInspector]
	public MultiStampItem multiStampItem;

	Vector3 startPosition;

	public BoxCollider clickCollider;

	InputManager im;

	System.Action intervalCallback = null;
	/********************************
			初期化関数
	********************************/
	public void Awake()
	{
		// Creates the InputManager if none exists yet, so im is set after Awake.
		this.im = InputManager.getInstance;
		if (this.im == null)
		{
			InputManager.Create();
			this.im = InputManager.getInstance;
		}
	}
	/********************************
			アクティブ化
	********************************/
	public void SetState(MultiStampData _data, System.Action _intervalCallback)
	{
		this.multiStampData = _data;
		this.intervalCallback = _intervalCallback;

		// The child item is created only once and refilled on later calls.
		if(multiStampItem == null)
			this.multiStampItem = ResourceManager.CreateObject<MultiStampItem>(this.multiStampItemPrefab, transform);
		
		this.multiStampItem.SetState(_data);
		this.multiStampItem.transform.localScale = new Vector3(0.9f, 0.9f);
	}
	/********************************
			マルチスタンプ選択イベント
	********************************/
	public void OnClickMultiStampSelect()
	{
		// The interval callback runs before the stamp id is passed to cm.multiStampCallback.
		// Either callback is skipped when null.
		if(this.intervalCallback != null)
		{
			this.intervalCallback();
		}

		if(this.cm.multiStampCallback != null)
		{
			this.cm.multiStampCallback((uint)this.multiStampData.id);
		}
	}

	public void SetActive(bool _active)
	{
		this.multiStampItem.uiTexture.color = _active ? Color.white : Color.gray;
		SetActiveCollider(_active);
	}

	public void SetActiveCollider(bool _active)
	{
		// The color and collider change only when the collider state actually changes. SetActive
		// sets the color itself first, so it applies even when the collider already matches.
		if (this.clickCollider.enabled != _active)
		{
			this.clickCollider.enabled = _active;
			this.multiStampItem.uiTexture.color = _active ? Color.white : Color.gray;
		}
	}
}
