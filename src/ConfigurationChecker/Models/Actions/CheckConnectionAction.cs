/*
 * Checks whether one address is reachable through InternalApi, optionally via a proxy, and turns
 * the three-state answer into a success, fail or warning result naming that address.
 */
using ConfigurationChecker.Models.Results;

using ConfigurationChecker.Logic;

namespace ConfigurationChecker.Models.Actions
{
    public class CheckConnectionAction : IAction
    {
        public string Address { get; set; }
        public bool UseAProxy { get; set; } = false;
        public string Decription { get; set; }

        public CheckConnectionAction(string address)
        {
            Address = address;
        }

        public  AResult Execute()
        {
            var connectionAvailable = InternalApi.IsConnectionAvailable(Address, UseAProxy);

            // A null answer means the check itself could not run, so it becomes a warning; only
            // false is a fail, and only the fail carries Decription as its body.
            if (connectionAvailable.HasValue)
            {
                if (connectionAvailable.Value)
                {
                    return SuccessResult.Create("Страница " + Address + " доступна");
                }
                else
                {
                    return FailResult.Create("Страница " + Address + " не доступна", Decription);
                }
            }
            else
            {
                return WarningResult.Create("Не удалось проверить доступность страницы " + Address);
            }
        }
    }
}
