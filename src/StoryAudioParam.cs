using UnityEngine;
using System;

/// <summary>
/// ストーリーのオーディオパラメータ.
/// </summary>
[System.Serializable]
public class StoryAudioParam {
	//再生済みフラグ
	[System.NonSerialized]
	public bool isPlay;
	//再生開始フレーム
	public int time;
	//ループ再生フラグ
	public bool isLoop;
	//オーディオ名
	public string audioName = string.Empty;
	//音量
	public float volume = 0.25f;
	//SEかどうか
	public bool isSe = true;
}
