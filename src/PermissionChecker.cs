using System;

/// <summary>
/// ストレージ権限の確認
/// Storage needs no runtime permission here, so the check always passes.
/// </summary>
public class PermissionChecker
{
	public static readonly PermissionChecker instance = new PermissionChecker();

	/// <summary>
	/// Calls _granted when storage may be used; _retry would start the request over after a refusal.
	/// </summary>
	public void CheckStorage(Action _granted, Action _retry)
	{
		_granted();
	}
}
