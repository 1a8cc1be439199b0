/*
 * Arena tile on the home roll list. On initialization it adds a PvP campaign badge under
 * campainParent. A click plays the mode-change sound and opens the arena through UIManager, unless
 * the tutorial is running and isOn is false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HomeListItemPvP : HomeListItem
{

	public GameObject campainParent;
	private CampaignItemController campaignController;

	public override HomeListItem.ItemType GetItemType()
	{
		return ItemType.Arena;
	}

	// ------------------------------------------------------
	ExternalData ed { get { return SingleObject<ExternalData> .instance; } }
	UIManager um { get { return SingleObject<UIManager>.instance; } }
	// ------------------------------------------------------

	void Start ()
	{
	}

	void End ()
	{
	
	}

	public override void Initialize (HomeRollListAdviser _rollListAdviser, HomeManager _hm)
	{
		base.Initialize (_rollListAdviser, _hm);

		hm.cm.campaignUIManager.CreateCampainItem (ref campaignController, CampaignUIManager.CampaignType.PvP, campainParent.transform);
	}

	/// <summary>
	/// Fades each label and its matching sprite in by 0.1 alpha per frame, holds for 60 frames,
	/// then fades them out. It moves on to the next pair and starts over after the last pair, with
	/// no end. The sprite list must have at least as many entries as the label list, because both
	/// are indexed by i; null entries are skipped.
	/// </summary>
	IEnumerator LoopFadeLabels (List<UILabel> _labelList, List<UISprite> _spriteList)
	{
		float vary = 0.1f;

		while (true)
		{
			for (int i = 0; i < _labelList.Count; i++)
			{
				float alpha = 0;

				var continueLoop = true;

				while (continueLoop)
				{
					alpha += vary;

					if (alpha > 1.0f)
					{
						alpha = 1.0f;
						continueLoop = false;
					}

					if (_labelList [i] != null)
					{
						_labelList [i].alpha = alpha;
					}

					if (_spriteList [i] != null)
					{
						_spriteList [i].alpha = alpha;
					}

					yield return null;
				}

				for (int wait = 0; wait < 60; wait++)
				{
					yield return null;
				}

				continueLoop = true;

				while (continueLoop)
				{
					alpha -= vary;

					if (alpha < 0.0f)
					{
						alpha = 0f;
						continueLoop = false;
					}

					if (_labelList [i] != null)
					{
						_labelList [i].alpha = alpha;
					}

					if (_spriteList [i] != null)
					{
						_spriteList [i].alpha = alpha;
					}

					yield return null;
				}
			}
		}
	}

	public void OnClickPvP ()
	{
		if (SingleObject<ExternalData> .instance.isNowTutorialPlay && !isOn)
		{
			return;
		}

		SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		um.OnClickArena ();
	}
}
