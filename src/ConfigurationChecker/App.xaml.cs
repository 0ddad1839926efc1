/*
 * Lets the application load dependency assemblies that are embedded as manifest resources, and
 * then sets up its theme colors. The constructor hooks the resolver before anything needs those
 * dependencies. On startup a dark theme is applied with a red accent. The theme's background,
 * foreground and accent brush colors are then copied into DefaultHtmlFactory.
 */
namespace ConfigurationChecker
{
    using System;
    using System.Reflection;
    using System.Windows;

    /// <summary>
    /// Application Class
    /// </summary>
    public partial class App : Application
    {
        #region App - constructor

        public App()
        {
            // The runtime raises this event only when it cannot find an assembly through normal
            // probing.
            AppDomain.CurrentDomain.AssemblyResolve += OnResolveAssembly;
        }

        private static Assembly OnResolveAssembly(object sender, ResolveEventArgs args)
        {
            try
            {
                var executingAssembly = Assembly.GetExecutingAssembly();
                var assemblyName = args.Name.Substring(0, args.Name.IndexOf(','));
                var resources = executingAssembly.GetManifestResourceNames();
                string resource = null;
                for (int i = 0; i < resources.Length; i++)
                {
                    // The first resource whose name ends in the simple name plus ".dll" is used.
                    if (resources[i].EndsWith(assemblyName + ".dll"))
                    {
                        resource = resources[i];
                        break;
                    }
                }
                if (!string.IsNullOrWhiteSpace(resource))
                {
                    using (var stream = executingAssembly.GetManifestResourceStream(resource))
                    {
                        var block = new byte[stream.Length];
                        stream.Read(block, 0, block.Length);
                        return Assembly.Load(block);
                    }
                }
                return null;
            }
            catch (Exception)
            {
                // Returning null on any failure leaves the runtime to report the unresolved
                // assembly as usual.
                return null;
            }
        }

        #endregion

        #region App - event overrides

        /// <inheritdoc />
        protected override void OnStartup(StartupEventArgs e)
        {
            // Apply Theme
            Elysium.Manager.Apply(
                this,
                Elysium.Theme.Dark,
                new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(200, 16, 46)),
                new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White));

            // Setup Colors
            var bgBrush = FindResource("BackgroundBrush") as System.Windows.Media.SolidColorBrush;
            // The cast gives null when the resource is not a SolidColorBrush, and then the factory
            // keeps its current color.
            if (bgBrush != null)
            {
                Logic.DefaultHtmlFactory.BackgroundColor = bgBrush.Color;
            }

            var fgBrush = FindResource("ForegroundBrush") as System.Windows.Media.SolidColorBrush;
            if (fgBrush != null)
            {
                Logic.DefaultHtmlFactory.ForegroundColor = fgBrush.Color;
            }

            var accentBrush = FindResource("AccentBrush") as System.Windows.Media.SolidColorBrush;
            if (accentBrush != null)
            {
                Logic.DefaultHtmlFactory.AccentColor = accentBrush.Color;
            }
        }
        #endregion
    }
}
