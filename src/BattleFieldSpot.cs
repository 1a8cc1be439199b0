using UnityEngine;

/// <summary>
/// Spotlight on the field around target: a ring of radius length with a soft edge spot wide,
/// shown while view is set. It darkens the field outside the range the unit may act in.
/// </summary>
public class BattleFieldSpot : MonoBehaviour
{
	[System.NonSerialized]
	public bool view;
	[System.NonSerialized]
	public int renderQueue;
	[System.NonSerialized]
	public Transform target;
	[System.NonSerialized]
	public int length;
	[System.NonSerialized]
	public float spot;

	private UITexture texture;

	private void LateUpdate()
	{
		if (!texture)
		{
			texture = new GameObject("spot", typeof(UITexture)).GetComponent<UITexture>();
			texture.cachedTransform.parent = transform;
			texture.cachedTransform.localScale = Vector3.one;
			texture.cachedGameObject.layer = gameObject.layer;
			texture.mainTexture = Texture2D.whiteTexture;
			texture.color = new Color(0f, 0f, 0f, 0.5f);
		}
		bool show = view && target;
		texture.enabled = show;
		if (show)
		{
			texture.cachedTransform.position = target.position;
			texture.width = texture.height = Mathf.Max(2, (int)((length + spot) * 2f));
		}
	}
}
