/*
 * Hosts a custom message box in a frame, with a page that is given the window. Show builds a
 * window, shows it modally and returns Result once it closes.
 */
using ConfigurationChecker.GUI.Pages;

namespace ConfigurationChecker.GUI.Windows
{
    /// <summary>
    /// Логика взаимодействия для OwnMessageBoxWindow.xaml
    /// </summary>
    public partial class OwnMessageBoxWindow : Elysium.Controls.Window
    {
        public System.Windows.MessageBoxResult Result;

        public OwnMessageBoxWindow()
        {
            InitializeComponent();

            FrameOwnMessageBox.Content = new OwnMessageBoxPage(this);
        }

        public void SetDialogResult(bool dialogResult)
        {
            DialogResult = dialogResult;
        }

        /// <summary>
        /// The page that the constructor places is replaced with one built for this message and
        /// these buttons. Result is returned as it stands after the dialog closes, and it stays
        /// MessageBoxResult.None if nothing sets it.
        /// </summary>
        public static System.Windows.MessageBoxResult Show(string message, string caption, System.Windows.MessageBoxButton buttons = System.Windows.MessageBoxButton.OK)
        {
            var window = new OwnMessageBoxWindow()
            {
                Title = caption
            };

            window.FrameOwnMessageBox.Content = OwnMessageBoxPage.Show(message, buttons, window);

            window.ShowDialog();

            return window.Result;
        }
    }
}
