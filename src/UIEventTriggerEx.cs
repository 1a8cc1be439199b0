/*
 * At Awake, makes sure the object carries a TutorialEventButton component, adding one only when
 * none is present.
 */
using UnityEngine;

/// <summary>
/// 本クラスを削除した場合は、UIRoot配下のButton系にはTutorialEventButtonコンポーネント
/// の追加が必要になります。チュートリアルの為に追加したクラスです。
/// </summary>
public class UIEventTriggerEx : MonoBehaviour {

	/// <summary>
	/// Awake
	/// </summary>
	private void Awake()
	{
		var tutorialButton = GetComponent<TutorialEventButton>();
		if (tutorialButton == null)
		{
			this.gameObject.AddComponent<TutorialEventButton>();
		}
	}
}
