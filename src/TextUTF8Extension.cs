using System.Text;
using UnityEngine;

public static class TextUTF8Extension
{
    /// <summary>
    /// The downloaded bytes read as UTF-8; null when there are none.
    /// </summary>
    public static string GetTextUTF8(this WWW www)
    {
        return www.bytes == null ? null : Encoding.UTF8.GetString(www.bytes);
    }

    /// <summary>
    /// The asset's bytes read as UTF-8; null when there are none.
    /// </summary>
    public static string GetTextUTF8(this TextAsset asset)
    {
        return asset.bytes == null ? null : Encoding.UTF8.GetString(asset.bytes);
    }
}
