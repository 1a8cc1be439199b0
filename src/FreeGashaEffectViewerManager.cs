//================================================================
//フリーガシャ演出モードの機能を持ったクラス
//ボタン演出のエフェクトを別にプレビュー再生できるマネージャー
//================================================================
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays back the jewel-count tweens of the gasha buttons for preview. Start gathers the tweens,
/// and button handlers request phases that Update applies one step per frame.
/// </summary>
public class FreeGashaEffectViewerManager : MonoBehaviour {
	//======================================================================
	//参照物
	//======================================================================
	public List<GashaButton> gashaButtonList = new List<GashaButton>();
	public UIInput changeAnimationSpeedLabel;
	public UILabel nowPhaseStateLabel;
	//====================================================================
	//チェンジフェーズ状態値
	//ChangePhaseを用いて状態変更することを推奨
	//====================================================================
	private ViewerPhaseType nowPhase = ViewerPhaseType.Reset;
	/// <summary>
	/// nextPhase starts at the enum default, Stop, while nowPhase starts at Reset. The first Update
	/// therefore switches to Stop and writes the stopped text to the label.
	/// </summary>
	private ViewerPhaseType nextPhase;
	
	public enum ViewerPhaseType {
		Stop,		//停止
		Change,		//演出時間変更中
		Play,		//再生中
		Playing,	//再生中
		Reset,		//リセット
	}
	
	//=================================================================================
	//State制御系
	//=================================================================================
	public void ChangePhase(ViewerPhaseType _nextPhase) {
		// This only records the request, which UpdatePhase applies on the next frame. When several
		// requests come in one frame, the last one wins.
		nextPhase = _nextPhase;
	}
	
	//=====================================================================================
	//TweenListをセット
	//=====================================================================================
	private List<UITweener> tweens = new List<UITweener>();
	
	// Use this for initialization
	void Start () {
		foreach(GashaButton g in gashaButtonList) {
			InitializeGashaButton(g);
		}
	}

	/// <summary>
	/// Resets the button to its ten-pull jewel display showing "0". Only tweens enabled at this
	/// point are collected, and each is disabled so it waits for Play.
	/// </summary>
	void InitializeGashaButton(GashaButton button) {
		button.jewelSprits.gameObject.SetActive(true);
		button.bonusSprites.gameObject.SetActive(false);
		button.one.enabled = false;
		button.ten.enabled = true;
		button.firstBonusLabel.SetActive(false);
		button.normalLabel.SetActive(true);
		button.useJewel.text = "0"; 
		UITweener[] tweenList = button.useJewel.GetComponents<UITweener>();
		foreach(UITweener t in tweenList) {
			if(!t.enabled) {
				continue;
			}
			tweens.Add(t);
			t.enabled = false;
		}
	}

	// Update is called once per frame
	void Update () {
		UpdatePhase();
	}

	void UpdatePhase() {
		// A phase requested inside the switch is applied on a later frame. For example, Change
		// moves to Reset and then to Stop over two further frames.
		if(nowPhase == nextPhase) return;
		nowPhase = nextPhase;
		switch(nowPhase) {
		case ViewerPhaseType.Stop:
			break;

		case ViewerPhaseType.Change:
			// With no input field or text that does not parse, the method returns before updating
			// the label and stays in Change. Input "0.5" sets every tween duration to 0.5 and then
			// resets.
			if(changeAnimationSpeedLabel == null) {
				return;
			}
			float speedValue = 0;
			bool result = float.TryParse(changeAnimationSpeedLabel.value, out speedValue);
			if(!result) {
				return;
			}
			foreach(UITweener t in tweens) {
				t.duration = speedValue;
			}
			ChangePhase(ViewerPhaseType.Reset);
			break;
		
		case ViewerPhaseType.Play:
			foreach(UITweener t in tweens) {
				t.enabled = true;
				t.Play();
			}
			ChangePhase(ViewerPhaseType.Playing);
			break;

		
		case ViewerPhaseType.Playing:
			break;
			
		// Rewinds every tween to its start and disables it, so nothing moves until the next Play.
		case ViewerPhaseType.Reset:
			foreach(UITweener t in tweens) {
				t.ResetToBeginning();
				t.enabled = false;	
			}
			ChangePhase(ViewerPhaseType.Stop);
			break;
		}
		nowPhaseStateLabel.text = GetNowPhaseText();
	}

	string GetNowPhaseText() {
		switch(nowPhase) {
		case ViewerPhaseType.Change:
			return "演出速度切り替え中";
			
		case ViewerPhaseType.Play:
			return "再生開始";
			
		case ViewerPhaseType.Playing:
			return "再生中";
			
		case ViewerPhaseType.Reset:
			return "初期化中";
		
		case ViewerPhaseType.Stop:
			return "停止中";
		}
		// Returned only for a value outside the five defined phases.
		return "例外発生";
	}
	
	public void OnPressChangeAnimationSpeed() {
		ChangePhase(ViewerPhaseType.Change);
	}

	public void OnPressAnimationPlay() {
		ChangePhase(ViewerPhaseType.Play);
	}
	
	/// <summary>
	/// The stop button requests Reset rather than Stop, so the tweens are rewound before the viewer
	/// settles in Stop.
	/// </summary>
	public void OnPressAnimationStop() {
		ChangePhase(ViewerPhaseType.Reset);
	}
}
