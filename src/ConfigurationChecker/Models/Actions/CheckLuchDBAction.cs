/*
 * Locates the Luch install directory and reads the database server version from it. The check
 * passes only if that version's major number lies between RequairedVersion.Major and 1000
 * inclusive.
 */
using ConfigurationChecker.Models.Results;

using ConfigurationChecker.Logic;

using System;

namespace ConfigurationChecker.Models.Actions
{
    class CheckLuchDBAction : IAction
    {
        public string Decription { get; set; }
        public Version RequairedVersion { get; set; } = new Version("9.0");

        public AResult Execute()
        {
            // A null directory from the 32-bit lookup triggers the 64-bit lookup; if both are
            // null, the program is treated as not installed.
            string luchDirectory = InternalApi.GetLuchDirectory(AppBits._32bits);

            if(luchDirectory == null) {
                luchDirectory = InternalApi.GetLuchDirectory(AppBits._64bits);
            }

            if(luchDirectory == null) {
                return FailResult.Create("ПО Луч не найдено, пожалуйста, убедитесь, что оно установленно на вашем ПК");
            }

            string stringVersion = InternalApi.GetDbVersion(luchDirectory);

            // A missing or unparseable version string is a fail rather than a warning, just like a
            // missing install.
            if(!Version.TryParse(stringVersion, out Version dbVersion)) {
                return FailResult.Create("Не удалось узнать версию MS SQL Server, пожалуйста, убедитесь, что версия сервера не ниже 2005г");
            }

            // Only the major component is compared: with the default 9.0, a reported "9.0.1399"
            // passes and "8.0.2039" fails, whatever the minor parts are.
            if(dbVersion.Major >= RequairedVersion.Major && dbVersion.Major <= 1000)//2005 - ...
            {
                return new SuccessResult
                {
                    Content = $"Текущая версия программы удовлетворяет требованиям",
                    Body = @"<h3 class=""success"">Версия программы удовлетворяет требованиям</h3>" +
                            $"<p><b>Требуемая версия:</b> {RequairedVersion}+ (2005г)</p>" +
                            $"<p><b>Установленная версия:</b> {dbVersion}</p>",
                };
            }
            else {
                return new FailResult
                {
                    Content = "Текущая версия MS SQL Server используемая в ПО \"Луч\" не удовлетворяет требованиям",
                    Body = @"<h3 class=""fail"">Версия программы не удовлетворяет требованиям</h3>" +
                            $"<p><b>Требуемая версия:</b> {RequairedVersion}+ (2005г) </p>" +
                            $"<p><b>Установленная версия:</b> {dbVersion}</p>" +
                            $"<p>Пожалуйста, обновите MS SQL Server</p>",
                };
            }
        }
    }
}
