using UnityEngine;

/// <summary>
/// Countdown shown in network and league battles: seconds left to think, or turns left. A count
/// below 0 shows nothing; counts at or under warningCount are shown in the warning colour.
/// </summary>
public class BattleNetworkTimer : MonoBehaviour
{
	public UILabel countLabel;
	public GameObject clockIcon;

	[System.NonSerialized]
	public int warningCount;

	private float limit;

	private Transform _cachedTransform;
	public Transform cachedTransform { get { if (!_cachedTransform) _cachedTransform = transform; return _cachedTransform; } }

	private GameObject _cachedGameObject;
	public GameObject cachedGameObject { get { if (!_cachedGameObject) _cachedGameObject = gameObject; return _cachedGameObject; } }

	/// <summary>
	/// Longest time SetTime shows.
	/// </summary>
	public void SetLimit(float limit)
	{
		this.limit = limit;
	}

	/// <summary>
	/// Seconds left, shown rounded up: 9.2 shows 10.
	/// </summary>
	public void SetTime(float time)
	{
		if (0f < limit)
		{
			time = Mathf.Min(time, limit);
		}
		SetCount(Mathf.CeilToInt(time));
	}

	public void SetCount(int count)
	{
		if (!countLabel)
		{
			return;
		}
		countLabel.enabled = 0 <= count;
		countLabel.text = 0 <= count ? count.ToString() : string.Empty;
		countLabel.color = 0 <= count && count <= warningCount ? GameBattle.GameUtility.cOrange : Color.white;
	}

	/// <summary>
	/// Turn layout: the count stands alone, without the clock.
	/// </summary>
	public void ChangeClockLayout()
	{
		if (clockIcon)
		{
			clockIcon.SetActive(false);
		}
	}
}
