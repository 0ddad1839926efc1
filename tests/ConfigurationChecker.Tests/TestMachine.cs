/*
 * Builds the simulated machine the scenarios inspect: a Mono registry kept under a temporary root,
 * program and crypto profile folders under the same root, the current user's personal certificate
 * store, and listeners on the loopback address. The static constructor points Mono's registry and
 * the profile lookup at these paths through environment variables before any helper runs. Reset
 * brings everything back to a bare Windows 10 machine and restores static settings; the other
 * helpers add registry entries, files, certificates and servers. Run executes a scenario, and
 * AssertStatuses compares its results. All tests share this state, so the assembly attribute turns
 * off parallel test runs.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using ConfigurationChecker.Logic;
using ConfigurationChecker.Models;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ConfigurationChecker.Tests
{
    /// <summary>
    /// The PC the tests check: Mono's registry in a temporary folder, the Validata profile folder,
    /// the CurrentUser\My store and servers on 127.0.0.1
    /// </summary>
    public static class TestMachine
    {
        /// <summary>
        /// Uninstall holds registrations of 64-bit programs; Uninstall32 is the WOW6432Node branch
        /// where 32-bit programs register.
        /// </summary>
        public const string Uninstall = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        public const string Uninstall32 = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall";
        public const string WindowsNt = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion";

        public static readonly string Root = Path.Combine(Path.GetTempPath(), "ConfigurationChecker.Tests");
        private static readonly string Pc = Path.Combine(Root, "pc");
        private static readonly string Profile = Path.Combine(Pc, "profile");

        /// <summary>
        /// Loaded from the Data folder of the test output; SetStore adds or removes this same
        /// certificate so store membership can be checked against it.
        /// </summary>
        public static readonly X509Certificate2 Personal = new X509Certificate2(Data("personal.cer"));

        static TestMachine()
        {
            // Mono keeps its registry as files under MONO_REGISTRY_PATH, so Registry calls from
            // the tests and from the checked code both land under Root.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            // Points the profile lookup at Profile, which MakeProfile fills and Reset deletes
            // together with Pc.
            Environment.SetEnvironmentVariable("VALIDATA_PROFILE", Profile);
        }

        private static string Data(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name);
        }

        /// <summary>
        /// A PC with Windows 10, nothing installed, no crypto profile
        /// </summary>
        public static void Reset()
        {
            // With false, DeleteSubKeyTree does not throw on a missing key, so Reset also works on
            // the first run; removing all of SOFTWARE also drops the Windows version values, which
            // are written back next.
            Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE", false);
            Registry.CurrentUser.DeleteSubKeyTree(Uninstall, false);
            // Integers are stored as DWORD and strings as REG_SZ, giving major 10, minor 0 and
            // build 19045.
            SetValues(WindowsNt, ("CurrentMajorVersionNumber", 10), ("CurrentMinorVersionNumber", 0),
                ("CurrentVersion", "6.3"), ("CurrentBuildNumber", "19045"));
            // Removes every program folder and the crypto profile in one step, since both live
            // under Pc.
            if (Directory.Exists(Pc))
                Directory.Delete(Pc, true);
            SetStore(false);
            // Restores the statics that tests change, such as the crypto type set to RSA by one
            // test.
            ScenarioParam.CryptoType = CryptoParam.GOST;
            ScenarioParam.Pki = null;
            Configuration.Instance.WebTimeout = 3000;
        }

        public static void SetValues(string path, params (string Name, object Value)[] values)
        {
            // CreateSubKey opens the key or creates it with any missing parents, so values can be
            // set on a fresh registry.
            using (var key = Registry.LocalMachine.CreateSubKey(path))
            {
                foreach (var value in values)
                    key.SetValue(value.Name, value.Value);
            }
        }

        public static void Install(string displayName, string version, string uninstall = Uninstall,
            string location = null, RegistryKey root = null)
        {
            // Each program gets a subkey named by its display name under the chosen uninstall
            // path; root lets a test register it under CurrentUser instead of LocalMachine.
            using (var key = (root ?? Registry.LocalMachine).CreateSubKey(uninstall + "\\" + displayName))
            {
                key.SetValue("DisplayName", displayName);
                key.SetValue("DisplayVersion", version);
                // InstallLocation is written only when a folder is given, as the crypto service
                // and Luch tests do.
                if (location != null)
                    key.SetValue("InstallLocation", location);
            }
        }

        /// <summary>
        /// «Луч» (32-bit) whose .config names the MS SQL Server on this port
        /// </summary>
        public static void InstallLuch(int port)
        {
            var folder = Folder("Luch");
            // The port from ServeSql goes after the comma in Data Source; Connect Timeout=3 limits
            // connection attempts to three seconds.
            File.WriteAllText(Path.Combine(folder, "Luch.exe.config"),
                "<configuration><connectionStrings><add name=\"Luch\" connectionString=\"Data Source=127.0.0.1," + port +
                ";Initial Catalog=Luch;User ID=luch;Password=luch;Connect Timeout=3\"/></connectionStrings></configuration>");
            Install("ПО «Луч»", "3.1.0", Uninstall32, folder);
        }

        /// <summary>
        /// The MS SQL Server stand-in of that version on 127.0.0.1
        /// </summary>
        public static TcpListener ServeSql(string version)
        {
            var listener = Listen();
            // Serving runs on a thread-pool task, so the call returns at once with the listener
            // whose port the caller needs.
            Task.Run(() => MsSqlServer.Program.Serve(listener, new Version(version)));
            return listener;
        }

        public static string Folder(string name)
        {
            // CreateDirectory also returns an existing folder without error, so repeated calls
            // with the same name are allowed.
            return Directory.CreateDirectory(Path.Combine(Pc, name)).FullName;
        }

        /// <summary>
        /// The Validata profile of the type, holding these certificates
        /// </summary>
        public static void MakeProfile(CryptoParam type, params string[] certificates)
        {
            // One folder per crypto type, named by the enum value, for example Profile\GOST;
            // File.Copy without overwrite throws if the file exists, which Reset avoids by
            // deleting Pc first.
            var folder = Directory.CreateDirectory(Path.Combine(Profile, type.ToString())).FullName;
            foreach (var certificate in certificates)
                File.Copy(Data(certificate), Path.Combine(folder, certificate));
        }

        public static void SetStore(bool hasPersonal)
        {
            using (var store = new X509Store(StoreName.My, StoreLocation.CurrentUser))
            {
                // ReadWrite is needed because the store is changed by Add or Remove.
                store.Open(OpenFlags.ReadWrite);
                // Removal happens only when the certificate is present, so Reset works on an empty
                // store.
                if (hasPersonal)
                    store.Add(Personal);
                else if (store.Certificates.Contains(Personal))
                    store.Remove(Personal);
            }
        }

        public static TcpListener Listen()
        {
            // Port 0 lets the operating system choose a free port, which Port reads back from
            // LocalEndpoint after Start.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            return listener;
        }

        public static int Port(this TcpListener listener)
        {
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        /// <summary>
        /// An HTTP server on 127.0.0.1 answering every request with the status; address is its URL
        /// </summary>
        public static HttpListener ServeHttp(HttpStatusCode status, out string address)
        {
            // A TcpListener briefly takes a free port and releases it so HttpListener can bind the
            // same port; HttpListener prefixes must end with a slash.
            var free = Listen();
            address = $"http://127.0.0.1:{free.Port()}/";
            free.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add(address);
            listener.Start();
            // Each request gets the status with an empty body; disposing the returned listener
            // stops it, which ends the loop.
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    var context = listener.GetContext();
                    context.Response.StatusCode = (int)status;
                    context.Response.Close();
                }
            });
            return listener;
        }

        /// <summary>
        /// Runs the scenario as ScenarioPage does: in a LinkedStep of a new Scenario, by Worker.Start
        /// </summary>
        public static LinkedStep Run(Scenario scenario)
        {
            var root = new Scenario { Steps = new ObservableCollection<Step> { new LinkedStep(scenario) } };
            new Worker().Start(root);
            // The assert right after Start requires the whole check to be finished when Start
            // returns.
            Assert.True(root.IsCheckCompleted);
            return (LinkedStep)root.Steps[0];
        }

        public static void AssertStatuses(LinkedStep step, StepStatus composed, params StepStatus[] statuses)
        {
            // Statuses must match the children one for one and in order, so AssertStatuses(step,
            // Fail, Warning, Fail, Fail) expects exactly three children.
            Assert.Equal(statuses, step.Steps.Select(x => x.Status).ToArray());
            Assert.Equal(composed, step.Status);
        }
    }
}
