using UnityEngine;

/// <summary>
/// チュートリアル中のタッチ判定: a touch on the hole moves the tutorial's touch event on.
/// </summary>
public class TutorialCollider : MonoBehaviour
{
	public void SetCollider(Rect hole)
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null)
		{
			box = gameObject.AddComponent<BoxCollider>();
		}
		box.center = new Vector3(hole.x, hole.y, 0f);
		box.size = new Vector3(hole.width, hole.height, 1f);
	}

	// NGUI のクリックイベント
	private void OnClick()
	{
		if (SingleObject<TutorialManager>.isInstance && SingleObject<TutorialManager>.instance.tpm != null)
		{
			SingleObject<TutorialManager>.instance.tpm.OnClickTouchEvent();
		}
	}
}
