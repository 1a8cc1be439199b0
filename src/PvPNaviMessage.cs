/*
 * Shows the navigator character and message supplied by ed at a fixed 250 by 400 size.
 */
using UnityEngine;

public class PvPNaviMessage : LanguageUtil
{
	public UITexture naviChara;
	public UILabel naviMessage;	

	public void Initialize()
	{
		// Drops the previous texture and material before the new ones are assigned.
		ClearTextrue();

		string message = ed.GetPvPNaviCharaMessage();
		Texture2D tex = ed.GetPvPNaviCharaTexture();

		naviChara.mainTexture = tex;
		naviChara.material = ResourceManager.CreateMaterial( tex );
		naviChara.width = 250;
		naviChara.height = 400;
		naviMessage.text = message;
	}

	public void ClearTextrue()
	{
		naviChara.mainTexture = null;
		naviChara.material = null;
	}
}
