/*
 * Tracks which item of an NGUI scroll list is centred. Initialize counts the children of contents
 * and centres one of them; Update then converts the scroll view's local position into the target
 * index while the spring panel is active. Awake must have run first, because Initialize relies on
 * the scroll view component and Update does nothing until initFlag is set.
 */
using UnityEngine;
using System;

public class RollListAdviser : MonoBehaviour {
	/// <summary>
	/// Item Size
	/// </summary>
	public float itemSize = 0.0f;

	public UIPanel panel = null;

	/// <summary>
	/// Scroll View Transform
	/// </summary>
	public Transform scrollView = null;

	/// <summary>
	/// Spring Panel Script
	/// </summary>
	public SpringPanel springPanel = null;
	
	/// <summary>
	/// Wrap Content Script
	/// </summary>
	public UIWrapContent wrapContent = null;
	
	/// <summary>
	/// Center On Child
	/// </summary>
	public UICenterOnChild centerOnChild = null;

	/// <summary>
	/// Rotate Contents
	/// </summary>
	public Transform contents = null;
	
	/// <summary>
	/// 현재 커서의 index 보관
	/// </summary>
	public int current = 0;
	
	/// <summary>
	/// 목표 index 보관
	/// </summary>
	public int target = 0;

	public int max { get; protected set; }

	/// <summary>
	/// The origin script.
	/// </summary>
	protected UIScrollView scrollViewScript = null;

	/// <summary>
	/// The input.
	/// </summary>
	protected InputManager input = null;

	/// <summary>
	/// 초기화 여부
	/// </summary>
	protected bool initFlag = false;

	public float positionValue { get; protected set; }
	public float positionRate { get; protected set; }

	///////////////////////

	public ExternalData ed {
		get {
			return SingleObject<ExternalData>.instance;
		}
	}

	public virtual void Awake()
	{
		// Creates the InputManager if it does not already exist, so input is never left unset.
		if( false == InputManager.getInstance ) {
			InputManager.Create();
		}

		scrollViewScript = scrollView.GetComponent<UIScrollView>();
		input = InputManager.getInstance;

		initFlag = false;
	}

	public virtual void Initialize(int _setIndex = 0)
	{
		// max is the child count at initialization time; items added or destroyed later are not
		// counted until Initialize runs again.
		max = contents.childCount;

		//Cencral Setting
		SetCenterChild(_setIndex);

		initFlag = true;
	}

	public virtual void SetCenterChild(int _setIndex = 0)
	{
		if (contents.childCount < 1)
		{
			return;
		}
		
		// An index outside 0 to max-1 falls back to the first child instead of throwing.
		if (_setIndex < 0 || _setIndex >= max)
		{
			_setIndex = 0;
		}
		
		centerOnChild.CenterOn(contents.GetChild(_setIndex));
		scrollViewScript.InvalidateBounds();
	}
	
	/// <summary>
	/// 아이램 맨 첫번째가 0이 아닐경우 SetCenterChild로 맞추지 않을 경우 Bounds가 덜 맞춰져 실제 Item보다 Bounds가 작기때문에 문제가 발생함.
	/// 아이템 순서와 상관없이 반환.
	/// </summary>
	public void Update()
	{
		if (initFlag == false) return;
		if (max < 1) return;
		
		if (springPanel.isActiveAndEnabled == true)
		{
			double dValue = 0;
			
			if( (null != scrollViewScript ) && scrollViewScript.movement == UIScrollView.Movement.Horizontal)
			{
				// The offset in item units is rounded to one decimal; the int cast below then
				// truncates it toward zero.
				dValue = Math.Round((scrollView.localPosition.x / itemSize), 1);
			}
			
			else if( null != scrollViewScript && scrollViewScript.movement == UIScrollView.Movement.Vertical)
			{
				dValue = Math.Round((scrollView.localPosition.y / itemSize), 1);
			}
			
			// Example with itemSize 100 and max 5: x = -250 gives -2.5, then -2, so target is 2. x
			// = 150 gives 1.5, then 1; a positive remainder maps to 1-5 = -4, so target is 4,
			// wrapping from the end of the list. If movement is neither horizontal nor vertical,
			// target becomes 0.
			int nValue = (int)dValue % max;
			
			target = Math.Abs((nValue <= 0) ? nValue : nValue - max);
		}
	}

	public void SetWrapCount()
	{
		// Counts this object's own children, not those of contents.
		wrapContent.maxIndex = transform.childCount;
	}

	public virtual void Start()
	{
		
	}
	
	public void ResetListItems()
	{
		if( contents )
		{
			foreach( Transform item in contents.transform )
			{
				Destroy(item.gameObject);
			}
		}
	}

	public void StopScroll()
	{
		if( null != scrollViewScript ) {
			// Clearing the momentum stops the scroll view's drift after a drag.
			scrollViewScript.currentMomentum = Vector3.zero;
		}
	}
}
