/*
 * Checks one address through InternalApi's Onyx-specific probe and maps its loosely typed answer
 * to a result.
 */
using ConfigurationChecker.Models.Results;

using ConfigurationChecker.Logic;

namespace ConfigurationChecker.Models.Actions
{
    class CheckOnyxConnectionAction : IAction
    {
        public string Address { get; set; }
        public string Decription { get; set; }

        public CheckOnyxConnectionAction(string address)
        {
            Address = address;
        }

        public AResult Execute()
        {
            object readyAnswer = InternalApi.IsOnyxConnectionAvailable(Address);

            // The answer is an object: true, false and null map to success, fail and warning, and
            // any other value is treated as an error whose ToString text is shown in the warning.
            switch(readyAnswer) {
                case true:
                    return SuccessResult.Create("Страница " + Address + " доступна");
                case false:
                    return FailResult.Create("Страница " + Address + " не доступна", $"<p>{Decription}</p>");
                case null:
                    return WarningResult.Create("Не удалось проверить доступность страницы " + Address);
                default:
                    return WarningResult.Create(string.Format("Не удалось проверить доступность страницы {0} \nОшибка: {1}", Address, readyAnswer));
            }
        }
    }
}
