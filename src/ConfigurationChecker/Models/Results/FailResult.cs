namespace ConfigurationChecker.Models.Results
{
    /// <summary>
    /// A result of this type maps its step to StepStatus.Fail.
    /// </summary>
    public class FailResult : AResult
    {
        public FailResult() { }

        public FailResult(string content, string body = null) : base(content, body) { }

        /// <summary>
        /// <para>Создает неудачный результат проверки</para>
        /// Стиль заголовка под классом "fail" <br/>
        /// Формат <_h3 class="fail">[title]</_h3>[body]
        /// </summary>
        /// <param name="title"></param>
        /// <param name="body"></param>
        /// <returns>Неудачный результат проверки</returns>
        public static FailResult Create(string title, string body = null)
        {
            // Unlike the constructor, Create adds the styled heading. A null body leaves only the
            // heading, and Content keeps the bare title.
            return new FailResult
            {
                Content = title,
                Body = $"<h3 class=\"fail\">{title}</h3>" + body,
            };
        }
    }
}
