/*
 * Shows a league icon sprite. It stays hidden until SetLeagueIcon picks a large or small sprite
 * name for the league id, based on iconType.
 */
using UnityEngine;



/// <summary>
/// 上位リーグのData
/// </summary>

public class LeagueLeagueIcon : MonoBehaviour
{
	public enum IconType
	{
		Large,
		Small
	}
	
	public IconType iconType;

	public UISprite leagueIconSprite;

	// プロパティ ******************************
	private ExternalData ed
	{
		get
		{
			return SingleObject<ExternalData> .instance;
		}
	}

	//--------------------------------------------
	//	初期化
	//--------------------------------------------
	void Awake()
	{
		// Hidden until SetLeagueIcon is called.
		leagueIconSprite.gameObject.SetActive(false);
	}

	//--------------------------------------------
	//	リグアイコン
	//--------------------------------------------

	public void SetLeagueIcon(uint seasonId , uint leagueId)
	{
		leagueIconSprite.gameObject.SetActive(true);

		switch (iconType)
		{
		case IconType.Large:
		// Any value other than Small falls back to the large sprite.
		default:
			leagueIconSprite.spriteName  = ed.GetLargeLeagueIconSpriteName(leagueId);
			break;
		case IconType.Small:
			leagueIconSprite.spriteName  = ed.GetSmallLeagueIconSpriteName(leagueId);
			break;
		}

		// Resizes the sprite for the newly chosen sprite name.
		leagueIconSprite.MakePixelPerfect();
	}

	public void SetDepth(int depth)
	{
		this.leagueIconSprite.depth = depth;
	}

}
