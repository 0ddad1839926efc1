namespace ConfigurationChecker.Models.Results
{
    /// <summary>
    /// A result of this type maps its step to StepStatus.Info.
    /// </summary>
    public class InfoResult : AResult
    {
        public InfoResult() { }

        public InfoResult(string content, string body = null) : base(content, body) { }

        /// <summary>
        /// <para>Создает неутвердительный результат проверки</para>
        /// Стиль заголовка под классом "info" <br/>
        /// Формат <_h3 class="info">[title]</_h3>[body]
        /// </summary>
        /// <param name="title"></param>
        /// <param name="body"></param>
        /// <returns></returns>
        public static InfoResult Create(string title, string body = null)
        {
            // Unlike the constructor, Create adds the styled heading. Content keeps the bare
            // title, and a null body leaves only the heading.
            return new InfoResult
            {
                Content = title,
                Body = $"<h3 class=\"info\">{title}</h3>" + body,
            };
        }
    }
}
