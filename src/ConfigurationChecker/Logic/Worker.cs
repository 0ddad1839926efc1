/*
 * Runs a scenario: it starts the app-info search, runs the action of each step that has one,
 * stores the result in AResult, and then marks the check completed.
 */
using System.Linq;
using ConfigurationChecker.GUI;
using ConfigurationChecker.Models;

namespace ConfigurationChecker.Logic
{
    public class Worker
    {
        public void Start(Scenario scenario)
        {
            InternalApi.StartSearchAllAppsInfo();

            foreach (var step in scenario.Steps.Where(x => x.Action != null))
            {
                step.AResult = step.Action.Execute();
            }

            scenario.IsCheckCompleted = true;
        }
    }
}
