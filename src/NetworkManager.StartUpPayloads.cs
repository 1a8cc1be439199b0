/*
 * Supplies NetworkManager's startup and response helpers. One method works out which free rare
 * gasha can be played now, from the startup master data and the player's own free-gasha records.
 * Two static checks turn a server StatusCode into a boolean, opening confirm dialogs and scene
 * loads for failure codes. Two protected methods apply shared response data to the current user.
 * The rest are payload types: each request body copies the manager's shared request fields before
 * setting its own, and each response type extends Net.CommonData with the fields one endpoint
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Net;
using UnityEngine;

public partial class NetworkManager : SingleObject<NetworkManager>
{
    /// <summary>
    /// Builds one FreeRareGashaData per free gasha that is open by date, playable by
    /// ed.isPlayFreeGasha, has nonzero base and change rare ids, has not reached its loop limit and
    /// resolves to rare gasha data. The rare id chosen depends on how many times the player has
    /// rotated that free gasha. Returns an empty list, never null, when nothing qualifies.
    /// </summary>
    public List<Net.FreeRareGashaData> GetOpenGashaFree()
    {
        List<Net.FreeRareGashaData> ret_val = new List<Net.FreeRareGashaData>();
        // With no master entries there is nothing to check, so the empty list is returned before
        // the player data is read.
        if (startUpData.m_gasha_free == null || startUpData.m_gasha_free.Count < 1)
        {
            return ret_val;
        }
        // Entries come out in the dictionary's enumeration order, and that is the order of the
        // returned list.
        foreach(Net.GashaFreeData data in startUpData.m_gasha_free.Values)
        {
            // The date window is checked before the playable check, so an entry failing either is
            // dropped without touching the player's records.
            if (!ed.IsOpenDateTime(data.op_date, data.ed_date))
            {
                continue;
            }
            if (!ed.isPlayFreeGasha(data))
            {
                continue;
            }
            ushort free_id = data.gasha_free_id;
            Dictionary<string, Net.GashaUserFreeData> user_gasha_free = ed.userInfo.playerData.u_gasha_free;
            ushort base_gasha_rare_id = data.base_gasha_rare_id;
            ushort change_gasha_rare_id = data.change_gasha_rare_id;
            // Both rare ids must be nonzero, because either may be picked below; an entry with a
            // zero in either is dropped.
            if (base_gasha_rare_id == 0 || change_gasha_rare_id == 0)
            {
                continue;
            }
            // The player's records are keyed by the free id as a decimal string. With no record
            // yet, the entry is offered with its base rare gasha, and the loop limit below is not
            // checked.
            if (user_gasha_free == null || user_gasha_free.Count < 1 || !user_gasha_free.ContainsKey(free_id.ToString()))
            {
                Net.GashaRareData rare_data = ed.GetRareGashaData(base_gasha_rare_id);
                if (rare_data != null)
                {
                    Net.FreeRareGashaData free_data = new Net.FreeRareGashaData();
                    free_data.gashaRareData = rare_data;
                    free_data.gasha_free_id = data.gasha_free_id;
                    free_data.base_gasha_rare_id = data.base_gasha_rare_id;
                    free_data.change_gasha_rare_id = data.change_gasha_rare_id;
                    free_data.rotation_num = data.rotation_num;
                    free_data.loop_count_limit = data.loop_count_limit;
                    free_data.op_date = data.op_date;
                    free_data.ed_date = data.ed_date;
                    ret_val.Add(free_data);
                }
                continue;
            }
            // Starts at 0 and is only replaced when the player's rotation count is positive; a
            // recorded but zero count leaves 0 as the id passed to the rare-data lookup.
            uint tmp_rare_id = 0;
            int rotation_num = ed.GetFreeGashaUserRotationNum(data.gasha_free_id);
            if (rotation_num > 0)
            {
                // The last slot of each cycle uses the change rare id and every other slot the
                // base id. With data.rotation_num 3, counts 2 and 5 give remainder 2, equal to 3 -
                // 1, so the change id is used; counts 1, 3 and 4 give the base id.
                int num = rotation_num % data.rotation_num;
                if (num == (data.rotation_num - 1))
                {
                    tmp_rare_id = change_gasha_rare_id;
                }
                else
                {
                    tmp_rare_id = base_gasha_rare_id;
                }
            }
            // A positive loop_count_limit caps the total rotations at limit × rotation_num. With
            // limit 2 and rotation_num 3, a count of 6 or more drops the entry; 0 means no cap.
            // The id chosen above is discarded in that case.
            if (data.loop_count_limit > 0 && rotation_num >= (data.loop_count_limit * data.rotation_num))
            {
                continue;
            }
            // If the chosen id has no rare gasha data, the entry is dropped silently rather than
            // added with null data.
            Net.GashaRareData rare_data2 = ed.GetRareGashaData(tmp_rare_id);
            if (rare_data2 != null)
            {
                Net.FreeRareGashaData free_data2 = new Net.FreeRareGashaData();
                free_data2.gashaRareData = rare_data2;
                free_data2.gasha_free_id = data.gasha_free_id;
                free_data2.base_gasha_rare_id = data.base_gasha_rare_id;
                free_data2.rotation_num = data.rotation_num;
                free_data2.change_gasha_rare_id = data.change_gasha_rare_id;
                free_data2.loop_count_limit = data.loop_count_limit;
                free_data2.op_date = data.op_date;
                free_data2.ed_date = data.ed_date;
                ret_val.Add(free_data2);
            }
        }
        return ret_val;
    }

    /// <summary>
    /// Returns true only for StatusCode.OK. Every other code returns false at once, while any
    /// dialog it opens runs on its own. The conflict transit mask is reset first, whatever the code
    /// is.
    /// </summary>
    public static bool IsJewelShopResponseOk(StatusCode code)
    {
        NetworkManager.ResetConflickResponseTransitMask(code);
        switch (code)
        {
            case StatusCode.OK:
                return true;
            // Not-open and closed items open the same ClosedJewelShopItem dialog. Both skip the
            // dialog when no CommonManager instance exists, and its callback only invokes the
            // action it is given, with no scene change.
            case StatusCode.NotOpenJewelShopItem:
                {
                    if (!SingleObject<CommonManager>.isInstance)
                    {
                        break;
                    }
                    SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.ClosedJewelShopItem, closeDialogOK => closeDialogOK.Invoke());
                    break;
                }
            case StatusCode.ClosedJewelShopItem:
                if (SingleObject<CommonManager>.isInstance)
                {
                    SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.ClosedJewelShopItem, closeDialogOK => closeDialogOK.Invoke());
                }
                break;
            // Unlike the other branches, this one reads CommonManager.instance without checking
            // isInstance first.
            case StatusCode.ServiceUnavailableShopJewel:
                SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.Maintenance, closeDialog => closeDialog.Invoke());
                break;
            // Any code not listed above opens a generic dialog; closing it invokes the given
            // action and then sends the player to the boot scene.
            default:
                if (SingleObject<CommonManager>.isInstance)
                {
                    SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.None, dialogYes =>
                    {
                        dialogYes.Invoke();
                        SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
                    });
                }
                break;
        }
        return false;
    }

    /// <summary>
    /// Handles status codes from league calls. OK returns true. Every other code opens a dialog and
    /// returns isDownloadScene, so a caller in the download scene gets true even on failure. Set
    /// isDownloadScene to stay in the current scene when a dialog closes; set isTeamRtPvP2 to keep
    /// the maintenance flags as they are on OK.
    /// </summary>
    public static bool IsLeagueResponseOk(StatusCode code, bool isDownloadScene = false, bool isTeamRtPvP2 = false)
    {
        // Resets the conflict transit mask before any branch runs, the same first step as the
        // jewel shop check.
        NetworkManager.ResetConflickResponseTransitMask(code);
        switch (code)
        {
            // The five cases from here to ClosedRtpvp2Season differ only in the dialog type. Once
            // closed, each returns to the home scene unless the caller is in the download scene.
            case StatusCode.ServiceUnavailableRtpvp:
                {
                    SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.Maintenance, closeDialog =>
                    {
                        closeDialog.Invoke();
                        if (!isDownloadScene)
                        {
                            SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
                        }
                    });
                    break;
                }
            case StatusCode.NotOpenRtpvp2Cycle:
                {
                    SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.NotOpenCycle, closeDialog =>
                    {
                        closeDialog.Invoke();
                        if (!isDownloadScene)
                        {
                            SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
                        }
                    });
                    break;
                }
            case StatusCode.NotOpenRtpvp2Season:
                {
                    SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.NotOpenPeriod, closeDialog =>
                    {
                        closeDialog.Invoke();
                        if (!isDownloadScene)
                        {
                            SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
                        }
                    });
                    break;
                }
            case StatusCode.ClosedRtpvp2Cycle:
                {
                    SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.FinishCycle, closeDialog =>
                    {
                        closeDialog.Invoke();
                        if (!isDownloadScene)
                        {
                            SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
                        }
                    });
                    break;
                }
            case StatusCode.ClosedRtpvp2Season:
                {
                    SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.FinishOpenPeriod, closeDialog =>
                    {
                        closeDialog.Invoke();
                        if (!isDownloadScene)
                        {
                            SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
                        }
                    });
                    break;
                }
            // Full and partial maintenance share one dialog. The flags change only in the close
            // callback, not when this method returns.
            case StatusCode.ServiceUnavailableRtpvp2:
            case StatusCode.ServiceUnavailableRtpvp2Portion:
                SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.Maintenance, closeDialog =>
                {
                    closeDialog.Invoke();
                    if (!isDownloadScene)
                    {
                        // Each maintenance code clears the other's flag. Full maintenance returns
                        // home, while partial maintenance reloads the league top scene. In the
                        // download scene no scene loads and the other flag is left as it was.
                        if (code == StatusCode.ServiceUnavailableRtpvp2)
                        {
                            SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
                            SingleObject<ExternalData>.instance.UpdateMaintenance(StatusCode.ServiceUnavailableRtpvp2Portion, false);
                        }
                        else
                        {
                            SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneLeague, TransitMode.League_Top);
                            SingleObject<ExternalData>.instance.UpdateMaintenance(StatusCode.ServiceUnavailableRtpvp2, false);
                        }
                    }
                    // Runs after any scene load and whether or not the caller is in the download
                    // scene, so the flag for the received code is set on every close.
                    SingleObject<ExternalData>.instance.UpdateMaintenance(code, true);
                });
                break;
            // A successful non-team call clears both maintenance flags, ending any earlier full or
            // partial maintenance state. A team call leaves them unchanged.
            case StatusCode.OK:
                if (!isTeamRtPvP2)
                {
                    SingleObject<ExternalData>.instance.UpdateMaintenance(StatusCode.ServiceUnavailableRtpvp2, false);
                    SingleObject<ExternalData>.instance.UpdateMaintenance(StatusCode.ServiceUnavailableRtpvp2Portion, false);
                }
                return true;
            // Unlisted codes open the generic dialog, whose close returns the player to the boot
            // scene. Nothing is shown when no CommonManager instance exists.
            default:
                if (SingleObject<CommonManager>.isInstance)
                {
                    SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.None, dialogYes =>
                    {
                        dialogYes.Invoke();
                        SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
                    });
                }
                break;
        }
        // Reached by every non-OK code after its dialog has been queued.
        return isDownloadScene;
    }

    /// <summary>
    /// Applies the achievements a response reports as newly earned. Nothing changes if the data,
    /// the user info or the id list is null.
    /// </summary>
    protected void SetResCommonData(Net.CommonData data)
    {
        if (data == null || ed.userInfo == null || data.achievement_id_list == null)
        {
            return;
        }
        // The ids are passed as new-beginner entries before the earned list is built.
        ed.userInfo.AddNewBeginner(data.achievement_id_list);
        List<Net.AchievementKeyData> achievement_list = new List<Net.AchievementKeyData>();
        foreach (uint achievement_id in data.achievement_id_list)
        {
            // Each earned id is paired with the fixed date string shown, instead of a date sent by
            // the server.
            achievement_list.Add(new Net.AchievementKeyData(achievement_id, "0000-00-00"));
        }
        ed.userInfo.AddGetAchievements(achievement_list);
        // The list holds one entry per id, so this check and the badge check below pass or fail
        // together. An empty id list shows no telop.
        if (achievement_list.Count > 0)
        {
            SingleObject<TutorialManager>.instance.tpm.AddAchievementTelop(achievement_list);
        }
        // The badge count is copied only when at least one achievement arrived, so an empty list
        // keeps the earlier count.
        if (data.achievement_id_list.Count > 0)
        {
            achievement_badge_count = data.achievement_badge_count;
        }
    }

    /// <summary>
    /// Copies the response's date into the user's specialAttackStartTime. It does nothing when
    /// ExternalData has no instance or when the data or user info is null.
    /// </summary>
    protected void SetAPIFinishDate(Net.CommonData data)
    {
        if (SingleObject<ExternalData>.isInstance && data != null && ed.userInfo != null)
        {
            ed.userInfo.specialAttackStartTime = data.date;
        }
    }

    /// <summary>
    /// Like every request body here, its constructor calls SetCommonRequestBodyData on the given
    /// manager before assigning the endpoint's own fields.
    /// </summary>
    public class AchievementGetRequestBodyData : NetworkManager.CommonRequestBodyData
    {
        /// <summary>
        /// Holds achievement keys in two levels of string-keyed dictionaries, stored as the caller
        /// passed it.
        /// </summary>
        public Dictionary<string, Dictionary<string, Net.AchievementKeyData>> achievement_list;

        public AchievementGetRequestBodyData(NetworkManager _nm, Dictionary<string, Dictionary<string, Net.AchievementKeyData>> _achievement_list)
        {
            base.SetCommonRequestBodyData(_nm);
            this.achievement_list = _achievement_list;
        }
    }

    /// <summary>
    /// Each nested dictionary is created empty at construction, so a new instance never holds a
    /// null achievement_event_info.
    /// </summary>
    [Serializable]
    public class ResAchievementGet : Net.CommonData
    {
        public string box_hash;

        public uint box_count;

        public Dictionary<string, Dictionary<string, Net.AchievementEventInfoData>> achievement_event_info = new Dictionary<string, Dictionary<string, Net.AchievementEventInfoData>>();
    }

    public class AchievementListRequestBodyData : NetworkManager.CommonRequestBodyData
    {
        public AchievementListRequestBodyData(NetworkManager _nm)
        {
            base.SetCommonRequestBodyData(_nm);
        }
    }

    [Serializable]
    public class ResAchievementList : Net.CommonData
    {
        public Dictionary<string, Dictionary<string, Net.AchievementData>> u_achievement;
    }

    /// <summary>
    /// Carries only the shared request fields.
    /// </summary>
    public class AssetBundleCRCBodyData : NetworkManager.CommonRequestBodyData
    {
        public AssetBundleCRCBodyData(NetworkManager _nm)
        {
            base.SetCommonRequestBodyData(_nm);
        }
    }

    /// <summary>
    /// Declares no fields of its own; its whole payload comes from UserCaching.AssetBundleCaches.
    /// </summary>
    [Serializable]
    public class ResAssetBundleCRC : UserCaching.AssetBundleCaches
    {
    }

    public class AuthRequestBodyData : NetworkManager.CommonRequestBodyData
    {
        public AuthRequestBodyData(NetworkManager _nm)
        {
            base.SetCommonRequestBodyData(_nm);
        }
    }

    /// <summary>
    /// Returns the player id and ssid together with box and friend counters, news flags and present
    /// info.
    /// </summary>
    [Serializable]
    public class ResAuth : Net.CommonData
    {
        public ulong player_id;

        public string ssid;

        public string box_hash;

        public uint box_count;

        public uint friend_new_count;

        public uint friend_accept_count;

        public byte news_flag;

        public byte event_news_flag;

        public Net.PresentInfoData[] present_info;
    }

    /// <summary>
    /// Carries only the shared request fields.
    /// </summary>
    public class DateRequestBodyData : NetworkManager.CommonRequestBodyData
    {
        public DateRequestBodyData(NetworkManager _nm)
        {
            base.SetCommonRequestBodyData(_nm);
        }
    }

    /// <summary>
    /// Returns the login counters with their flags, purchase and support totals, the player status
    /// and comeback login bonus info.
    /// </summary>
    [Serializable]
    public class ResDate : Net.CommonData
    {
        public uint purchase_price;

        public uint login_total_count;

        public byte login_total_flag;

        public uint login_continuity_count;

        public byte login_continuity_flag;

        public string box_hash;

        public uint box_count;

        public uint support_passive_friend_count;

        public uint support_passive_guest_count;

        public uint support_passive_friend_point;

        public Net.PlayerStatusData u_status;

        public Net.LoginBonusComebackInfoData loginbonus_comeback_info;
    }

    public class MailRequestBodyData : NetworkManager.CommonRequestBodyData
    {
        public MailRequestBodyData(NetworkManager _nm)
        {
            base.SetCommonRequestBodyData(_nm);
        }
    }

    /// <summary>
    /// Returns only a mail hash and a count of new mail.
    /// </summary>
    [Serializable]
    public class ResMail : Net.CommonData
    {
        public string mail_hash;

        public ushort mail_new_count;
    }

    /// <summary>
    /// The word defaults to string.Empty and is then replaced by the constructor's argument.
    /// </summary>
    public class NgWordRequestBodyData : NetworkManager.CommonRequestBodyData
    {
        public string word = string.Empty;

        public NgWordRequestBodyData(NetworkManager _nm, string _word)
        {
            base.SetCommonRequestBodyData(_nm);
            word = _word;
        }
    }

    /// <summary>
    /// Adds no fields, so a response holds only what Net.CommonData defines.
    /// </summary>
    [Serializable]
    public class ResNgWord : Net.CommonData
    {
    }

    /// <summary>
    /// Carries only the shared request fields.
    /// </summary>
    public class PlayerRequestBodyData : NetworkManager.CommonRequestBodyData
    {
        public PlayerRequestBodyData(NetworkManager _nm)
        {
            base.SetCommonRequestBodyData(_nm);
        }
    }

    /// <summary>
    /// Holds the full player state. Most collections are dictionaries keyed by string, and this
    /// type gives them no initial value.
    /// </summary>
    [Serializable]
    public class ResPlayer : Net.CommonData
    {
        /// <summary>
        /// Returns an empty array when no ticket dictionary was set. Otherwise it copies the values
        /// into a new array in enumeration order, so changing the array leaves the dictionary
        /// unchanged.
        /// </summary>
        public Net.GashaTicketPossessData[] GetGashaTicketPossessDatas()
        {
            if (u_g_ticket == null)
            {
                return new Net.GashaTicketPossessData[0];
            }
            return u_g_ticket.Values.ToArray<Net.GashaTicketPossessData>();
        }

        public string player_name;

        public ulong public_id;

        public int group_id;

        public int tutorial_id;

        public bool first_play_flag;

        public uint purchase_price;

        public byte comeback_flag;

        public ulong support_chara_no;

        public Net.PlayerStatusData u_status;

        public Dictionary<string, Net.ProductSaleData> u_product_sale;

        public Dictionary<string, Net.ProductBonusData> u_product_bonus;

        public Dictionary<string, Net.JewelShopData> u_jewel_shop;

        public Dictionary<string, Net.JewelLimitedData> u_jewel_limited;

        public Dictionary<string, Net.JewelShopLimitedData> u_jewel_shop_limited;

        public Dictionary<string, Net.GashaRareCounterEachData> u_gasha_rare_counter_each;

        public Dictionary<string, Net.GashaUserStepupData> u_gasha_stepup;

        public Dictionary<string, Net.GashaUserFreeData> u_gasha_free;

        public Dictionary<string, Net.GashaTicketPossessData> u_g_ticket;

        public Dictionary<string, Net.CharaData> u_chara;

        public Dictionary<string, Net.CharaMaterialData> u_chara_material;

        public Dictionary<string, Net.CharaBookData> u_chara_book;

        public Dictionary<string, Net.CharaTeamMissionData> u_chara_team_mission;

        public Dictionary<string, Net.CharaTeamPvPData> u_chara_team_pvp;

        public Dictionary<string, Net.CharaTeamLeagueData> u_chara_team_rtpvp;

        public Dictionary<string, Net.CharaTeamLeagueData> u_chara_team_rtpvp2;

        public Dictionary<string, Net.MissionData> u_mission;

        public Dictionary<string, Net.MissionLimitedData> u_mission_limited;

        public Dictionary<string, Dictionary<string, Net.MissionSubData>> u_mission_sub;

        public Dictionary<string, Net.MissionDropCompleteData> u_mission_drop_complete;

        public Dictionary<string, Net.PlayerPvPData> u_pvp;

        public Dictionary<string, Net.SRoadData> u_sroad;

        public Net.RtPvP2FrameInfoData rtpvp2_frame_info;

        public byte rtpvp_cpu_flag;

        public byte rtpvp2_academy_flag;

        public uint rtpvp2_title_id;

        public uint rtpvp2_frame_id;

        public Dictionary<string, Net.PlayerRtPvP2Data> u_rtpvp2;

        public Dictionary<string, Net.LotteryData> u_lottery;

        public Dictionary<string, Dictionary<string, Net.LotteryWinData>> u_lottery_win;

        public string box_hash;

        public uint box_count;
    }

    /// <summary>
    /// Adds hkey, an int passed by the caller, to the shared request fields.
    /// </summary>
    public class StartUpRequestBodyData : NetworkManager.CommonRequestBodyData
    {
        public StartUpRequestBodyData(NetworkManager _nm, int _hkey)
        {
            base.SetCommonRequestBodyData(_nm);
            this.hkey = _hkey;
        }

        public int hkey;
    }

    [Serializable]
    public class ResStartUp : Net.CommonData
    {
        /// <summary>
        /// Sets strings to string.Empty, the two list caps to 0 and most collections to new empty
        /// instances. m_camp_rtpvp2, m_rtpvp2_open, friend_point_max_cap and g_ticket_max_cap get
        /// no value here, so those dictionaries start null and the numbers start at 0.
        /// </summary>
        public ResStartUp()
        {
            base_url_apple_review = string.Empty;
            base_url_assetbundle = string.Empty;
            url_store = string.Empty;
            url_support = string.Empty;
            chara_list_max_cap = 0;
            friend_list_max_cap = 0;
            // An empty array rather than null, so the maintenance code list can be enumerated
            // before any response fills it.
            mainte_function_status_code_list = new ushort[0];
            m_product_limit = new Dictionary<string, Net.ProductLimitData>();
            m_product = new Dictionary<string, Net.ProductData>();
            m_product_bonus = new Dictionary<string, Net.ProductBonusMasterData>();
            m_jewel_shop = new Dictionary<string, Net.JewelShopMasterData>();
            m_jewel_limited_open = new Dictionary<string, Net.JewelLimitedMasterData>();
            m_jewel_limited_mission_stage = new Dictionary<string, Net.JewelLimitedMissionStageMasterData>();
            m_jewel_shop_limited = new Dictionary<string, Net.JewelShopLimitedMasterData>();
            m_loginbonus_total = new Dictionary<string, Net.LoginBonusTotalData>();
            m_loginbonus_continuity = new Dictionary<string, Net.LoginBonusContinuityData>();
            m_banner = new Dictionary<string, Net.BannerData>();
            m_background = new Dictionary<string, Net.BackgroundData>();
            m_camp_growth = new Dictionary<string, Net.GrowthCampData>();
            m_camp_mission = new Dictionary<string, Net.MissionCampData>();
            m_camp_mission_subcategory = new Dictionary<string, Net.MissionCampSubCategoryData>();
            m_camp_pvp = new Dictionary<string, Net.PvPCampData>();
            m_camp_rtpvp = new Dictionary<string, Net.RtPvPCampData>();
            m_mission_stage_open = new Dictionary<string, Net.StageOpenData>();
            m_mission_limited = new Dictionary<string, Net.MissionLimitedUserData>();
            m_gasha_friend = new Dictionary<string, Net.GashaFriendData>();
            m_gasha_rare = new Dictionary<string, Net.GashaRareData>();
            m_gasha_stepup = new Dictionary<string, Net.GashaStepupData>();
            m_gasha_free = new Dictionary<string, Net.GashaFreeData>();
            m_pvp = new Dictionary<string, Net.PvPData>();
            m_rtpvp_open = new Dictionary<string, Net.RtPvPOpenData>();
            m_g_ticket_expire = new Dictionary<string, Net.GashaTicketExpireData>();
            m_gasha_g_ticket = new Dictionary<string, Net.GashaTicketOpenData>();
            m_chara_boost = new Dictionary<string, Net.CharaBoostData>();
            m_achievement_open = new Dictionary<string, Net.AchievementOpenData>();
            u_notification = new Dictionary<string, Net.PlayerNotificationData>();
            m_description = new Dictionary<string, Net.DescriptionData>();
            m_description_open = new Dictionary<string, Net.DescriptionOpenData>();
            m_bgm_open = new Dictionary<string, Net.BGMOpenData>();
            m_news = new Dictionary<string, Net.NewsData>();
            gdpr = new Net.GDPRData();
            m_special_attack_open = new Dictionary<string, Net.TokkouCharaData>();
        }

        /// <summary>
        /// Returns an empty array when the dictionary is null, for example after the field is
        /// overwritten with null. Otherwise it copies the values in enumeration order.
        /// </summary>
        public Net.GashaTicketOpenData[] GetGashaTicketOpenDatas()
        {
            if (m_gasha_g_ticket == null)
            {
                return new Net.GashaTicketOpenData[0];
            }
            return m_gasha_g_ticket.Values.ToArray<Net.GashaTicketOpenData>();
        }

        /// <summary>
        /// Follows the same rule as the ticket open list: null gives an empty array, and otherwise
        /// the values are copied in enumeration order.
        /// </summary>
        public Net.GashaTicketExpireData[] GetGashaTicketExpireDatas()
        {
            if (m_g_ticket_expire == null)
            {
                return new Net.GashaTicketExpireData[0];
            }
            return m_g_ticket_expire.Values.ToArray<Net.GashaTicketExpireData>();
        }

        public string base_url_apple_review;

        public string base_url_assetbundle;

        public string url_store;

        public string url_support;

        public ushort chara_list_max_cap;

        public ushort friend_list_max_cap;

        public uint friend_point_max_cap;

        public ushort g_ticket_max_cap;

        public ushort[] mainte_function_status_code_list;

        public Dictionary<string, Net.ProductLimitData> m_product_limit;

        public Dictionary<string, Net.ProductData> m_product;

        public Dictionary<string, Net.ProductBonusMasterData> m_product_bonus;

        public Dictionary<string, Net.JewelShopMasterData> m_jewel_shop;

        public Dictionary<string, Net.JewelLimitedMasterData> m_jewel_limited_open;

        public Dictionary<string, Net.JewelLimitedMissionStageMasterData> m_jewel_limited_mission_stage;

        public Dictionary<string, Net.JewelShopLimitedMasterData> m_jewel_shop_limited;

        public Dictionary<string, Net.LoginBonusTotalData> m_loginbonus_total;

        public Dictionary<string, Net.LoginBonusContinuityData> m_loginbonus_continuity;

        public Dictionary<string, Net.BannerData> m_banner;

        public Dictionary<string, Net.BackgroundData> m_background;

        public Dictionary<string, Net.GrowthCampData> m_camp_growth;

        public Dictionary<string, Net.MissionCampData> m_camp_mission;

        public Dictionary<string, Net.MissionCampSubCategoryData> m_camp_mission_subcategory;

        public Dictionary<string, Net.PvPCampData> m_camp_pvp;

        public Dictionary<string, Net.RtPvPCampData> m_camp_rtpvp;

        public Dictionary<string, Net.RtPvP2CampData> m_camp_rtpvp2;

        public Dictionary<string, Net.StageOpenData> m_mission_stage_open;

        public Dictionary<string, Net.MissionLimitedUserData> m_mission_limited;

        public Dictionary<string, Net.GashaFriendData> m_gasha_friend;

        public Dictionary<string, Net.GashaRareData> m_gasha_rare;

        public Dictionary<string, Net.GashaStepupData> m_gasha_stepup;

        public Dictionary<string, Net.GashaFreeData> m_gasha_free;

        public Dictionary<string, Net.PvPData> m_pvp;

        public Dictionary<string, Net.RtPvPOpenData> m_rtpvp_open;

        public Dictionary<string, Net.RtPvP2OpenData> m_rtpvp2_open;

        public Dictionary<string, Net.GashaTicketExpireData> m_g_ticket_expire;

        public Dictionary<string, Net.GashaTicketOpenData> m_gasha_g_ticket;

        public Dictionary<string, Net.CharaBoostData> m_chara_boost;

        public Dictionary<string, Net.AchievementOpenData> m_achievement_open;

        public Dictionary<string, Net.PlayerNotificationData> u_notification;

        public Dictionary<string, Net.DescriptionData> m_description;

        public Dictionary<string, Net.DescriptionOpenData> m_description_open;

        public Dictionary<string, Net.BGMOpenData> m_bgm_open;

        public Dictionary<string, Net.NewsData> m_news;

        public Net.GDPRData gdpr;

        public Dictionary<string, Net.TokkouCharaData> m_special_attack_open;
    }

    /// <summary>
    /// Carries only the shared request fields.
    /// </summary>
    public class BoxListRequestBodyData : NetworkManager.CommonRequestBodyData
    {
        public BoxListRequestBodyData(NetworkManager _nm)
        {
            base.SetCommonRequestBodyData(_nm);
        }
    }

    /// <summary>
    /// Returns the box contents keyed by string, along with the box hash and count.
    /// </summary>
    [Serializable]
    public class ResBoxList : Net.CommonData
    {
        public Dictionary<string, Net.BoxData> u_box;

        public string box_hash;

        public uint box_count;
    }

    /// <summary>
    /// Sends the box numbers to claim, using the list reference the caller passed.
    /// </summary>
    public class GetRequestBodyData : NetworkManager.CommonRequestBodyData
    {
        public GetRequestBodyData(NetworkManager _nm, List<ulong> _box_no_list)
        {
            base.SetCommonRequestBodyData(_nm);
            this.box_no_list = _box_no_list;
        }

        public List<ulong> box_no_list;
    }

    /// <summary>
    /// Reports the box numbers claimed and those found expired, plus save info and the updated box
    /// hash and count.
    /// </summary>
    [Serializable]
    public class ResGet : Net.CommonData
    {
        public Net.ItemSaveInfoData item_save_info;

        public ulong[] get_box_no_list;

        public ulong[] expired_box_no_list;

        public string box_hash;

        public uint box_count;
    }

    /// <summary>
    /// Sends the awake type, the base character number, the material map and the coin cost. The
    /// base is identified by character number here, while the material variant below takes a
    /// character id.
    /// </summary>
    public class CharaAwakeRequestBodyData : NetworkManager.CommonRequestBodyData
    {
        public CharaAwakeRequestBodyData(NetworkManager _nm, uint _awake_type, ulong _base_chara_no, Dictionary<string, Net.CharaMaterialData> _material_chara_id_list, uint _consume_coin)
        {
            base.SetCommonRequestBodyData(_nm);
            this.awake_type = _awake_type;
            this.base_chara_no = _base_chara_no;
            this.material_chara_id_list = _material_chara_id_list;
            this.consume_coin = _consume_coin;
        }

        public uint awake_type;

        public ulong base_chara_no;

        public Dictionary<string, Net.CharaMaterialData> material_chara_id_list;

        public uint consume_coin;
    }

    [Serializable]
    public class ResCharaAwake : Net.CommonData
    {
        public Net.ItemSaveInfoData item_save_info;
    }

    /// <summary>
    /// Identifies the base by the uint base_chara_id instead of the ulong base_chara_no used by the
    /// other awake and ex-limit requests.
    /// </summary>
    public class CharaAwakeMaterialRequestBodyData : NetworkManager.CommonRequestBodyData
    {
        public CharaAwakeMaterialRequestBodyData(NetworkManager _nm, uint _base_chara_id, Dictionary<string, Net.CharaMaterialData> _material_chara_id_list, uint _consume_coin)
        {
            base.SetCommonRequestBodyData(_nm);
            this.base_chara_id = _base_chara_id;
            this.material_chara_id_list = _material_chara_id_list;
            this.consume_coin = _consume_coin;
        }

        public uint base_chara_id;

        public Dictionary<string, Net.CharaMaterialData> material_chara_id_list;

        public uint consume_coin;
    }

    [Serializable]
    public class ResCharaAwakeMaterial : Net.CommonData
    {
        public Net.ItemSaveInfoData item_save_info;
    }

    /// <summary>
    /// Sends two separate arrays of character numbers, one to switch on and one to switch off, in a
    /// single request.
    /// </summary>
    public class CharaFavariteRequestBodyData : NetworkManager.CommonRequestBodyData
    {
        public CharaFavariteRequestBodyData(NetworkManager _nm, ulong[] _on_chara_no_list, ulong[] _off_chara_no_list)
        {
            base.SetCommonRequestBodyData(_nm);
            this.on_chara_no_list = _on_chara_no_list;
            this.off_chara_no_list = _off_chara_no_list;
        }

        public ulong[] on_chara_no_list;

        public ulong[] off_chara_no_list;
    }

    /// <summary>
    /// Sends a single character number as the support character.
    /// </summary>
    public class CharaSupportRequestBodyData : NetworkManager.CommonRequestBodyData
    {
        public CharaSupportRequestBodyData(NetworkManager _nm, ulong _support_chara_no)
        {
            base.SetCommonRequestBodyData(_nm);
            support_chara_no = _support_chara_no;
        }

        public ulong support_chara_no;
    }

    /// <summary>
    /// Adds no fields, so a response holds only what Net.CommonData defines.
    /// </summary>
    [Serializable]
    public class ResCharaSupport : Net.CommonData
    {
    }

    /// <summary>
    /// Carries the same base number, material map and coin cost as the awake request, without an
    /// awake type.
    /// </summary>
    public class ExLimitRequestBodyData : NetworkManager.CommonRequestBodyData
    {
        public ExLimitRequestBodyData(NetworkManager _nm, ulong _base_chara_no, Dictionary<string, Net.CharaMaterialData> _material_chara_id_list, uint _consume_coin)
        {
            base.SetCommonRequestBodyData(_nm);
            base_chara_no = _base_chara_no;
            material_chara_id_list = _material_chara_id_list;
            consume_coin = _consume_coin;
        }

        public ulong base_chara_no;

        public Dictionary<string, Net.CharaMaterialData> material_chara_id_list;

        public uint consume_coin;
    }
}
