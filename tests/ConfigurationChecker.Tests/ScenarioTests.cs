/*
 * Runs each main-window scenario end to end against the simulated machine built by TestMachine,
 * then checks the status of every child step and of the composed result. The constructor resets
 * the machine before each test, because xUnit creates a new instance per test while the registry,
 * folders, certificate store and static settings persist between tests. Each test installs
 * registry entries, profiles or files, starts local servers where a step needs the network, and
 * calls Run. It then passes the expected statuses to AssertStatuses, composed status first and the
 * children after it in order.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using ConfigurationChecker.Logic;
using ConfigurationChecker.Models;
using Xunit;
using static ConfigurationChecker.Models.StepStatus;
using static ConfigurationChecker.Tests.TestMachine;

namespace ConfigurationChecker.Tests
{
    /// <summary>
    /// Each scenario of the main window, run as the program runs it
    /// </summary>
    public class ScenarioTests
    {
        public ScenarioTests()
        {
            Reset();
        }

        /// <summary>
        /// Validata CSP, the 32-bit certificate directory program and a GOST profile whose personal
        /// certificate is also in Windows' store
        /// </summary>
        private static void InstallCryptography()
        {
            Install("Валидата CSP", "6.0.451.0");
            Install("АПК Клиент МБ", "6.0.453.0", Uninstall32);
            // The profile goes under the GOST folder and holds the personal certificate plus a
            // second one; SetStore(true) puts the same personal certificate into CurrentUser\My,
            // so the profile and the store agree.
            MakeProfile(CryptoParam.GOST, "personal.cer", "cyribex.cer");
            SetStore(true);
        }

        [Fact]
        public void CriptographyGost()
        {
            InstallCryptography();

            var step = Run(Scenario.Criptography());

            // A composed Success here comes with all five child steps succeeding.
            AssertStatuses(step, Success, Success, Success, Success, Success);
            Assert.Contains("Все шаги сценария \"Проверка криптографии\" пройдены успешно", step.AResult.Content);
        }

        [Fact]
        public void CriptographyRsaWithA64BitProgramAndNoProfile()
        {
            // Set after the constructor's Reset and before InstallCryptography, which still builds
            // only a GOST profile, so the RSA run finds no profile of its own type; the next
            // test's Reset restores GOST.
            ScenarioParam.CryptoType = CryptoParam.RSA;
            InstallCryptography();
            // Registered under the 64-bit uninstall key, next to the 32-bit registration from
            // InstallCryptography.
            Install("ПКЗИ СЭД МБ", "6.0.453.0");

            var step = Run(Scenario.Criptography());

            AssertStatuses(step, Fail, Warning, Fail, Fail);
            Assert.Contains("Не удалось обнаружить личный сертификат", step.AResult.Body);
        }

        [Fact]
        public void CryptoService()
        {
            var folder = Folder("Cryptoservice");
            File.WriteAllText(Path.Combine(folder, "cryptoservice.exe.config"),
                "<configuration><trusted url=\"https://cabinet.depository.example\"/></configuration>");
            // Copying sleep under the service's name yields a running process named cryptoservice;
            // the argument 60 keeps it alive for up to sixty seconds, long enough for the run, and
            // Kill ends it before the asserts.
            File.Copy("/bin/sleep", Path.Combine(folder, "cryptoservice"));
            // The registry value the checker reads as the installed .NET Framework 4 version.
            SetValues(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full", ("Version", "4.8.09032"));
            // InstallLocation points at the folder holding both the .config with the trusted URL
            // and the executable.
            Install("Криптографический сервис НРД", "84.1.0.51", location: folder);

            using (var service = Process.Start(Path.Combine(folder, "cryptoservice"), "60"))
            {
                var step = Run(Scenario.CryptoService());
                service.Kill();

                AssertStatuses(step, Success, Success, Success, Success, Success);
            }
        }

        [Fact]
        public void LuchWeb()
        {
            InstallCryptography();
            // The returned listener's port is written into the connection string by InstallLuch,
            // and the listener is stopped at the end of the test.
            var sql = ServeSql("9.0.5000");
            InstallLuch(sql.Port());
            Install("Microsoft Office Professional Plus 2010", "14.0.7015.1000", Uninstall32);
            Install("CrystalReports Runtime", "13.0.20.2399");
            // Two bare listeners accept TCP connections at the socket level only; the LDAP
            // addresses point at their ports with the base C=RU.
            var ldap = new[] { Listen(), Listen() };
            Configuration.Instance.LdapAddresses = ldap.Select(x => $"ldap://127.0.0.1:{x.Port()}/C=RU").ToList();

            using (ServeHttp(HttpStatusCode.OK, out var onyx))
            {
                // onyx is the URL of the local HTTP server that answers every request with 200.
                Configuration.Instance.WebServiceOnyxAddress[CryptoParam.GOST] = onyx;
                var step = Run(Scenario.Luch(new[] { new ScenarioParam(AvaliableParams.LuchParam, LuchParam.Web) }));

                // Mono has no WMI: the memory is unknown
                AssertStatuses(step, Fail, Success, Success, Fail, Success, Success, Success, Success, Success, Success, Success);
                // Steps[5] is the sixth child, whose report must carry the same version string
                // given to ServeSql.
                Assert.Contains("<b>Установленная версия:</b> 9.0.5000", step.Steps[5].AResult.Body);
            }
            // The LDAP listeners and the SQL listener are stopped only after the HTTP server has
            // been disposed.
            foreach (var listener in ldap.Append(sql))
                listener.Stop();
        }

        [Fact]
        public void WebCabinetInGoogleChromeWithoutCryptoservice()
        {
            InstallCryptography();
            Install("Google Chrome", "120.0.6099.130");

            var step = Run(Scenario.WebCabinet(new[] { new ScenarioParam(AvaliableParams.WebCabinetParam, WebCabinetParam.GoogleChrome) }));

            AssertStatuses(step, Fail, Info, Success, Fail, Fail, Fail, Success, Fail, Success);
            // No server answers the cabinet address in the test, so the third child reports that
            // page as unreachable.
            Assert.Contains("Страница https://cabinet.depository.example/corpactions не доступна", step.Steps[2].AResult.Content);
        }

        [Fact]
        public void WebCabinetRepositoryInFirefox()
        {
            InstallCryptography();
            Install("Mozilla Firefox (x64 ru)", "121.0");

            var step = Run(Scenario.WebCabinetRepository(new[] { new ScenarioParam(AvaliableParams.WebCabinetReposParam, WebCabinetReposParam.Firefox) }));

            AssertStatuses(step, Fail, Success, Success, Fail, Success, Warning);
        }

        [Fact]
        public void IGate()
        {
            InstallCryptography();
            SetValues(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full", ("Version", "4.8.09032"));
            Install("Интеграционный шлюз НРД", "2.5.1");

            var step = Run(Scenario.IGate());

            AssertStatuses(step, Success, Info, Success, Success, Success, Success);
        }

        [Theory]
        [InlineData(true, Success)]
        [InlineData(false, Fail)]
        public void InternetBankClientNeedsOneServiceUp(bool oneUp, StepStatus services)
        {
            InstallCryptography();
            SetValues(@"SOFTWARE\Microsoft\Internet Explorer", ("svcVersion", "11.0.19041"));
            // Both listeners start first so each gets its own free port; closed is stopped at once
            // so its port refuses connections, while open stays up only when oneUp is true.
            var closed = Listen();
            var open = Listen();
            Configuration.Instance.InternetBankClientAddresses = new List<(string ip, int port)>
            {
                ("127.0.0.1", closed.Port()),
                ("127.0.0.1", open.Port())
            };
            closed.Stop();
            if (!oneUp)
                open.Stop();

            var step = Run(Scenario.InternetBankClient());
            // Stopping again after the run covers the oneUp case, where open was still listening.
            open.Stop();

            // The same expected value is the composed status and the last child's: both Success
            // when one service answers, both Fail when none does.
            AssertStatuses(step, services, Info, Success, Success, Success, services);
            // Steps[4] is the fifth and last child, the service availability check.
            Assert.StartsWith(oneUp ? "Сервис доступен" : "Не все сервисы доступны", step.Steps[4].AResult.Content);
        }

        [Fact]
        public void WebService()
        {
            InstallCryptography();

            using (ServeHttp(HttpStatusCode.OK, out var onyx))
            {
                Configuration.Instance.WebServiceOnyxAddress[CryptoParam.GOST] = onyx;
                var step = Run(Scenario.WebService());

                AssertStatuses(step, Success, Success, Success);
            }
        }
    }
}
