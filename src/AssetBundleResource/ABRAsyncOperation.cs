using System.Collections;
using UnityEngine;


namespace AssetBundleResource
{
	/// <summary>
	/// A h r async operation.
	/// </summary>
	public abstract class ABRAsyncOperation : IEnumerator
	{
		/// <summary>
		/// Gets the current.
		/// </summary>
		/// <value>The current.</value>
		public object Current{ get{ return null; } }
		/// <summary>
		/// Moves the next.
		/// </summary>
		public bool MoveNext()
		{
			// Yielding this in a coroutine waits until IsDone reports true, since MoveNext returns
			// true while unfinished.
			return !IsDone();
		}
		/// <summary>
		/// Reset this instance.
		/// </summary>
		public void Reset()
		{
		}
		/// <summary>
		/// Determines if is done.
		/// </summary>
		/// <returns><c>true</c> if is done; otherwise, <c>false</c>.</returns>
		public abstract bool IsDone();
		/// <summary>
		/// Gets the progress.
		/// </summary>
		/// <returns>The progress.</returns>
		public abstract float GetProgress();
	}
}
