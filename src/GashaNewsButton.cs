/*
 * Instantiates the assigned NEWS button prefab under this object on Awake.
 */
using UnityEngine;

// ガシャ画面のNEWSボタンを生成する
public class GashaNewsButton : MonoBehaviour
{
	public GameObject GashaNewsButtonPrefab;

	public void Awake()
	{
		if(GashaNewsButtonPrefab)
		{
			ResourceManager.CreateObject(GashaNewsButtonPrefab, this.transform);
		}
	}
}
