/*
 * Compares the installed versions of a chosen program, as reported by InternalApi with their
 * bitness, against a minimum version and an optional required bitness, and builds an HTML result.
 * Execute tests the cases in a fixed order: success first, then two bitness warnings, then a plain
 * warning when something is installed but does not qualify, and a fail when nothing is installed.
 * IsBitsImportant controls whether bitness is shown per version and whether the bitness warnings
 * can fire.
 */
using ConfigurationChecker.Extensions;
using ConfigurationChecker.Models.Results;

using ConfigurationChecker.Logic;

using System;
using System.Linq;

namespace ConfigurationChecker.Models.Actions
{
    public class CompareVersionAction : IAction
    {
        /// <summary>
        /// Представляет версию 1.0
        /// </summary>
        static readonly Version DefaultVersion = new Version("1.0");

        /// <summary>
        /// Имя программы которую требуется проверить
        /// </summary>
        public AvailablePrograms ProgramName { get; set; }
        /// <summary>
        /// Обнаруженный минимум, который потребует мигратор
        /// </summary>
        public Version RequairedVersion { get; set; }
        /// <summary>
        /// True - учитывать разрядность приложения
        /// </summary>
        public bool IsBitsImportant { get; set; } = true;
        /// <summary>
        /// Требуемая разрядность приложения
        /// </summary>
        public AppBits RequiredBits { get; set; }

        public string DownloadLink { get; set; } = null;

        /// <summary>
        /// Raw HTML appended after the download link in the too-old warning and the fail; null adds
        /// nothing, since string concatenation treats null as empty.
        /// </summary>
        public string Note { get; set; } = null;

        /// <summary>
        /// A null version falls back to 1.0, so by default any detected version passes;
        /// IsBitsImportant is not set here and stays true.
        /// </summary>
        public CompareVersionAction(AvailablePrograms programName, Version requairedVersion = null, string downloadLink = null, AppBits requiredBits = AppBits.All)
        {
            ProgramName = programName;
            RequairedVersion = requairedVersion ?? DefaultVersion;
            RequiredBits = requiredBits;
            DownloadLink = downloadLink;
        }

