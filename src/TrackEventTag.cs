/*
 * Event name with Japan and Global tokens, each in generic, iOS and Android variants. All of them
 * start empty.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TrackEventTag
{
	public string eventName;
	public string eventTokenJapan;
	public string eventTokenJapaniOS;
	public string eventTokenJapanAndroid;
	public string eventTokenGlobal;
	public string eventTokenGlobaliOS;
	public string eventTokenGlobalAndroid;

	public TrackEventTag()
	{
		eventName = string.Empty;
		eventTokenJapan = string.Empty;
		eventTokenGlobal = string.Empty;
		eventTokenJapaniOS = string.Empty;
		eventTokenJapanAndroid = string.Empty;
		eventTokenGlobaliOS = string.Empty;
		eventTokenGlobalAndroid = string.Empty;
	}

	public string getEventToken
	{
		get
		{
			// SystemConfig.isJapanRom chooses between the Japan Android token and the Global
			// Android token.
			if (SystemConfig.isJapanRom)
			{
				return eventTokenJapanAndroid;
			}
			else
			{
				return eventTokenGlobalAndroid;
			}
		}
	}
}
