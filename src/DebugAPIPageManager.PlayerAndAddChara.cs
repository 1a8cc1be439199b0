/*
 * Debug-menu handlers that edit the player's data through server requests: item counts, stamina,
 * rank, experience, list limits and characters. Most click handlers play the select sound, then
 * either open an input window and move the page state machine to its input state, or send a
 * request through nm and show a result dialog from the response callback. Closing that dialog
 * returns to a fixed page. The shared fields itemType and presentType are set by the selection
 * handlers and read later by the OK handlers, so selection must happen before confirmation.
 * presentType 0 changes data directly, and 1 sends the same grant to the present box through
 * ExecAddBox; multi-step edits run as coroutines or chained callbacks that send one request at a
 * time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class DebugAPIPageManager : ManagerPageBase
{
	/// <summary>
	/// Starts the AutoAddFriends coroutine with a count of 5; the handler below passes 10 instead.
	/// </summary>
	public void OnClickAutoAdd5Friends()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		base.StartCoroutine(this.AutoAddFriends(5));
	}

	public void OnClickAutoAdd10Friends()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		base.StartCoroutine(this.AutoAddFriends(10));
	}

	public void OnClickModItem()
	{
		// Resets the page to direct-edit mode: presentType 0 makes OnClickModItemInputOK call
		// ModItem rather than ExecAddBox, and the character and ticket options are hidden while
		// the max option is shown.
		this.OnClickButton_Type = 0;
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.presentType = 0u;
		this.dataPageModItemSelect.character.SetActive(false);
		this.dataPageModItemSelect.gashaTicket.SetActive(false);
		this.dataPageModItemSelect.max.SetActive(true);
		this.sm.TransitTo(TransitMode.Debug_ModItemSelect, false, false);
	}

	public void OnClickModItemSelectJewel()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		// itemType stays in the field until OnClickModItemInputOK reads it, and the input window
		// is prefilled with the value currently held. The sibling handlers below follow the same
		// pattern with their own type codes and current values.
		this.itemType = 2u;
		this.dataPageModItemInputWindow.itemNumInput.value = this.ed.getPlayerJewel.ToString();
		this.pageModItemInputWindow.Open();
		this.sm.TransitTo(TransitMode.Debug_ModItemInput, false, false);
	}

	public void OnClickModItemSelectGem()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.itemType = 3u;
		this.dataPageModItemInputWindow.itemNumInput.value = this.ed.userInfo.playerData.u_status.jewel_normal.ToString();
		this.pageModItemInputWindow.Open();
		this.sm.TransitTo(TransitMode.Debug_ModItemInput, false, false);
	}

	public void OnClickModItemSelectRareGem()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.itemType = 4u;
		this.dataPageModItemInputWindow.itemNumInput.value = this.ed.userInfo.playerData.u_status.jewel_rare.ToString();
		this.pageModItemInputWindow.Open();
		this.sm.TransitTo(TransitMode.Debug_ModItemInput, false, false);
	}

	public void OnClickModItemSelectSpecialGem()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.itemType = 5u;
		this.dataPageModItemInputWindow.itemNumInput.value = this.ed.userInfo.playerData.u_status.jewel_special.ToString();
		this.pageModItemInputWindow.Open();
		this.sm.TransitTo(TransitMode.Debug_ModItemInput, false, false);
	}

	public void OnClickModItemSelectCoin()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.itemType = 6u;
		this.dataPageModItemInputWindow.itemNumInput.value = this.ed.getPlayerCoin.ToString();
		this.pageModItemInputWindow.Open();
		this.sm.TransitTo(TransitMode.Debug_ModItemInput, false, false);
	}

	public void OnClickModItemSelectFriendPoint()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.itemType = 7u;
		this.dataPageModItemInputWindow.itemNumInput.value = this.ed.getFriendPoint.ToString();
		this.pageModItemInputWindow.Open();
		this.sm.TransitTo(TransitMode.Debug_ModItemInput, false, false);
	}

	public void OnClickModItemSelectCharacter()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		// No input window here: the type is stored and the character page takes over, where
		// OnClickAddCharaStart builds the request.
		this.itemType = 1u;
		this.sm.TransitTo(TransitMode.Debug_AddChara, false, false);
	}

	public void OnClickModItemSelectGashaTicket()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.itemType = 8u;
		// The field is prefilled with 0 because no current ticket count is read; in present-box
		// mode the entered number is applied to every ticket entry.
		this.dataPageModItemInputWindow.itemNumInput.value = "0";
		this.pageModItemInputWindow.Open();
		this.sm.TransitTo(TransitMode.Debug_ModItemInput, false, false);
	}

	public void OnClickModItemSelectNekoBaaCoin()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		// Only changes page; itemType is left as it was.
		this.sm.TransitTo(TransitMode.Debug_NekoBaaCoinInputWindow, false, false);
	}

	public void OnClickModItemSelectMax()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		// The confirm delegate starts ModItemMax; the cancel delegate returns to the selection
		// page without sending anything.
		this.OpenCommonDialog(string.Empty, "アイテム数を以下の数値に設定します\n\n・忍石：9999\n・両：99999999\n・フレンドポイント：999\n\nよろしいですか？", delegate
		{
			base.StartCoroutine(this.ModItemMax());
		}, delegate
		{
			this.sm.TransitTo(TransitMode.Debug_ModItemSelect, false, false);
		}, true);
	}

	private IEnumerator ModItemMax()
	{
		// Pairs of item type code and target count, sent in this order; the numbers match those
		// listed in the confirmation dialog.
		uint[][] modItemData = new uint[][]
		{
			new uint[]
			{
				2u,
				9999u
			},
			new uint[]
			{
				6u,
				99999999u
			},
			new uint[]
			{
				7u,
				999u
			}
		};
		int count = 0;
		// doConnect and count are captured by the response callback, which is how the loop learns
		// that a reply arrived: doConnect stays false while a request is in flight, and the
		// callback sets it back to true and advances count.
		bool doConnect = true;
		while (count < modItemData.Length)
		{
			if (doConnect)
			{
				doConnect = false;
				this.nm.ModItem(modItemData[count][0], modItemData[count][1], delegate(Net.CommonData res)
				{
					StatusCode status_code = (StatusCode)res.status_code;
					// A failure only shows a dialog; count still advances, so the remaining items
					// are still sent.
					if (status_code != StatusCode.OK)
					{
						this.OpenConfirmDialog(string.Empty, "アイテム数の更新に失敗しました", delegate
						{
						}, true);
					}
					doConnect = true;
					count++;
				});
				// After a send, the coroutine waits one second, then polls once per frame until
				// the callback sets doConnect. For example, three entries take at least three
				// seconds before the final dialog appears.
				yield return new WaitForSeconds(1f);
			}
			else
			{
				yield return null;
			}
		}
		this.OpenConfirmDialog(string.Empty, "アイテム数を更新しました", delegate
		{
			this.sm.TransitTo(TransitMode.Debug_ModItemSelect, false, false);
		}, true);
		yield break;
	}

	public void OnClickModItemInputOK()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		// presentType 0 sends ModItem with the entered number, 1 builds a present-box grant, and
		// any other value does nothing.
		uint num = this.presentType;
		if (num != 0u)
		{
			if (num == 1u)
			{
				Dictionary<string, Net.EventInfoData> dictionary = new Dictionary<string, Net.EventInfoData>();
				uint num2 = 1u;
				// For type 8, one entry is built for each ticket returned by
				// GetGashaTicketExpireDatas. Each entry gets the same entered number and its own
				// g_ticket_id, with seq 1, 2, 3 and so on as the dictionary key. With no tickets,
				// the dictionary stays empty and ExecAddBox still sends it.
				if (this.itemType == 8u)
				{
					Net.GashaTicketExpireData[] gashaTicketExpireDatas = this.ed.nm.startUpData.GetGashaTicketExpireDatas();
					int i = 0;
					while (i < gashaTicketExpireDatas.Length)
					{
						Net.GashaTicketExpireData gashaTicketExpireData = gashaTicketExpireDatas[i];
						Net.EventInfoData eventInfoData = new Net.EventInfoData();
						eventInfoData.seq = num2;
						eventInfoData.type = this.itemType;
						eventInfoData.num = this.pageModItemInputWindow.InputedNumber;
						// The character fields get base values even though this entry is not a
						// character.
						eventInfoData.chara_id = 1u;
						eventInfoData.chara_level = 1u;
						eventInfoData.skill_level = 1u;
						eventInfoData.ability_count = 0u;
						eventInfoData.luck = 1u;
						eventInfoData.plus_s = 0u;
						eventInfoData.plus_a = 0u;
						eventInfoData.plus_d = 0u;
						eventInfoData.g_ticket_id = gashaTicketExpireData.g_ticket_id;
						dictionary.Add(eventInfoData.seq.ToString(), eventInfoData);
						num2 += 1u;
						i++;
					}
				}
				else
				{
					// Any other type is a single entry with seq 1.
					Net.EventInfoData eventInfoData2 = new Net.EventInfoData();
					eventInfoData2.seq = 1u;
					eventInfoData2.type = this.itemType;
					eventInfoData2.num = this.pageModItemInputWindow.InputedNumber;
					eventInfoData2.chara_id = 1u;
					eventInfoData2.chara_level = 1u;
					eventInfoData2.skill_level = 1u;
					eventInfoData2.ability_count = 0u;
					eventInfoData2.luck = 1u;
					eventInfoData2.plus_s = 0u;
					eventInfoData2.plus_a = 0u;
					eventInfoData2.plus_d = 0u;
					dictionary.Add(eventInfoData2.seq.ToString(), eventInfoData2);
				}
				this.ExecAddBox(dictionary, TransitMode.Debug_SystemAPI);
			}
		}
		else
		{
			// Direct mode: a single ModItem request with the stored type and the entered number;
			// both outcomes return to the selection page.
			this.nm.ModItem(this.itemType, this.pageModItemInputWindow.InputedNumber, delegate(Net.CommonData res)
			{
				StatusCode status_code = (StatusCode)res.status_code;
				if (status_code != StatusCode.OK)
				{
					this.OpenConfirmDialog(string.Empty, "アイテムの所持数更新に失敗しました", delegate
					{
						this.sm.TransitTo(TransitMode.Debug_ModItemSelect, false, false);
					}, true);
				}
				else
				{
					this.OpenConfirmDialog(string.Empty, "アイテムの所持数を更新しました", delegate
					{
						this.sm.TransitTo(TransitMode.Debug_ModItemSelect, false, false);
					}, true);
				}
			});
		}
	}

	public void OnClickModStamina()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		// Prefilled with the current stamina; OnClickStaminaInputOK reads the number parsed by the
		// window.
		this.dataPageStaminaInputWindow.staminaInput.value = this.ed.getStamina.ToString();
		this.pageStaminaInputWindow.Open();
		this.sm.TransitTo(TransitMode.Debug_StaminaInput, false, false);
	}

	public void OnClickStaminaInputOK()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		// Both outcomes return to the player page, and only the dialog text differs; the rank and
		// exp handlers below work the same way.
		this.nm.ModStamina(this.pageStaminaInputWindow.InputedStamina, delegate(Net.CommonData res)
		{
			StatusCode status_code = (StatusCode)res.status_code;
			if (status_code != StatusCode.OK)
			{
				this.OpenConfirmDialog(string.Empty, "スタミナ更新に失敗しました", delegate
				{
					this.sm.TransitTo(TransitMode.Debug_PlayerAPI, false, false);
				}, true);
			}
			else
			{
				this.OpenConfirmDialog(string.Empty, "スタミナを更新しました", delegate
				{
					this.sm.TransitTo(TransitMode.Debug_PlayerAPI, false, false);
				}, true);
			}
		});
	}

	public void OnClickModPlayerRank()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.dataPagePlayerRankInputWindow.playerRankInput.value = this.ed.getPlayerRank.ToString();
		this.pagePlayerRankInputWindow.Open();
		this.sm.TransitTo(TransitMode.Debug_PlayerRankInput, false, false);
	}

	public void OnClickModPlayerRankInputOk()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.nm.ModPlayerRank(this.pagePlayerRankInputWindow.InputedPlayerRank, delegate(Net.CommonData res)
		{
			StatusCode status_code = (StatusCode)res.status_code;
			if (status_code != StatusCode.OK)
			{
				this.OpenConfirmDialog(string.Empty, "忍ランク更新に失敗しました", delegate
				{
					this.sm.TransitTo(TransitMode.Debug_PlayerAPI, false, false);
				}, true);
			}
			else
			{
				this.OpenConfirmDialog(string.Empty, "忍ランクを更新しました", delegate
				{
					this.sm.TransitTo(TransitMode.Debug_PlayerAPI, false, false);
				}, true);
			}
		});
	}

	public void OnClickAddPlayerExp()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		// Unlike the stamina and rank windows, the exp window opens without a prefilled value.
		this.pageAddExpInputWindow.Open();
		this.sm.TransitTo(TransitMode.Debug_AddExpInput, false, false);
	}

	public void OnClickAddPlayerExpInputOk()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.nm.AddPlayerExp(this.pageAddExpInputWindow.InputedAddExp, delegate(Net.CommonData res)
		{
			StatusCode status_code = (StatusCode)res.status_code;
			if (status_code != StatusCode.OK)
			{
				this.OpenConfirmDialog(string.Empty, "プレイヤー経験値加算に失敗しました", delegate
				{
					this.sm.TransitTo(TransitMode.Debug_PlayerAPI, false, false);
				}, true);
			}
			else
			{
				this.OpenConfirmDialog(string.Empty, "プレイヤー経験値を加算しました", delegate
				{
					this.sm.TransitTo(TransitMode.Debug_PlayerAPI, false, false);
				}, true);
			}
		});
	}

	public void OnClickExtendList()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.sm.TransitTo(TransitMode.Debug_ListExtendSelect, false, false);
	}

	public void OnClickExtendCharaList()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		// The page receives the list name, the current add limit and the shop request method as a
		// delegate, so one page serves both lists; the friend-list handler passes its own pair.
		this.pageListExtending.Open("キャラクターリスト", this.ed.getCharaListAddLimit, new Action<Action<Net.CommonData>>(this.nm.ShopCharaList));
	}

	public void OnClickExtendFriendList()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.pageListExtending.Open("フレンドリスト", this.ed.getFriendListAddLimit, new Action<Action<Net.CommonData>>(this.nm.ShopFriendList));
	}

	public void OnClickPlayerBitthDayReset()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		// The reset runs only when the second dialog closes, after the confirmation, and no server
		// request is made here. Cancel returns to the player page with nothing changed.
		this.OpenCommonDialog(string.Empty, "生年月日をリセットします\nよろしいですか？", delegate
		{
			this.OpenConfirmDialog(string.Empty, "生年月日をリセットしました", delegate
			{
				this.ed.userInfo.ResetBirthDay();
				this.sm.TransitTo(TransitMode.Debug_PlayerAPI, false, false);
			}, false);
		}, delegate
		{
			this.sm.TransitTo(TransitMode.Debug_PlayerAPI, false, false);
		}, true);
	}

	public void OnClickMaximizePlayerData()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.OpenCommonDialog(string.Empty, "忍ランク・両・忍宝石を最大に設定します\nよろしいですか？", delegate
		{
			base.StartCoroutine(this.MaximizePlayerData());
		}, delegate
		{
			this.sm.TransitTo(TransitMode.Debug_PlayerAPI, false, false);
		}, true);
	}

	private IEnumerator MaximizePlayerData()
	{
		// Same one-at-a-time sequencing as ModItemMax, without the third entry.
		uint[][] modItemData = new uint[][]
		{
			new uint[]
			{
				2u,
				9999u
			},
			new uint[]
			{
				6u,
				99999999u
			}
		};
		int count = 0;
		bool doConnect = true;
		while (count < modItemData.Length)
		{
			if (doConnect)
			{
				doConnect = false;
				this.nm.ModItem(modItemData[count][0], modItemData[count][1], delegate(Net.CommonData res)
				{
					StatusCode status_code = (StatusCode)res.status_code;
					if (status_code != StatusCode.OK)
					{
						this.OpenConfirmDialog(string.Empty, "アイテム数の更新に失敗しました", delegate
						{
							this.sm.TransitTo(TransitMode.Debug_PlayerAPI, false, false);
						}, true);
					}
					doConnect = true;
					count++;
				});
				yield return new WaitForSeconds(1f);
			}
			else
			{
				yield return null;
			}
		}
		// The rank request is sent only after the item loop ends, using the rank returned by
		// GetLastRank.
		this.nm.ModPlayerRank((uint)this.ed.GetLastRank().rank, delegate(Net.CommonData res)
		{
			StatusCode status_code = (StatusCode)res.status_code;
			if (status_code != StatusCode.OK)
			{
				this.OpenConfirmDialog(string.Empty, "忍ランク更新に失敗しました", delegate
				{
					this.sm.TransitTo(TransitMode.Debug_PlayerAPI, false, false);
				}, true);
			}
		});
		// The final dialog opens after a fixed one-second wait rather than from the rank callback.
		yield return new WaitForSeconds(1f);
		this.OpenConfirmDialog(string.Empty, "忍ランク・両・忍宝石を最大に設定しました", delegate
		{
			this.sm.TransitTo(TransitMode.Debug_PlayerAPI, false, false);
		}, false);
		yield break;
	}

	public void OnClickAddChara()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		// presentType 0 makes OnClickAddCharaStart grant directly; the ex-limit handler below does
		// the same for its page.
		this.presentType = 0u;
		this.sm.TransitTo(TransitMode.Debug_AddChara, false, false);
	}

	public void OnClickAddExLimitChara()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.presentType = 0u;
		this.sm.TransitTo(TransitMode.Debug_AddExLimitChara, false, false);
	}

	public void OnClickAddCharaStart()
	{
		// The unit is looked up by the chosen chara_id in Normal battle mode; if no unit is found,
		// the method returns with no sound and no dialog.
		Unit unit = this.ed.GetUnit(this.dataPageAddCharaParam.addCharaData.chara_id, GameConfig.BattleMode.Normal);
		if (unit == null)
		{
			return;
		}
		// Units that can battle are granted as characters; all others go through the material path
		// below.
		if (unit.CanBattle)
		{
			Dictionary<string, Net.EventInfoData> dictionary = new Dictionary<string, Net.EventInfoData>();
			Net.EventInfoData eventInfoData = new Net.EventInfoData(this.dataPageAddCharaParam.addCharaData);
			eventInfoData.seq = 1u;
			eventInfoData.type = 1u;
			eventInfoData.num = this.dataPageAddCharaParam.addCharaCount;
			// Values below 1 in the copied data are raised to 1, and the other fields keep what
			// the page set.
			if (eventInfoData.skill_level < 1u)
			{
				eventInfoData.skill_level = 1u;
			}
			if (eventInfoData.luck < 1u)
			{
				eventInfoData.luck = 1u;
			}
			dictionary.Add(eventInfoData.seq.ToString(), eventInfoData);
			uint num = this.presentType;
			if (num != 0u)
			{
				if (num == 1u)
				{
					this.ExecAddBox(dictionary, TransitMode.Debug_AddChara);
				}
			}
			else
			{
				this.nm.AddChara(dictionary, delegate(Net.CommonData res)
				{
					// The return page depends on the page the transition was last sent to: the
					// ex-limit page sends its user back there, and every other case goes to the
					// normal add page.
					TransitMode backTo = (this.ed.transitParam.to != (uint)TransitMode.Debug_AddExLimitChara) ? TransitMode.Debug_AddChara : TransitMode.Debug_AddExLimitChara;
					StatusCode status_code = (StatusCode)res.status_code;
					if (status_code != StatusCode.OK)
					{
						this.OpenConfirmDialog(string.Empty, "キャラクター追加に失敗しました", delegate
						{
							this.sm.TransitTo(backTo, false, false);
						}, false);
					}
					else
					{
						// New characters are marked by walking userCharas backwards and taking
						// entries with the chosen chara_id, stopping at addCharaCount. For
						// example, adding 3 copies of a character already owned twice marks the
						// last 3 matching entries found from the end.
						Net.CharaData[] array = new Net.CharaData[this.ed.userCharas.Values.Count];
						this.ed.userCharas.Values.CopyTo(array, 0);
						int num2 = 0;
						for (int i = array.Length - 1; i >= 0; i--)
						{
							if (array[i].chara_id == this.dataPageAddCharaParam.addCharaData.chara_id)
							{
								this.ed.userInfo.AddNewChara(array[i]);
								num2++;
								if (num2 >= (int)this.dataPageAddCharaParam.addCharaCount)
								{
									break;
								}
							}
						}
						this.OpenConfirmDialog(string.Empty, "キャラクターを追加しました", delegate
						{
							this.sm.TransitTo(backTo, false, false);
						}, false);
					}
				});
			}
		}
		else
		{
			Dictionary<string, Net.CharaMaterialData> dictionary2 = new Dictionary<string, Net.CharaMaterialData>();
			Net.CharaMaterialData charaMaterialData = new Net.CharaMaterialData(unit.id, this.dataPageAddCharaParam.addCharaCount);
			dictionary2.Add(unit.id.ToString(), charaMaterialData);
			// Captured before the request, so only a material that was not already held is marked
			// new afterwards.
			bool isNewIconDisp = !this.ed.userInfo.playerData.u_chara_material.ContainsKey(this.dataPageAddCharaParam.addCharaData.chara_id.ToString());
			switch (this.presentType)
			{
			case 0u:
				// The material dictionary is keyed by the unit id as a string and holds the count
				// set on the page.
				this.nm.ModCharaMaterial(dictionary2, true, delegate(Net.CommonData res)
				{
					TransitMode backTo = (this.ed.transitParam.to != (uint)TransitMode.Debug_AddExLimitChara) ? TransitMode.Debug_AddChara : TransitMode.Debug_AddExLimitChara;
					StatusCode status_code = (StatusCode)res.status_code;
					if (status_code != StatusCode.OK)
					{
						this.OpenConfirmDialog(string.Empty, "キャラクター追加に失敗しました", delegate
						{
							this.sm.TransitTo(backTo, false, false);
						}, false);
					}
					else
					{
						if (isNewIconDisp)
						{
							Net.CharaMaterialData[] array2 = new Net.CharaMaterialData[this.ed.userMaterialCharas.Values.Count];
							this.ed.userMaterialCharas.Values.CopyTo(array2, 0);
							// Only the last matching entry from the end is marked, and only once,
							// whatever the count.
							for (int i = array2.Length - 1; i >= 0; i--)
							{
								if (array2[i].chara_id == this.dataPageAddCharaParam.addCharaData.chara_id)
								{
									this.ed.userInfo.AddNewCharaMaterial(array2[i]);
									break;
								}
							}
						}
						this.OpenConfirmDialog(string.Empty, "キャラクターを追加しました", delegate
						{
							this.sm.TransitTo(backTo, false, false);
						}, false);
					}
				});
				break;
			case 1u:
				this.ExecAddBox(new Dictionary<string, Net.EventInfoData>(), TransitMode.Debug_AddChara);
				break;
			}
		}
	}

	private void ExecAddBox(Dictionary<string, Net.EventInfoData> list, TransitMode backTo)
	{
		// Plays the cancel sound rather than the select sound, then sends the whole dictionary in
		// one AddBox request; either result returns to backTo.
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.nm.AddBox(list, delegate(Net.CommonData res)
		{
			StatusCode status_code = (StatusCode)res.status_code;
			if (status_code != StatusCode.OK)
			{
				this.OpenConfirmDialog(string.Empty, "プレゼントボックス追加に失敗しました", delegate
				{
					this.sm.TransitTo(backTo, false, false);
				}, true);
			}
			else
			{
				this.OpenConfirmDialog(string.Empty, "プレゼントボックスに追加しました", delegate
				{
					this.sm.TransitTo(backTo, false, false);
				}, true);
			}
		});
	}

	public void OnClickAddCharaAll()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.OpenCommonDialog(string.Empty, "全キャラ一括で追加します\nよろしいですか？", delegate
		{
			// isMax false grants each character at base values; the max-value handler below passes
			// true.
			this.ExecuteAddCharaAll(false);
		}, delegate
		{
			this.sm.TransitTo(TransitMode.Debug_CharaAPI, false, false);
		}, true);
	}

	public void OnClickAddCharaTokkou()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.OpenCommonDialog(string.Empty, "特攻キャラを一括で追加します\nよろしいですか？", delegate
		{
			// Starts ExecuteAddCharaTokkou as a coroutine with isMax false.
			base.StartCoroutine(this.ExecuteAddCharaTokkou(false));
		}, delegate
		{
			this.sm.TransitTo(TransitMode.Debug_CharaAPI, false, false);
		}, true);
	}

	public void OnClickAddCharaAllOnMaxValue()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.OpenCommonDialog(string.Empty, "全キャラ最大値で一括追加します\nよろしいですか？", delegate
		{
			this.ExecuteAddCharaAll(true);
		}, delegate
		{
			this.sm.TransitTo(TransitMode.Debug_CharaAPI, false, false);
		}, true);
	}

	private void ExecuteAddCharaAll(bool isMax = false)
	{
		Net.EventInfoData eventInfoData = new Net.EventInfoData();
		uint num = 1u;
		int index = 0;
		// Number of chunks, rounded up from the unit count divided by 255. For example, 600 units
		// leave 600 - 510 = 90, which is not 0, so the result is 2 + 1 = 3 chunks; 510 units give
		// exactly 2.
		int num2 = (this.ed.gameUnits.Values.Count - this.ed.gameUnits.Values.Count / 255 * 255 == 0) ? (this.ed.gameUnits.Values.Count / 255) : (this.ed.gameUnits.Values.Count / 255 + 1);
		List<Dictionary<string, Net.EventInfoData>> charaList = new List<Dictionary<string, Net.EventInfoData>>();
		Dictionary<string, Net.EventInfoData>[] array = new Dictionary<string, Net.EventInfoData>[num2];
		for (int i = 0; i < num2; i++)
		{
			array[i] = new Dictionary<string, Net.EventInfoData>();
		}
		foreach (Unit unit in this.ed.gameUnits.Values)
		{
			if (unit.enabled)
			{
				// The rollover check runs before the skip checks. A chunk closes once it holds 255
				// entries (seq 1 to 255), and the next entry restarts at seq 1 in the next
				// dictionary.
				if (num > 255u)
				{
					num = 1u;
					charaList.Add(array[index]);
					index++;
				}
				// Units with album id 0, or that cannot battle, are skipped without using up a seq
				// number.
				if (unit.albumId == 0u)
				{
					continue;
				}
				if (!unit.CanBattle)
				{
					continue;
				}
				eventInfoData = new Net.EventInfoData();
				eventInfoData.seq = num;
				eventInfoData.num = 1u;
				eventInfoData.type = 1u;
				eventInfoData.chara_id = unit.id;
				eventInfoData.skill_level = 1u;
				// Max mode takes the level from GetMaxLevel(0), the unit's ability count, and luck
				// and plus values looked up by rarity; skill level stays 1 in both modes.
				if (!isMax)
				{
					eventInfoData.chara_level = 1u;
					eventInfoData.ability_count = 0u;
					eventInfoData.luck = 1u;
					eventInfoData.plus_s = 0u;
					eventInfoData.plus_a = 0u;
					eventInfoData.plus_d = 0u;
				}
				else
				{
					eventInfoData.chara_level = unit.GetMaxLevel(0u);
					eventInfoData.ability_count = unit.abilityCount;
					eventInfoData.luck = GameConfig.rareLuckValues[(int)unit.rare];
					eventInfoData.plus_s = GameConfig.rarePlusSValues[(int)unit.rare];
					eventInfoData.plus_a = GameConfig.rarePlusAValues[(int)unit.rare];
					eventInfoData.plus_d = GameConfig.rarePlusDValues[(int)unit.rare];
				}
				array[index].Add(num.ToString(), eventInfoData);
				num += 1u;
			}
		}
		// Adds the chunk that is still being filled, since the loop never closes the last chunk
		// itself.
		charaList.Add(array[index]);
		// The AddChara requests are chained so each chunk is sent only after the previous
		// one succeeds; the first failure stops the chain and shows the failure result.
		// charaList[0], [1] and [2] are always sent: with fewer units the chunks left are sent
		// empty; with more, the chunks past the third follow the third in turn.
		while (charaList.Count < 3)
		{
			charaList.Add(new Dictionary<string, Net.EventInfoData>());
		}
		// Index of the next chunk after the first three; onChunkSent holds the third callback so
		// it can pass itself again for each later chunk.
		int nextChunk = 3;
		Action<Net.CommonData> onChunkSent = null;
		this.nm.AddChara(charaList[0], delegate(Net.CommonData res)
		{
			StatusCode status_code = (StatusCode)res.status_code;
			if (status_code != StatusCode.OK)
			{
				this.OpenDialogAddCharaResult(true, false);
			}
			else
			{
				this.nm.AddChara(charaList[1], delegate(Net.CommonData res1)
				{
					StatusCode status_code2 = (StatusCode)res1.status_code;
					if (status_code2 != StatusCode.OK)
					{
						this.OpenDialogAddCharaResult(true, false);
					}
					else
					{
						this.nm.AddChara(charaList[2], onChunkSent = delegate(Net.CommonData res2)
						{
							StatusCode status_code3 = (StatusCode)res2.status_code;
							if (status_code3 != StatusCode.OK)
							{
								this.OpenDialogAddCharaResult(true, false);
							}
							else if (nextChunk < charaList.Count)
							{
								// The post-increment sends chunk nextChunk and moves the index on
								// before the reply arrives.
								this.nm.AddChara(charaList[nextChunk++], onChunkSent);
							}
							else
							{
								// After the last chunk, owned characters are walked from the end
								// of userCharas and marked new until as many have been marked as
								// were sent in all the chunks. This assumes the newly granted
								// characters sit at the end of that collection.
								Net.CharaData[] array2 = new Net.CharaData[this.ed.userCharas.Values.Count];
								this.ed.userCharas.Values.CopyTo(array2, 0);
								int num3 = 0;
								for (int j = array2.Length - 1; j >= 0; j--)
								{
									this.ed.userInfo.AddNewChara(array2[j]);
									num3++;
									if (num3 >= charaList.Sum(chunk => chunk.Count))
									{
										break;
									}
								}
								this.OpenDialogAddCharaResult(true, true);
							}
						});
					}
				});
			}
		});
	}
}
