using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// チュートリアル中に押せるボタンの印: the tutorial looks for this component on buttons, and
/// screens remove it to make a button an ordinary one again.
/// </summary>
public class TutorialEventButton : MonoBehaviour
{
	private static List<TutorialEventButton> buttons = new List<TutorialEventButton>();

	private void Awake()
	{
		buttons.Add(this);
	}

	private void OnDestroy()
	{
		buttons.Remove(this);
	}

	/// <summary>
	/// At the end of the tutorial every button becomes an ordinary button again.
	/// </summary>
	public static void Reset()
	{
		foreach (TutorialEventButton button in buttons.ToArray())
		{
			if (button != null)
			{
				Destroy(button);
			}
		}
		buttons.Clear();
	}
}
