/*
 * Plain serializable description of one story element: type name, visibility, rotation, depth,
 * alpha, two-value position, scale and size arrays, three color values, plus its audio entries and
 * animation curves. The label, texture and sprite subclasses add no fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ストーリーデモの要素データ.
/// </summary>
[System.Serializable]
public class StoryDemoScript {
	public string type;
	public bool active;
	public float rotation;
	public float depth;
	public float alpha;
	public float[] position = new float[2];
	public float[] scale = new float[2];
	public float[] size = new float[2];
	public float[] color = new float[3];
	public List<StoryAudioParam> audio = new List<StoryAudioParam>();
	public List<StoryDataCurve> anime = new List<StoryDataCurve>();
}

/// <summary>
/// ラベルの要素データ.
/// </summary>
public class StoryLabelScript : StoryDemoScript {
}

/// <summary>
/// テクスチャの要素データ.
/// </summary>
public class StoryTextureScript : StoryDemoScript {
}

/// <summary>
/// スプライトの要素データ.
/// </summary>
public class StorySpriteScript : StoryDemoScript {
}