        public AResult Execute()
        {
            var versions = InternalApi.GetProgramVersions(ProgramName);

            // With RequiredBits == All, the newest version alone decides; otherwise a single
            // version must meet both the minimum and the exact bitness. Example: with required
            // 16.0 and _64bits, an install of [16.0 (_32bits)] fails this test and falls through
            // to the warnings.
            if((versions.Select(x => x.Version).Max() >= RequairedVersion && RequiredBits == AppBits.All) ||
                                                                    (RequiredBits != AppBits.All && versions.Exists(x => x.Version >= RequairedVersion && x.Bits == RequiredBits))) {
                // The body lists every installed version joined by commas, each followed by its
                // bitness description when IsBitsImportant is true.
                return new SuccessResult
                {
                    Content = "Текущая версия программы удоовлетворяет рекомендациям",
                    Body = $"<h3 class=\"success\">Версия программы удовлетворяет рекомендациям</h3>" +
                            $"<p><b>Рекомендуемая версия:</b> {RequairedVersion}+" +
                            $"{(RequiredBits != AppBits.All ? $" ({RequiredBits.ToDescription()})" : "")}" +
                            "</p>" +
                            $"<p><b>{(versions.Count > 1 ? "Установленные версии" : "Установленная версия")}: </b>" +
                            $"{string.Join(", ", versions.Select(x => $"{x.Version} {(IsBitsImportant ? $"({x.Bits.ToDescription()})" : "")}"))}" +
                            $"</p>",
                };
            }
            else if(versions.Exists(x => x.Version >= RequairedVersion && IsBitsImportant && x.Bits == AppBits.Undefined)) {
                // Reached only when a specific bitness is required, because with All any version
                // at or above the minimum would already have succeeded. A qualifying version whose
                // bitness was not detected gives a warning instead of a fail.
                return new WarningResult
                {
                    Content = "Текущая версия программы удоовлетворяет рекомендациям, но разрадность не известна",
                    Body = $"<h3 class=\"warning\">Текущая версия программы удоовлетворяет рекомендациям, но разрадность определить не удалось</h3>" +
                            $"<p><b>Рекомендуемая версия:</b> {RequairedVersion}+" +
                            $"{(RequiredBits != AppBits.All ? $" ({RequiredBits.ToDescription()})" : "")}" +
                            "</p>" +
                            $"<p><b>{(versions.Count > 1 ? "Установленные версии" : "Установленная версия")}: </b>" +
                            $"{string.Join(", ", versions.Select(x => $"{x.Version} {(IsBitsImportant ? $"({x.Bits.ToDescription()})" : "")}"))}" +
                            $"</p>",
                };
            }
            else if(versions.Exists(x => ProgramName == AvailablePrograms.Outlook && x.Version >= RequairedVersion && IsBitsImportant && x.Bits != RequiredBits)) {
                // Also reachable only with a specific RequiredBits: for Outlook, a new-enough
                // version of the wrong bitness, as in the 16.0 (_32bits) example, gives this
                // warning; for other programs that case drops to the next branch.
                return new WarningResult
                {
                    Content = "Разрадность MS Outlook не удовлетворяет рекомендациям",
                    Body = $"<h3 class=\"warning\">Разрадность MS Outlook не удовлетворяет рекомендациям</h3>" +
                            $"<p><b>Рекомендуемая версия:</b> {RequairedVersion}+" +
                            $"{(RequiredBits != AppBits.All ? $" ({RequiredBits.ToDescription()})" : "")}" +
                            "</p>" +
                            $"<p><b>{(versions.Count > 1 ? "Установленные версии" : "Установленная версия")}: </b>" +
                            $"{string.Join(", ", versions.Select(x => $"{x.Version} {(IsBitsImportant ? $"({x.Bits.ToDescription()})" : "")}"))}" +
                            $"</p>",
                };
            }
            else if(versions.Count > 0) {
                // The program is installed but nothing qualified; this is a warning, not a fail,
                // so an outdated install is reported more softly than a missing one.
                return new WarningResult
                {
                    Content = "Версия программы не удовлетворяет рекомендациям",
                    Body = $"<h3 class=\"warning\">Версия программы не удовлетворяет рекомендациям</h3>" +
                            $"<p><b>Рекомендуемая версия:</b> {RequairedVersion}+" +
                            $"{(RequiredBits != AppBits.All ? $" ({RequiredBits.ToDescription()})" : "")}" +
                            "</p>" +
                            $"<p><b>{(versions.Count > 1 ? "Установленные версии" : "Установленная версия")}: </b>" +
                            $"{(versions.Count > 0 ? string.Join(", ", versions.Select(x => $"{x.Version} {(IsBitsImportant ? $"({x.Bits.ToDescription()})" : "")}")) : "программа не установлена")}" +
                            $"</p>" +
                            (!string.IsNullOrEmpty(DownloadLink) ? $"<p>Вы можете cкачать актуальную версию программы по ссылке: <a href=\"{DownloadLink}\">{DownloadLink}</a></p>" : "") +
                            Note,
                };
            }
            else {
                // Only an empty version list reaches this branch, so the body always reports the
                // program as not installed.
                return new FailResult
                {
                    Content = "Программа не обнаружена на этом ПК",
                    Body = $"<h3 class=\"fail\">Программа не обнаружена на этом ПК</h3>" +
                            $"<p><b>Рекомендуемая версия:</b> {RequairedVersion}+" +
                            $"{(RequiredBits != AppBits.All ? $" ({RequiredBits.ToDescription()})" : "")}" +
                            "</p>" +
                            $"<p><b>{(versions.Count > 1 ? "Установленные версии" : "Установленная версия")}: </b>" +
                            $"{(versions.Count > 0 ? string.Join(", ", versions.Select(x => $"{x.Version} {(IsBitsImportant ? $"({x.Bits.ToDescription()})" : "")}")) : "программа не установлена")}" +
                            $"</p>" +
                            (!string.IsNullOrEmpty(DownloadLink) ? $"<p>Вы можете cкачать актуальную версию программы по ссылке: <a href=\"{DownloadLink}\">{DownloadLink}</a></p>" : "") +
                            Note,
                };
            }
        }
    }
}
