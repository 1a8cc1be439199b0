/*
 * Checks that HttpConnect.JsonToObject decrypts and deserialises a server answer. A JSON answer is
 * encrypted with the game's own helper and read into ResPlayer, including nested status and a
 * character map. Unencrypted text and encrypted non-JSON text must both give null instead of
 * throwing.
 */
using System;
using Xunit;

public class ProtocolTests
{
    /// <summary>
    /// JsonToObject decrypts its input first, so test answers must be encrypted with the same key
    /// and IV.
    /// </summary>
    static string Encrypt(string json) => GameStateXML.EncryptRJ128(json, "KEY_PLACEHOLDER_", "IV__PLACEHOLDER_");

    /// <summary>The network protocol: an encrypted server answer is read into its response class; a garbled one gives null.</summary>
    [Fact]
    public void EncryptedAnswerIsReadAndGarbledAnswerGivesNull()
    {
        string json = "{\"status_code\":200,\"date\":\"2024-05-01 12:34:56\",\"player_name\":\"Hanzo\",\"public_id\":123456789,"
            + "\"tutorial_id\":7,\"first_play_flag\":true,\"u_status\":{\"player_rank\":12,\"stamina\":30},"
            + "\"u_chara\":{\"1001\":{\"chara_no\":1001,\"chara_id\":7,\"chara_level\":30}}}";

        var res = HttpConnect.JsonToObject<NetworkManager.ResPlayer>(Encrypt(json));

        Assert.Equal(200, res.status_code);
        Assert.Equal(new DateTime(2024, 5, 1, 12, 34, 56), res.date);
        Assert.Equal("Hanzo", res.player_name);
        Assert.Equal(123456789ul, res.public_id);
        Assert.True(res.first_play_flag);
        Assert.Equal(30u, res.u_status.stamina);
        // Characters are keyed by their number written as a string, here "1001".
        Assert.Equal(7u, res.u_chara["1001"].chara_id);

        // Text that was never encrypted fails decryption, and the result is null.
        Assert.Null(HttpConnect.JsonToObject<NetworkManager.ResAuth>("not an answer"));
        // Text that decrypts but is not JSON also gives null.
        Assert.Null(HttpConnect.JsonToObject<NetworkManager.ResAuth>(Encrypt("<html>502 Bad Gateway</html>")));
    }
}
