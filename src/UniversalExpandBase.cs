/*
 * Base for components that stretch UI to a wider or taller virtual resolution. Awake finds a
 * VirtualResolution among the parents, disables the component if there is none, and otherwise lets
 * the subclass save its base sizes. OnEnable then applies the subclass update only when a rate
 * exceeds 1.
 */
using UnityEngine;

public abstract class UniversalExpandBase : MonoBehaviour {

	//========================================
	// Variable
	//========================================
	private VirtualResolution m_VR;

	//========================================
	// Function
	//========================================
	void Awake()
	{
		// 親にVirtualResolutionが無いなら無効にする
		if(!Initialize())
		{
			// The rate getters read m_VR, so the component cannot run without it.
			SetEnable(false);
			return;
		}
		
		OnInitialize();
	}

	private bool Initialize()
	{
		m_VR = GetComponentInParent<VirtualResolution>();
		if(m_VR == null)
		{
			return false;
		}

		return true;
	}

	protected void SetEnable(bool enable)
	{
		this.enabled = enable;
	}

	/// <summary>
	/// Awake has already stored the base values, so each update scales from those values rather
	/// than from a size that has already been expanded.
	/// </summary>
	void OnEnable()
	{
		// 更新をさせる条件か
		if(IsUpdate())
		{
			OnUpdate();
		}
	}

	/// <summary>
	// 条件を満たしたか
	/// </summary>
	private bool IsUpdate()
	{
		// 幅
		if(ExpandRateWidth > 1)
		{
			return true;
		}

		// 高さ
		if(ExpandRateHeight > 1)
		{
			return true;
		}

		return false;
	}

	protected abstract void OnInitialize();
	protected abstract void OnUpdate();

	//========================================
	// Getter
	//========================================
	protected float ExpandRateWidth { get{ return Mathf.Max(1, m_VR.GetUniversalWidthRate()); } }
	/// <summary>
	/// Rates are clamped to at least 1, so smaller screens never shrink the UI.
	/// </summary>
	protected float ExpandRateHeight { get{ return Mathf.Max(1, m_VR.GetUniversalHeightRate()); } }
	/// <summary>
	/// Width beyond 750 virtual units, with a floor of 0; for example, 900 gives 150.
	/// </summary>
	protected float ExpandWidth{ get{ return Mathf.Max(0, m_VR.virtualWidth - 750f); } }
}
