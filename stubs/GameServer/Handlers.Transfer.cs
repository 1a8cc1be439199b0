// Stands in for the game's server: the account transfer's input, which moves an account to the device that gives its
// public id and the code it published.
using System;
using System.Linq;
using System.Text.Json;
using Net;

namespace GameServer
{
    partial class Handlers
    {
        /// <summary>Moves the account with the public id and its published, unexpired code to the asking device (its
        /// uuid), which then logs in as that player; the code is spent. An unknown id or code is NoDataTransferCode;
        /// the device that holds the account already is DeniedSelfTransferCode. The answer carries the account's country.</summary>
        CommonData Input(JsonElement request)
        {
            var uuid = request.GetProperty("uuid").GetString();
            var id = request.GetProperty("public_id").GetUInt64();
            var code = request.GetProperty("transfer_code").GetString();
            var a = accounts.Values.FirstOrDefault(x => x.player.public_id == id && x.publish != null
                && x.publish.transfer_code == code && DateTime.Now < x.publish.expired);
            if (a == null) return new CommonData { status_code = (int)StatusCode.NoDataTransferCode };
            if (a.uuid == uuid) return new CommonData { status_code = (int)StatusCode.DeniedSelfTransferCode };
            // A player that the new device had made before is left behind, as the device no longer names it.
            accounts.Remove(a.uuid);
            accounts[a.uuid = uuid] = a;
            a.ssid = null;
            a.publish = null;
            return new NetworkManager.ResInput { country = a.country };
        }
    }
}
