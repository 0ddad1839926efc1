/*
 * Shows a scenario through a ScenarioPage in the window's frame, with the window itself as its
 * data context. On closing, the owner window is either shown again or closed. Navigation to a URI
 * inside the frame is handed to the system instead.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;
using ConfigurationChecker.GUI.Pages;
using ConfigurationChecker.Models;

namespace ConfigurationChecker.GUI.Windows
{
    /// <summary>
    /// Логика взаимодействия для ScenarioWindow.xaml
    /// </summary>
    public partial class ScenarioWindow : Elysium.Controls.Window
    {
        public Scenario Scenario { get; set; }

        public ScenarioWindow(Scenario scenario)
        {
            InitializeComponent();

            DataContext = this;
            Scenario = scenario;

            FrameScenario.Content = new ScenarioPage(Scenario)
                {ParentWindow = this};
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (Owner != null)
            {
                // A Tag of "GO_BACK" returns the user to the hidden owner. Any other close also
                // closes the owner, and without an owner nothing happens here.
                if (Tag?.ToString() == "GO_BACK")
                {
                    Owner.Visibility = Visibility.Visible;
                }
                else
                {
                    Owner.Close();
                }
            }
        }
        private void FrameScenario_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            // Navigations with no URI go ahead. Those with a URI are cancelled and the URI is
            // opened by Process.Start, so the frame keeps showing the scenario page.
            if (e.Uri == null)
                return;

            e.Cancel = true;

            Process.Start(e.Uri.ToString());
        }
    }
}
