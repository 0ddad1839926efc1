// Stand-in for Elysium's themed window: a plain WPF window painted with the theme's brushes.
namespace Elysium.Controls
{
    public class Window : System.Windows.Window
    {
        public Window()
        {
            SetResourceReference(BackgroundProperty, "BackgroundBrush");
            SetResourceReference(ForegroundProperty, "ForegroundBrush");
        }
    }
}
