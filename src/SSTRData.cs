/*
 * Holds one exported animation's data on a component: its labels, user data entries, controller
 * and length, with a lookup from a label name to its time.
 */
using UnityEngine;

/// <summary>
/// SpriteStudioが出力するアニメーションデータを保存するクラス
/// </summary>
public class SSTRData : MonoBehaviour
{
	/// <summary>
	/// ラベル情報
	/// </summary>
	[System.Serializable]
	public class LabelData
	{
		public string label;
		public float time;
	}

	/// <summary>
	/// ユーザーデータ
	/// </summary>
	[System.Serializable]
	public class UserData
	{
		public string   data;
		public float time;
	}

	//SpriteStudio作成のアニメーションにおいて使用するラベルリストです。
	public LabelData[] labels;
	//ユーザーデータが埋め込まれている時に使用するユーザーデータリストです。
	public UserData[] userdata;
	//アニメーションを再生するコントローラです。
	public RuntimeAnimatorController controller;
	//このアニメーションの再生長さです。
	public float length;

	/// <summary>
	/// ラベル情報を参照して、再生する時間を取得
	/// </summary>
	/// <returns>時間</returns>
	/// <param name="label">ラベル名</param>
	public float GetLabelTime(string label)
	{
		// Scans the labels in order, so the first match wins when a name appears more than once.
		for ( int i = 0 ; i < labels.Length ; i++ )
		{
			// The comparison ignores case, so a label stored as "Start" matches "start".
			if ( 0 == string.Compare( this.labels[i].label , label , true ) )
			{
				return this.labels[i].time;
			}
		}
		// A negative result means no match. SSTRPlayer.PlayStart treats it as the start or the end
		// of the whole animation.
		return -1f;
	}

	public void Free()
	{
		if ( controller != null )
		{
		}
	}
}
