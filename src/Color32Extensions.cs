/*
 * Converts a byte-based Color32 to a 0–1 float Color, e.g. 255 gives 1.
 */
using UnityEngine;

public static class Color32Extensions
{
    public static Color ToColor(this Color32 c)
    {
        return new Color((float)c.r / 255f, (float)c.g / 255f, (float)c.b / 255f, (float)c.a / 255f);
    }
}
