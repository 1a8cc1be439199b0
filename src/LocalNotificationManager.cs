/*
 * Keeps one pending local notification per category and reschedules the device queue whenever that
 * set changes. RegisterNotification stores a new params object built from the caller's, and calls
 * Register only if the category is new or its stored params compare unequal. Register clears the
 * device queue, then resends each stored entry whose category updater is enabled and whose time is
 * not past. Init runs on Awake and creates the updaters, which are ticked every frame; resuming
 * the app drops all stored and scheduled notifications.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Agasper;


public class LocalNotificationManager : SingleObject<LocalNotificationManager>
{
	#region Attributes

	#region Controls
	#endregion Controls

	#region Instances

	/// <summary>
	/// Keyed by category, so each category holds at most one pending notification.
	/// </summary>
	private Dictionary<LocalNotificationDefine.NotificationCategory, LocalNotificationDefine.NotificationParams> notificationReservedList = new Dictionary<LocalNotificationDefine.NotificationCategory, LocalNotificationDefine.NotificationParams>();
	private List<BaseLocalNotificationUpdater> updaterList = new List<BaseLocalNotificationUpdater>();
	#endregion Instances

	#region Delegates
	#endregion Delegates

	#region Actions
	#endregion Actions

	#region Enumerators
	#endregion Enumerators

	#region Variables
	#endregion Variables

	#region F/P
	private ExternalData ed 
	{
		get 
		{
			return ExternalData.instance;
		}
	}
	#endregion F/P
	#endregion Attributes


	#region Methods
	#region Built-in
	protected void Awake()
	{
		Init();
	}

	protected void Update()
	{
		updaterList.ForEach((updater) => { updater.Update(); });
	}
	#endregion Built-in

	#region Public

	private void Init()
	{
		LocalNotification.ClearNotifications();
		UnregisterAllNotification();

		updaterList.Clear();
		updaterList.Add(new PvPEnergyUpdater());
	}

	public void ReloadLanguageString()
	{
		updaterList.ForEach((updater) => { updater.ReloadLanguageString(); });
	}

	public void RegisterNotification(LocalNotificationDefine.NotificationParams param)
	{
		if(LocalNotificationDefine.NotificationCategory.None == param.category
			|| LocalNotificationDefine.NotificationCategory.Num == param.category)
		{
			return;
		}

		bool isNeedRegisterNotification = false;
		if(notificationReservedList.ContainsKey(param.category))
		{
			// Equal params skip Register, so re-registering an unchanged notification leaves the
			// device queue untouched.
			if(notificationReservedList[param.category] != param)
			{
				notificationReservedList[param.category] = new LocalNotificationDefine.NotificationParams(param);
				isNeedRegisterNotification = true;
			}
		}
		else
		{
			notificationReservedList.Add(param.category, new LocalNotificationDefine.NotificationParams(param));

			isNeedRegisterNotification = true;
		}

		if(isNeedRegisterNotification)
		{
			Register();
		}
	}	

	public void UnregisterNotification(LocalNotificationDefine.NotificationCategory category)
	{
		// The category's integer value is the notification id, the same id Register passes to
		// SendNotification.
		LocalNotification.CancelNotification((int)category);

		if(notificationReservedList.ContainsKey(category))
		{
			notificationReservedList.Remove(category);
		}
	}

	public void UnregisterAllNotification()
	{
		LocalNotification.ClearNotifications();
		notificationReservedList.Clear();
	}

	public void SetEnable(LocalNotificationDefine.NotificationCategory _category, bool _isEnable)
	{
		BaseLocalNotificationUpdater updater = updaterList.Find((_updater) => { return _updater.Category == _category; });
		// Categories with no matching updater are ignored.
		if(updater == null) return;

		updater.IsEnable = _isEnable;
	}
	#endregion Public

	#region System
	protected void OnApplicationPause(bool isPause)
	{
		// Runs only on resume; while paused, the scheduled notifications stay queued so the device
		// can show them.
		if(!isPause)
		{
			UnregisterAllNotification();
		}
	}

	#endregion System

	#region Private

	private void Register()
	{
		// Clearing first makes each call rebuild the whole schedule from the dictionary, so
		// entries removed since the last call do not linger.
		LocalNotification.ClearNotifications();
		
		foreach(var notification in notificationReservedList.Values)
		{
			var deltaTimeSpan = notification.dateTime.Subtract(TimeUtility.GetNow());
			int deltaSeconds = (int)deltaTimeSpan.TotalSeconds;
			
			BaseLocalNotificationUpdater updater = updaterList.Find((_updater) => { return _updater.Category == notification.category; });
			// Disabled entries stay stored, so a later Register after SetEnable turns them back on
			// schedules them again.
			if(!updater.IsEnable) continue;

			// Skips past times: a dateTime 30 seconds ago gives deltaSeconds -30, and Now minus 30
			// seconds is earlier than Now.
			if(DateTime.Now.AddSeconds(deltaSeconds) < DateTime.Now) continue;

			LocalNotification.SendNotification((int)notification.category, deltaTimeSpan,
				notification.title, notification.message, GameConfig.localNotificationSmallIconColor,
				true, true, true, GameConfig.localNotificationBigIconName);
		}
	}
	#endregion Private
	#endregion Methods
}
