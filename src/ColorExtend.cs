using System.Globalization;
using UnityEngine;

public static class ColorExtend {
    /// <summary>
    /// Produces RRGGBBAA in uppercase; for example pure red at full alpha gives FF0000FF.
    /// </summary>
    public static string ToHex(this Color color) {
        int num = Mathf.RoundToInt(color.r * 255f);
        int num2 = Mathf.RoundToInt(color.g * 255f);
        int num3 = Mathf.RoundToInt(color.b * 255f);
        int num4 = Mathf.RoundToInt(color.a * 255f);
        return $"{num:X2}{num2:X2}{num3:X2}{num4:X2}";
    }

    /// <summary>
    /// Reads RRGGBBAA; shorter strings are padded with F, so "FF0000" becomes opaque red. The
    /// receiver is ignored and the result is a new Color.
    /// </summary>
    public static Color FromHex(this Color color, string hex) {
        int length = hex.Length;
        if (length < 8) {
            for (int i = 0; i < 8 - length; i++) {
                hex += "F";
            }
        }

        // Characters past the eighth are ignored; non-hex text throws a FormatException.
        byte b = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
        byte b2 = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
        byte b3 = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
        byte b4 = byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber);
        float r = (float)(int)b / 255f;
        float g = (float)(int)b2 / 255f;
        float b5 = (float)(int)b3 / 255f;
        float a = (float)(int)b4 / 255f;
        return new Color(r, g, b5, a);
    }
}
