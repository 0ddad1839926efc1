/*
 * Start page where the user picks a check scenario and its parameters, then launches it. The
 * chosen scenario description is held in SelectedScenario. Changing the selection rebuilds the
 * parameter combo box for the few scenarios that take one and gates the Start button. Chosen
 * parameters gather in _userParams, one per key, while the crypto type and PKI profile live in
 * static ScenarioParam members. On start, the page finds the Scenario factory method whose
 * description matches the selection, calls it with the parameter list, hides its window and opens
 * a ScenarioWindow owned by it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using ConfigurationChecker.Extensions;
using ConfigurationChecker.GUI.Windows;
using ConfigurationChecker.Models;
using RadioButton = System.Windows.Controls.RadioButton;

namespace ConfigurationChecker.GUI.Pages
{
    public partial class MainPage : Page
    {
        /// <summary>
        /// Holds a display description, not a method name, and is compared against
        /// Scenario.GetDescription results.
        /// </summary>
        public string SelectedScenario { get; set; }
        /// <summary>
        /// Entries are descriptions of Scenario member names, and their order sets the order shown
        /// to the user; ButtonStart_Click maps a description back to its method.
        /// </summary>
        public static List<string> Scenaries { get; set; } = new List<string>
        {
            Scenario.GetDescription("Criptography"),
            Scenario.GetDescription("CryptoService"),
            Scenario.GetDescription("Luch"),
            Scenario.GetDescription("WebCabinet"),
            Scenario.GetDescription("WebCabinetRepository"),
            Scenario.GetDescription("IGate"),
            Scenario.GetDescription("WebService"),
            Scenario.GetDescription("InternetBankClient")
        };
        public Window ParentWindow { get; set; }

        /// <summary>
        /// Keeps at most one parameter per Key, enforced by SetUserParam, and is not cleared when
        /// the selected scenario changes.
        /// </summary>
        private List<ScenarioParam> _userParams = new List<ScenarioParam>();

        public MainPage()
        {
            InitializeComponent();
            TextBlockVersion.Text =
                $"Версия: {Assembly.GetExecutingAssembly().GetName().Version}";
            // Parameter and path controls start hidden until a scenario that needs them is chosen.
            TextBlockUserParameter.Visibility = ComboBoxUserParameters.Visibility = Visibility.Collapsed;
            TextBlockPath.Visibility = UserParamPath.Visibility = Visibility.Collapsed;
            DataContext = this;
            // Defaults to the first scenario, or null if the list is empty.
            SelectedScenario = Scenaries.FirstOrDefault();
        }

        /// <summary>
        /// Ignores null; a parameter whose Key already exists replaces the old one at the same
        /// index, so the list order holds and keys stay unique.
        /// </summary>
        public void SetUserParam(ScenarioParam param)
        {
            if (param == null)
                return;
            var existParam = _userParams.FirstOrDefault(x => x.Key == param.Key);
            if (existParam != null)
            {
                _userParams[_userParams.IndexOf(existParam)] = param;
                return;
            }
            _userParams.Add(param);
        }

        private void ButtonStart_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(SelectedScenario))
                return;
            // Scans the public methods of Scenario for the first whose name's description equals
            // the selection, and invokes it with a null target, so the method must be static and
            // take the parameter list as its only argument; a result that is not a Scenario
            // becomes null.
            var scenario = typeof(Scenario).GetMethods().FirstOrDefault(x => Scenario.GetDescription(x.Name) == SelectedScenario)?.Invoke(null, new object[] { _userParams }) as Scenario;
            // The parent window is hidden rather than closed, so it can be shown again later.
            ParentWindow.Visibility = Visibility.Hidden;
            new ScenarioWindow(scenario) { Owner = ParentWindow }.Show();
        }

        /// <summary>
        /// Resets the parameter list and path controls, then fills the combo box with enum-derived
        /// options only for Luch, WebCabinet and WebCabinetRepository.
        /// </summary>
        private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBoxUserParameters.ItemsSource = null;
            TextBlockPath.Visibility = UserParamPath.Visibility = Visibility.Collapsed;

            if (SelectedScenario == Scenario.GetDescription("Luch"))
            {
                var avparams = AvaliableParams.LuchParam;
                TextBlockUserParameter.Text = avparams.ToDescription();
                ComboBoxUserParameters.ItemsSource = ScenarioParam.GenerateListFromEnum(avparams, typeof(LuchParam));
            }
            else if (SelectedScenario == Scenario.GetDescription("WebCabinet"))
            {
                var avparams = AvaliableParams.WebCabinetParam;
                TextBlockUserParameter.Text = avparams.ToDescription();
                ComboBoxUserParameters.ItemsSource = ScenarioParam.GenerateListFromEnum(avparams, typeof(WebCabinetParam));
            }
            else if (SelectedScenario == Scenario.GetDescription("WebCabinetRepository"))
            {
                var avparams = AvaliableParams.WebCabinetReposParam;
                TextBlockUserParameter.Text = avparams.ToDescription();
                ComboBoxUserParameters.ItemsSource = ScenarioParam.GenerateListFromEnum(avparams, typeof(WebCabinetReposParam));
            }

            // A scenario with parameters disables Start until one is chosen; any other scenario
            // can start at once.
            if (ComboBoxUserParameters.ItemsSource != null)
            {
                TextBlockUserParameter.Visibility = ComboBoxUserParameters.Visibility = Visibility.Visible;
                // Clears the selection so the user must pick explicitly.
                ComboBoxUserParameters.SelectedIndex = -1;
                ButtonStart.IsEnabled = false;
            }
            else
            {
                TextBlockUserParameter.Visibility = ComboBoxUserParameters.Visibility = Visibility.Collapsed;
                ButtonStart.IsEnabled = true;
            }
        }

        private void ToggleButton_OnChecked(object sender, RoutedEventArgs e)
        {
            var rb = sender as RadioButton;
            // RSA is chosen only when the sender is the RSA button and it is checked; any other
            // sender, such as the GOST button, yields GOST.
            ScenarioParam.CryptoType = !Equals(rb, RadioButtonRsa) || rb?.IsChecked != true ? CryptoParam.GOST : CryptoParam.RSA;
            // A previously chosen profile is dropped because it belonged to the old crypto type.
            ScenarioParam.Pki = null;
            // Guards against the label not existing yet when this handler runs.
            if (TextBlockSelectedProfile != null)
                TextBlockSelectedProfile.Text = "Не выбран";
        }

        private void ComboBoxUserParameters_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var param = ComboBoxUserParameters.SelectedItem as ScenarioParam;
            // A null item, such as after ItemsSource is reset, stores nothing.
            if (param == null)
                return;
            SetUserParam(param);
            TextBlockPath.Visibility = UserParamPath.Visibility = Visibility.Collapsed;
            ButtonStart.IsEnabled = ComboBoxUserParameters.SelectedIndex >= 0;
        }

        private void ButtonBrowse_Click(object sender, RoutedEventArgs e)
        {
            using (var dialog = new FolderBrowserDialog { Description = @"Выберите папку, в которой располгается " +
                                                                         @"специализированный браузер DORBEREL" })
            {
                // Cancel or an empty path leaves the page unchanged.
                if (dialog.ShowDialog() != DialogResult.OK || string.IsNullOrEmpty(dialog.SelectedPath))
                    return;
                TextBoxPath.Text = dialog.SelectedPath;
                // Stored under its own key, so browsing again replaces the previous path.
                SetUserParam(new ScenarioParam(AvaliableParams.SpecBrowserPelvonoPath, null)
                { Attachment = dialog.SelectedPath });
                ButtonStart.IsEnabled = true;
            }
        }

        private void ButtonSelectProfile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ScenarioParam.Pki = null;
                TextBlockSelectedProfile.Text = ScenarioParam.Pki != null ? "Выбран" : "Не выбран";
            }
            catch (Exception ex)
            {
                // Errors in profile selection are shown in the custom message box instead of
                // propagating.
                OwnMessageBoxWindow.Show(ex.Message, "Ошибка выбора профиля", MessageBoxButton.OK);
            }
        }
    }
}
