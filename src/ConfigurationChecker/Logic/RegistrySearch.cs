/*
 * Holds a static table of the programs the checker looks for, each given as an AvailablePrograms
 * value with a list of name strings and a list of registry key paths.
 */
using System.Collections.Generic;
using ConfigurationChecker.Models;

namespace ConfigurationChecker.Logic
{
    internal class RegistrySearch
    {
        /// <summary>
        /// Thirteen entries: nine give only names, InternetExplorer and DotNetFramework give only
        /// key paths, and the two certificate-store entries give both. Name lists hold Russian and
        /// English variants, and "MOEX EDI CryptoPS" appears under both the RSA and GOST stores.
        /// Key paths carry no hive prefix. The field is public, static and mutable, so a change is
        /// seen by every user of the class.
        /// </summary>
        public static List<ProgramWithParamsForSearch> ProgramList = new List<ProgramWithParamsForSearch>
        {
            new ProgramWithParamsForSearch(AvailablePrograms.Chrome, new List<string> {"Google Chrome"}, new List<string>()),
            new ProgramWithParamsForSearch(AvailablePrograms.Firefox, new List<string> {"Mozilla Firefox"}, new List<string>()),
            new ProgramWithParamsForSearch(AvailablePrograms.InternetExplorer, new List<string>(), new List<string>
                {@"SOFTWARE\Microsoft\Internet Explorer"}),
            new ProgramWithParamsForSearch(AvailablePrograms.DotNetFramework, new List<string>(), new List<string>
                {@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full"}),
            new ProgramWithParamsForSearch(AvailablePrograms.ValidataCSP, new List<string>
                {"Валидата CSP", "Validata CSP"}, new List<string>()),
            new ProgramWithParamsForSearch(AvailablePrograms.CertificateStoreRsa, new List<string>
                    {"ПКЗИ СЭД МБ", "MOEX EDI CryptoPS"},
                new List<string> {@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{90030419-E8C1-4D57-AC08-10C303230308}"}),
            new ProgramWithParamsForSearch(AvailablePrograms.CertificateStoreGost, new List<string>
                    {"АПК Клиент МБ", "MOEX EDI CryptoPS", "АПК Валидата Клиент"},
                new List<string> {@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{90030419-E8C1-4D57-AC08-10C303470306}"}),
            new ProgramWithParamsForSearch(AvailablePrograms.Office, new List<string> {"Microsoft Office"}, new List<string>()),
            new ProgramWithParamsForSearch(AvailablePrograms.CryptographicService, new List<string>
                {"Криптографический сервис НРД", "CYRIBEX Cryptographic Service"}, new List<string>()),
            new ProgramWithParamsForSearch(AvailablePrograms.CrystalReports, new List<string> {"CrystalReport"}, new List<string>()),
            new ProgramWithParamsForSearch(AvailablePrograms.IGate, new List<string>
                {"Интеграционный шлюз НРД", "CYRIBEX Integration Gateway"}, new List<string>()),
            new ProgramWithParamsForSearch(AvailablePrograms.Outlook, new List<string> {"Microsoft Outlook"}, new List<string>()),
            new ProgramWithParamsForSearch(AvailablePrograms.ActiveX, new List<string> {"NRD.SignatureApplet"}, new List<string>())
        };

        /// <summary>
        /// The class keeps no instance state; the table is reached through the static field.
        /// </summary>
        public RegistrySearch()
        {
        }
    }
}
