/*
 * When standby has been confirmed, checks the multiplayer player state for the friend-battle
 * selection page. If the player is disconnected or in the lobby and no target room was found, it
 * closes the connection and offers a choice: recruit again as guest, or keep waiting. Once the
 * player has entered a room, it moves to the friend-battle matching mode.
 */
using UnityEngine;
using ExitGames.Client.MultiplayCode;

public partial class LeaguePageManager
{
    public partial class PageLeagueSelectFriendBattle : PageBase
    {
        private void CheckFoundTargetRoom()
        {
            // Nothing happens until standby is confirmed. The not-found branch clears this flag,
            // so its dialog opens once per confirmation.
            if (!mpb.um.isClickStandbyOk)
            {
                return;
            }

            switch (mm.CurrentPlayerState)
            {
                case MultiplayPlayer.ActionStateCode.Disconnect:
                case MultiplayPlayer.ActionStateCode.InLobby:
                    if (mpb.um.notFountTargetRoom)
                    {
                        cm.ConnectClose();
                        mm.ConnectStop();
                        mpb.um.isClickStandbyOk = false;

                        cm.OpenCommonExDialog(CommonManager.CommonDialogType.LeagueFriendBattleNotExistRoom, (dialogYes) =>
                        {
                            // 再募集
                            dialogYes();
                            lgpm.ToLeagueMacthing(UIManager.FrienfBattleMatchingMode.Guest);
                        }, (dialogNo) =>
                        {
                            // そのまま待機
                            dialogNo();
                            lgpm.isClickMatchingButton = false;
                            lgpm.OnClickMatching_FriendBattleGuest();
                        });
                        // The flag is cleared after the dialog is queued, so the branch does not
                        // repeat while the state stays Disconnect or InLobby.
                        mpb.um.notFountTargetRoom = false;
                    }
                    break;
                case MultiplayPlayer.ActionStateCode.Entered:
                    // This guard keeps the transition and dialog close from running again on later
                    // calls while the state stays Entered.
                    if (!ExcuteTransitTo)
                    {
                        lgpm.sm.TransitTo(TransitMode.League_MatchingFriendBattle, false);
                        cm.CloseDialog();
                        ExcuteTransitTo = true;
                    }

                    break;

            }
        }
    }
}
