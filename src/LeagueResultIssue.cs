/*
 * Sets the result texture and line sprite from the stored league result. A table maps win, lose
 * and draw to a texture name and a sprite name.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>リーグ大会の結果画面で表示する発行物を管理するクラス</summary>
public class LeagueResultIssue : MonoBehaviour
{
	public TextureString issueTexture;
	public UISprite issueLine;

	static readonly Dictionary<GameConfig.LeagueResultType, string[]> issueTextureName = new Dictionary<GameConfig.LeagueResultType, string[]>() {
		{ GameConfig.LeagueResultType.Win, new [] { "pvp_result_victory_txt", "08_winfude" } },
		{ GameConfig.LeagueResultType.Lose, new [] { "pvp_result_defeat_txt", "08_losefude" } },
		{ GameConfig.LeagueResultType.Draw, new [] { "pvp_result_draw_txt", "08_drawfude" } },
	};

	/// <summary>テクスチャと線の状態を設定する</summary>
	public void Initialize()
	{
		// A result type that is not in the table throws KeyNotFoundException.
		issueTexture.fileName = issueTextureName[SingleObject<ExternalData>.instance.leagueResultData.result][0];
		issueLine.spriteName = issueTextureName[SingleObject<ExternalData>.instance.leagueResultData.result][1];
	}
}
