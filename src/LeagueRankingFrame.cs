/*
 * Chooses the sprites for a ranking entry from a frame id. The frame sprite name is the id padded
 * to two digits. Ids 1 to 5 replace the base background with paired left and right rank
 * backgrounds, and ids 3 to 5 also show paired decorations.
 */
using UnityEngine;

[System.Serializable]
public class LeagueRankingFrame
{
	/// <summary>
	/// Indexed by frame id; the null at 0 keeps the plain base background.
	/// </summary>
	private readonly static string[] bgSpriteName = 
	{
		null,
		"common_info_list_inner_bg_01",
		"common_info_list_inner_bg_02",
		"common_info_list_inner_bg_03",
		"common_info_list_inner_bg_04",
		"common_info_list_inner_bg_05"
	};
	
	/// <summary>
	/// Only ids 3 to 5 have decoration sprites; null hides both decorations.
	/// </summary>
	private readonly static string[] decorationSpriteName = 
	{
		null,
		null,
		null,
		"common_info_list_inner_decoration_03",
		"common_info_list_inner_decoration_04",
		"common_info_list_inner_decoration_05"
	};
	
	
	/// <summary>
	/// プレイヤーフレーム画像
	/// </summary>
	public UISprite frame;

	/// <summary>
	/// ベース画像
	/// </summary>
	public UISprite baseBg;
	
	/// <summary>
	/// 順位背景Left画像
	/// </summary>
	public UISprite rankBgLeft;
	
	/// <summary>
	/// 順位背景RIght画像
	/// </summary>
	public UISprite rankbgRight;
	
	/// <summary>
	/// 順位背景装飾Left画像
	/// </summary>
	public UISprite rankDecorationLeft;
	
	/// <summary>
	/// 順位背景装飾Right画像
	/// </summary>
	public UISprite rankDecorationRight;

	/// <summary>
	/// 運営ユーザー背景画像
	/// </summary> 
	public UISprite managementSupportBg;


	/// <summary>
	/// ユーザーフレーム画像設定
	/// </summary>
	/// <param name="_frameId"></param>
	public void SetFrame(uint _frameId = 0)
	{
		// For example, id 4 gives userinfo_list_frame_04.
		frame.spriteName = string.Format("userinfo_list_frame_{0:D2}", _frameId);
		// Ids above 5 are outside both tables, so the lookup throws IndexOutOfRangeException.
		if (bgSpriteName[_frameId] == null)
		{
			baseBg.enabled = true;
			rankBgLeft.enabled = rankbgRight.enabled = false;
		}
		else
		{
			baseBg.enabled = false;
			rankBgLeft.enabled = rankbgRight.enabled = true;
			rankBgLeft.spriteName = rankbgRight.spriteName =  bgSpriteName[_frameId];
		}
		
		if (decorationSpriteName[_frameId] == null)
		{
			rankDecorationLeft.enabled = rankDecorationRight.enabled = false;
		}
		else
		{
			rankDecorationLeft.enabled = rankDecorationRight.enabled = true;
			rankDecorationLeft.spriteName = rankDecorationRight.spriteName = decorationSpriteName[_frameId];
		}
	}
}
