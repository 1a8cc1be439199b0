/*
 * Hides the assigned label on Awake; Start and Update do nothing.
 */
using UnityEngine;

public class CheckLangId : MonoBehaviour
{
	public UILabel label;

	private void Awake()
	{
		label.enabled = false;
	}

	private void Start()
	{
	
	}

	private void Update ()
	{
	
	}
}
