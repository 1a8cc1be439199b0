/*
 * Shows a selection-number badge. SetEnable toggles the background and the number together, and
 * IsEnable reports the background's state as the state of both.
 */
using UnityEngine;

public class UnitSelector : MonoBehaviour
{
	// =====定数・定義=====

	// =====パブリック=====

	// =====プライベート=====
	[SerializeField] private UISprite m_Bg = null;
	[SerializeField] private UILabel  m_SelectNumber = null;

	// =====ライフサイクル=====
	public void SetText(string no)
	{
		m_SelectNumber.text = no.ToString();
	}

	public void SetEnable(bool isEnable)
	{
		m_Bg.enabled = m_SelectNumber.enabled = isEnable;
	}

	public bool IsEnable()
	{
		return m_Bg.enabled;
	}
}
