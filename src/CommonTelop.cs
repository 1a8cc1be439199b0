/*
 * Plays a telop (a background sprite plus a label) by running the inspector-assigned tweens. Awake
 * hides it and applies a default language key, depth 50 and layer 30. Play restarts every tween
 * from its beginning.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// テロップ表示スクリプト.
/// </summary>
public class CommonTelop : MonoBehaviour {

	/// <summary>
	/// テロップの背景と文字のアニメーションを繋げて出した、テロップのセットをCommonTelopに入れとけば、再生してくれるようにしてみた.
	/// </summary>
	[SerializeField]
	UILabel label;
	[SerializeField]
	UISprite sprite;

	public List<UITweener> tweenList = new List<UITweener>();
	
	private ExternalData ed {
		get { return SingleObject<ExternalData>.instance; }
	}

	void Awake () {

		Stop ();

		Initialize ("system_1161", 50,30);
	}

	public void Initialize ( string label, int depth, int layer) {
		if(!string.IsNullOrEmpty(label)) {
			this.label.text = ed.GetLanguageData(label);
		}

		if(!string.IsNullOrEmpty(label)) {
            this.label.text = ed.GetLanguageData(label);
		}

        gameObject.SetLayerRecursively(layer);
		this.sprite.depth = depth;
        // The label sits one depth above the sprite, so the text draws over its background.
        this.label.depth = depth + 1;
	}

	/// <summary>
	/// 再生用の処理.
	/// テロップとしての機能 設定したアニメーションの再生.
	/// </summary>
	public void Play () {
		if( this.tweenList.Count <= 0 ) return;

		this.PlayTween ();
	}

	/// <summary>
	/// 停止用の処理.
	/// テロップとしての機能 設定したアニメーションの停止
	/// </summary>
    public void Stop () {

		this.StopTween ();
		// Only the background sprite is made transparent, and the label is not touched here.
		this.sprite.alpha = 0.0f;
	}

	//tweenの再生
	private void PlayTween () {
		foreach( var tween in tweenList ) {
            // Resetting first makes each Play start from the beginning, even if a tween was
            // mid-run or finished.
            tween.ResetToBeginning();
			tween.enabled = true;
			tween.PlayForward ();
		}
	}

	//tweenの停止
	private void StopTween () {
		foreach( var tween in tweenList ) {
			tween.enabled = false;
		}
	}


}
