namespace ConfigurationChecker.Models.Results
{
    /// <summary>
    /// A result of this type maps its step to StepStatus.Warning.
    /// </summary>
    public class WarningResult : AResult
    {
        public WarningResult() { }

        public WarningResult(string content, string body = null) : base(content, body) { }

        /// <summary>
        /// <para>Создает проблемный результат проверки</para>
        /// Стиль заголовка под классом "warning" <br/>
        /// Формат <_h3 class="warning">[title]</_h3>[body]
        /// </summary>
        /// <param name="title"></param>
        /// <param name="body"></param>
        /// <returns>проблемный результат проверки</returns>
        public static WarningResult Create(string title, string body = null)
        {
            // Unlike the constructor, Create adds the styled heading. Content keeps the bare
            // title, and a null body leaves only the heading.
            return new WarningResult
            {
                Content = title,
                Body = $"<h3 class=\"warning\">{title}</h3>" + body,
            };
        }
    }
}
