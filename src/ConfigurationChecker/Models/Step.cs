/*
 * Observable model of one check step for the GUI: a title, an action to run, the stored result and
 * selection/expansion flags, each setter raising a property change. Status is not stored but
 * derived from the result's type, so setting AResult also announces a Status change, which
 * linked-step summaries listen for.
 */
using ConfigurationChecker.GUI;
using ConfigurationChecker.Models.Actions;
using ConfigurationChecker.Models.Results;

using System;

namespace ConfigurationChecker.Models
{
    public class Step : NotifyPropertyChanged
    {
        string _title;
        AResult _result;
        bool _isSelected;
        bool _isExpanded;

        public IAction Action {get;set;}

        public string Title {
            get => _title;
            set
            {
                _title = value;
                OnPropertyChanged();
            }
        }

        public StepStatus Status {
            get
            {
                // A null result, or any result type not listed here, reads as Planned.
                switch(AResult) {
                    case SuccessResult:
                        return StepStatus.Success;
                    case FailResult:
                        return StepStatus.Fail;
                    case InfoResult:
                        return StepStatus.Info;
                    case WarningResult:
                        return StepStatus.Warning;
                    default:
                        return StepStatus.Planned;
                }
            }
        }

        public AResult AResult {
            get => _result; set
            {
                // The value is stored before notifying, so handlers that read Status see the new
                // state.
                _result = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(Status));
            }
        }

        public bool IsSelected {
            get => _isSelected;
            set
            {
                _isSelected = value;
                OnPropertyChanged();
            }
        }

        public bool IsExpanded {
            get => _isExpanded; set
            {
                _isExpanded = value;
                OnPropertyChanged();
            }
        }

        public Step() { }

        [Obsolete("Не задано действие Action")]
        public Step(string title)
        {
            Title = title;
        }

        public Step(string title, IAction action)
        {
            Action = action;
            Title = title;
        }

        /// <summary>
        /// The result is assigned before the title, so its change notifications fire while Title is
        /// still null.
        /// </summary>
        public Step(string title, AResult result)
        {
            AResult = result;
            Title = title;
        }

        object p;
        /// <summary>
        /// Chains to the obsolete title-only constructor, so no action is set; the extra object is
        /// kept in the private field p.
        /// </summary>
        public Step(string title, object p) : this (title)
        {
            this.p = p;
        }

        public override string ToString()
        {
            return $"{Title} - {Status}";
        }
    }
}
