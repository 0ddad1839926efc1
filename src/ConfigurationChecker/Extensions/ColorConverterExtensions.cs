/*
 * Formats a WPF color as text, either as six-digit hex or an RGB triple; the alpha channel is
 * dropped.
 */
using System.Windows.Media;

namespace ConfigurationChecker.Extensions
{
    public static class ColorConverterExtensions
    {
        public static string ToHexString(this Color c)
        {
            // Each channel is two uppercase hex digits, so R=255, G=8, B=0 gives #FF0800.
            return $"#{c.R:X2}{c.G:X2}{c.B:X2}";
        }

        public static string ToRgbString(this Color c)
        {
            return $"RGB({c.R}, {c.G}, {c.B})";
        }
    }
}
