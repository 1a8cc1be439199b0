using System;
using UnityEngine;

/// <summary>
/// サーバー時刻: the server's clock as the last response gave it, run on with the time since then.
/// </summary>
public class ServerTime : GameTime
{
	public override DateTime GetNow()
	{
		// Before the first response the device clock stands in.
		return server_time == default(DateTime) ? DateTime.Now : server_time.AddSeconds(Time.realtimeSinceStartup - elapsed_time_point);
	}
}
