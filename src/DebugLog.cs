/*
 * Wraps Unity's Debug output for builds defining DEBUG_ROM, CHECK_ROM or STAGING_ROM; without
 * those symbols, calls to the attributed methods are removed at the call site. Log, LogError and
 * LogWarning each cache the matching Debug method as a delegate on first use and pass text through
 * LogSpliter, which cuts long messages into chunks. LogInternal logs directly and also keeps a
 * rolling history in texts, which Load can restore from PlayerPrefs JSON.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public static class DebugLog
{
	public enum LogType
	{
		Normal,
		Warning,
		Error,
	}

	static bool init;

	/// <summary>
	/// Capacity of the texts history kept by LogInternal.
	/// </summary>
	public const int max = 1000;
	/// <summary>
	/// Largest chunk, in characters, that LogSpliter hands to a single logger call.
	/// </summary>
	const int MAX_LENGTH = 10922;
	public static List<string> texts = new List<string>();

	static Application.LogCallback LOG_CALLBACK;
	static Action<string> LogFuncLog;
	static Action<string> LogFuncError;
	static Action<string> LogFuncWarning;

	[Conditional("DEBUG_ROM"), Conditional("CHECK_ROM"), Conditional("STAGING_ROM")]
	public static void Init()
	{
		// The static flag makes the log callback register only once, however often Init is called.
		if(init)
		{
			return;
		}

		init = true;

		//UnityのLog関数でログが出力された時の処理
		Application.RegisterLogCallback( (string condition, string stackTrace, UnityEngine.LogType type)=>
		{
			string message= condition;
			switch(type)
			{
				case UnityEngine.LogType.Log:
					break;
				case UnityEngine.LogType.Warning:
					break;
				case UnityEngine.LogType.Error:
				case UnityEngine.LogType.Exception:
					break;
			}
		} );
	}

	[Conditional("DEBUG_ROM"), Conditional("CHECK_ROM"), Conditional("STAGING_ROM")]
	public static void LogInternal(object message, LogType logType= LogType.Normal)
	{
		string text = message.ToString();

		if(logType == LogType.Warning)
		{
			Debug.LogWarning(text);
		}
		else if(logType == LogType.Error)
		{
			Debug.LogError(text);
		}
		else
		{
			Debug.Log(text);
		}

		// When the history holds exactly max entries, the oldest (index 0) is dropped before
		// appending, so 1000 entries are kept as a rolling window.
		if(texts.Count == max)
		{
			texts.RemoveAt(0);
		}

		texts.Add(text);
	}

	[Conditional("DEBUG_ROM"), Conditional("CHECK_ROM"), Conditional("STAGING_ROM")]
	public static void Log(object message)
	{
		string _text = message.ToString();

		if(LogFuncLog == null)
		{
			LogFuncLog = Debug.Log;
		}

		LogSpliter(_text, LogFuncLog);
	}

	[Conditional("DEBUG_ROM"), Conditional("CHECK_ROM"), Conditional("STAGING_ROM")]
	public static void LogError(object message)
	{
		string _text = message.ToString();

		if(LogFuncError == null)
		{
			LogFuncError = Debug.LogError;
		}

		LogSpliter(_text, LogFuncError);
	}

	/**
	 * ログ出力.
	 * 
	 * @param	WWW	www
	 */
	[Conditional("DEBUG_ROM"), Conditional("CHECK_ROM"), Conditional("STAGING_ROM")]
	public static void LogWWWError(WWW www)
	{
		if(www == null)
		{
			return;
		}
	}

	[Conditional("DEBUG_ROM"), Conditional("CHECK_ROM"), Conditional("STAGING_ROM")]
	public static void LogWarning(object message)
	{
		string _text = message.ToString();

		if(LogFuncWarning == null)
		{
			LogFuncWarning = Debug.LogWarning;
		}

		LogSpliter(_text, LogFuncWarning);
	}

	[Conditional("DEBUG_ROM"), Conditional("CHECK_ROM"), Conditional("STAGING_ROM")]
	public static void LogException(Exception e)
	{
		Debug.LogException(e);
	}

	private static void LogSpliter(string message, Action<string> logger)
	{
		// The check is strict, so a message of exactly 10922 characters goes out in one call. For
		// 25000 characters it logs 10922, recurses with 14078, logs 10922 more, then logs the last
		// 3156. That makes three calls, each prefixed with "DebugLog:".
		if(MAX_LENGTH < message.Length)
		{
			logger("DebugLog:" + message.Substring(0, MAX_LENGTH));
			LogSpliter(message.Substring(MAX_LENGTH, message.Length - MAX_LENGTH), logger);
		}
		else
		{
			logger("DebugLog:" + message);
		}
	}

	/**
	 * バグ報告の送信
	 */
	[Conditional("DEBUG_ROM"), Conditional("CHECK_ROM"), Conditional("STAGING_ROM")]
	public static void SendSmartBeatLog(string message, params object[] args)
	{
	}
	
	/**
	 * バグ報告の送信
	 */
	[Conditional("DEBUG_ROM"), Conditional("CHECK_ROM"), Conditional("STAGING_ROM")]
	public static void SendSmartBeatLog(bool enableScreenshot, string message, params object[] args)
	{
		message = string.Format(message, args);
	}

	[Conditional("DEBUG_ROM"), Conditional("CHECK_ROM"), Conditional("STAGING_ROM")]
	public static void Save()
	{
	}


	[Conditional("DEBUG_ROM"), Conditional("CHECK_ROM"), Conditional("STAGING_ROM")]
	public static void Load()
	{
		// Set to null first so that if reading or parsing throws, the empty catch leaves it null
		// and the check below substitutes an empty list.
		texts = null;

		try
		{
			string json = PlayerPrefs.GetString("DebugLog");
			
			texts = json.JsonToObject<List<string>>();
		}
		catch(Exception)
		{

		}

		// This also covers JSON that parses to null.
		if(texts == null)
		{
			texts = new List<string>();
		}
	}
}
