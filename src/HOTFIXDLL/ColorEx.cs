/*
 * Formats a color's RGB channels as a six-digit uppercase hex string, dropping alpha; float
 * channels are scaled by 255 and truncated, so 0.5 becomes 127, written "7F".
 */
using UnityEngine;

public static class ColorEx {

    public static string ToHexStyling(this Color color)
    {
        int r = (int)(color.r * 255);
        int g = (int)(color.g  * 255);
        int b = (int)(color.b * 255);

        string stylingStr = r.ToString("X2") + g.ToString("X2") + b.ToString("X2");
        return stylingStr;
    }

    public static string ToHexStyling(this Color32 color)
    {
        string stylingStr = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
        return stylingStr;
    }

    public static string ToTk2dStringStyling(this Color color)
    {
        // Wraps the hex in brackets, e.g. pure red gives "[FF0000]".
        return "[" + color.ToHexStyling() + "]";
    }

}
