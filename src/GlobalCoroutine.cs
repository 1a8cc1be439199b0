/*
 * GameTime pairs a server time with the local clock so that subclasses can estimate the present.
 * GlobalCoroutine runs an enumerator on its own temporary GameObject.
 */
using UnityEngine;
using System.Collections;

public abstract class GameTime
{
	static protected readonly System.DateTime UNIX_EPOCH = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

	protected System.DateTime server_time;
	protected float elapsed_time_point;

    /// <returns>現在日時</returns>
    abstract public System.DateTime GetNow();

    #region Constructor

    protected GameTime(){
	}
	
	
	/// <summary>
	/// サーバー時刻から現在時刻を推定するために使用する時刻・経過時間の設定 
	/// </summary>
	public void SetServerTime(System.DateTime _server_time) {
		server_time = _server_time;
		elapsed_time_point = Time.realtimeSinceStartup;
	}
	/// <summary>
	/// Gives whole seconds since 1970 UTC, floored: 90.7 s after the epoch gives 90.
	/// </summary>
	protected int GetUnixTime(System.DateTime dateTime) { return (int)System.Math.Floor((dateTime - UNIX_EPOCH).TotalSeconds); }

	#endregion
	
}


public class GlobalCoroutine : MonoBehaviour
{
	public static void Go(IEnumerator coroutine) {
		var obj = new GameObject();
		obj.name = "GlobalCoroutine";
		var gc = obj.AddComponent<GlobalCoroutine>();
		if (gc != null) {
			gc.StartCoroutine(gc.Do(coroutine));
		}
	}

	IEnumerator Do(IEnumerator src) {
		// Yielded values are ignored, so every step of src waits exactly one frame.
		while (src.MoveNext()) {
			yield return null;
		}
		Object.Destroy(gameObject);
	}
}
