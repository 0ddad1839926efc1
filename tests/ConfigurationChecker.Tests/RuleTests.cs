using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using ConfigurationChecker.Extensions;
using ConfigurationChecker.Logic;
using ConfigurationChecker.Models;
using ConfigurationChecker.Models.Actions;
using ConfigurationChecker.Models.Results;
using Microsoft.Win32;
using Xunit;
using static ConfigurationChecker.Tests.TestMachine;

namespace ConfigurationChecker.Tests
{
    /// <summary>
    /// The rules the scenarios rest on
    /// </summary>
    public class RuleTests
    {
        public RuleTests()
        {
            Reset();
        }

        [Fact]
        public void RegistrySearchReadsBothBranchesAndTakesEachCopyOnce()
        {
            SetValues(@"SOFTWARE\Microsoft\Internet Explorer", ("svcVersion", "11.0.19041"), ("Version", "9.11.19041"));
            SetValues(@"SOFTWARE\WOW6432Node\Microsoft\Internet Explorer", ("Version", "9.11.19041"));
            SetValues(Uninstall + @"\{90030419-E8C1-4D57-AC08-10C303230308}", ("DisplayName", "ПКЗИ СЭД МБ"), ("DisplayVersion", "6.0.453.0"));
            Install("Google Chrome", "latest");

            InternalApi.StartSearchAllAppsInfo();

            Assert.Equal(new[] { "11.0.19041 _64bits", "9.11.19041 _32bits" },
                InternalApi.GetProgramVersions(AvailablePrograms.InternetExplorer).Select(x => $"{x.Version} {x.Bits}"));
            Assert.Single(InternalApi.GetProgramVersions(AvailablePrograms.CertificateStoreRsa));
            Assert.Empty(InternalApi.GetProgramVersions(AvailablePrograms.Chrome));
        }

        [Theory]
        [InlineData("12.0.6", Uninstall32, "Текущая версия программы удоовлетворяет рекомендациям")]
        [InlineData("11.0", Uninstall32, "Версия программы не удовлетворяет рекомендациям")]
        [InlineData("12.0.6", "HKCU", "Текущая версия программы удоовлетворяет рекомендациям, но разрадность не известна")]
        [InlineData(null, null, "Программа не обнаружена на этом ПК")]
        public void CompareVersionAction(string version, string uninstall, string content)
        {
            if (uninstall == "HKCU")
                Install("Microsoft Office Standard", version, Uninstall, root: Registry.CurrentUser);
            else if (uninstall != null)
                Install("Microsoft Office Standard", version, uninstall);
            InternalApi.StartSearchAllAppsInfo();

            var result = new CompareVersionAction(AvailablePrograms.Office, new Version("12.0"), requiredBits: AppBits._32bits).Execute();

            Assert.Equal(content, result.Content);
        }

        [Fact]
        public void ConfigurationReadsItsFileAndKeepsTheDefaultsItLacks()
        {
            var file = Path.Combine(Folder("Program"), "config.json");
            File.WriteAllText(file, "{\"WebTimeout\": 1234, \"LdapAddresses\": [\"ldap://127.0.0.1:389/C=RU\"]}");

            var configuration = Configuration.Load(file);

            Assert.Equal(1234, configuration.WebTimeout);
            Assert.Equal(new[] { "ldap://127.0.0.1:389/C=RU" }, configuration.LdapAddresses);
            var saved = Configuration.Load(file);
            Assert.Equal(1234, saved.WebTimeout);
            Assert.Equal(5, saved.InternetBankClientAddresses.Count(x => x.ip != null && x.port == 443));
            Assert.True(Configuration.Save(saved, file + ".xml", Configuration.FileType.Xml));
            Assert.Equal("1234", XDocument.Load(file + ".xml").Root.Element("WebTimeout").Value);
        }

        [Theory]
        [InlineData(10, "6.3", "19045", WindowsVersion.Windows10, "10.0.19045")]
        [InlineData(null, "6.3", "9600", WindowsVersion.Windows8_1, "6.3.9600")]
        [InlineData(null, "6.2", "9200", WindowsVersion.Windows8, "6.2.9200")]
        [InlineData(null, "6.1", "7601", WindowsVersion.Windows7, "6.1.7601")]
        [InlineData(null, "6.0", "6002", WindowsVersion.Other, "6.0.6002")]
        public void WindowsVersionFromTheRegistry(int? major, string version, string build, WindowsVersion expected, string text)
        {
            Registry.LocalMachine.DeleteSubKeyTree(WindowsNt);
            SetValues(WindowsNt, ("CurrentVersion", version), ("CurrentBuildNumber", build));
            if (major != null)
                SetValues(WindowsNt, ("CurrentMajorVersionNumber", major), ("CurrentMinorVersionNumber", 0));

            Assert.Equal(expected, InternalApi.GetWindowsVersion());
            Assert.Equal(text, InternalApi.GetWindowsVersionString());
            Assert.Equal(expected == WindowsVersion.Windows7 || expected == WindowsVersion.Windows10,
                WindowsVersionAction.Win7And10.Execute() is SuccessResult);
        }

