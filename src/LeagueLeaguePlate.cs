/*
 * Draws a league plate for a title id. SetLeaguePlate maps the title to a league, colors the
 * league label with that league's gradient, and shows the tween root for leagues 6 and 7. It then
 * picks the sprite and visible labels by plateType. The resolved league id is kept in leagueId,
 * which SetGlossEffect and ResetToBeginningAllTween read later, so those two only act after a
 * plate has been set to league 6 or 7.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// 上位リーグのData
/// </summary>
public class LeagueLeaguePlate : MonoBehaviour
{
	public enum PlateType
	{
		Large,
		Small,
		LargeLeague,
		LargeTitle
	}

	public PlateType plateType;
	public GameObject leaguePlateRoot;
	public UISprite leaguePlateSprite;

	public UILabel leagueLabel;
	public UILabel titleLabel;

	public GameObject tweenRoot;
	public TweenColor tweenColor;
	/// <summary>
	/// When true, Awake hides the sprite and both labels until SetLeaguePlate shows them.
	/// </summary>
	public bool isDefaultDisable = true;

	public LeaguePlateGloss glossEffect1;
	public LeaguePlateGloss glossEffect2;
	/// <summary>
	/// Written by every SetLeaguePlate call and read by the gloss methods.
	/// </summary>
	public uint leagueId;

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
		if (isDefaultDisable)
		{
			leaguePlateSprite.gameObject.SetActive(false);
			leagueLabel.gameObject.SetActive(false);
			titleLabel.gameObject.SetActive(false);
		}
	}

	//--------------------------------------------
	//	リグのプレート
	//--------------------------------------------

	public void SetLeaguePlate(uint seasonId , uint titleId)
	{
		// Forwards only titleId; seasonId does not affect the plate.
		SetLeaguePlate(titleId);
	}

	public void SetLeaguePlate(uint titleId)
	{
		leaguePlateSprite.gameObject.SetActive(true);
		leagueLabel.applyGradient = true;
		//リグの色を変更する処理
		//（リグを取得出来ない時は、白に戻す）
		bool hasTitle = titleId != 0;
		if(titleId == 0)
		{
			// A titleId of 0 is replaced by 1 so a league can still be looked up; the original
			// value is kept in hasTitle for leaguePlateRoot's check.
			titleId = 1;
		}

		// With titleId 0, this lookup runs on title 1, so a league id and texts are still found.
		this.leagueId =  ed.GetLeagueId(titleId);
		RTPvPChampLeagueListData _leagueData = ed.GetLeagueLeagueDataFromLeagueId(this.leagueId);
		if(_leagueData == null)
		{
			// If no league data is found, a default instance stands in so the color code below
			// does not hit null.
			_leagueData = new RTPvPChampLeagueListData();
		}

		switch (leagueId)
		{
			// リーグ毎にプレートの色を変更する
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
				// Leagues 1 to 7 take opaque colors from the league data. Any other id gets fully
				// transparent black for both gradient ends.
				leagueLabel.gradientTop = new Color32((byte)_leagueData.colorGradationTop.r, (byte)_leagueData.colorGradationTop.g, (byte)_leagueData.colorGradationTop.b, 255 );
				leagueLabel.gradientBottom = new Color32((byte)_leagueData.colorGradationBottom.r, (byte)_leagueData.colorGradationBottom.g, (byte)_leagueData.colorGradationBottom.b, 255 );
				break;

			default:
				leagueLabel.gradientTop = new Color32(0, 0, 0, 0);
				leagueLabel.gradientBottom = new Color32(0, 0, 0, 0);
				break;
		}

		switch (leagueId)
		{
			case 6:
			case 7:
				// Only leagues 6 and 7 show the tween root; SetGlossEffect and
				// ResetToBeginningAllTween use the same two ids.
				tweenRoot.SetActive(true);
				break;
			default:
				tweenRoot.SetActive(false);
				break;
		}


		// デフォルト値以外を表示する（titleIdが0を除く
		leaguePlateRoot.SetActive(leagueId != 0 && hasTitle);

		//プレートのラベルとスプライトの変更
		switch (plateType)
		{
		case PlateType.Large:
		// Large and unknown types show both labels with the large sprite. Small shows only the
		// title with the small sprite. LargeLeague shows only the league name, and LargeTitle only
		// the title, both with the large sprite.
		default:
		{
			leagueLabel.gameObject.SetActive(true);
			titleLabel.gameObject.SetActive(true);
			leaguePlateSprite.spriteName  = ed.GetLargeLeaguePlateSpriteName(leagueId);
			break;
		}
		case PlateType.Small:
		{
			leagueLabel.gameObject.SetActive(false);
			titleLabel.gameObject.SetActive(true);
			leaguePlateSprite.spriteName  = ed.GetSmallLeaguePlateSpriteName(leagueId);
			break;
		}
		case PlateType.LargeLeague:
		{
			leagueLabel.gameObject.SetActive(true);
			titleLabel.gameObject.SetActive(false);
			leaguePlateSprite.spriteName  = ed.GetLargeLeaguePlateSpriteName(leagueId);
			break;
		}
		case PlateType.LargeTitle:
		{
			leagueLabel.gameObject.SetActive(false);
			titleLabel.gameObject.SetActive(true);
			leaguePlateSprite.spriteName  = ed.GetLargeLeaguePlateSpriteName(leagueId);
			break;
		}
		}

		// リーグ名の変更
		leagueLabel.text = ed.GetLeagueLeagueText(titleId);
		// The texts use the adjusted titleId, so a title of 0 shows title 1's texts even though
		// the root is hidden.
		titleLabel.text = ed.GetLeagueTitleText(titleId);

	}

	/// <summary>
	/// Changes the stored plateType before redrawing, so later calls without a type keep this
	/// choice.
	/// </summary>
	public void SetLeaguePlate(LeagueLeaguePlate.PlateType plateType, uint seasonId, uint titleId)
	{
		this.plateType = plateType;
		SetLeaguePlate(titleId);
	}

	private class LeagueColor
	{
		public Color to;
		public Color from;

		public LeagueColor(Color to, Color from)
		{
			this.to = to;
			this.from = from;
		}
	}

	public void SetGlossEffect(bool isActive)
	{
		// Acts only for the leagueId from the last SetLeaguePlate call, and skips gloss objects
		// that are null.
		switch (leagueId)
		{
			case 6:
			case 7:
				if(glossEffect1 != null)
				{
					glossEffect1.gameObject.SetActive(isActive);
				}

				if(glossEffect2 != null)
				{
					glossEffect2.gameObject.SetActive(isActive);
				}
				break;
			default:
				break;
		} 
	}

	public void ResetToBeginningAllTween()
	{
		switch (leagueId)
		{
			case 6:
			case 7:
				if(glossEffect1 != null)
				{
					glossEffect1.ResetToBeginningAllTween();
				}

				if(glossEffect2 != null)
				{
					glossEffect2.ResetToBeginningAllTween();
				}
				break;
			default:
				break;
		} 
	}
}
