/*
 * Converts Unity colors to and from eight-digit RGBA hex strings, with two hex digits per channel.
 */
using System.Globalization;
using UnityEngine;

public static class ColorExtend {
    /// <summary>
    /// Each channel in 0..1 is scaled to 0..255 and rounded, so opaque red gives FF0000FF.
    /// </summary>
    public static string ToHex(this Color color) {
        int r = Mathf.RoundToInt(color.r * 255f);
        int g = Mathf.RoundToInt(color.g * 255f);
        int b = Mathf.RoundToInt(color.b * 255f);
        int a = Mathf.RoundToInt(color.a * 255f);
        return $"{r:X2}{g:X2}{b:X2}{a:X2}";
    }

    public static Color FromHex(this Color color, string hex) {
        int length = hex.Length;
        // Short input is padded with F, so six-digit FF0000 reads as opaque red and an empty
        // string as white. Characters past the eighth are ignored.
        if (length < 8) {
            for (int i = 0; i < 8 - length; i++) {
                hex += "F";
            }
        }

        byte red = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
        byte green = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
        byte blue = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
        byte alpha = byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber);
        float r = red / 255f;
        float g = green / 255f;
        float b = blue / 255f;
        float a = alpha / 255f;
        return new Color(r, g, b, a);
    }
}