        [Fact]
        public void LinkedStepComposesItsStepsAndFollowsTheirAnswers()
        {
            var question = new Step("Вопрос", new WarningResult());
            var linked = new LinkedStep(new Scenario
            {
                Title = "Вложенный",
                Steps = new ObservableCollection<Step> { new Step("Инфо", InfoResult.Create("i")), question }
            });

            Assert.IsType<WarningResult>(linked.Action.Execute());
            question.AResult = FailResult.Create("Нет");
            Assert.IsType<FailResult>(linked.AResult);
            question.AResult = SuccessResult.Create("Да");
            Assert.Equal("Все шаги сценария \"Вложенный\" пройдены успешно", linked.AResult.Content);
            Assert.Contains("<h3>2. Вопрос</h3>", linked.AResult.Body);
            question.AResult = null;
            Assert.Null(linked.AResult);
        }

        [Theory]
        [InlineData(true, true, true, "успех")]
        [InlineData(false, true, true, "неудача")]
        [InlineData(false, false, true, "предупреждение")]
        [InlineData(null, true, true, "предупреждение")]
        [InlineData(null, true, false, "неудача")]
        public void CheckActionOutcomes(bool? answer, bool strictly, bool hasWarning, string content)
        {
            var action = new CheckAction(() => answer, SuccessResult.Create("успех"), FailResult.Create("неудача"),
                hasWarning ? WarningResult.Create("предупреждение") : null, strictly);

            Assert.Equal(content, action.Execute().Content);
        }

        [Fact]
        public void FindNextAndPrevWalkTheTreeInPreOrder()
        {
            var a = new Step("A", InfoResult.Create("A"));
            var c = new Step("C", InfoResult.Create("C"));
            var inner = new LinkedStep(new Scenario { Steps = new ObservableCollection<Step> { c } }, "L2");
            var b = new Step("B", InfoResult.Create("B"));
            var outer = new LinkedStep(new Scenario { Steps = new ObservableCollection<Step> { b, inner } }, "L1");
            var d = new Step("D", InfoResult.Create("D"));
            var steps = new ObservableCollection<Step> { a, outer, d };
            var order = new Step[] { a, outer, b, inner, c, d };
            var parents = new LinkedStep[] { null, null, outer, outer, inner, null };

            for (var i = 1; i < order.Length; i++)
            {
                Assert.Same(order[i], steps.FindNext(order[i - 1], out var parent));
                Assert.Same(parents[i], parent);
                Assert.Same(order[i - 1], steps.FindPrev(order[i], out parent));
                Assert.Same(parents[i - 1], parent);
            }
            Assert.Null(steps.FindNext(d, out var last));
            Assert.Null(last);
            Assert.Null(steps.FindPrev(a, out _));
        }

        [Theory]
        [InlineData("8.0.2039", "Текущая версия MS SQL Server используемая в ПО \"Луч\" не удовлетворяет требованиям")]
        [InlineData(null, "Не удалось узнать версию MS SQL Server, пожалуйста, убедитесь, что версия сервера не ниже 2005г")]
        public void LuchDatabaseVersion(string version, string content)
        {
            var sql = version == null ? Listen() : ServeSql(version);
            InstallLuch(sql.Port());
            if (version == null)
                sql.Stop();

            Assert.Equal(content, new CheckLuchDBAction().Execute().Content);
            sql.Stop();
        }

        [Fact]
        public void ConnectionAnswers()
        {
            var closed = Listen();
            var closedAddress = $"http://127.0.0.1:{closed.Port()}/onyx";
            closed.Stop();
            using (ServeHttp(HttpStatusCode.InternalServerError, out var failing))
            {
                Assert.Null(InternalApi.IsOnyxConnectionAvailable(failing));
                Assert.Contains("Не удалось проверить доступность страницы", new CheckOnyxConnectionAction(failing).Execute().Content);

                MakeProfile(CryptoParam.GOST, "personal.cer");
                ScenarioParam.Pki = null;
                Assert.Contains("500", Assert.IsType<string>(InternalApi.IsOnyxConnectionAvailable(failing)));
                Assert.Equal(false, InternalApi.IsOnyxConnectionAvailable(closedAddress));
                using (var client = new ExtendedWebClient(ScenarioParam.Pki.PersonalCertificate) { Proxy = new WebProxy(failing) })
                    Assert.Equal(WebExceptionStatus.ProtocolError, Assert.Throws<WebException>(() => client.DownloadString("http://onyx.invalid/")).Status);

                Assert.Equal(true, InternalApi.IsConnectionAvailable(failing, false));
                Assert.Equal(false, InternalApi.IsConnectionAvailable(closedAddress, false));
                Assert.Null(InternalApi.IsConnectionAvailable("ldap://127.0.0.1:389/C=RU", false));
            }
        }

        [Fact]
        public void UnresolvedLdapHostIsReportedUnchecked()
        {
            var ldap = Listen();
            var unresolved = "ldap://vcert.pki.invalid:389/C=RU";
            var result = new CheckConnectionsFromListAction(new System.Collections.Generic.List<string> { $"ldap://127.0.0.1:{ldap.Port()}/C=RU", unresolved }).Execute();
            ldap.Stop();

            Assert.IsType<WarningResult>(result);
            Assert.Contains($"{unresolved} - не удалось проверить", result.Body);
        }
    }
}
