namespace ConfigurationChecker.Models
{
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;
    using Actions;
    using Extensions;
    using Logic;
    using Results;

    /// <summary>
    /// Linked step Class. Contains another scenario
    /// </summary>
    public class LinkedStep : Step
    {
        public LinkedStep(Scenario scenario, string title = null)
        {
            LinkedScenario = scenario;
            // The scenario must not be null, because this line and Steps both read from it.
            Title = title ?? scenario.Title;
            // Runs last, because the action is built from this step once its scenario and title
            // are set.
            Action = LinkedStepAction.FromStep(this);
        }

        /// <summary>
        /// Linked scenario
        /// </summary>
        public Scenario LinkedScenario { get; set; }

        /// <summary>
        /// List of steps in linked scenario
        /// </summary>
        public ObservableCollection<Step> Steps
        {
            // This is the scenario's own collection, so changes show on both sides.
            get { return LinkedScenario.Steps; }
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return string.Format("{0} ({1} вложенных шага) - {2}", Title, Steps.Count, Status);
        }
    }
}
