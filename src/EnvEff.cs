using UnityEngine;

/// <summary>
/// A scrolling environment panel of a map background (mist, water and the like). scale, vu, vv,
/// mx and my are 16.16 fixed point; blend picks a shader of GetBlendShaderNames.
/// </summary>
[System.Serializable]
public class EnvEff
{
	private static readonly string[] blendShaderNames = { "Unlit/Transparent Colored", "Custom/NT/MinusAddBlend Colored", "NT/Custom/ParticleVtxColor" };

	public int mapObjId;
	public MapObj.Layer layer;
	public int x;
	public int y;
	public int w;
	public int h;
	public int left;
	public int right;
	public int top;
	public int bottom;
	public int scale = 65536;
	public int vu;
	public int vv;
	public int blend;
	public Color32 color = new Color32(255, 255, 255, 255);
	public bool isMove;
	public int mx;
	public int my;
	public int mtx;
	public int mty;
	public int mapPosX;
	public int mapPosY;
	public int mapEndPosX;
	public int mapEndPosY;
	public int startFrame;
	public int endFrame;
	public int moveFrame;
	public float rotationTheta;
	public float rotationSpeed;
	public float rotationAlphaTheta;
	public float rotationAlphaSpeed;

	public static string[] GetBlendShaderNames()
	{
		return blendShaderNames;
	}

	public EnvEff Clone()
	{
		return (EnvEff)MemberwiseClone();
	}

	/// <summary>
	/// The effect as a plain effect map object at its start position.
	/// </summary>
	public MapObj toMapObj()
	{
		MapObj obj = new MapObj();
		obj.mapObjId = mapObjId;
		obj.x = mapPosX;
		obj.y = mapPosY;
		obj.layer = (int)layer;
		obj.isEffect = true;
		return obj;
	}
}
