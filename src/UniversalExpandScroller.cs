/*
 * Scales a label scroller's widths by the width rate, starting from the values saved at
 * initialization, and sets its spacing to the extra virtual width.
 */
using UnityEngine;

[RequireComponent(typeof(UILabelScroller))]
public class UniversalExpandScroller : UniversalExpandBase {

	//========================================
	// Variable
	//========================================
	private UILabelScroller m_Scroller;
	private float m_BaseWidth = 0f;
	private float m_BaseScreenWidth = 0f;

	protected override void OnInitialize()
	{
		// ラベルスクロールを取得
		m_Scroller = GetComponent<UILabelScroller>();
		m_BaseWidth = m_Scroller.width;
		m_BaseScreenWidth = m_Scroller.screenWidth;
	}

	protected override void OnUpdate()
	{
		// For example, a base of 500 at rate 1.2 rounds to 600.
		m_Scroller.width = Mathf.RoundToInt(m_BaseWidth * ExpandRateWidth);
		m_Scroller.screenWidth = Mathf.RoundToInt(m_BaseScreenWidth * ExpandRateWidth);
		m_Scroller.space = ExpandWidth;
	}
}
