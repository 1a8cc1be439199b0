using UnityEngine;

/// <summary>
/// Display switches of the battle view: sideEnable shows the side panels while a unit is chosen.
/// </summary>
public class BattleViewerSetting : MonoBehaviour
{
	public GameObject[] sideObjects = new GameObject[0];

	private bool _sideEnable = true;
	public bool sideEnable
	{
		get { return _sideEnable; }
		set
		{
			_sideEnable = value;
			foreach (GameObject side in sideObjects)
			{
				if (side)
				{
					side.SetActive(value);
				}
			}
		}
	}
}
