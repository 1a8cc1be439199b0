using System.Collections;
using SpriteStudioForUnity;
using UnityEngine;

/// <summary>
/// マップオブジェクトスプライト生成: SpriteStudio map objects, loaded as background sprites of
/// SpriteResourceManager.
/// </summary>
public class MapObjSpriteCreate : SingleObject<MapObjSpriteCreate>
{
	/// <summary>
	/// マップオブジェクトIDフォーマット
	/// </summary>
	public static string MapObjFormat { get { return "D4"; } }

	private SpriteResourceManager srm { get { return SingleObject<SpriteResourceManager>.instance; } }

	public void AddLoadList(int mapObjId)
	{
		srm.Add_Bg(mapObjId.ToString(MapObjFormat));
	}

	/// <summary>
	/// Loads every queued map object, then calls back.
	/// </summary>
	public IEnumerator LoadMapObj(System.Action callback)
	{
		IEnumerator routine = srm.Load_Bg();
		while (routine.MoveNext())
			yield return routine.Current;
		if (callback != null)
			callback();
	}

	/// <summary>
	/// Null when the object was not loaded.
	/// </summary>
	public SpriteEffectController CreateMapObj(int mapObjId)
	{
		string name = mapObjId.ToString(MapObjFormat);
		if (!srm.IsBg(name))
			return null;
		SSController ssCtrl = GameObject.Instantiate<SSController>(srm.GetBg(name));
		ssCtrl.name = name;
		SpriteEffectController effect = SpriteResourceManager.CreateControllerObject<SpriteEffectController>(ssCtrl);
		if (effect)
			effect.SetNoCache();
		return effect;
	}
}
