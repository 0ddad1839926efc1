// Stand-in for the Elysium WPF theme library (not served on NuGet): only what ConfigurationChecker calls.
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.codeplex.com/elysium", "Elysium.Controls")]

namespace Elysium
{
    public enum Theme
    {
        Dark,
        Light
    }

    public static class Manager
    {
        /// <summary>
        /// Puts the theme's brushes into the application's resources
        /// </summary>
        public static void Apply(Application application, Theme theme, Brush accentBrush, Brush contrastBrush)
        {
            var dark = new SolidColorBrush(Color.FromRgb(0x17, 0x17, 0x17));
            var light = new SolidColorBrush(Colors.White);

            application.Resources["BackgroundBrush"] = theme == Theme.Dark ? dark : light;
            application.Resources["ForegroundBrush"] = theme == Theme.Dark ? light : dark;
            application.Resources["AccentBrush"] = accentBrush;
        }
    }
}
