using ConfigurationChecker.Models.Results;

namespace ConfigurationChecker.Models.Actions
{
    /// <summary>
    /// Действие шага сценария
    /// </summary>
    public interface IAction
    {
        AResult Execute();
    }
}
