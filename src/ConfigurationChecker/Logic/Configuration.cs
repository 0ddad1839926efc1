/*
 * Holds the checker's settings (expected component versions, per-algorithm certificate serials and
 * service addresses, LDAP and client endpoints, a web timeout) and writes them as JSON or XML.
 * Load builds hard-coded defaults, overlays any existing file on top, then writes the merged
 * result back, so a missing file gets created and a partial file gains the absent keys. Instance
 * runs Load once with the default name when the type is first used, giving one shared object that
 * Save can write back after edits.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ConfigurationChecker.Models;
using Newtonsoft.Json;

namespace ConfigurationChecker.Logic
{
    public class Configuration
    {
        public enum FileType
        {
            Json,
            Xml
        }

        /// <summary>
        /// A relative name, so reads and writes resolve against the process's current working
        /// directory.
        /// </summary>
        [NonSerialized] private const string DefaultFileName = "config.json";

        /// <summary>
        /// Private, so instances come only from Load or Instance; PopulateObject fills an existing
        /// object and needs no public constructor.
        /// </summary>
        private Configuration()
        {
        }

        public string VersionValidataCsp { get; set; }
        public string VersionCertificateStore { get; set; }
        public Dictionary<CryptoParam, string> SerialNumberCyribexCertificate { get; set; }
        public Dictionary<CryptoParam, string> WebServiceOnyxAddress { get; set; }
        public List<string> LdapAddresses { get; set; }
        /// <summary>
        /// ValueTuple element names exist only at compile time, so Json.NET writes each entry as
        /// Item1 and Item2.
        /// </summary>
        public List<(string ip, int port)> InternetBankClientAddresses { get; set; }
        public int WebTimeout { get; set; }

        public static Configuration Instance { get; } = Load();


        public bool Save(string fileName = DefaultFileName)
        {
            return Save(this, fileName);
        }

        /// <summary>
        /// Every exception is caught and turned into false, so the result is the only sign of
        /// whether the file was written.
        /// </summary>
        public static bool Save(Configuration configuration, string fileName = DefaultFileName,
            FileType fileType = FileType.Json)
        {
            try
            {
                switch (fileType)
                {
                    case FileType.Json:

                        File.WriteAllText(fileName,
                            JsonConvert.SerializeObject(configuration, Formatting.Indented));
                        break;


                    case FileType.Xml:
                        // XML is made by converting the JSON text under a root element named
                        // Configuration, so both formats carry the same fields.
                        JsonConvert.DeserializeXNode(JsonConvert.SerializeObject(configuration), nameof(Configuration))
                            .Save(fileName);

                        break;
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static Configuration Load(string fileName = DefaultFileName, FileType fileType = FileType.Json)
        {
            var conf = new Configuration
            {
                LdapAddresses = new List<string>
                {
                    "ldap://vcert.pki.example:50001/C=RU",
                    "ldap://vcert.pki.example:50005/C=RU"
                },
                InternetBankClientAddresses = new List<(string ip, int port)>
                {
                    ("203.0.113.35", 443),
                    ("203.0.113.135", 443),
                    ("203.0.113.240", 443),
                    ("203.0.113.134", 443),
                    ("203.0.113.241", 443),
                },
                WebTimeout = 10000,
                SerialNumberCyribexCertificate = new Dictionary<CryptoParam, string>
                {
                    {CryptoParam.GOST, "40:50:16:A0:17:4D:7B:D1:D4:0D:C2:D4:60:88:F9:9E"},
                    {CryptoParam.RSA, "40:60:16:E0:59:CE:31:1C:74:A2:15:A9:60:89:27:C8"}
                },
                WebServiceOnyxAddress = new Dictionary<CryptoParam, string>
                {
                    {CryptoParam.RSA, "https://edor.example/onyx/OnyxEdoWSService/OnyxEdo"},
                    {CryptoParam.GOST, "https://edog.example/onyx/OnyxEdoWSService/OnyxEdo"}
                },
                VersionCertificateStore = "6.0.453.0",
                VersionValidataCsp = "6.0.451.0",
            };

            // Replace makes lists and dictionaries read from the file supersede the defaults
            // instead of being appended to them; properties absent from the file keep their
            // defaults.
            if (File.Exists(fileName))
                JsonConvert.PopulateObject(File.ReadAllText(fileName), conf,
                    new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });

            conf.Save(fileName);
            return conf;
        }
    }
}
