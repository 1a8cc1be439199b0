/*
 * Drives a status indicator made of an icon, a counter label and a row of arrow sprites whose
 * number and direction follow a signed rank. The count setter writes the label and turns the whole
 * indicator on only for positive values. The active and rank setters both show only the first
 * |rank| arrow sprites, and only while the component is enabled. Init must run before either
 * setter, because it sets the arrow count their loops walk.
 */
using UnityEngine;



public class BattleBuffIcon : MonoBehaviour
{
	private const string UPPER_NAME = "battle_arrow_up_status_{0:D2}";
	private const string LOWER_NAME = "battle_arrow_down_status_{0:D2}";

	[SerializeField]
	private UISprite[] options = new UISprite[0];

	[SerializeField]
	private UISprite icon;

	[SerializeField]
	private UILabel counter;

	/// <summary>
	/// Set from the sign of the rank: positive ranks choose the up sprite names, zero and negative
	/// ranks the down names.
	/// </summary>
	private bool isUpper = true;

	private int optionLen;

	private int optionRank;

	private Transform _cachedTransform;

	private GameObject _cachedGameObject;

	public bool active
	{
		get
		{
			return enabled;
		}
		set
		{
			if (enabled == value)
			{
				return;
			}
			enabled = value;
			icon.enabled = value;
			counter.enabled = value;
			// Hides any arrows at or beyond |rank|, so turning the indicator on never shows more
			// arrows than the current rank allows.
			int num = Mathf.Abs(optionRank);
			for (int num2 = optionLen - 1; 0 <= num2; num2--)
			{
				options[num2].enabled = (num2 < num && value);
			}
		}
	}

	public int rank
	{
		get
		{
			return optionRank;
		}
		set
		{
			if (optionRank != value)
			{
				optionRank = value;
				bool flag = enabled;
				int num = Mathf.Abs(optionRank);
				// Example: rank -2 makes isUpper false and enables options[0] and options[1] (if
				// the component is enabled), named with the down format and suffixes 01 and 02.
				isUpper = (0 < optionRank);
				for (int num2 = optionLen - 1; 0 <= num2; num2--)
				{
					options[num2].enabled = (num2 < num && flag);
					options[num2].spriteName = string.Format((!isUpper) ? "battle_arrow_down_status_{0:D2}" : "battle_arrow_up_status_{0:D2}", num2 + 1);
				}
			}
		}
	}

	public int count
	{
		set
		{
			if (!counter)
			{
				return;
			}
			counter.text = value.ToString();
			// Setting a count of 0 or less hides the icon, the label and every arrow through the
			// active setter.
			active = (0 < value);
		}
	}

	public Transform cachedTransform
	{
		get
		{
			if (_cachedTransform == null)
			{
				_cachedTransform = transform;
			}
			return _cachedTransform;
		}
	}

	public GameObject cachedGameObject
	{
		get
		{
			if (_cachedGameObject == null)
			{
				_cachedGameObject = base.gameObject;
			}
			return _cachedGameObject;
		}
	}

	public void Init()
	{
		counter.targetLanguage = GameManager.instance.cachedGameObject;
		// Both start at the array length, so setting rank to options.Length right after Init
		// changes nothing and leaves the sprite names as serialized.
		optionRank = (optionLen = options.Length);
	}

	public void BattleUpdate()
	{
	}
}
