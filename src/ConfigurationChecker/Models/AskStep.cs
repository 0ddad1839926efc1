namespace ConfigurationChecker.Models
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Xml.Serialization;
    using Actions;
    using GUI.Windows;
    using Results;

    /// <summary>
    /// Ask step Class. Shows dialog window.
    /// </summary>
    internal class AskStep : Step
    {
        public AskStep(string title, string question, IAction action) : base(title, action)
        {
            Question = question;
        }

        /// <inheritdoc />
        public AskStep(string title, string question, AResult result) : base(title, result)
        {
            Question = question;
        }

        /// <summary>
        /// Question
        /// </summary>
        public string Question { get; set; }

        /// <summary>
        /// Result, if user answers YES
        /// </summary>
        public AResult SuccessResult { get; set; }

        /// <summary>
        /// Result, if user answers NO
        /// </summary>
        public AResult FailResult { get; set; }

        /// <summary>
        /// Ask Question
        /// </summary>
        public void AskQuestion()
        {
            var result = OwnMessageBoxWindow.Show(Question, Title, MessageBoxButton.YesNo);
            // Any answer other than Yes or No leaves AResult unchanged.
            switch (result)
            {
                case MessageBoxResult.Yes:
                    // If SuccessResult or FailResult was never set, the answer clears AResult to
                    // null.
                    AResult = SuccessResult;
                    break;
                case MessageBoxResult.No:
                    AResult = FailResult;
                    break;
            }
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // Status comes from the base step and reflects the current AResult.
            return string.Format("{0} - {1}", Title, Status);
        }
    }
}
