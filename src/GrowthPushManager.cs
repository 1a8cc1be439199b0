/*
 * Both methods have empty bodies, so calling either one changes no state.
 */
using UnityEngine;

/// <summary> プッシュ通知の受信設定の窓口 (通知サービスは無いので登録するものは無い) </summary>
public class GrowthPushManager : SingleObject< GrowthPushManager >
{
	public void SetPushNotificationOn()
	{
	}

	public void SetPushNotificationOff()
	{
	}
}
