/*
 * Shows a row of small notice icons and animates them, keeping the icons that are switched on in
 * `items`. Each Set…Icon call adds or removes its icon from `items` and shows or hides its
 * GameObject. Init must run after those calls to start the tweens. With two or more icons, only
 * one is visible at a time, and each finished tween calls back to advance to the next icon. With a
 * single icon, it loops its position, scale and color tweens with alpha turned off.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NoticeItemController : MonoBehaviour {

	public NoticeItem			tokkouIcon;

	public NoticeItem			cSkillIcon;

	public NoticeItem			blazingIcon;

	public NoticeItem			revertIcon;

	public NoticeItem			luckAblityIcon;

	[System.NonSerialized]
	public int					currentIdx = 0;

	[System.NonSerialized]
	public List<NoticeItem>		items = new List<NoticeItem>();

	public void TweenOnFinishedMultiItem() {
		items[currentIdx].gameObject.SetActive(false);
		// Wraps around to the first icon, e.g. with 3 items an index of 2 becomes (2 + 1) % 3 = 0.
		// Init only wires this callback when there are at least two items, so the modulo never
		// divides by zero from that path.
		currentIdx = (currentIdx + 1) % items.Count;
		items[currentIdx].gameObject.SetActive(true);
		
		items[currentIdx].RestartTweenPosition();
		items[currentIdx].RestartTweenScale();
		items[currentIdx].RestartTweenColor();
		items[currentIdx].RestartTweenAlpha();
	}

	/// <summary>
	/// Leaves out the alpha tween because Init disables it for a lone icon, so the icon stays fully
	/// visible while it loops.
	/// </summary>
	public void TweenOnFinishedOneItem() {
		items[currentIdx].RestartTweenPosition();
		items[currentIdx].RestartTweenScale();
		items[currentIdx].RestartTweenColor();
	}

	public void Init() {
		int itemCount	= items.Count;

		currentIdx = 0;
		for (int i = 0; i < itemCount; ++i) {
			if (itemCount > 1) {
				// Every item gets the same callback, so whichever icon's tween finishes first
				// advances the cycle.
				items[i].SetOnFinishedMultiItem(new EventDelegate(this, "TweenOnFinishedMultiItem"));
				items[i].EnableTweenAlpha();

				if (i == 0) {
					items[i].gameObject.SetActive(true);
					items[i].RestartTweenScale();
					items[i].RestartTweenAlpha();
					items[i].RestartTweenColor();
					items[i].RestartTweenPosition();
				}
				else {
					// Icons after the first start hidden and are shown one by one by
					// TweenOnFinishedMultiItem.
					items[i].gameObject.SetActive(false);
				}
			}
			else {
				items[i].SetOnFinishedOneItem(new EventDelegate(this, "TweenOnFinishedOneItem"));
				items[i].DisableTweenAlpha();
				items[i].RestartTweenScale();
				items[i].RestartTweenColor();
				items[i].RestartTweenPosition();
			}
		}
	}

	public void Clear() {
		items.Clear();
	}

	public void ChangeGrayOutMode(bool isGray) {
		int itemCount = items.Count;

		for (int i = 0; i < itemCount; ++i) {
			items[i].ChangeGrayOutMode(isGray);
		}
	}

	public void SetTokkouIcon(bool isActive) {
		if (isActive) {
			// The Contains check stops the same icon from being added twice, which would show it
			// twice in each cycle.
			if (items.Contains(tokkouIcon) == false) {
				items.Add(tokkouIcon);
			}
		}
		else {
			if (items.Contains(tokkouIcon) == true) {
				items.Remove(tokkouIcon);
			}
		}
		tokkouIcon.gameObject.SetActive(isActive);
	}

	public void SetCSkillIcon(bool isActive) {
		if (isActive) {
			if (items.Contains(cSkillIcon) == false) {
				items.Add(cSkillIcon);
			}
		}
		else {
			if (items.Contains(cSkillIcon) == true) {
				items.Remove(cSkillIcon);
			}
		}
		cSkillIcon.gameObject.SetActive(isActive);
	}

	public void SetBlazingIcon(bool isActive) {
		if (isActive) {
			if (items.Contains(blazingIcon) == false) {
				items.Add(blazingIcon);
			}
		}
		else {
			if (items.Contains(blazingIcon) == true) {
				items.Remove(blazingIcon);
			}
		}
		blazingIcon.gameObject.SetActive(isActive);
	}

	public void SetRevertIcon(bool isActive) {
		if (isActive) {
			if (items.Contains(revertIcon) == false) {
				items.Add(revertIcon);
			}
		}
		else {
			if (items.Contains(revertIcon) == true) {
				items.Remove(revertIcon);
			}
		}
		revertIcon.gameObject.SetActive(isActive);
	}

	public void SetLuckAblityIcon(bool isActive) {
		if (isActive) {
			if (items.Contains(luckAblityIcon) == false) {
				items.Add(luckAblityIcon);
			}
		}
		else {
			if (items.Contains(luckAblityIcon) == true) {
				items.Remove(luckAblityIcon);
			}
		}
		luckAblityIcon.gameObject.SetActive(isActive);
	}

	public void SetLuck(bool isLuckUp) {
		// Toggles one sub-element inside the luck/ability icon; the slot is chosen by an index
		// constant on LuckAbilityItem.
		luckAblityIcon.switchingUI[LuckAbilityItem.LuckUpIndex].gameObject.SetActive(isLuckUp);
	}

	public void SetAbility(bool isAbilityUp) {
		luckAblityIcon.switchingUI[LuckAbilityItem.AbilityUpIndex].gameObject.SetActive(isAbilityUp);
	}

	public void Disable() {
		tokkouIcon.gameObject.SetActive(false);
		cSkillIcon.gameObject.SetActive(false);
		blazingIcon.gameObject.SetActive(false);
		revertIcon.gameObject.SetActive(false);
		luckAblityIcon.gameObject.SetActive(false);
		// Empties `items` after hiding the icons, so Init must follow new Set…Icon calls before
		// any tween callback fires again.
		Clear();
	}
}
