/*
 * Stretches a UIWidget's width and height by the separate rates, starting from its size saved at
 * initialization.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class UniversalExpandTexture : UniversalExpandBase {
	//========================================
	// Variable
	//========================================
	private UIWidget m_Widget;
	private Vector2 m_BaseSize;

	protected override void OnInitialize()
	{
		// このオブジェクトのUIWidgetを取得して拡張対象指定する
		m_Widget = GetComponent<UIWidget>();
		m_BaseSize = m_Widget.localSize;
	}

	protected override void OnUpdate()
	{
		// Scaling from the saved size keeps repeated enables from compounding the size.
		m_Widget.width = Mathf.RoundToInt(m_BaseSize.x * ExpandRateWidth);
		m_Widget.height = Mathf.RoundToInt(m_BaseSize.y * ExpandRateHeight);
	}
}
