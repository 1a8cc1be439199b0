/*
 * Formats Color channels as hex strings in several channel orders, and swaps a colour's RGB while
 * keeping its alpha.
 */
using System;
using UnityEngine;

public static class ColorExtension
{
    public static string ToARGBString(this Color c)
    {
        // Each channel is scaled by 255 and floored, so 0.5 gives 127 (7F); alpha comes first
        // here.
        return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", new object[] { Mathf.FloorToInt(c.a * 255f), Mathf.FloorToInt(c.r * 255f), Mathf.FloorToInt(c.g * 255f), Mathf.FloorToInt(c.b * 255f) });
    }

    public static string ToLabelString(this Color c)
    {
        return c.ToARGBString();
    }

    public static string ToRGBString(this Color c)
    {
        return string.Format("{0:X2}{1:X2}{2:X2}", Mathf.FloorToInt(c.r * 255f), Mathf.FloorToInt(c.g * 255f), Mathf.FloorToInt(c.b * 255f));
    }

    public static string ToRichTextString(this Color c)
    {
        // The argument indices put alpha last, giving #rrggbbaa, and the result is lowercased.
        return string.Format("#{1:X2}{2:X2}{3:X2}{0:X2}", new object[] { Mathf.FloorToInt(c.a * 255f), Mathf.FloorToInt(c.r * 255f), Mathf.FloorToInt(c.g * 255f), Mathf.FloorToInt(c.b * 255f) }).ToLower();
    }

    public static Color SetRGB(this Color c, Color rgb)
    {
        return new Color(rgb.r, rgb.g, rgb.b, c.a);
    }
}
