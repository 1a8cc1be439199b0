/*
 * Spawns maxClouds copies of the cloud prefab under root on Awake and gives each the shared band
 * size, duration range and scale range. A copy without HomeCloud is left unconfigured, and a zero
 * or negative count spawns nothing.
 */
using UnityEngine;

public class HomeCloudManager : MonoBehaviour
{
	public GameObject root;
	public GameObject homeCloudPrefab;
	public int maxClouds;
	public float width;
	public float height;
	public float minDuration;
	public float maxDuration;
	public float minScale;
	public float maxScale;

	// ============================================================================
	// Unity events
	// ============================================================================

	protected virtual void Awake()
	{
		for (int i=0; i<maxClouds; ++i)
		{
			GameObject go = NGUITools.AddChild(root, homeCloudPrefab);
			HomeCloud cloud = go.GetComponent<HomeCloud>();
			if (cloud != null)
			{
				cloud.SetCloud(width, height, minDuration, maxDuration, minScale, maxScale);
			}
		}
	}

	protected virtual void Update()
	{

	}
}
