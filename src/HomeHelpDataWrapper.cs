/*
 * Holds a HomeHelpData2 that is created on the first SetHelpData2 call, which stores the given
 * wrapper by reference. GetHelpData2 returns null until that call.
 */
using UnityEngine;

[System.Serializable]
public class HomeHelpDataWrapper
{
	private HomeHelpData2		m_helpData2;

	public HomeHelpDataWrapper()
	{
	}

	private void CreateInstance2()
	{
		m_helpData2 = ScriptableObject.CreateInstance<HomeHelpData2>();
	}

	public void SetHelpData2(HelpDirectoryWrapper2 data)
	{
		if (m_helpData2 == null)
			CreateInstance2();

		m_helpData2.m_wrapperData = data;
	}
	
	public HomeHelpData2 GetHelpData2
	{
		get { return m_helpData2; }
	}
}
