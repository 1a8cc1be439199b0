/*
 * Stores an AnimationEvent in serializable fields: function name, time and its int, float, object
 * and string parameters. The constructor goes through the setter, which copies each value out of
 * the given event. The getter builds a new AnimationEvent from these fields on every read, so
 * changing a returned event does not alter the stored data.
 */
using UnityEngine;
using System;

/// <summary>
/// アニメーションイベントデータ.
/// </summary>
[System.Serializable]
public class StoryDataEvent {
	//ストーリイベントの名前
	public string m_name;
	//ストーリイベントの時間
	public float m_time;
	//アニメーションイベントで使用可能な各Parameter↓↓↓↓↓↓↓↓
	//int型.
	[HideInInspector][SerializeField] private int intParameter;
	//float型.
	[HideInInspector][SerializeField] private float floatParameter;
	//オブジェクト型.
	[HideInInspector][SerializeField] private UnityEngine.Object objectParameter;
	//String型.
	[HideInInspector][SerializeField] private string stringParameter;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public StoryDataEvent(AnimationEvent animeEvent)
	{
		animationEvent = animeEvent;
	}

	/// <summary>
	/// 返すアニメーションイベント.
	/// </summary>
	/// <value>返すアニメーションイベント.</value>
	public AnimationEvent animationEvent
	{
		get
		{
			AnimationEvent animeEvent = new AnimationEvent();
			animeEvent.functionName = m_name;
			animeEvent.time = m_time;
			animeEvent.intParameter = intParameter;
			animeEvent.floatParameter = floatParameter;
			animeEvent.objectReferenceParameter = objectParameter;
			animeEvent.stringParameter = stringParameter;
			return animeEvent;
		}
		set{
			m_name = value.functionName;
			m_time = value.time;
			intParameter = value.intParameter;
			floatParameter = value.floatParameter;
			objectParameter = value.objectReferenceParameter;
			stringParameter = value.stringParameter;
		}
	}
}
