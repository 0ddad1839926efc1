/*
 * Runs every step of a linked scenario and summarizes them as one result for the owning step.
 * Execute runs each step's action, subscribes to every step's property changes and returns the
 * first summary. Later Status changes rebuild the summary and write it straight into Step.AResult,
 * keeping it current.
 */
using ConfigurationChecker.Models.Results;

using System.ComponentModel;
using System.Linq;

namespace ConfigurationChecker.Models.Actions
{
    public class LinkedStepAction : IAction
    {
        public LinkedStep Step { get; set; }

        public static LinkedStepAction FromStep(LinkedStep step)
        {
            return new LinkedStepAction { Step = step };
        }

        public AResult Execute()
        {
            var steps = Step.LinkedScenario.Steps;

            // Steps without an action keep whatever result they already hold.
            foreach(var step in steps.Where(x => x.Action != null)) {
                step.AResult = step.Action.Execute();
            }

            foreach(var step in steps) {
                step.PropertyChanged += Step_PropertyChanged;
            }

            return GenerateComposed();
        }

        void Step_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName != "Status")
                return;

            Step.AResult = GenerateComposed();
        }

        AResult GenerateComposed()
        {
            var steps = Step.LinkedScenario.Steps;

            var body = $"<hr>";
            for(int i = 0; i < steps.Count; i++) {
                var s = steps[i];
                body += $"<h3>{(i + 1)}. {s.Title}</h3>";
                body += s.AResult?.Body ?? $"Результат проверки отсутсвует";
                body += $"<hr>";
            }

            // Any step still without a result makes the summary null, which the owning step shows
            // as Planned. Otherwise Fail beats Warning beats Success, and an InfoResult counts as
            // success.
            if(steps.FirstOrDefault(x => x.AResult == null) is not null)
                return null;

            if(steps.FirstOrDefault(x => x.AResult is FailResult) is not null)
                return FailResult.Create($"Не все шаги сценария \"{Step.LinkedScenario.Title}\" пройдены успешно", body);
            else if(steps.FirstOrDefault(x => x.AResult is WarningResult) is not null)
                return WarningResult.Create($"Не все шаги сценария \"{Step.LinkedScenario.Title}\" пройдены успешно", body);
            else
                return SuccessResult.Create($"Все шаги сценария \"{Step.LinkedScenario.Title}\" пройдены успешно", body);
        }
    }
}
