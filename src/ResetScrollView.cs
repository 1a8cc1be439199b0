/*
 * Each time the object is enabled, this stops any running SpringPanel on the scroll view and then
 * resets its position.
 */
using UnityEngine;

public class ResetScrollView : MonoBehaviour {

	public UIScrollView scrollView;

	public void OnEnable(){

		if(scrollView != null){
			SpringPanel sp = scrollView.GetComponent<SpringPanel>();
			if(sp != null){
				sp.enabled = false;
			}

			scrollView.ResetPosition();
		}
	}

}
