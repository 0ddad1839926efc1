/*
 * Shows a running scenario as a tree of steps next to a result pane. The constructor wraps the
 * given scenario in one LinkedStep root, selects its first child and starts a Worker on a
 * background task. It also subscribes so the rich text box follows the result of whichever step is
 * current. Prev and Next move the tree selection, and Save writes the root step's HTML once the
 * check has completed.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ConfigurationChecker.Extensions;
using ConfigurationChecker.GUI.Windows;
using ConfigurationChecker.Logic;
using ConfigurationChecker.Models;

namespace ConfigurationChecker.GUI.Pages
{
    public partial class ScenarioPage : Page
    {
        public Scenario Scenario { get; set; }
        public Window ParentWindow { get; set; }
        /// <summary>
        /// These two fields hold the step being watched and its handler, so the subscription can be
        /// removed when the current step changes; only one step is watched at a time.
        /// </summary>
        private Step _resultStep;
        private PropertyChangedEventHandler _resultChanged;

        public ScenarioPage(Scenario scenario)
        {
            InitializeComponent();
            ButtonTest.Visibility = Visibility.Collapsed;
            // The root list always holds exactly one LinkedStep, which makes the cast below valid.
            // The given scenario must have at least one step.
            DataContext =
                Scenario = new Scenario {Steps = new ObservableCollection<Step> {new LinkedStep(scenario)}};
            if (Scenario.Steps.Count > 0)
            {
                Scenario.Steps[0].IsExpanded = true;
                ((LinkedStep) Scenario.Steps[0]).LinkedScenario.Steps[0].IsSelected = true;
            }

            // The worker runs off the UI thread, so step results may change on another thread.
            new Task(() =>
            {
                var worker = new Worker();
                worker.Start(Scenario);

            }).Start();

            Scenario.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName != nameof(Scenario.CurrentStep))
                    return;
                // Falls back to the default document when the step has no result yet.
                RichTextBoxResult.Document = Scenario.CurrentStep.AResult?.Document ?? DefaultDocumentFactory.DefaultDocument;
                if (_resultStep != null)
                    _resultStep.PropertyChanged -= _resultChanged;
                _resultStep = Scenario.CurrentStep;
                // Stores the handler and subscribes it in one expression, so it can be detached at
                // the next step change.
                Scenario.CurrentStep.PropertyChanged += _resultChanged = (o, eventArgs) =>
                {
                    if (eventArgs.PropertyName != nameof(Scenario.CurrentStep.AResult))
                        return;
                    // Marshals to the UI thread, because AResult may be set from the worker task.
                    Dispatcher.Invoke(() =>
                    {
                        RichTextBoxResult.Document = Scenario.CurrentStep.AResult?.Document ?? DefaultDocumentFactory.DefaultDocument;
                    });
                };
            };
        }

        private void ButtonGoBack_Click(object sender, RoutedEventArgs e)
        {
            // Tags the window with GO_BACK before closing it.
            ParentWindow?.SetValue(TagProperty, "GO_BACK");
            ParentWindow?.Close();
        }

        private void TreeView_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Setting CurrentStep fires the PropertyChanged handler set up in the constructor,
            // which swaps the displayed result.
            Scenario.CurrentStep = (Step)e.NewValue;
        }

        private void ButtonPrev_OnClick(object sender, RoutedEventArgs e)
        {
            var current = TreeViewSteps.SelectedItem as Step;
            // The parent is expanded so the newly selected step is visible. At either end of the
            // tree a null neighbour leaves the selection unchanged.
            var prev = Scenario.Steps.FindPrev(current, out var parent);
            if (parent != null)
                parent.IsExpanded = true;
            if (prev != null)
                prev.IsSelected = true;
        }

        private void ButtonNext_OnClick(object sender, RoutedEventArgs e)
        {
            var current = TreeViewSteps.SelectedItem as Step;
            var next = Scenario.Steps.FindNext(current, out var parent);
            if (parent != null)
                parent.IsExpanded = true;
            if (next != null)
                next.IsSelected = true;
        }

        private void ButtonSave_OnClick(object sender, RoutedEventArgs e)
        {
            // Saving is refused until the check completes.
            if (!Scenario.IsCheckCompleted)
            {
                OwnMessageBoxWindow.Show("Проверка еще не зкончилась, пожалуйста, дождитесь окончания проверки",
                    "Проверка еще не зкончилась", MessageBoxButton.OK);
                return;
            }
            var content = Scenario.Steps[0].AResult.Html;
            // The file is written to the current working directory, named after the root step's
            // title. An existing file is overwritten with UTF-8 content.
            var fname = Path.GetFullPath($"./{Scenario.Steps[0].Title} - result.html");
            using (var file = new StreamWriter(fname, false, Encoding.UTF8))
            {
                file.WriteLine(content);
            }
            OwnMessageBoxWindow.Show($"Результат проверки успешно сохранен в файл: {fname}", "Сохранение результата проверки",
                MessageBoxButton.OK);
        }

        private void ButtonTest_OnClick(object sender, RoutedEventArgs e)
        {
        }
    }
}
