/*
 * Builds a full HTML document around a given fragment. It colours the page background and text
 * from the static colour properties, which can be changed before each call; the method is marked
 * obsolete.
 */
using ConfigurationChecker.Extensions;
using System.Windows.Media;

namespace ConfigurationChecker.Logic
{
    public static class DefaultHtmlFactory
    {
        public static Color BackgroundColor { get; set; } = Colors.Black;
        public static Color ForegroundColor { get; set; } = Colors.White;

        public static Color AccentColor { get; set; } = Colors.Blue;

        [System.Obsolete("Заменяем HTML на WPF элементы")]
        public static string GenerateHtml(string text)
        {
            // The fragment goes in without escaping, so it can carry markup that uses the success
            // and fail classes. Doubled braces in the interpolated string produce literal CSS
            // braces.
            return $@"<!DOCTYPE html>
            <html lang=ru>
            <head>
                <meta charset=""utf-8"">
            </head>
            <body style=""margin: 0; background: {BackgroundColor.ToHexString()}; color: {ForegroundColor.ToHexString()};
                          font-family: 'Segoe UI', Frutiger, 'Helvetica Neue', Arial, sans-serif;"">
                <style>
                    h1, h2, h3, h4 {{ margin: 0; }}
                    p {{ margin: 8px 0; }}
                    .success {{ color: #05ff14; }}
                    .fail {{ color: red; }}
                </style>
                <div id=""scrollable"">
                    {text}
                </div>
            </body>
            </html>";
        }
    }
}
