/*
 * Passes when the Windows version reported by InternalApi is in an allowed list and fails
 * otherwise. Both outcomes list the allowed versions alongside the detected version and its build
 * string. The static properties are ready-made allow lists.
 */
using ConfigurationChecker.Extensions;
using ConfigurationChecker.Models.Results;

using ConfigurationChecker.Logic;

using System.Collections.Generic;
using System.Linq;

namespace ConfigurationChecker.Models.Actions
{
    public class WindowsVersionAction : IAction
    {
        public List<WindowsVersion> RequiredVersions {get;set;}

        public WindowsVersionAction(List<WindowsVersion> requiredVersions)
        {
            RequiredVersions = requiredVersions;
        }

        public AResult Execute()
        {
            var winVersion = InternalApi.GetWindowsVersion();
            var versionNumber = InternalApi.GetWindowsVersionString();

            // Membership is exact enum equality, so a version missing from the list fails even if
            // it is newer, e.g. Windows8 against Win7And10.
            if(RequiredVersions.Contains(winVersion)) {
                return new SuccessResult()
                {
                    Content = "Требуемая версия Windows удовлетворяет требованиям",
                    Body = $"<h3 class=\"success\">Версия Windows удовлетворяет требованиям</h3>" +
                            $"<p><b>Поддерживаемые версии:</b> {string.Join(", ", RequiredVersions.Select(x => x.ToDescription()))}</p>" +
                            $"<p><b>Ваша версия Windows:</b> {winVersion.ToDescription()} ({versionNumber})</p>",
                };
            }
            // Any version not in the list is a fail; this action has no warning outcome.
            return new FailResult()
            {
                Content = "Требуемая версия Windows не удовлетворяет требованиям",
                Body = $"<h3 class=\"fail\">Версия Windows не удовлетворяет требованиям</h3>" +
                        $"<p><b>Поддерживаемые версии:</b> {string.Join(", ", RequiredVersions.Select(x => x.ToDescription()))}</p>" +
                        $"<p><b>Ваша версия Windows:</b> {winVersion.ToDescription()} ({versionNumber})</p>" +
                        $"<p>Переустановите операционную систему или замените компьютер</p>",
            };
        }

        /// <summary>
        /// Expression-bodied, so each read builds a new action with a fresh list; changing one
        /// instance's RequiredVersions does not affect later reads.
        /// </summary>
        public static WindowsVersionAction Win7And10 => new WindowsVersionAction(new List<WindowsVersion>()
        {
            WindowsVersion.Windows7,
            WindowsVersion.Windows10
        });

        public static WindowsVersionAction NotLessWin7 => new WindowsVersionAction(new List<WindowsVersion>()
        {
            WindowsVersion.Windows7,
            WindowsVersion.Windows8,
            WindowsVersion.Windows8_1,
            WindowsVersion.Windows10,
        });

        public static WindowsVersionAction NotLessWin8 => new WindowsVersionAction(new List<WindowsVersion>()
        {
            WindowsVersion.Windows8,
            WindowsVersion.Windows8_1,
            WindowsVersion.Windows10,
        });
    }
}
