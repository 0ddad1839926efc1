/*
 * Main window that, once its markup is loaded, shows a MainPage in its frame with a reference back
 * to itself.
 */
using ConfigurationChecker.GUI.Pages;

namespace ConfigurationChecker.GUI.Windows
{
    /// <summary>
    /// Логика взаимодействия для MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Elysium.Controls.Window
    {
        public MainWindow()
        {
            InitializeComponent();

            FrameMain.Content = new MainPage { ParentWindow = this };
        }
    }
}
