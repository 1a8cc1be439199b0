/*
 * Drives the league battle-confirm button. Start, Update and Initialize all call UpdateButton,
 * which tints and enables or disables the button by maintenance state and season type. It also
 * shows a caution button when the player cannot proceed. The last caution type set decides which
 * dialog OnClickCautionButton opens. Initialize stores the click handler, transit mode and page,
 * copies the parent's layer and fills the winning-streak label.
 */
using UnityEngine;
using System;

public class LeagueConfirmButton : MonoBehaviour
{
	public UISprite bgSprite;
	public UITexture labelTexture;
	public UILabel streakLabel;
	public GameObject streakObject;
	public BoxCollider buttonCollider;
	public TweenColor buttonTween;
	public GameObject cautionButton;
	public TweenAlpha tweenAlpha;

	private Action onClickHandler;
	private CautionType cautionType;
	private TransitMode transitMode;
	private ManagerPageBase mpb;

	/// <summary>
	/// Each value selects a different explanation dialog in OnClickCautionButton.
	/// </summary>
	enum CautionType
	{
		TutorialAchievement,
		NotFight,
		ViolateSpecialRule,
	}

	private ExternalData ed
	{
		get
		{
			return SingleObject<ExternalData>.instance;
		}
	}
	private SceneManager sm
	{
		get
		{
			return SingleObject<SceneManager>.instance;
		}
	}
	
	public void Start()
	{
		UpdateButton();
	}

	void Update()
	{
		UpdateButton();
	}
	
	public void Initialize(Action clickHandler, TransitMode _transitMode, ManagerPageBase mpb)
	{
		onClickHandler = clickHandler;
		gameObject.SetLayerRecursively(transform.parent.gameObject.layer);
		transitMode = _transitMode;
		this.mpb = mpb;
		
		UpdateButton();
		
		var winningStreak = ed.selectedLeagueWinningStreak;
		// The streak object appears only above 1, but the label is filled for any nonzero streak,
		// so a streak of 1 sets text that stays hidden.
		streakObject.gameObject.SetActive(winningStreak > 1);
		streakLabel.text = winningStreak != 0 ? string.Format(ed.GetLanguageData("common_name_734"), winningStreak) : string.Empty;
	}

	public void UpdateButton()
	{
		// Maintenance overrides every season rule: caution and streak are hidden and the button is
		// disabled.
		if(ed.IsLeagueMaintenanceOnlyUseTeam())
		{
			cautionButton.SetActive(false);
			streakObject.SetActive(false);
			SetEnabled(false);
			return;
		}

		SetEnabled(CanBattle());
	}

	private bool CanBattle()
	{
		// Academy needs the beginner achievement. Prelim is blocked once the prelim title or final
		// entry is complete, or when special rules are violated. Final needs final entry, an open
		// final and no violation. Any other season type is enabled. The first two cautions appear
		// only on League_Top; the rule caution appears on any screen.
		switch (ed.GetCurrentLeagueSeasonType(ed.getLeagueOpenData))
		{
			case RTPvPChampSeasonData.SeasonType.Academy:
				if(!ed.isCompleteBeginnerAchievement)
				{
					if(transitMode == TransitMode.League_Top)
					{
						SetCautionButton(CautionType.TutorialAchievement);
					}
					else
					{
						DisableCautionButton();
					}
					return false;
				}
				DisableCautionButton();
				return true;

			case RTPvPChampSeasonData.SeasonType.Prelim:
				if(ed.isCompletePrelimTitle || ed.isCompleteJoinFinal)
				{
					if(transitMode == TransitMode.League_Top)
					{
						SetCautionButton(CautionType.NotFight);
					}
					else
					{
						DisableCautionButton();
					}
					return false;
				}
				if(ed.IsViolateSpecialRules())
				{
					SetCautionButton(CautionType.ViolateSpecialRule);
                    return false;
				}
				DisableCautionButton();
				return true;
			
			case RTPvPChampSeasonData.SeasonType.Final:
				if (ed.isCompleteJoinFinal)
				{
					if (ed.isOpenFinal)
					{
						if(ed.IsViolateSpecialRules())
						{
							SetCautionButton(CautionType.ViolateSpecialRule);
                    		return false;
						}
						DisableCautionButton();
						return true;
					}
					DisableCautionButton();
					return false;
				}
				DisableCautionButton();
				return false;
			
			default:
				DisableCautionButton();
				return true;
		}
	}
	
	//--------------------------------------------------
	// Button_Action
	//--------------------------------------------------
	
	public void OnClickLeagueConfirm()
	{
		if (onClickHandler != null)
		{
			onClickHandler();
		}
	}
	
	private void SetCautionButton(CautionType _cautionType)
	{
		// Because UpdateButton runs every frame, the fade tween restarts only when the caution
		// first appears.
		bool wasActive = cautionButton.activeInHierarchy;
		cautionButton.SetActive(true);
		cautionType = _cautionType;
		if(!wasActive)
		{
			tweenAlpha.Restart();
		}
	}
	
	private void DisableCautionButton()
	{
		cautionButton.SetActive(false);
	}
	
	public void OnClickCautionButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		switch(cautionType)
		{
			case CautionType.TutorialAchievement:
				sm.tm.OpenDescriptionDialog(TransitMode.League_TopNotAchievedDescription);
				break;
			case CautionType.NotFight:
				// The confirm callback is passed straight through, so the dialog continues as soon
				// as it is confirmed.
				SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.LeagueWaitFinishPrelim, delegate(Action callback) { callback(); }, ed.GetPrelimLeagueString(ed.selectedCycleId), ed.GetPrelimTitleString(ed.selectedCycleId));
				break;
			case CautionType.ViolateSpecialRule:
				SingleObject<TutorialManager>.instance.OpenDescriptionDialog(119, delegate()
		            {
						// Replays the violate warnings on the cards only when this button sits on
						// the brigade team screen.
						if (transitMode == TransitMode.League_BrigadeTeam)
						{
							mpb.leaguePageManager.CheckAndPlayViolateAnim();
						}
					}
				);
				break;
			default:
				break;
		}
	}

	//--------------------------------------------------

	private void SetEnabled(bool enabled)
	{
		bgSprite.color = enabled ? Color.white : Color.gray;
		UpdateEnabled(enabled);
	}

	private void UpdateEnabled(bool enabled)
	{
		// These references are optional; each is touched only when assigned.
		if (labelTexture)
		{
			labelTexture.color = enabled ? Color.white : Color.gray;
		}
		
		if (buttonCollider)
		{
			buttonCollider.enabled = enabled;
		}
		
		if (buttonTween)
		{
			buttonTween.enabled = enabled;
		}
	}
}
