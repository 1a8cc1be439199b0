/*
 * Widens a soft-clipped UIPanel for wider virtual resolutions. The original clip region and
 * softness are saved at initialization, and OnUpdate either scales the width from them or restores
 * them, depending on the mode. None behaves like Extend.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UniversalClippingPanel : UniversalExpandBase {

	//========================================
	// Define
	//========================================
	public enum Mode
	{
		None,
		Base,
		Extend
	}

	//========================================
	// Variable
	//========================================
	private UIPanel m_Panel;
	private Vector4 m_BaseClipping;
	private Vector2 m_BaseSoftness;
	private Mode m_Mode = Mode.None;

	protected override void OnInitialize()
	{
		// PanelにClippingが指定されていないならDisabled
		m_Panel = GetComponent<UIPanel>();
		// Only soft clipping is handled. Other panels disable the component, so OnEnable never
		// adjusts them.
		if(m_Panel.clipping != UIDrawCall.Clipping.SoftClip)
		{
			SetEnable(false);
			return;
		}
		m_BaseClipping = m_Panel.baseClipRegion;
		m_BaseSoftness = m_Panel.clipSoftness;
	}

	protected override void OnUpdate()
	{
		switch(m_Mode)
		{
			case Mode.None:
			case Mode.Extend:
			{
				UpdateExtend();
				break;
			}

			case Mode.Base:
			{
				UpdateBase();
				break;
			}
		}
	}

	public void ChangeMode(Mode mode)
	{
		m_Mode = mode;
		// Calling OnUpdate directly applies the new mode at once, without waiting for OnEnable.
		OnUpdate();		// すぐに反映させる
	}

	private void UpdateExtend()
	{
		// 幅を広げる
		Vector4 baseRegion = m_Panel.baseClipRegion;
		baseRegion.z = ExpandRateWidth * m_BaseClipping.z;
		m_Panel.baseClipRegion = baseRegion;

		// ソフトネスを元に戻す(左右を拡張しているのでXだけ)
		Vector2 softness = m_BaseSoftness;
		// The extra width is added to the horizontal softness, half per side. For example, a 600
		// width at rate 1.25 becomes 750, and softness x 10 becomes 10 + 75 = 85.
		softness.x += (baseRegion.z - m_BaseClipping.z) * 0.5f;
		m_Panel.clipSoftness = softness;
	}
	
	private void UpdateBase()
	{
		m_Panel.baseClipRegion = m_BaseClipping;
		m_Panel.clipSoftness = m_BaseSoftness;
	}


	// Get
	public Vector2 Size
	{
		// Returns the saved, unexpanded clip size.
		get{ return new Vector2(m_BaseClipping.z, m_BaseClipping.w); }
	}
}
