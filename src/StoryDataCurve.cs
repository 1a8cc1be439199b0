/*
 * Keeps one serializable curve binding (target path, component type name, property,
 * AnimationCurve) for a story clip. Clone copies the keys into a new AnimationCurve, so editing
 * the copy leaves this one unchanged.
 */
using UnityEngine;
using System;
using System.Reflection;

/// <summary>
/// Story curve data.
/// </summary>
[System.Serializable]
public class StoryDataCurve {

	//キャラの名前.
	public string m_path;
	//コンポーネントタイプ.
	public string m_type;
	//パラメータ指定.
	public string m_property;
	//カーブ.
	public AnimationCurve m_curve;

	//コンポーネントタイプのゲット＆セット.
	public System.Type type
	{
		get
		{
			System.Type newtype = System.Type.GetType( m_type );
			if( newtype == null )
			{
				// Type.ToString yields only the full name, which Type.GetType resolves only in the
				// calling assembly or mscorlib, so the assembly holding Transform is searched
				// next.
				newtype = System.Reflection.Assembly.GetAssembly (typeof (Transform)).GetType (m_type);
			}
			return newtype;
		}
		set{ m_type = value.ToString(); }
	}

	/// <summary>
	/// 複製処理.
	/// </summary>
	public StoryDataCurve Clone()
	{
		//クローン作ってアニメーションカーブの複製も
		StoryDataCurve temp = new StoryDataCurve();
		temp.m_path = m_path;
		temp.type = type;
		temp.m_property = m_property;
		temp.m_curve = new AnimationCurve( m_curve.keys );
		return temp;
	}
}
