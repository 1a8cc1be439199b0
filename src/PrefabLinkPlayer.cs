/*
 * Clones each prefab in playerList under this object at Awake and exposes the clones as a group.
 * cloneList runs parallel to playerList, with null slots where an entry was missing, so callers
 * can fetch one component type from every clone or switch them all on or off.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrefabLinkPlayer : MonoBehaviour {
	[SerializeField]
	private GameObject[]   playerList = new GameObject[0];

	private GameObject[]   cloneList  = null;

	void Awake(){
		if(playerList == null){
			return;
		}

		cloneList = new GameObject[playerList.Length];

		Transform parent = transform;

		for (int i = 0, max = playerList.Length; i < max; i++) {

			GameObject original = playerList[i];
			if(!original){
				continue;
			}

			GameObject clone = Instantiate(original) as GameObject;

			cloneList[i] = clone;

			clone.name = original.name;
			SetParentIdentity( clone.transform, parent );

		}
	}

	public List<T> GetPlayerComponents<T>()
		where T : MonoBehaviour{

		if( playerList == null || playerList.Length <= 0 ){
			return null;
		}

		List<T> componentList = new List<T>();

		for (int i = 0, max = playerList.Length; i < max; i++) {

			if(cloneList[i] == null){
				continue;
			}

			// GetComponent yields null for a clone without T, so the returned list can hold null
			// entries.
			componentList.Add( cloneList[i].GetComponent<T>() );
		}

		return componentList;
	}

	/// <summary>
	/// 親子付けの際、座標、スケール、回転を親の物に合わせます
	/// </summary>
	/// <param name="target">対象</param>
	/// <param name="parent">親対象</param>
	private static void SetParentIdentity( Transform target, Transform parent ){

		Vector3 position = target.localPosition;
		Vector3 scale    = target.localScale;
		Quaternion angle = target.localRotation;

		// Setting parent keeps the world pose and so changes the local values; restoring them
		// afterwards places the clone at its prefab offsets relative to this object.
		target.parent = parent;

		target.localPosition = position;
		target.localScale    = scale;
		target.localRotation = angle;
	}

	/// <summary>
	/// プレイヤーのアクティブをセットする
	/// </summary>
	/// <param name="value">true で active になる</param>
	public void SetActiveTarget(bool value){
		if(cloneList == null){
			return;
		}

		foreach (GameObject go in cloneList) {
			if(go == null){
				continue;
			}
			go.SetActive( value );
		}
	}
}
