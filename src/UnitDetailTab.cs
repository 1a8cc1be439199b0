using UnityEngine;

/// <summary>
/// ユニット詳細のタブ: shows whether it is the selected tab, and its depth among the tabs
/// </summary>
public class UnitDetailTab : MonoBehaviour
{
	public UIWidget tabWidget;
	public GameObject selectedObject;

	public void SetActive(bool isSelected)
	{
		if (selectedObject != null)
		{
			selectedObject.SetActive(isSelected);
		}
	}

	public void Depth(int depth)
	{
		if (tabWidget != null)
		{
			tabWidget.depth = depth;
		}
	}
}
