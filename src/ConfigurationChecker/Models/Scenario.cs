/*
 * Builds named check scenarios: each static factory creates a Scenario, takes its Title from its
 * own Description attribute through GetDescription, and fills Steps with Step, AskStep and
 * LinkedStep entries that wrap version, connection and custom checks. Composite scenarios nest
 * others by calling their factories inside a LinkedStep, so each call builds a fresh, independent
 * tree of steps. The Luch and web cabinet factories read their variant from the enumerableParams
 * argument, while crypto type, PKI and addresses come from ScenarioParam and
 * Configuration.Instance. Listeners learn of CurrentStep changes through PropertyChanged, and the
 * setter first calls AskQuestion on an AskStep whose AResult is a WarningResult.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using ConfigurationChecker.GUI;
using ConfigurationChecker.Logic;
using ConfigurationChecker.Models.Actions;
using ConfigurationChecker.Models.Results;

namespace ConfigurationChecker.Models
{
    /// <summary>
    /// Holds an ordered step list plus the current step. Only CurrentStep raises PropertyChanged,
    /// so replacing Steps or changing Title or IsCheckCompleted is not announced, although the
    /// ObservableCollection reports its own adds and removals.
    /// </summary>
    public class Scenario : NotifyPropertyChanged
    {
        /// <summary>
        /// Every factory below sets this from GetDescription; it would be null for a factory
        /// without a Description attribute.
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// Starts as an empty collection so factories can call Add directly; several factories
        /// instead replace it wholesale with a collection initializer.
        /// </summary>
        public ObservableCollection<Step> Steps { get; set; } = new ObservableCollection<Step>();

        /// <summary>
        /// Plain auto-property: setting it raises no PropertyChanged.
        /// </summary>
        public bool IsCheckCompleted { get; set; }

        /// <summary>
        /// Backing field for CurrentStep; assign through the property so the AskStep handling and
        /// the change notification both run.
        /// </summary>
        private Step _currentStep;

        public Step CurrentStep
        {
            get => _currentStep;

            set
            {
                // An AskStep whose AResult is already a WarningResult gets AskQuestion called
                // before the field changes and before listeners are notified; any other step,
                // including null, skips this and is simply stored.
                if (value is AskStep step && step.AResult is WarningResult)
                {
                    step.AskQuestion();
                }

                _currentStep = value;
                // CallerMemberName supplies "CurrentStep" as the property name. There is no
                // equality check, so the event fires on every assignment, even when the same step
                // is assigned again.
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Finds the public member of Scenario with the given name and returns the text of its
        /// DescriptionAttribute, or null when no member matches or the member carries none.
        /// Example: GetDescription(nameof(IGate)) finds the IGate method and returns the string in
        /// its Description attribute. Only the first member with that name is examined.
        /// </summary>
        public static string GetDescription(string memberName)
        {
            var member = typeof(Scenario).GetMembers().FirstOrDefault(x => x.Name == memberName);
            // Inherit is false, so only attributes declared on the member itself count; each ?.
            // turns a missing member or attribute into null instead of an exception.
            var attributes = member?.GetCustomAttributes(typeof(DescriptionAttribute), false);
            var desc = attributes?.FirstOrDefault() as DescriptionAttribute;
            return desc?.Description;
        }

        /// <summary>
        /// Проверки криптографии
        /// </summary>
        [Description("Проверка криптографии")]
        public static Scenario Criptography(IEnumerable<ScenarioParam> enumerableParams = null)
        {
            // The crypto type is read from ScenarioParam.CryptoType. The switch picks the version
            // steps, and two certificate checks follow in every case, so RSA yields three steps,
            // GOST four, and any other value only the two certificate checks.
            var cryptoType = ScenarioParam.CryptoType;

            var scenario = new Scenario { Title = GetDescription(nameof(Criptography)) };

            switch (cryptoType)
            {
                case CryptoParam.RSA:

                    // new Version parses the configured string while the scenario is being built,
                    // so a null or malformed VersionCertificateStore throws here, before any check
                    // runs.
                    scenario.Steps.Add(new Step("ПО \"Справочник сертификатов (RSA)\"",
                        new CompareVersionAction(AvailablePrograms.CertificateStoreRsa,
                            new Version(Configuration.Instance.VersionCertificateStore),
                            "https://www.exchange.example/s1293",
                            AppBits._32bits)));

                    break;

                case CryptoParam.GOST:
                {
                    // The GOST branch checks VersionValidataCsp for any bitness. It then checks
                    // the GOST certificate store against the same VersionCertificateStore value
                    // the RSA branch uses, limited to AppBits._32bits.
                    scenario.Steps.Add(new Step("Версия \"Валидата CSP\"",
                        new CompareVersionAction(AvailablePrograms.ValidataCSP,
                            new Version(Configuration.Instance.VersionValidataCsp),
                            "https://www.exchange.example/s1292",
                            AppBits.All)));

                    scenario.Steps.Add(new Step("ПО \"Справочник сертификатов (ГОСТ)\"",
                        new CompareVersionAction(AvailablePrograms.CertificateStoreGost,
                            new Version(Configuration.Instance.VersionCertificateStore),
                            "https://www.exchange.example/s1292",
                            AppBits._32bits)));

                    break;
                }
            }

            // The lambda defers reading ScenarioParam.Pki until the check executes, so the check
            // uses the PKI value in effect at that time, not the one present when the scenario was
            // built.
            scenario.Steps.Add(new Step("Наличие личного сертификата",
                new CheckAction(() => InternalApi.IsPersonalCerificateExist(ScenarioParam.Pki),
                    SuccessResult.Create("Криптографический профиль и личный сертификат успешно найдены"),
                    FailResult.Create(
                        "Не удалось обнаружить личный сертификат",
                        "<p>Запросите его в центре управления сертификатами (ЦУС) через Центральную площадку по телефону " +
                        "<b>8(000)-000-00-00</b> или отправив запрос на адрес электронной почты: <a href=\"mailto:pki@exchange.example\">pki@exchange.example</a>," +
                        " или через личный кабинет Центральной площадки, оставив обращение на генерацию необходимого сертификата. </p>" +
                        "<p>После получения сертификата, необходимо его импортировать в локальный справочник сертификатов, " +
                        "два раза кликнув по нему или импортировать сертификат средствами Справочника сертификатов:" +
                        " Справочник сертификатов → Импортировать сертификат в локальный справочник." +
                        "</p><p>После этого появится путь в каталоге, где нужно будет найти папку с сертификатом пользователя.</p>"))));

            // Looks for the same Pki through IsCerificateExistInDefaultStore; this step is added
            // after the personal certificate check whatever the crypto type.
            scenario.Steps.Add(new Step("Наличие личного сертификата в хранилище Windows",
                new CheckAction(() => InternalApi.IsCerificateExistInDefaultStore(ScenarioParam.Pki),
                    SuccessResult.Create("Личный сертификат успешно найден в хранилище Windows"),
                    FailResult.Create(
                        "Не удалось найти личный сертификат в хранилище Windows",
                        "<p>Сертификат необходимо импортировать в хранилище сертификатов Windows</p>"))));

            return scenario;
        }

        /// <summary>
        /// Builds four steps whose minimum versions (.NET Framework 4.8 and the service version)
        /// are hard-coded rather than taken from Configuration. The status check passes the method
        /// group IsCryptoserviceRunning directly. Like the certificate check in Luch, it supplies a
        /// WarningResult and a trailing false in addition to the success and fail results.
        /// </summary>
        [Description("Проверка Криптосервиса")]
        public static Scenario CryptoService(IEnumerable<ScenarioParam> enumerableParams = null)
        {
            var scenario = new Scenario();
            scenario.Title = GetDescription(nameof(CryptoService));

            // Replaces the default collection instead of adding to it; the empty one from the
            // property initializer is discarded.
            scenario.Steps = new ObservableCollection<Step>
            {
                new Step("NET Framework 4.8", new CompareVersionAction(
                    AvailablePrograms.DotNetFramework,
                    new Version("4.8"), 
                    requiredBits: AppBits.All) { IsBitsImportant = false }),

                new Step("Версия \"Криптосервиса\"", new CompareVersionAction(
                    AvailablePrograms.CryptographicService,
                    new Version("84.1.0.51"),
                    "https://www.depository.example/ru/workflow/system/programs/#index.php?36=1021",
                    AppBits.All)),

                new Step("Статус Криптосервиса",
                    new CheckAction(InternalApi.IsCryptoserviceRunning,
                        SuccessResult.Create("Статус Криптосервиса - запущен"),
                        FailResult.Create(
                            "Статус Криптосервиса - не запущен",
                            "<p>Запустите Криптосервис</p>"),
                        WarningResult.Create(
                            "Статус Криптосервиса - не запущен",
                            "<p>Запустите Криптосервис</p>"),
                        false)),

                new Step("Настройки Критосервиса",
                    new CheckAction(
                        InternalApi.IsLinkCabinetCyribexRuInTrustedList,
                        SuccessResult.Create("Ссылка cabinet.depository.example присутсвует среди доверенных сайтов"),
                        FailResult.Create(
                            "Ссылка cabinet.depository.example отсутсвует среди доверенных сайтов",
                            "<p>Добавьте ссылку https://cabinet.depository.example в список довереных узлов через настройки программы</p>"))
                    ),
            };

            return scenario;
        }

        /// <summary>
        /// Луч
        /// </summary>
        [Description("ПО «Луч»")]
        public static Scenario Luch(IEnumerable<ScenarioParam> enumerableParams)
        {
            // The LuchParam entry is required. A null enumerableParams, a missing key or a null
            // Value all reach the ?? and throw KeyNotFoundException, and only the first entry with
            // that key is used. Example: new[]{ new ScenarioParam(AvaliableParams.LuchParam,
            // LuchParam.Web) } yields Web.
            var luchType = (LuchParam)(enumerableParams?.FirstOrDefault(x => x.Key == AvaliableParams.LuchParam)?.Value
                                       ?? throw new KeyNotFoundException());

            var scenario = new Scenario { Title = GetDescription(nameof(Luch)) };

            // Each LinkedStep gets its own freshly built crypto scenario, so the scenarios that
            // nest it never share step objects.
            scenario.Steps.Add(new LinkedStep(Criptography(), "Проверка криптографии"));

            // Both Pki and the serial number lookup sit inside the lambda, so
            // SerialNumberCyribexCertificate is indexed by the crypto type current when the check
            // runs, not when Luch is called.
            scenario.Steps.Add(new Step("Наличие сертификата ДПР",
                new CheckAction(() => InternalApi.IsCyribexCerificateExist(ScenarioParam.Pki, Configuration.Instance.SerialNumberCyribexCertificate[ScenarioParam.CryptoType]),
                    SuccessResult.Create("Сертификат ДПР успешно найден в хранилище сертификатов"),
                    FailResult.Create(
                        "Не удалось найти сертификат ДПР в хранилище сертификатов",
                        "<p>Следуйте указаниям инструкции: <a href=\"https://www.depository.example/ru/workflow/system/crypto/\">https://www.depository.example/ru/workflow/system/crypto/</a></p>"
                    ),
                    WarningResult.Create(
                        "Не удалось найти сертификат ДПР в хранилище сертификатов",
                        "<p>Следуйте указаниям инструкции: <a href=\"https://www.depository.example/ru/workflow/system/crypto/\">https://www.depository.example/ru/workflow/system/crypto/</a></p>"
                    ),
                    false)));

            // Compares GetTotalVolumeRam directly with 512, the megabyte figure in the step title:
            // a result of 511 fails and 512 passes.
            scenario.Steps.Add(new Step("ОЗУ - не менее 512 Мб",
                new CheckAction(() => InternalApi.GetTotalVolumeRam() >= 512,
                    SuccessResult.Create("Объём оперативной памяти соответствует требованиям"),
                    FailResult.Create(
                        "Объём оперативной памяти не соответствует требованиям",
                        "<p>Увеличьте объем оперативной памяти или замените компьютер</p>")
                )));

            // Free space must be at least 200 in whatever unit GetFreeSpaceInCurrentDisk returns:
            // 200 passes and 199 fails.
            scenario.Steps.Add(new Step("Свободное пространство на диске",
                new CheckAction(() => InternalApi.GetFreeSpaceInCurrentDisk() >= 200,
                    SuccessResult.Create("Свободное пространство на физическом носителе соответствует требованиям"),
                    FailResult.Create(
                        "Свободное пространство на физическом носителе не соответствует требованиям",
                        "<p>Увеличьте объем свободного пространства или замените компьютер</p>")
                )));

            // Uses the predefined WindowsVersionAction.Win7And10, whereas the web cabinet
            // scenarios use NotLessWin8.
            scenario.Steps.Add(new Step("Операционная система", WindowsVersionAction.Win7And10));

            scenario.Steps.Add(new Step("MS SQL Server", new CheckLuchDBAction()));

            // The AskStep pairs a version check (at least 12.0, AppBits._32bits) with a question
            // about bitness. Its own SuccessResult and FailResult are set in the object
            // initializer below.
            scenario.Steps.Add(new AskStep("Версия MS Office",
                "Версия MS Office соответствует требованиям, но нам не удалось проверить разрядность. " +
                "Установлена ли у вас 32-x разрядная версия?",
                new CompareVersionAction(AvailablePrograms.Office, new Version("12.0"), requiredBits: AppBits._32bits))
                {
                    SuccessResult = SuccessResult.Create("Версия и разрядность MS Office соотвествуют требованиям"),
                    FailResult = FailResult.Create(
                        "Версия или разрядность MS Office не соответствует требованиям <br>" +
                        "(должна быть не ниже версии 2007 и выше только с 32х разрядностью ) <br>" +
                        "Пожалуйста, обновите MS Office.")
                });

            // Passes null as the required version together with a download address and
            // AppBits.All, and attaches HTML Note text to the action.
            scenario.Steps.Add(new Step("Наличие \"Crystal Reports\"",
                new CompareVersionAction(AvailablePrograms.CrystalReports, null,
                    "https://www.depository.example/ru/workflow/system/programs/",
                    AppBits.All)
                {
                    Note = "<p><b>Примечание:</b> Устанавливать необходимо с совместимостью с ХР/предыдущей версии и «выполнить эту программу от имени администратора»</p>"
                }));

            // Only the Web variant gets the web service reachability step. Its address is looked
            // up in WebServiceOnyxAddress by ScenarioParam.CryptoType while building, not at check
            // time as in the lambdas above.
            if (luchType == LuchParam.Web)
                scenario.Steps.Add(new Step("Доступность страницы веб-сервиса",
                    new CheckOnyxConnectionAction(Configuration.Instance.WebServiceOnyxAddress[ScenarioParam.CryptoType])
                    {
                        Decription = "Обратититесь к штатному ИТ специалисту, для открытия порта 443 на данном компьютере",
                    }));

            // Hands the whole LdapAddresses collection to a single step, and does so for every
            // Luch variant.
            scenario.Steps.Add(new Step("Доступность адресов сетевого справочника сертификатов",
                new CheckConnectionsFromListAction(Configuration.Instance.LdapAddresses)));

            // Only the Email variant gets the mail client question. Web and Email each yield ten
            // steps, and any other LuchParam value yields nine, because it gets neither
            // conditional step.
            if (luchType == LuchParam.Email)
                scenario.Steps.Add(new AskStep("Microsoft Outlook",
                    "Используете ли вы exchange-сервера?",
                    new CompareVersionAction(AvailablePrograms.Outlook, new Version("9.0"), requiredBits: AppBits._32bits))
                    {
                        // Both outcomes are created with SuccessResult.Create: the FailResult slot
                        // holds the plain pass message and the SuccessResult slot holds the 32-bit
                        // recommendation.
                        FailResult = SuccessResult.Create("Шаг успешно пройден"),
                        SuccessResult = SuccessResult.Create(
                            "Рекомендуем использовать версию MS Outlook 32-x битную")
                    });

            return scenario;
        }

        /// <summary>
        /// Builds the web cabinet checks in this order: information, nested crypto, three cabinet
        /// link checks, NotLessWin8, nested crypto service, and finally one browser version step
        /// chosen by WebCabinetParam.
        /// </summary>
        [Description("Web-кабинет (КД, ПИФ, СУО)")]
        public static Scenario WebCabinet(IEnumerable<ScenarioParam> enumerableParams)
        {
            // The array is reused when the argument already is one, and copied otherwise. A null
            // enumerableParams fails inside ToArray with ArgumentNullException, while a missing
            // WebCabinetParam entry or a null Value throws KeyNotFoundException.
            var webCabType = (WebCabinetParam)((enumerableParams as ScenarioParam[] ??
                                                enumerableParams.ToArray()).FirstOrDefault(x =>
                                               x.Key == AvaliableParams.WebCabinetParam)?.Value
                                               ?? throw new KeyNotFoundException());
            var scenario = new Scenario { Title = GetDescription(nameof(WebCabinet)) };

            // This step is constructed with an InfoResult in place of an action, carrying fixed
            // HTML text.
            scenario.Steps.Add(new Step("Общая информация",
                InfoResult.Create("Общая информация",
                    "<h4>Для подключения к web-кабинету КД необходимо:</h4>" +
                    "<p>• зарегистрировать УЗ на <a href=\"https://passport.exchange.example\">https://passport.exchange.example/</a>, <br>" +
                    "• направить в ДПР Заявку на обеспечение ЭДО: <a href=\"https://www.depository.example/ru/documents/workflow\">https://www.depository.example/ru/documents/workflow/</a></p>" +
                    "<p>Должна быть обработанная на стороне ДПР заявка на обеспечение ЭДО, с " +
                    "содержанием информации об успешном заведении Технического администратора в Web-кабинете.</p>")));

            scenario.Steps.Add(new LinkedStep(Criptography(),
                "Проверка криптографии"));

            // UseAProxy is set on each of the three cabinet link checks here and on the repository
            // link check in WebCabinetRepository.
            scenario.Steps.Add(new Step("Доступность ссылки КД", new CheckConnectionAction("https://cabinet.depository.example/corpactions") { UseAProxy = true }));

            scenario.Steps.Add(new Step("Доступность ссылки ПИФ", new CheckConnectionAction("https://cabinet.depository.example/pif") { UseAProxy = true }));

            scenario.Steps.Add(new Step("Доступность ссылки СУО", new CheckConnectionAction("https://cabinet.depository.example/suo") { UseAProxy = true }));

            scenario.Steps.Add(new Step("Операционная система", WindowsVersionAction.NotLessWin8));

            scenario.Steps.Add(new LinkedStep(CryptoService(),
                "Проверка криптосервиса"));

            // A WebCabinetParam outside the two cases adds no browser step. Example: GoogleChrome
            // adds a check for at least 108.0 with IsBitsImportant false, and InternetExplorer a
            // check for 11.0.
            switch (webCabType)
            {
                case WebCabinetParam.InternetExplorer:
                    scenario.Steps.Add(new Step("Версия \"Internet Explorer\"", new CompareVersionAction(AvailablePrograms.InternetExplorer, new Version("11.0"), requiredBits: AppBits.All)));
                    break;
                case WebCabinetParam.GoogleChrome:
                    scenario.Steps.Add(new Step("Версия \"Google Chrome\"", new CompareVersionAction(AvailablePrograms.Chrome, new Version("108.0"), requiredBits: AppBits.All) { IsBitsImportant = false }));
                    break;
            }

            return scenario;
        }

        /// <summary>
        /// Unlike WebCabinet, this nests the crypto service scenario only for browsers other than
        /// Firefox, and it always ends with the administrator account question.
        /// </summary>
        [Description("Web-кабинет Репозитария")]
        public static Scenario WebCabinetRepository(IEnumerable<ScenarioParam> enumerableParams)
        {
            // Same lookup rules as in WebCabinet, applied to the WebCabinetReposParam key.
            var cabinetRepType = (WebCabinetReposParam)((enumerableParams as ScenarioParam[] ??
                                                 enumerableParams.ToArray()).FirstOrDefault(x =>
                                                x.Key == AvaliableParams.WebCabinetReposParam)?.Value
                                                ?? throw new KeyNotFoundException());
            var scenario = new Scenario { Title = GetDescription(nameof(WebCabinetRepository)) };

            scenario.Steps.Add(new LinkedStep(Criptography(),
                "Проверка криптографии"));
            scenario.Steps.Add(new Step("Операционная система", WindowsVersionAction.NotLessWin8));
            scenario.Steps.Add(new Step("Доступность ссылки репозитария", new CheckConnectionAction("https://cabinet.depository.example/repository") { UseAProxy = true }));
            
            // Firefox skips the nested crypto service check; every other value, including any
            // value not handled by the switch below, gets it.
            if (cabinetRepType != WebCabinetReposParam.Firefox)
            {
                scenario.Steps.Add(new LinkedStep(CryptoService(),
                    "Проверка Криптосервиса"));
            }

            switch (cabinetRepType)
            {
                // IeActiveX adds three steps: the browser at 8.0 or later, the ActiveX component
                // with a null required version and an installer address, and .NET Framework 4.8.
                // Step totals: IeActiveX 3 + 1 + 3 + 1 = 8, InternetExplorer or GoogleChrome 6,
                // Firefox 5.
                case WebCabinetReposParam.IeActiveX:
                    scenario.Steps.Add(new Step("Версия браузера Internet Explorer",
                        new CompareVersionAction(AvailablePrograms.InternetExplorer,
                            new Version("8.0"), requiredBits: AppBits.All)));

                    scenario.Steps.Add(new Step("ActiveX компонент",
                        new CompareVersionAction(AvailablePrograms.ActiveX,
                            null,
                            "http://vendor.example/pki/DPR.ActiveX.Setup.msi", 
                            AppBits.All)));

                    scenario.Steps.Add(new Step("Версия \"NET Framework\"", new CompareVersionAction(AvailablePrograms.DotNetFramework, new Version("4.8"), requiredBits: AppBits.All) { IsBitsImportant = false }));

                    break;
                // InternetExplorer needs 9.0 here, while the IeActiveX branch accepts 8.0.
                case WebCabinetReposParam.InternetExplorer:
                    scenario.Steps.Add(new Step("Версия браузера Internet Explorer", new CompareVersionAction(AvailablePrograms.InternetExplorer, new Version("9.0"), requiredBits: AppBits.All)));
                    break;
                case WebCabinetReposParam.GoogleChrome:
                    scenario.Steps.Add(new Step("Версия браузера Google Chrome", new CompareVersionAction(AvailablePrograms.Chrome, new Version("108.0"), requiredBits: AppBits.All) { IsBitsImportant = false }));
                    break;
                case WebCabinetReposParam.Firefox:
                    scenario.Steps.Add(new Step("Версия браузера Firefox", new CompareVersionAction(AvailablePrograms.Firefox, new Version("20.0"), requiredBits: AppBits.All)));
                    break;
            }

            // The third argument is a WarningResult holding the question, not a check action.
            // CurrentStep's setter calls AskQuestion when an AskStep whose AResult is a
            // WarningResult becomes current.
            scenario.Steps.Add(new AskStep("Учётная запись администратора", "Есть ли у вас учётная запись технического администратора?", new WarningResult("Есть ли у вас учётная запись технического администратора?")) {
                SuccessResult = SuccessResult.Create("Шаг успешно пройден"),
                FailResult = FailResult.Create("Свяжитесь с ДКО по телефону: 8(000) 000 00 01 и уточните информацию")
            });

            return scenario;
        }

        [Description("Интеграционный шлюз")]
        public static Scenario IGate(IEnumerable<ScenarioParam> enumerableParams = null)
        {
            // Five fixed steps: information, nested crypto, NotLessWin8, .NET Framework 4.8 with
            // bitness ignored, and the gateway program checked with a null required version.
            var scenario = new Scenario { Title = GetDescription(nameof(IGate)) };

            scenario.Steps = new ObservableCollection<Step>
            {
                new Step("Общая информация",
                    InfoResult.Create("Руководство пользователя по настройке и установке ИШ",
                    "<p><a href=\"https://www.depository.example/common/img/uploaded/files/edo/instruction_files_hub.pdf\">https://www.depository.example/common/img/uploaded/files/edo/instruction_files_hub.pdf</a></p>")),

                new LinkedStep(Criptography(),
                    "Проверка криптографии"),

                new Step("Операционная система", WindowsVersionAction.NotLessWin8),

                new Step("Версия \"NET Framework\"", new CompareVersionAction(AvailablePrograms.DotNetFramework, new Version("4.8"),  requiredBits: AppBits.All) { IsBitsImportant = false }),

                new Step("Интеграционный шлюз", new CompareVersionAction(AvailablePrograms.IGate,
                    null,
                    "https://www.depository.example/ru/workflow/system/programs/#index.php?36=963",
                    AppBits.All)),
            };

            return scenario;
        }

        [Description("Web-сервис")]
        public static Scenario WebService(IEnumerable<ScenarioParam> enumerableParams = null)
        {
            var scenario = new Scenario { Title = GetDescription(nameof(WebService)) };

            // Two steps. As in Luch, the web service address is looked up by
            // ScenarioParam.CryptoType at build time, and its Decription text refers to the
            // configuration file.
            scenario.Steps = new ObservableCollection<Step>
            {
                new LinkedStep(Criptography(), "Проверка криптографии"),

                new Step("Доступность страницы веб-сервиса", new CheckOnyxConnectionAction(Configuration.Instance.WebServiceOnyxAddress[ScenarioParam.CryptoType]) { Decription = "Проверьте правильность ввода адреса в конфигурационном файле" }),
            };

            return scenario;
        }

        [Description("Интернет-банк клиент")]
        public static Scenario InternetBankClient(IEnumerable<ScenarioParam> enumerableParams = null)
        {
            var scenario = new Scenario { Title = GetDescription(nameof(InternetBankClient)) };

            // Five fixed steps requiring NotLessWin7 and browser version 11.0. The service address
            // list is passed with a second argument of false, whereas Luch's LDAP step uses the
            // one-argument form.
            scenario.Steps = new ObservableCollection<Step>
            {
                new Step("Общая информация", InfoResult.Create("Инструкция для установки \"Интернет Банк-Клиент\"",
                "<p>Ссылка <a href=\"https://ic.depository.example\">https://ic.depository.example</a></p>")),

                new LinkedStep(Criptography(), "Проверка криптографии"),

                new Step("Операционная система", WindowsVersionAction.NotLessWin7),

                new Step("Версия браузера Internet Explorer", new CompareVersionAction(AvailablePrograms.InternetExplorer, new Version("11.0"),  requiredBits: AppBits.All)),

                new Step("Доступность сервисов", new CheckConnectionsFromListAction(Configuration.Instance.InternetBankClientAddresses, false)),
            };

            return scenario;
        }

        [Description("Тестовый сценарий")]
        public static Scenario TestScenario(IEnumerable<ScenarioParam> enumerableParams = null)
        {
            var scenario = new Scenario();
            scenario.Title = GetDescription(nameof(TestScenario));

            // Lists individual checks with thresholds that differ from the other factories (.NET
            // 4.5 instead of 4.8, GoogleChrome 20.0 instead of 108.0), then nests the crypto,
            // crypto service and Luch scenarios. The first InfoResult sets only Body through an
            // object initializer. The nested Luch also receives a CryptoParam entry, but Luch
            // reads only its LuchParam entry, and its crypto steps still follow
            // ScenarioParam.CryptoType.
            scenario.Steps = new ObservableCollection<Step>
            {
                new Step("Общая информация", new InfoResult
                {
                    Body =
                        "<h4>Для подключения к web-кабинету КД необходимо:</h4>" +
                        "<p>• зарегистрировать УЗ на <a href=\"https://passport.exchange.example\">https://passport.exchange.example/</a>, <br>" +
                        "• направить в ДПР Заявку на обеспечение ЭДО: <a href=\"https://www.depository.example/ru/documents/workflow\">https://www.depository.example/ru/documents/workflow/</a></p>" +
                        "<p>Должна быть обработанная на стороне ДПР заявка на обеспечение ЭДО, с " +
                        "содержанием информации об успешном заведении Технического администратора в Web-кабинете.</p>",
                }),

                 new Step("Версия \"FireFox\"", new CompareVersionAction(AvailablePrograms.Firefox, new Version("19.0"),  requiredBits: AppBits.All)),

                new Step("Версия \"NET Framework\"", new CompareVersionAction(AvailablePrograms.DotNetFramework, new Version("4.5"),  requiredBits: AppBits.All) { IsBitsImportant = false }),

                 new Step("Версия \"IE\"", new CompareVersionAction(AvailablePrograms.InternetExplorer, new Version("8.0"),  requiredBits: AppBits.All)),

                new Step("Версия \"Google Chrome\"", new CompareVersionAction(AvailablePrograms.Chrome, new Version("20.0"), "https://google.com", requiredBits: AppBits.All) { IsBitsImportant = false }),

                new Step("Версия ПО \"Справочник сертификатов ПКЗИ СЭД МБ\"",
                    new CompareVersionAction(AvailablePrograms.CertificateStoreRsa,
                        new Version(Configuration.Instance.VersionCertificateStore),
                        "https://www.exchange.example/s1292",
                        requiredBits: AppBits.All)),

                new Step("Версия ПО \"Справочник сертификатов АПК Клиент МБ \"",
                    new CompareVersionAction(AvailablePrograms.CertificateStoreGost,
                        new Version(Configuration.Instance.VersionCertificateStore),
                        "https://www.exchange.example/s1292",
                        requiredBits: AppBits.All)),

                new Step("Версия ПО \"Валидата\"", new CompareVersionAction(AvailablePrograms.ValidataCSP, new Version(Configuration.Instance.VersionValidataCsp), "https://www.exchange.example/s1292", AppBits.All)),

                new Step("Версия ПО \"Криптосервис\"", new CompareVersionAction(AvailablePrograms.CryptographicService, new Version("84.1.0.51"), "https://www.depository.example/ru/workflow/system/programs/#index.php?36=1021", AppBits.All)),

                new Step("Версия Windows", new WindowsVersionAction(new List<WindowsVersion>
                {
                    WindowsVersion.Windows7,
                    WindowsVersion.Windows10
                })),

                new Step("Наличие личного сертификата",
                    new CheckAction(() => InternalApi.IsPersonalCerificateExist(ScenarioParam.Pki),
                        SuccessResult.Create("yes"),
                        FailResult.Create("no"))),

                new Step("Наличие клиентского сертификата",
                    new CheckAction(() => InternalApi.IsCerificateExistInDefaultStore(ScenarioParam.Pki),
                        SuccessResult.Create("yes"),
                        FailResult.Create("no"))),

                new LinkedStep(Criptography(), "Проверка криптографии"),

                new LinkedStep(CryptoService(), "Проверка Криптосервиса"),

                new LinkedStep(Luch(new []{new ScenarioParam(AvaliableParams.CryptoParam, CryptoParam.RSA), new ScenarioParam(AvaliableParams.LuchParam, LuchParam.Email)}), "Проверка ПО Луч"),
            };

            return scenario;
        }

        [Description("Все сценарии")]
        public static Scenario TestAllScenario(IEnumerable<ScenarioParam> enumerableParams = null)
        {
            var scenario = new Scenario();
            scenario.Title = GetDescription(nameof(TestAllScenario));

            // Nests ten scenarios, each built fresh; the parameterised factories get a one-entry
            // array holding exactly the key they look up. Building this scenario constructs the
            // crypto scenario ten times and the crypto service scenario four times, so one
            // malformed configured version string stops the whole scenario from being built.
            scenario.Steps = new ObservableCollection<Step>
            {
                new LinkedStep(Luch(new []{new ScenarioParam(AvaliableParams.LuchParam, LuchParam.Email)}), "Луч Email"),

                new LinkedStep(Luch(new []{new ScenarioParam(AvaliableParams.LuchParam, LuchParam.Web)}), "Луч Web"),

                new LinkedStep(WebCabinet(new []{new ScenarioParam(AvaliableParams.WebCabinetParam, WebCabinetParam.GoogleChrome)}), "WebCab - Chrome"),

                new LinkedStep(WebCabinet(new []{new ScenarioParam(AvaliableParams.WebCabinetParam, WebCabinetParam.InternetExplorer)}), "WebCab - IE"),

                new LinkedStep(WebCabinetRepository(new []{new ScenarioParam(AvaliableParams.WebCabinetReposParam, WebCabinetReposParam.Firefox)}), "Firefox"),

                new LinkedStep(WebCabinetRepository(new []{new ScenarioParam(AvaliableParams.WebCabinetReposParam, WebCabinetReposParam.GoogleChrome)}), "Chrome"),

                new LinkedStep(WebCabinetRepository(new []{new ScenarioParam(AvaliableParams.WebCabinetReposParam, WebCabinetReposParam.InternetExplorer)}), "IE"),

                new LinkedStep(IGate()),

                new LinkedStep(WebService()),

                new LinkedStep(InternetBankClient()),
            };

            return scenario;
        }
    }
}
