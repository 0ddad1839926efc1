namespace ConfigurationChecker.Models
{
    using System.ComponentModel;

    /// <summary>
    /// Тип криптографии
    /// </summary>
    public enum CryptoParam
    {
        [Description("ГОСТ")] GOST,
        [Description("RSA")] RSA
    }

    /// <summary>
    /// Параметры, которые пользователь задает для сценария
    /// </summary>
    public enum AvaliableParams
    {
        [Description("Тип криптографии")] CryptoParam,
        [Description("Способ работы с ПО «Луч»")] LuchParam,
        [Description("Браузер")] WebCabinetParam,
        [Description("Способ работы с Web-кабинетом Репозитария")] WebCabinetReposParam,
        [Description("Путь к специализированному браузеру")] SpecBrowserPelvonoPath
    }

    /// <summary>
    /// Способ работы с ПО «Луч»
    /// </summary>
    public enum LuchParam
    {
        [Description("Электронная почта")] Email,
        [Description("Web-сервис")] Web
    }

    /// <summary>
    /// Браузер для Web-кабинета
    /// </summary>
    public enum WebCabinetParam
    {
        [Description("Internet Explorer")] InternetExplorer,
        [Description("Google Chrome")] GoogleChrome
    }

    /// <summary>
    /// Способ работы с Web-кабинетом Репозитария
    /// </summary>
    public enum WebCabinetReposParam
    {
        [Description("Internet Explorer (ActiveX)")] IeActiveX,
        [Description("Internet Explorer")] InternetExplorer,
        [Description("Google Chrome")] GoogleChrome,
        [Description("Mozilla Firefox")] Firefox
    }

    /// <summary>
    /// Программы, которые ищутся в реестре
    /// </summary>
    public enum AvailablePrograms
    {
        Chrome,
        Firefox,
        InternetExplorer,
        DotNetFramework,
        ValidataCSP,
        CertificateStoreRsa,
        CertificateStoreGost,
        Office,
        CryptographicService,
        CrystalReports,
        IGate,
        Outlook,
        ActiveX
    }

    /// <summary>
    /// Разрядность приложения
    /// </summary>
    public enum AppBits
    {
        [Description("любая разрядность")] All,
        [Description("разрядность неизвестна")] Undefined,
        [Description("32-разрядная")] _32bits,
        [Description("64-разрядная")] _64bits
    }

    /// <summary>
    /// Версия Windows
    /// </summary>
    public enum WindowsVersion
    {
        [Description("Windows 7")] Windows7,
        [Description("Windows 8")] Windows8,
        [Description("Windows 8.1")] Windows8_1,
        [Description("Windows 10")] Windows10,
        [Description("Другая версия Windows")] Other
    }

    /// <summary>
    /// Состояние шага
    /// </summary>
    public enum StepStatus
    {
        Planned,
        Success,
        Fail,
        Info,
        Warning
    }
}
