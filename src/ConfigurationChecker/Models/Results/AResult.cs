using ConfigurationChecker.Logic;

using System.Windows.Documents;

namespace ConfigurationChecker.Models.Results
{
    /// <summary>
    /// Base of all check results. The concrete type decides the step status.
    /// </summary>
    public abstract class AResult
    {
        public string Content { get; set; }
        public string Body { get; set; }

        /// <summary>
        /// Страничка при подставлении которой в Web View, отобразится html присланный из Body
        /// </summary>
        public string Html => DefaultHtmlFactory.GenerateHtml(Body);

        /// <summary>
        /// Html and Document are both rebuilt from Body on every read.
        /// </summary>
        public FlowDocument Document => DefaultDocumentFactory.GenerateDocument(Body);

        protected AResult() { }

        protected AResult(string content, string body = null)
        {
            Content = content;
            // Without a body, the content is wrapped in a paragraph and no heading is added.
            Body = body ?? "<p>" + content + "</p>";
        }
    }
}
