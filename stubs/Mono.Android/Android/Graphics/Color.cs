// Stands in for the Android host API: Android.Graphics.Color (ARGB value with the named colours and ParseColor).
using System;
using System.Globalization;

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int argb) { A = (byte)(argb >> 24); R = (byte)(argb >> 16); G = (byte)(argb >> 8); B = (byte)argb; }
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }
        public int ToArgb() => A << 24 | R << 16 | G << 8 | B;
        public override string ToString() => "#" + ToArgb().ToString("X8");

        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color Gray => new Color(unchecked((int)0xFF888888));
        public static Color Green => new Color(unchecked((int)0xFF00FF00));
        public static Color Red => new Color(unchecked((int)0xFFFF0000));
        public static Color Transparent => new Color(0);
        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
        public static Color Yellow => new Color(unchecked((int)0xFFFFFF00));

        public static Color Argb(int alpha, int red, int green, int blue) => new Color(alpha << 24 | (red & 0xFF) << 16 | (green & 0xFF) << 8 | blue & 0xFF);

        // #RRGGBB or #AARRGGBB, as android.graphics.Color.parseColor
        public static Color ParseColor(string colorString)
        {
            if (colorString != null && colorString.StartsWith("#") && (colorString.Length == 7 || colorString.Length == 9)
                && uint.TryParse(colorString.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint v))
                return new Color((int)(colorString.Length == 7 ? v | 0xFF000000 : v));
            throw new ArgumentException("Unknown color");
        }
    }
}
