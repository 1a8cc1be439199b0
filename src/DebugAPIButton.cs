/*
 * Holds the debug menu's labels, check sprites and arrow, plus state for sliding the button panel.
 * The two panel positions share y 484 and differ by 600 in x. Create builds the object from a
 * Resources prefab. The sm and ed properties hand out the shared SceneManager and ExternalData
 * singletons.
 */
using UnityEngine;
using System;

public class DebugAPIButton : SingleObject<DebugAPIButton>
{
	public UILabel transitMode;
	
	public UILabel leagueInfo;
	
	[NonSerialized]
	public bool isCheckDateChange;
	
	[NonSerialized]
	public bool isCheckCostOver;
	
	public UISprite checkDateSprite;
	
	public UISprite checkCostSprite;
	
	public UISprite openCloseSprite;
	
	public UISprite dispDebugSprite;
	
	public UILabel dispDebugLabel;
	
	public GameObject debugMenuArrow;

	private float t;
	
	public GameObject buttons;
	
	[UnityEngine.Range(0f, 1f)]
	[UnityEngine.SerializeField]
	private float moveSpeed;

	private static readonly Vector2 ButtonsPosInClose = new  Vector2(-258f, 484f);
	
	private static readonly Vector2 ButtonsPosInOpen = new  Vector2(342f, 484f);
	
	private bool isDispDebug;
	
	private DebugAPIButton.DebugFuncButtonState dispState;
	
	public SceneManager sm
	{
		get
		{
			return SingleObject<SceneManager>.instance;
		}
	}
	
	public ExternalData ed
	{
		get
		{
			return SingleObject<ExternalData>.instance;
		}
	}
	
	/// <summary>
	/// Unity applies serialized prefab values after the constructor runs, so 0.8 is only the
	/// default for moveSpeed. The panel state starts as hidden, and debug display starts on.
	/// </summary>
	public DebugAPIButton()
	{
		this.moveSpeed = 0.8f;
		this.dispState = DebugAPIButton.DebugFuncButtonState.hidden;
		this.isDispDebug = true;
	}
	
	/// <summary>
	/// Returns null when no prefab is found at the path; otherwise it returns whatever GetComponent
	/// finds on the new instance.
	/// </summary>
	public static DebugAPIButton Create()
	{
		UnityEngine.Object original = Resources.Load("Prefabs/Manager/DebugAPIButton", typeof(GameObject));
		if (original != null)
		{
			return ((GameObject)UnityEngine.Object.Instantiate(original)).GetComponent<DebugAPIButton>();
		}
		return null;
	}
	
	private enum DebugFuncButtonState
	{
		display,
		hidden,
		moveHidden,
		moveDisplay

	}
}
