/*
 * Finds the step before or after a given one in a nested step tree by flattening the tree
 * depth-first into one list, with each LinkedStep placed just before its children and each entry
 * paired with its enclosing LinkedStep. FindNext and FindPrev differ only in the shift added to
 * the found index. The list is rebuilt on every call.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ConfigurationChecker.Models;

namespace ConfigurationChecker.Extensions
{
    public static class StepExtensions
    {
        /// <summary>
        /// Следующий шаг дерева после current, parent - шаг, в который он вложен
        /// </summary>
        public static Step FindNext(this ObservableCollection<Step> steps, Step current, out LinkedStep parent)
        {
            return Find(steps, current, 1, out parent);
        }

        /// <summary>
        /// Предыдущий шаг дерева перед current, parent - шаг, в который он вложен
        /// </summary>
        public static Step FindPrev(this ObservableCollection<Step> steps, Step current, out LinkedStep parent)
        {
            return Find(steps, current, -1, out parent);
        }

        private static Step Find(ObservableCollection<Step> steps, Step current, int shift, out LinkedStep parent)
        {
            var tree = new List<(Step Step, LinkedStep Parent)>();
            AddSteps(tree, steps, null);

            // If current is absent, FindIndex gives -1, so FindNext returns the first top-level
            // step (index 0) and FindPrev returns null (index -2).
            var index = tree.FindIndex(x => x.Step == current) + shift;
            if (index < 0 || index >= tree.Count)
            {
                parent = null;
                return null;
            }

            parent = tree[index].Parent;
            return tree[index].Step;
        }

        private static void AddSteps(List<(Step Step, LinkedStep Parent)> tree, IEnumerable<Step> steps, LinkedStep parent)
        {
            foreach (var step in steps)
            {
                // Top-level steps are paired with a null parent.
                tree.Add((step, parent));
                if (step is LinkedStep linkedStep)
                    AddSteps(tree, linkedStep.Steps, linkedStep);
            }
        }
    }
}
