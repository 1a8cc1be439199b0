/*
 * Handles league (PvP) battle items and sets up part of the multi-battle process, both as nested
 * partial classes of GameManager. In the league class, each league item gets a speed-gauge icon
 * and a potion whose mount is queued on speedMng. Each pickup handler then applies its effect by
 * item level: heal, chakra, attack or speed buffs, bind points, range change, dispel, or a
 * weighted random Ex item. Time-based effects register a speedMng timer whose tick callback
 * updates the status and whose end callback removes it. The random Ex flow keeps the drawn item in
 * selectExItem, which GetExEffect, LabelPointCallback and ExCommit read, and each of them returns
 * early while it is null. The multi class returns fixed accessor values and builds a three-buddy
 * deck and a network think timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Gimmick;
using GameBattle;
using PotionType = BattleItemManager.PotionType;

public partial class GameManager
{
    #region League
    partial class BattleProcessLeague : BattleProcessSupport, IBattleProcessAccessor
    {
        /// <summary>
        /// Refreshes passive status for each buddy that has a front character; buddies without one
        /// are skipped.
        /// </summary>
        private void UpdatePassiveStatus(BuddyUnit[] buddys)
        {
            for (int i = buddys.Length - 1; 0 <= i; --i)
            {
                if (!buddys[i].isFront) continue;
                buddys[i].front.UpdatePassiveStatus();
            }
        }

        /// <summary>
        /// Queues every league item on the speed gauge. For each non-null status it registers an
        /// icon factory with speedMng, adds a potion, and queues an item process at status.speed
        /// whose callback mounts the potion.
        /// </summary>
        private void CheckEmitPotion()
        {
            for (int i = leagueItemList.size - 1; 0 <= i; --i)
            {
                BattleItemManager.LeagueItemStatus status = leagueItemList[i].GetLeagueItemStatus();
                if (status == null) continue;
                if (status.potionType == PotionType.ExRandom)
                {
                    // An ExRandom item is skipped entirely, with no icon and no potion, when
                    // SetUpExItem left no candidate Ex types.
                    if (!exTypeList.Any()) continue;
                    // ExRandom items use the Ex icon prefab plus a speed-gauge effect built from
                    // the created icon; all other potion types use the plain item icon with no
                    // extra effect.
                    speedMng.SetCreateIcon(() =>
                    {
                        return CreateIcon(lContainer.exItemIconPrefab, null, icon =>
                        {
                            return gm.CreateOnSpeedGaugeEffect(icon);
                        }, lSound.SpeedMeterGoalSE_Item);
                    });
                }
                else
                {
                    speedMng.SetCreateIcon(() =>
                    {
                        return CreateIcon(lContainer.itemIconPrefab, null, null, lSound.SpeedMeterGoalSE_Item);
                    });
                }
                BattleItemPotion potion = gm.itemMng.AddLeaguePotion(status);
                // With a null potion, no item process is queued and MountItem never runs for this
                // status.
                if (potion == null) continue;
                speedMng.AddItemProcess(potion, status.speed, () =>
                {
                    MountItem(status, potion);
                });
            }
        }

        /// <summary>
        /// Runs when the gauge process fires: it clears the status wait flag and advances the
        /// potion by a turn. For a growth item whose growth is time-based, it also starts the
        /// level-up timer chain.
        /// </summary>
        private void MountItem(BattleItemManager.LeagueItemStatus status, BattleItemPotion potion)
        {
            status.wait = false;
            potion.TurnUpdate();
            if (status.item.info.isGrowth && status.item.info.growth.isTime)
            {
                UpdateLeveUpItem(status, potion);
            }
        }

        /// <summary>
        /// Schedules a timer of growth.getTime with no tick callback. When the timer ends it calls
        /// LevelUpItem, and while that returns true the method schedules itself again. The item
        /// therefore keeps levelling at a fixed interval until LevelUpItem returns false.
        /// </summary>
        private void UpdateLeveUpItem(BattleItemManager.LeagueItemStatus status, BattleItemPotion potion)
        {
            speedMng.AddTimerProcess(status.item.info.growth.getTime, null, () =>
            {
                if(gm.itemMng.LevelUpItem(potion))
                {
                    UpdateLeveUpItem(status, potion);
                }
            });
        }

        /// <summary>
        /// Heals from a heal potion. Normal and Rare heal one life pack, and SRare heals six packs
        /// on one side. The rates in itemData are percentages, so a healRate.normal of 30 becomes
        /// 0.3 of max HP.
        /// </summary>
        private void GetPotion_HealPvP(GameUtility.ItemLevelType itemLevel, Vector2 position)
        {
            // Life packs are stored two per deck slot, and the change flag picks the second one:
            // index 1 with change set gives hps[3].
            var lp = hps[index * 2 + (!currentBuddy.change ? 0 : 1)];
            gm.audioMng.SE_UI_play(AudioManager.SE_Type.SE_GET_HEAL_ITEM_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
            // Only runs when CalculateItemHeal passes its owner guard, and it receives the HP
            // actually gained after clamping, not the requested amount.
            var healMethod = new System.Action<int, CharacterUnit>((heal, chara) =>
            {
                gm.EmitHealLabel(heal, true, chara);
                gm.PlayHealCharaEffect(chara, itemLevel, false);
            });

            switch (itemLevel)
            {
                case GameUtility.ItemLevelType.Normal:
                    lp.CalculateItemHeal(itemData.healRate.normal * 0.01f, healMethod);
                    break;
                case GameUtility.ItemLevelType.Rare:
                    lp.CalculateItemHeal(itemData.healRate.rare * 0.01f, healMethod);
                    break;
                case GameUtility.ItemLevelType.SRare:
                    // A non-attacker heals hps[0..5] and an attacker heals hps[6..11].
                    int idx = (!currentBuddy.front.isAttacker ? 0 : 6);
                    float rate = itemData.healRate.sRare * 0.01f;
                    for (int i = 5; 0 <= i; --i)
                    {
                        hps[idx + i].CalculateItemHeal(rate, healMethod);
                    }
                    break;
            }
        }

        /// <summary>
        /// Normal adds 1 hidden chakra and Rare adds 2 to the front character. SRare adds 1 to each
        /// unit of a side: GetMyUnits for a non-attacker front, GetEmUnits for an attacker. Any
        /// other level gives no chakra but still plays the sound.
        /// </summary>
        private void GetPotion_ChakraPvP(GameUtility.ItemLevelType itemLevel, Vector2 position)
        {
            switch (itemLevel)
            {
                case GameUtility.ItemLevelType.Normal:
                    currentBuddy.front.AddHiddenChakra(1);
                    currentBuddy.front.EmitComboChakra(1, position);
                    gm.PlayHealCharaEffect(currentBuddy.front, itemLevel, true);
                    break;
                case GameUtility.ItemLevelType.Rare:
                    currentBuddy.front.AddHiddenChakra(2);
                    currentBuddy.front.EmitComboChakra(2, position);
                    gm.PlayHealCharaEffect(currentBuddy.front, itemLevel, true);
                    break;
                case GameUtility.ItemLevelType.SRare:
                    using (var e = (!currentBuddy.front.isAttacker ? gm.GetMyUnits() : gm.GetEmUnits()).GetEnumerator())
                    {
                        while (e.MoveNext())
                        {
                            CharacterUnit unit = e.Current;
                            unit.AddHiddenChakra(1);
                            unit.EmitComboChakra(1, position);
                            gm.PlayHealCharaEffect(unit, itemLevel, true);
                        }
                    }
                    break;
            }
            gm.audioMng.SE_UI_play(AudioManager.SE_Type.SE_GET_HEAL_ITEM_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
        }

        /// <summary>
        /// Fills the front character's chakra through ChakraMax, the same way for every level.
        /// </summary>
        private void GetPotion_ExChakraPvP(GameUtility.ItemLevelType itemLevel)
        {
            currentBuddy.front.ChakraMax();
        }

        /// <summary>
        /// Plays a one-shot status effect on a single buddy's front character. Nothing is created
        /// when the buddy has no front or the front is dead.
        /// </summary>
        private void ReplaceItemUnitBuff(BuddyUnit _buddy, System.Func<Transform, SpriteEffectController> statusEffect)
        {
            BuddyUnit buddy = _buddy;
            if (!buddy.isFront || !buddy.front.isAlive) return;
            SpriteEffectController effect = statusEffect(buddy.front.ControllerTrans);
            // Marks the effect to destroy itself when it finishes, so callers hold no reference to
            // it.
            effect.SetPlayEndDestroy(true);
            effect.PlayEffect();
        }

        /// <summary>
        /// Team form of ReplaceItemUnitBuff, covering each living front in the array.
        /// </summary>
        private void ReplaceItemTeamBuff(BuddyUnit[] buddys, System.Func<Transform, SpriteEffectController> statusEffect)
        {
            for (int i = buddys.Length - 1; 0 <= i; --i)
            {
                BuddyUnit buddy = buddys[i];
                if (!buddy.isFront || !buddy.front.isAlive) continue;
                SpriteEffectController effect = statusEffect(buddy.front.ControllerTrans);
                effect.SetPlayEndDestroy(true);
                effect.PlayEffect();
            }
        }

        /// <summary>
        /// The up buffs go to the picker's own side: guestItemBuff for a non-defender front,
        /// hostItemBuff for a defender. They pass inverse=false.
        /// </summary>
        private void GetPotion_AtkUp(GameUtility.ItemLevelType itemLevel)
        {
            var itemBuff = !currentBuddy.front.isDefender ? guestItemBuff : hostItemBuff;
            var deck = !currentBuddy.front.isDefender ? guestDeck : hostDeck;
            SetItemBuff(itemLevel, itemData.atkUp, false, itemBuff, BattleItemLeagueData.StrengthenItemType.Attack);
        }
        private void GetPotion_SpeedUp(GameUtility.ItemLevelType itemLevel)
        {
            var itemBuff = !currentBuddy.front.isDefender ? guestItemBuff : hostItemBuff;
            var deck = !currentBuddy.front.isDefender ? guestDeck : hostDeck;
            SetItemBuff(itemLevel, itemData.speedUp, false, itemBuff, BattleItemLeagueData.StrengthenItemType.Speed);
        }
        /// <summary>
        /// The down buffs go to the opposing side's buff, the reverse of the up variants, and pass
        /// inverse=true to SetItemBuff.
        /// </summary>
        private void GetPotion_AtkDown(GameUtility.ItemLevelType itemLevel)
        {
            var itemBuff = !currentBuddy.front.isDefender ? hostItemBuff : guestItemBuff;
            var deck = !currentBuddy.front.isDefender ? hostDeck : guestDeck;
            SetItemBuff(itemLevel, itemData.atkDown, true, itemBuff, BattleItemLeagueData.StrengthenItemType.Attack);
        }
        private void GetPotion_SpeedDown(GameUtility.ItemLevelType itemLevel)
        {
            var itemBuff = !currentBuddy.front.isDefender ? hostItemBuff : guestItemBuff;
            var deck = !currentBuddy.front.isDefender ? hostDeck : guestDeck;
            SetItemBuff(itemLevel, itemData.speedDown, true, itemBuff, BattleItemLeagueData.StrengthenItemType.Speed);
        }
        /// <summary>
        /// effectHost picks hostDeck, otherwise guestDeck. isSub picks the status-down effect,
        /// otherwise the status-up effect, played on each living front of that deck.
        /// </summary>
        private void ItemBuffEffect(bool isSub, bool effectHost)
        {
            BuddyUnit[] deck = !effectHost ? guestDeck : hostDeck;
            if (isSub)
            {
                ReplaceItemTeamBuff(deck, gm.CreateStatusDownEffect);
            }
            else
            {
                ReplaceItemTeamBuff(deck, gm.CreateStatusUpEffect);
            }
        }

        /// <summary>
        /// Reads the turn count and time from the current item status and hands both to
        /// AddRangeItemTarget. Normal, and any level not listed, targets only the current buddy.
        /// Rare and SRare target each buddy of the picker's own deck, with no isFront check.
        /// </summary>
        private void GetPotion_ChangeRange(GameUtility.ItemLevelType itemLevel)
        {
            List<BuddyUnit> units = new List<BuddyUnit>();
            BattleItemLeagueData.TurnOrTime tor = getItemStatus.getTot;
            int getTurn = tor.getTurn;
            float getTime = tor.getTime;

            switch (itemLevel)
            {
                case GameUtility.ItemLevelType.Normal:
                default:
                    AddRangeItemTarget(currentBuddy, getTurn, getTime);
                    break;
                case GameUtility.ItemLevelType.Rare:
                case GameUtility.ItemLevelType.SRare:
                    using (var e = ((IEnumerable<BuddyUnit>)(!currentBuddy.front.isDefender ? guestDeck : hostDeck)).GetEnumerator())
                    {
                        while (e.MoveNext())
                        {
                            BuddyUnit buddy = e.Current;
                            AddRangeItemTarget(buddy, getTurn, getTime);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Applies a hidden attack-up and speed-up from percentage values, so a GetStatus of 15
        /// becomes 0.15. The last SetValue argument is one more than the level's enum value. Normal
        /// affects only the current front, while Rare and SRare affect each front in the picker's
        /// own deck.
        /// </summary>
        private void GetPotion_Multiple(GameUtility.ItemLevelType itemLevel)
        {
            BattleItemLeagueData.TurnOrTime tor = getItemStatus.getTot;
            CharacterUnit chara = currentBuddy.front;
            // Copying getItemStatus into a local makes the timer closures keep this status object
            // even if getItemStatus later refers to another.
            BattleItemManager.LeagueItemStatus liStatus = getItemStatus;
            float aurValue = itemData.hideAtkUp.GetStatus(itemLevel) * 0.01f;
            float sdueValue = itemData.hideSpdUp.GetStatus(itemLevel) * 0.01f;
            // Collects the affected characters so that the timer callbacks update and remove the
            // status on exactly these units.
            List<CharacterUnit> units = new List<CharacterUnit>();
            switch (itemLevel)
            {
                case GameUtility.ItemLevelType.Normal:
                    chara.GetItemStatusAttackUp().SetValue(liStatus, aurValue, (int)itemLevel + 1);
                    chara.GetItemStatusSpeedUp().SetValue(liStatus, sdueValue, (int)itemLevel + 1);
                    units.Add(chara);
                    break;
                case GameUtility.ItemLevelType.Rare:
                case GameUtility.ItemLevelType.SRare:
                    using (var e = ((IEnumerable<BuddyUnit>)(!currentBuddy.front.isDefender ? guestDeck : hostDeck)).GetEnumerator())
                    {
                        while (e.MoveNext())
                        {
                            BuddyUnit buddy = e.Current;
                            if (!buddy.isFront) continue;
                            buddy.front.GetItemStatusAttackUp().SetValue(liStatus, aurValue, (int)itemLevel + 1);
                            buddy.front.GetItemStatusSpeedUp().SetValue(liStatus, sdueValue, (int)itemLevel + 1);
                            units.Add(buddy.front);
                        }
                    }
                    break;
            }

            // Only time-based statuses get a timer here. For a turn-based one, no removal is
            // scheduled in this method.
            if (tor.isTime)
            {
                speedMng.AddTimerProcess(tor.getTime,
                  t =>
                  {
                      using (var e = units.GetEnumerator())
                      {
                          while (e.MoveNext())
                          {
                              e.Current.UpdateItemStatus(liStatus, t);
                          }
                      }
                  },
                  () =>
                  {
                      using (var e = units.GetEnumerator())
                      {
                          while (e.MoveNext())
                          {
                              e.Current.RemoveHideItemStatus(liStatus);
                          }
                      }
                  });
            }
        }

        /// <summary>
        /// Position overload: adds itemData.chakra hidden chakra to the front and emits it at the
        /// pickup point. The amount is the same for every level; the level is used only for the
        /// effect.
        /// </summary>
        private void GetPotion_Multiple(GameUtility.ItemLevelType itemLevel, Vector2 position)
        {
            int chakra = itemData.chakra;
            currentBuddy.front.AddHiddenChakra(chakra);
            currentBuddy.front.EmitComboChakra(chakra, position);
            gm.PlayHealCharaEffect(currentBuddy.front, itemLevel, true);
            gm.audioMng.SE_UI_play(AudioManager.SE_Type.SE_GET_HEAL_ITEM_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
        }

        /// <summary>
        /// Normal queues a dispel on the current buddy, and Rare and SRare queue one on each buddy
        /// of the picker's own deck. Any other level does nothing.
        /// </summary>
        private void GetPotion_ResetDebuff(GameUtility.ItemLevelType itemLevel)
        {
            switch (itemLevel)
            {
                case GameUtility.ItemLevelType.Normal:
                    AddDispelItemTarget(currentBuddy);
                    break;
                case GameUtility.ItemLevelType.Rare:
                case GameUtility.ItemLevelType.SRare:
                    using (var e = ((IEnumerable<BuddyUnit>)(!currentBuddy.front.isDefender ? guestDeck : hostDeck)).GetEnumerator())
                    {
                        while (e.MoveNext())
                        {
                            AddDispelItemTarget(e.Current);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Writes the buff value for the given type into itemBuff, with inverse selecting the
        /// reducing form. For a time-based status it then adds a timer that updates the buff on
        /// each tick and removes it at the end.
        /// </summary>
        private void SetItemBuff(GameUtility.ItemLevelType itemLevel, BattleItemLeagueData.ItemValueStatus source, bool inverse, BattleItemLeagueData.Buff itemBuff, BattleItemLeagueData.StrengthenItemType type)
        {
            itemBuff.SetValue(type, getItemStatus, itemData, itemLevel, inverse);
            BattleItemManager.LeagueItemStatus liStatus = getItemStatus;
            BattleItemLeagueData.TurnOrTime tor = liStatus.getTot;
            if (tor.isTime)
            {
                speedMng.AddTimerProcess(tor.getTime,
                   t =>
                   {
                       itemBuff.UpdateStatus(liStatus, t);
                   },
                   () =>
                   {
                       itemBuff.RemoveStatus(liStatus);
                   });
            }
        }

        private void GetPotion_BindPvP(GameUtility.ItemLevelType itemLevel)
        {
            // The bind area is the active point scaled by a random factor and truncated. For
            // example, activePoint 100 and RandomValue 0.37 give area 37.
            int area = (int)(speedInfo.activePoint * gm.RandomValue);
            // The side code is 1 for a non-defender front and 2 for a defender. Normal, and any
            // unlisted level, overwrites it with 3.
            int targetOfSide = !currentBuddy.front.isDefender ? 1 : 2;
            int time = 0;
            switch (itemLevel)
            {
                case GameUtility.ItemLevelType.Normal:
                default:
                    time = 1;
                    targetOfSide = 3;
                    break;
                case GameUtility.ItemLevelType.Rare:
                    time = 2;
                    break;
                case GameUtility.ItemLevelType.SRare:
                    time = 4;
                    break;
            }
            speedMng.AddBindPoint(area, targetOfSide, time);
        }

        /// <summary>
        /// Draws an Ex item, applies its impact setup to each target, and starts the opening effect
        /// with a title label attached.
        /// </summary>
        private void GetPotion_RandomEx()
        {
            selectExItem = SelectExItem();
            // With nothing drawn, the opening effect is cleared as well, so WaitExEffect and the
            // later Ex steps see null and do nothing.
            if (selectExItem == null) { selectOpenExEffect = null; return; }

            // Only field-type Ex items hand their targets to gCtrl.
            if (selectExItem.type == BattleItemLeagueData.RandomExType.RandomField)
            {
                gCtrl.SetTargetList(selectExItem.target);
            }
            // selectExItem.target is a lazy iterator from exTargetList, so each enumeration here
            // and in the later Ex steps re-filters the source collection as it stands at that
            // moment.
            using (var e = selectExItem.target.GetEnumerator())
            {
                while (e.MoveNext())
                {
                    e.Current.SetExImpact(selectExItem, itemData.exParam);
                }
            }
            selectOpenExEffect = gm.CreateExItemEffect("ex_item_0001_hatenamakimono", true);
            // If the opening effect could not be created, no label is built.
            if (!selectOpenExEffect) return;
            selectOpenExEffect.PlayEffect();
            {
                UILabel label = gm.CreateUILabel(selectOpenExEffect.cachedTransform.parent);
                label.color = Color.black;
                label.effectColor = Color.white;

                // The label style comes from titleSetting, and only the color and effect color are
                // set here, before that call.
                itemData.exParam.titleSetting.SettingUILabel(label);
                if (selectExItem.type == BattleItemLeagueData.RandomExType.RandomField)
                {
                    // For a field item the text is the field string of the gimmick type chosen in
                    // SetUpExItem, or empty when none was chosen.
                    label.text = !exGimmickType.HasValue ? string.Empty : itemData.GetExFieldString(exGimmickType.Value);
                }
                else
                {
                    label.text = itemData.GetExTitleString(selectExItem.type, true);
                }
                // FollowLabel keeps the label on a named bone of the opening effect and destroys
                // both when its task ends.
                gm.AddTask(new FollowLabel(selectOpenExEffect, label, "moji"));
            }
            return;
        }

        /// <summary>
        /// Polled wait for the opening effect. It returns true while the effect plays, and false
        /// when the effect is absent. Once playback has ended it advances the effect's label from
        /// index 1 and returns false.
        /// </summary>
        private bool WaitExEffect()
        {
            if (!selectOpenExEffect) return false;

            if (selectOpenExEffect.isPlay()) return true;

            int index = 1;
            selectOpenExEffect.PlayEffectLabelNext(ref index);
            return false;
        }

        /// <summary>
        /// Builds the main Ex effect for the drawn item and targets it at each target's callObject.
        /// It then positions the effect and points the screen camera at its camera bone when that
        /// bone exists. It returns null when nothing is drawn or the effect cannot be created.
        /// </summary>
        private SpriteEffectController GetExEffect()
        {
            if (selectExItem == null) return null;
            SpriteEffectController effect = gm.CreateExItemEffect(selectExItem.effect);
            if (!effect) return null;
            int index = 0;
            effect.PlayEffectLabelNext(ref index);

            effect.SendConstroller(gm.SSControllerMapTransfer);
            if (selectExItem.target != null)
            {
                effect.SetTarget(selectExItem.target.Select(t => t.callObject).ToArray());
            }
            Vector3 position = Vector3.zero;
            // Only the User point type moves the effect. Field items use exFieldPoint with Y
            // flipped, and X negated when the world is mirrored; other types use the current
            // front's local position. Any other point type stays at the origin.
            if (selectExItem.pointType == BattleItemLeagueData.EffectPoint.User)
            {
                if (selectExItem.type == BattleItemLeagueData.RandomExType.RandomField)
                {
                    position = Vector2Extensions.FlipY(exFieldPoint);
                    if (GameUtility.mirrorWorld) position.x = -position.x;
                }
                else
                {
                    position = currentBuddy.front.ControllerTrans.localPosition;
                }
            }
            effect.cachedTransform.localPosition = position;

            SpriteStudioForUnity.SSPart camera = effect.GetBoneNode("C_camera");
            if (camera != null)
            {
                gm.screenMng.SetTargetFollowRoot(camera.cachedTransform, camera.cachedTransform);
            }
            return effect;
        }

        /// <summary>
        /// Runs the simulated impact on each target, then starts gCtrl for a field-type item.
        /// </summary>
        private void LabelPointCallback()
        {
            if (selectExItem == null) return;
            using (var e = selectExItem.target.GetEnumerator())
            {
                while (e.MoveNext())
                {
                    e.Current.ExImpactSimulate();
                }
            }
            if (selectExItem.type == BattleItemLeagueData.RandomExType.RandomField && gCtrl != null)
            {
                gCtrl.Start();
            }
        }

        /// <summary>
        /// Commits each target's impact. A Damage item counts toward exUseDamageCount only when the
        /// front's defender flag equals isStartHost.
        /// </summary>
        private void ExCommit()
        {
            if (selectExItem == null) return;
            if (selectExItem.type == BattleItemLeagueData.RandomExType.Damage && currentBuddy.front.isDefender == isStartHost)
            {
                ++lbr.exUseDamageCount;
            }
            using (var e = selectExItem.target.GetEnumerator())
            {
                while (e.MoveNext())
                {
                    e.Current.ExImpactCommit();
                }
            }
            // Field-type items start gCtrl here as well as in LabelPointCallback.
            if (selectExItem.type == BattleItemLeagueData.RandomExType.RandomField && gCtrl != null)
            {
                gCtrl.Start();
            }
        }

        /// <summary>
        /// Mounts the unit's controller and queues a move-in from off-screen to its map position,
        /// ending in the idle animation.
        /// </summary>
        private void MoveInUnit(CharacterUnit unit)
        {
            unit.MountController();
            Vector2 pos = unit.mapPosition;
            // The offset is positive for a non-defender and negative for a defender, so each side
            // enters from its own edge.
            float offset = SystemConfig.virtualScreenHeight * gm.screenRate * (!unit.isDefender ? 1 : -1);
            // With a screen height of 640 and a rate of 1, a non-defender at x=100 starts at
            // max(740, 384)=740. A defender at x=100 starts at max(-540, -384)=-384.
            pos.x = Mathf.Max(pos.x + offset, offset * 0.6f);

            gm.moveUnits.Enqueue(new CharacterUnit.MoveUnitData(unit, pos, unit.mapPosition, false,
            u => { u.AnimIdle(); }));
        }

        /// <summary>
        /// Fixes the Ex draw weights once. Each type takes its weight from exProbs by enum value,
        /// or 0 past the array's end, and its effect from itemData.
        /// </summary>
        private void SetUpExItem(LeagueParamData lpData)
        {
            int probLength = itemInfo.exProbs.Length;
            for (int i = 0, count = exTypeList.Count; i < count; ++i)
            {
                RandomExItem exItem = exTypeList[i];
                int typeIndex = (int)exItem.type;
                exItem.prob = typeIndex < probLength ? itemInfo.exProbs[typeIndex] : 0;
                exItem.effect = lpData.itemData.GetExEffect(exItem.type);
            }

            // Walking backward lets RemoveAt drop zero-weight types, and field types with no
            // usable field, without skipping entries.
            for (int i = exTypeList.Count - 1; 0 <= i; --i)
            {
                RandomExItem exItem = exTypeList[i];
                if (exItem.prob == 0)
                {
                    exTypeList.RemoveAt(i);
                    continue;
                }
                if (exItem.type != BattleItemLeagueData.RandomExType.RandomField) continue;

                // A field item is marked oneSelect, so SelectExItem removes it after its first
                // draw.
                exItem.oneSelect = true;
                Dictionary<int, int> fieldProbs = new Dictionary<int, int>();
                // Keeps only gimmick types with a positive probability that also appear in
                // lpData.itemFields. Dictionary.Add throws if GetGimmickTypeList yields the same
                // type twice.
                foreach (Gimmick.Type gimmickType in itemInfo.GetGimmickTypeList())
                {
                    int prob = itemInfo.GetProbability(gimmickType);
                    if (prob <= 0) continue;
                    foreach (Gimmick.Variable field in lpData.itemFields)
                    {
                        if (field.data.type != gimmickType) continue;
                        fieldProbs.Add((int)gimmickType, prob);
                        break;
                    }
                }

                if (fieldProbs.Any())
                {
                    // Weighted pick: the draw is reduced by each weight until it falls below one.
                    // With weights A=30 and B=70, a draw of 45 passes A (leaving 15) and selects
                    // B.
                    int value = exSeed.Next(fieldProbs.Sum(p => p.Value));
                    foreach (KeyValuePair<int, int> pair in fieldProbs)
                    {
                        if (pair.Value <= value)
                        {
                            value -= pair.Value;
                            continue;
                        }
                        exGimmickType = (Gimmick.Type)pair.Key;
                        break;
                    }
                }
                else
                {
                    // Without any usable field, the field Ex type is removed from the candidates.
                    exTypeList.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Draws one Ex type by weight, walking from the end of the list. With weights [10, 20, 30]
        /// and a draw of 35, index 2 leaves 5 and index 1 is chosen. It returns null if the walk
        /// ends without a match.
        /// </summary>
        private RandomExItem SelectExItem()
        {
            int value = exSeed.Next(exTypeList.Sum(e => e.prob));
            for (int i = exTypeList.Count - 1; 0 <= i; --i)
            {
                int prob = exTypeList[i].prob;
                if (value < prob)
                {
                    RandomExItem exItem = exTypeList[i];
                    if (exItem.oneSelect) exTypeList.RemoveAt(i);

                    IEnumerable<CharacterUnit> targets = null;
                    // The side comes from selectBuddy: Foe maps to GetMyUnits for a non-defender
                    // and to GetEmUnits for a defender, and Friend maps the other way round.
                    switch (itemData.GetExTarget(exItem.type))
                    {
                        case BattleItemLeagueData.Target.Self:
                            targets = selectBuddy.front.CurrentEnumerable();
                            break;
                        case BattleItemLeagueData.Target.Foe:
                            targets = !selectBuddy.front.isDefender ? gm.GetMyUnits() : gm.GetEmUnits();
                            break;
                        case BattleItemLeagueData.Target.Friend:
                            targets = !selectBuddy.front.isDefender ? gm.GetEmUnits() : gm.GetMyUnits();
                            break;
                        case BattleItemLeagueData.Target.All:
                            targets = gm.GetAliveAllUnits();
                            break;
                    }
                    // When the type ignores self, units whose currentBuddy is the current buddy
                    // are filtered out of the targets.
                    exItem.target = exTargetList(targets, !itemData.GetExIgnoreSelf(exItem.type) ? null : currentBuddy);
                    exItem.user = (CharacterUnit)currentBuddy;
                    exItem.pointType = itemData.GetExEffectPoint(exItem.type);
                    return exItem;
                }
                value -= prob;
            }
            return null;
        }

        /// <summary>
        /// Lazy filter that skips units whose currentBuddy is the same reference as ignoreBuddy.
        /// With a null ignoreBuddy it still skips units whose currentBuddy is null.
        /// </summary>
        private IEnumerable<CharacterUnit> exTargetList(IEnumerable<CharacterUnit> list, BuddyUnit ignoreBuddy)
        {
            foreach (CharacterUnit unit in list)
            {
                if (object.ReferenceEquals(unit.currentBuddy, ignoreBuddy)) continue;
                yield return unit;
            }
        }

        /// <summary>
        /// HP holder for one character. CreateHP and CreateMax must run before any heal, since
        /// Calculate reads both.
        /// </summary>
        sealed class LifePack
        {
            private EntangledInt hp;
            private EntangledInt max;

            private CharacterUnit owner;

            public LifePack(CharacterUnit owner)
            {
                this.owner = owner;
            }

            public EntangledInt currentHP { get { return hp; } }
            public EntangledInt currentMaxHP { get { return max; } }
            /// <summary>
            /// Returns 0 until CreateHP has been called.
            /// </summary>
            public int getLife { get { return hp != null ? hp.Value : 0; } }
            public EntangledInt CreateHP(int hp)
            {
                this.hp = new EntangledInt(hp);
                return this.hp;
            }
            public EntangledInt CreateMax(int max)
            {
                this.max = new EntangledInt(max);
                return this.max;
            }
            /// <summary>
            /// Heals by ceil(max × rate) and passes the real gain to result. With max 1000, rate
            /// 0.3 and hp 850, the heal is 300, hp becomes 1000, and result gets 150. Nothing
            /// happens when the owner is missing, unmounted or dead.
            /// </summary>
            public void CalculateItemHeal(float rate, System.Action<int, CharacterUnit> result)
            {
                if (!owner || !owner.isFieldMount || !owner.isAlive) return;
                result(Calculate(Mathf.CeilToInt(max.Value * rate)), owner);
            }

            private int Calculate(int value)
            {
                int current = hp.Value;
                int next;
                // Clamping to 0..max keeps HP in range for both positive and negative values, and
                // UpdateAlive runs after the write.
                hp.Value = next = Mathf.Clamp(current + value, 0, max.Value);
                owner.UpdateAlive();
                return next - current;
            }
        }

        /// <summary>
        /// Task that pins a label to a bone of a sprite effect. It ends once either object is
        /// destroyed, and destroys both in Final.
        /// </summary>
        sealed class FollowLabel : GameManager.ITask
        {
            private string nodeName = string.Empty;
            private UILabel label;
            private SpriteEffectController target;
            private SpriteStudioForUnity.SSPart node;

            public FollowLabel(SpriteEffectController target, UILabel label, string nodeName)
            {
                this.target = target;
                this.label = label;
                this.nodeName = nodeName;
                // The label stays hidden until the bone is found, so it never shows at a stale
                // position.
                label.cachedGameObject.SetActive(false);
            }

            public bool isEnd
            {
                get
                {
                    return !target || !label;
                }
            }

            public void Setup()
            {
                // The target is set to destroy itself when playback ends, and that ends this task
                // through isEnd.
                if (target) target.SetPlayEndDestroy(true);
            }

            public void UpdateReset() { }

            public void Update()
            {
                // Does nothing until the target is a root. The bone lookup is retried on each
                // update until it succeeds, and falls back to the root node.
                if (isEnd || !target.isRoot) return;
                if (!node)
                {
                    node = target.GetBoneNode(nodeName) ?? target.GetBoneNode("root");
                    if (!node) return;
                    label.cachedGameObject.SetActive(true);
                }
                // The label copies the bone's world position, local scale and opacity on each
                // update.
                label.cachedTransform.position = node.cachedTransform.position;
                label.cachedTransform.localScale = node.cachedTransform.localScale;
                label. alpha = node.getOpacity;
            }

            public void Final()
            {
                if (target) UnityEngine.Object.Destroy(target.cachedGameObject);
                if (label) UnityEngine.Object.Destroy(label.cachedGameObject);
                node = null;
            }
        }
    }
    #endregion
    #region Multi
    partial class BattleProcessMulti : BattleProcessSupport, IBattleProcessAccessor
    {
        /// <summary>
        /// The deck index comes from index, and the accessor is this object itself. This mode
        /// supplies no rule data.
        /// </summary>
        protected override int getCurrentDeckIndex
        {
            get { return index; }
        }
        protected override IBattleProcessAccessor accessor
        {
            get { return this; }
        }
        protected override RTPvPChamp.ClientRuleData[] rules
        {
            get { return null; }
        }
        /// <summary>
        /// Upper bound in seconds for the think time and the network timer's limit.
        /// </summary>
        private const float MULTI_THINK_TIME = 20f;
        public bool isAutoMode { get { return false; } }
        public float thinkTime
        {
            get { return multiThinkTime; }
            // Values are clamped to 0..20, so 25 becomes 20 and -3 becomes 0.
            set { multiThinkTime = Mathf.Clamp(value, 0, MULTI_THINK_TIME); }
        }
        public int selectDeck { get { return 0; } }
        public IEnumerable<BuddyUnit> deck { get { return _deck; } }
        public IEnumerable<BuddyUnit> view { get { return _deck; } }
        public IEnumerable<CharacterUnit> enemies { get { return enemyList; } }
        public IEnumerable<BuddyUnit> deck2 { get { yield break; } }
        public bool isBattleStateChange { get { return true; } }
        public bool isNetwork { get { return _isNetwork; } }
        public bool isMountOffset { get { return true; } }
        /// <summary>
        /// Waiting applies only in network mode and lasts while the connecter reports no sync.
        /// </summary>
        public bool isSyncWait { get { return _isNetwork && !gm.connecter.isSync; } }
        public bool isHostPlayer { get { return true; } }
        public string BossBGM { get { return "bgm_6_battle_boss"; } }
        public int deadBossId { get { return 0; } }
        public int alertHP { get { return -1; } }

        /// <summary>
        /// The blind setting has no effect in this mode.
        /// </summary>
        public bool blind
        {
            set { }
        }

        private bool _isNetwork = true;

        public SpriteEffectController CreateStartEffect()
        {
            return gm.CreateStartEffect();
        }

        public SpriteEffectController CreateShadowEffect(CharacterUnit unit)
        {
            return gm.CreateShadowEffect(gm.container.panelCenterRoot);
        }

        /// <summary>
        /// On interrupted-battle data, the stored deck is replaced by the data's start units.
        /// </summary>
        private void ImmediateInterruptedData(Net.BattleInterruptedData data)
        {
            myDeck = data.startUnits;
        }

        public BattleProcessMulti()
        {
        }

        Net.CharaData[] myDeck = new Net.CharaData[0] { };

        public void InterruptedSetUp()
        {
        }

        /// <summary>
        /// Sets up the multi battle. It builds three buddies, each with HP getters, simulated HP
        /// and slot number, and applies any interrupted data. It also registers the stamp callback
        /// when CommonManager exists, and shows the network think timer.
        /// </summary>
        public void Initialize()
        {
            gm.container.battleTowerManager.gameObject.SetActive(false);
            bcDetail = gm._bpMng.dataPageBattleCharaDetail.battleCharaDetail;

            _deck = new BuddyUnit[3];
            for (int i = 0; i < 3; i++)
            {
                BuddyUnit buddy = _deck[i] = gm.CreateBuddyUnit<CharacterUnit>(gm.container.unitFrameParents[i], true);
                buddy.SetHp(gm.GetHP, gm.GetMaxHP);
                buddy.SetSimulateHP(gm.SimulateHp);
                buddy.SetNumber(i);
            }
            if(CheckInterruptedData(ImmediateInterruptedData))
            {
            }
            if (SingleObject<CommonManager>.isInstance)
            {
                SingleObject<CommonManager>.instance.multiStampCallback = SendStamp;
            }        
            gm.container.autoIcon.cachedGameObject.SetActive(false);
            gm.container.speedIcon.cachedGameObject.SetActive(false);
            netTimer = gm.container.networkTimer;
            netTimer.cachedGameObject.SetActive(true);
            // The timer starts at -1 with a 20-second limit and a warning at 10.
            netTimer.SetCount(-1);
            netTimer.SetLimit(MULTI_THINK_TIME);
            netTimer.warningCount = 10;

            for (int i = 2; 0 <= i; --i)
            {
                // Player numbers start at 1, so slot 0 shows player 1.
                _deck[i].frame.SetPlayerNumber(i + 1);
            }
        }

        private Vector2 halfScreen = Vector2.zero;

        private int emActionIdx;
        private int emActionLen;

        private InputManager inputMng;

        /// <summary>
        /// Backing field for thinkTime; its setter keeps the value within 0..20.
        /// </summary>
        private float multiThinkTime;

        private BattleNetworkTimer netTimer;

        private object syncNext = new object();
        private object syncInfo = new object();

        private bool receiveNext = false;
    }
    #endregion
}
