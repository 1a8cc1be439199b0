/*
 * Serializable settings for GrowthPush registration.
 */
using System;
using UnityEngine;

[Serializable]
public class GrowthPushInfo
{
	public string applicationId = string.Empty;

	public string credentialId = "YOUR_CREDENTIAL_ID";

	public string senderId = string.Empty;

	public GrowthPush.Environment environment = GrowthPush.Environment.Development;

	/// <summary>
	/// The constructor body runs after the field initialisers, so a new instance holds empty
	/// strings and Environment.Unknown instead of the initialiser values.
	/// </summary>
	public GrowthPushInfo()
	{
		this.applicationId = string.Empty;
		this.credentialId = string.Empty;
		this.senderId = string.Empty;
		this.environment = GrowthPush.Environment.Unknown;
	}
}
