/*
 * Friend-battle button that is active only once ed reports the league tutorial battle complete;
 * the state is set once in Initialize and not refreshed afterward, and clicks go to the stored
 * handler.
 */
using UnityEngine;
using System;

public class LeagueFriendBattleButton : MonoBehaviour
{
	public UISprite friendBattleButton;
	public UITexture friendBattleStringTexture;
	public BoxCollider friendBattleButtonCollider;
	public TweenColor friendBattleButtonTween;

	private Action onClickHandler;

	private ExternalData ed
	{
		get
		{
			return SingleObject<ExternalData>.instance;
		}
	}

	public void Initialize(Action clickHandler)
	{
		onClickHandler = clickHandler;
		SetActive(ed.isCompleteLeagueTutorialBattle);
	}
	
	private void SetActive(bool isEnabled)
	{
		friendBattleButton.color = isEnabled ? Color.white : Color.gray;
		friendBattleStringTexture.color = isEnabled ? Color.white : Color.gray;
		// Disabling the collider blocks taps, and the tween is disabled with it, while the button
		// is grayed.
		friendBattleButtonCollider.enabled = isEnabled;
		friendBattleButtonTween.enabled = isEnabled;
	}

	public void OnClickFriendBattleButton()
	{
		if (onClickHandler != null)
		{
			onClickHandler();
		}
	}
}
