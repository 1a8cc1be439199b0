using System.Text.RegularExpressions; // 正規表現処理.
using UnityEngine;

/// <summary>
/// Both Unity callbacks are empty, so the component only marks the prefab.
/// </summary>
public class UserDetailPrefab : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
