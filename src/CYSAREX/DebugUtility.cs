/*
 * Static entry points for logging, warning and error reporting, per-section timing, null-object
 * reporting and hierarchy paths. As written, every method body is empty: calls have no effect and
 * arguments are never read. FileNest returns string.Empty for any transform.
 */
using System;
using UnityEngine;

namespace CYSAREX
{
	public static class DebugUtility
	{
		public static void Log(string log, bool isSave = false)
		{
		}

		public static void Cache(string log)
		{
		}

		public static void CacheWarning(string log)
		{
		}

		public static void StartTimer()
		{
		}

		public static void Cut(string cutName)
		{
		}

		public static void CacheTimerLog()
		{
		}

		public static void LogWarning(string log)
		{
		}

		public static void LogWarning(Type type, string log, ERROR_TYPE error)
		{
		}

		public static void CheckWarning(bool ret, string log)
		{
		}

		public static void LogError(string log)
		{
		}

		public static void LogError(Type type, string log, ERROR_TYPE error)
		{
		}

		public static void CheckError(bool ret, string log)
		{
		}

		public static void MissingError(Transform _object)
		{
		}

		public static string FileNest(Transform _object)
		{
			return string.Empty ;
		}

		/// <summary>
		/// Category passed to the LogWarning and LogError overloads that take a Type.
		/// </summary>
		public enum ERROR_TYPE
		{
			NotFound,
			NotSet,
			NotInitialize,
			NotCorrespond,
			NotEnough,
			OutOfException,
			AlreadyExist,
			Invalid,
			AlgError,
			MultipleKey,
			NeedServerData
		}
	}
}
