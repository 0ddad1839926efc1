/*
 * Wraps delegates as a WPF ICommand. The factory methods adapt parameterless or typed delegates to
 * object-taking ones, and CanExecute is true only while both the IsEnabled flag and the predicate
 * allow it.
 */
using System;
using System.Windows.Input;

namespace ConfigurationChecker.GUI
{
    public class Command : ICommand
    {
        private readonly Action<Object> _action;
        private readonly Func<Object, Boolean> _predicate;

        private Boolean _isEnabled = true;

        private Command(Action<Object> action, Func<Object, Boolean> predicate)
        {
            _action = action;
            _predicate = predicate;
        }

        /// <summary>
        /// The setter raises CanExecuteChanged only when the value really changes, so bound
        /// controls query CanExecute again.
        /// </summary>
        public Boolean IsEnabled
        {
            get => _isEnabled;
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    OnCanExecuteChanged();
                }
            }
        }

        public Boolean CanExecute(Object parameter)
        {
            return _isEnabled && _predicate(parameter);
        }

        public void Execute(Object parameter)
        {
            _action(parameter);
        }

        public event EventHandler? CanExecuteChanged;

        private void OnCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        public static Command Create(Action action, Func<Boolean>? predicate = null)
        {
            // A null predicate counts as always true, so only IsEnabled can block the command.
            return new Command(_ => action(), _ => predicate == null || predicate());
        }

        public static Command Create<T>(Action<T> action, Func<T, Boolean>? predicate = null)
        {
            // The casts to T happen on each call, so a parameter that is not a T fails when the
            // command is queried or run.
            return new Command(arg => action((T) arg), arg => predicate == null || predicate((T) arg));
        }
    }
}
