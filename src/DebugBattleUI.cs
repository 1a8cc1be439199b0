/*
 * Hides the debug battle root and its window sprite as soon as the component starts.
 */
using UnityEngine;

public class DebugBattleUI : MonoBehaviour
{
	[SerializeField] private Transform root;
	[SerializeField] private UIAtlas commonAtlas;
	[SerializeField] private UISprite window;

	void Start()
	{
		root.gameObject.SetActive(false);
		window.cachedGameObject.SetActive(false);
	}
}
