/*
 * Init replaces the trigger's click handlers with a single UIManager call:
 * OnClickStartSSkillViewer when _isSSkill is true, OnClickStartSkillViewer otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitDetailSkillViewObject : LanguageUtil
{
	// =====定数・定義=====

	// =====パブリック=====

	// =====プライベート=====
	public UIEventTrigger	eventTrigger;

	// =====ライフサイクル=====
	public void Init (bool _isSSkill)
	{
		eventTrigger.onClick = new List<EventDelegate> (new EventDelegate[] { new EventDelegate (SingleObject<UIManager>.instance, _isSSkill ? "OnClickStartSSkillViewer" : "OnClickStartSkillViewer") });
	}
}
