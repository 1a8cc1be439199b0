using UnityEngine;

/// <summary>
/// The opponent's name at the top of a league battle, with the CPU mark for a CPU opponent.
/// </summary>
public class BattleUILeagueName : MonoBehaviour
{
	public UILabel nameLabel;
	public GameObject cpuMark;

	private bool _visible = true;
	public bool visible
	{
		get { return _visible; }
		set { _visible = value; }
	}

	public void Initialize(string playerName)
	{
		if (nameLabel)
		{
			nameLabel.text = playerName;
		}
	}

	public void SetActiveCPU(bool isCPU)
	{
		if (cpuMark)
		{
			cpuMark.SetActive(isCPU);
		}
	}

	/// <summary>
	/// Shows or hides the name as visible says (it is hidden while the field is blind).
	/// </summary>
	public void BattleUpdate()
	{
		if (nameLabel && nameLabel.enabled != _visible)
		{
			nameLabel.enabled = _visible;
		}
	}
}
