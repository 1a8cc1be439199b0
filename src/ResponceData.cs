/*
 * Defines response outcome categories, with Success at 0, and three window actions valued 0 to 2.
 */
using UnityEngine;

public enum ResponseType
{
	Success,
	Auth,
	Judge,
	GameDataUpdate,
	ResourceError,
	NetworkError,
	Maintenance,
	VersionUp,
	IsNotEnough
}

public enum ResponseWindowAction
{
	Dialog,
	Through,
	isRetry
}
