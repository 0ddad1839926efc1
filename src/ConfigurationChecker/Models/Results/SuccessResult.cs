namespace ConfigurationChecker.Models.Results
{
    /// <summary>
    /// A result of this type maps its step to StepStatus.Success.
    /// </summary>
    public class SuccessResult : AResult
    {
        public SuccessResult() { }

        public SuccessResult(string content, string body = null) : base(content, body) { }

        /// <summary>
        /// <para>Создает удачный результат проверки</para>
        /// Стиль заголовка под классом "success" <br/>
        /// Формат <_h3 class="success">[title]</_h3>[body]
        /// </summary>
        /// <param name="title"></param>
        /// <param name="body"></param>
        /// <returns>удачный результат проверки</returns>
        public static SuccessResult Create(string title, string body = null)
        {
            // Unlike the constructor, Create adds the styled heading. A null body leaves only the
            // heading, and Content keeps the bare title.
            return new SuccessResult
            {
                Content = title,
                Body = $"<h3 class=\"success\">{title}</h3>" + body,
            };
        }
    }
}
