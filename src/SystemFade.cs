/*
 * Runs a screen fade through the UIOperator on the same object. In fades in and Out fades out, and
 * each first re-initializes the operator with the fade animation and the callback it was given.
 */
using System;
using UnityEngine;

public class SystemFade : SingleObject<SystemFade>
{
	private UIOperator uiOperator;

	public void initialize(Action _enableCallBack = null, Action _disableCallBack = null)
	{
		if (!uiOperator)
		{
			uiOperator = GetComponent<UIOperator>();
		}
		uiOperator.Initialize(UIOperator.eAnime.Fade, Vector3.zero, Vector3.one, _enableCallBack, _disableCallBack);
	}

	public UIOperator getOperator => uiOperator;

	protected void Awake()
	{
	}

	public void Start()
	{
	}

	public void Update()
	{
	}

	public void In(Action _enableCallBack = null)
	{
		initialize(_enableCallBack);
		uiOperator.Open();
	}

	public void Out(Action _disableCallBack = null)
	{
		initialize(null, _disableCallBack);
		StartCoroutine(uiOperator.Close(_disableCallBack));
	}

	/// <summary>
	/// True while the operator is animating, or when it is idle in any state other than Close.
	/// </summary>
	public bool InOperation()
	{
		if ((bool)uiOperator)
		{
			if (uiOperator.operation == UIOperator.eOperation.Idle)
			{
				return uiOperator.state != UIOperator.eState.Close;
			}
			return true;
		}
		return false;
	}
}
