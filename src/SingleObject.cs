using UnityEngine;

/// <summary> シングルトンMonoBehaviourの基底 (無ければ T を付けたGameObjectを作る) </summary>
public class SingleObject<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	/// <summary> 唯一のインスタンス。シーンに無ければ生成する </summary>
	public static T instance
	{
		get
		{
			if( !isInstance ){ SetInstance(); }
			return _instance;
		}
	}

	/// <summary> インスタンスが存在するか (生成はしない) </summary>
	public static bool isInstance
	{
		get
		{
			if( _instance == null ){ _instance = FindObjectOfType< T >(); }
			return _instance != null;
		}
	}

	/// <summary> 無ければ T を付けたGameObjectを生成して登録する </summary>
	public static void SetInstance()
	{
		if( !isInstance ){ _instance = new GameObject( typeof( T ).Name ).AddComponent< T >(); }
	}

	/// <summary> 既存のコンポーネントを登録する </summary>
	public static void SetInstance( T obj )
	{
		_instance = obj;
	}

	/// <summary> 生成または取得 </summary>
	public static T Create()
	{
		return instance;
	}

	public GameObject GetGameObject() { return gameObject; }

	public Transform GetTransform() { return transform; }
}
