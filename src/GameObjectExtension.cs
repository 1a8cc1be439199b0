/*
 * Spawns prefabs as typed components under a parent, and walks transform hierarchies to set layers
 * and build path names.
 */
using UnityEngine;

public static class GameObjectExtension {
	public static T Instantiate<T>(string _currentPath, string _fileName, Vector3 _position, Vector3 _scale, Transform parent = null) where T : Component {
		// Resources.Load gets _currentPath + _fileName as one string, so any separator must be
		// part of _currentPath.
		GameObject _instance = (GameObject)GameObject.Instantiate(Resources.Load(_currentPath + _fileName));
		// Renaming to the file name replaces the default "(Clone)" suffix.
		_instance.name = _fileName;
		if (parent != null) {
			_instance.transform.parent = parent;
		}
		// Local position and scale are set after parenting, because changing the parent keeps
		// world values and would otherwise alter them.
		_instance.transform.localPosition = _position;
		_instance.transform.localScale = _scale;
		
		// Searches the root first, then its children, and returns null when no T is found.
		return _instance.GetComponentInChildren<T>();
	}
	
	public static T Instantiate<T>(this GameObject prefab, Transform parent, Vector3 localPosition, Vector3 localScale) where T : Component {
		var obj = GameObject.Instantiate(prefab);
		obj.transform.parent = parent;
		obj.transform.localPosition = localPosition;
		obj.transform.localScale = localScale;
		return obj.GetComponentInChildren<T>();
	}
	
	public static T Instantiate<T>(this GameObject prefab, Transform parent, Vector3 localPosition) where T : Component {
		return Instantiate<T>(prefab, parent, localPosition, new Vector3(1f, 1f, 1f));
	}
	
	public static T Instantiate<T>(this GameObject prefab, Transform parent) where T : Component {
		return Instantiate<T>(prefab, parent, new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 1f));
	}
	
	public static void SetLayerRecursively(this GameObject gameObject, int layer) {
        gameObject.layer = layer;
        foreach (Transform t in gameObject.transform) {
            SetLayerRecursively(t.gameObject, layer);
		}
    }

	// トランスフォームの階層からフルパスを取得するメソッド
	public static string GetFullName(this GameObject gameObject) {
	    // Example: a Button under Panel under Root gives Root/Panel/Button.
	    return (gameObject.transform.parent == null) ? gameObject.name : (gameObject.transform.parent.gameObject.GetFullName() + "/" + gameObject.name);
	}
}
