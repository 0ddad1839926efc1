// Stand-in for the Validata CSP client library (NSD.Crypto.Validata, the maker's own, not served): only what
// ConfigurationChecker calls. A crypto profile is a folder: VALIDATA_PROFILE\GOST or VALIDATA_PROFILE\RSA;
// its personal.cer is the personal certificate, all its *.cer files are the profile's certificate directory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace NSD.Crypto.Validata
{
    public enum PkiType
    {
        GOST,
        RSA
    }

    public class Pki
    {
        private readonly string _folder;

        private Pki(string folder)
        {
            _folder = folder;
        }

        /// <summary>
        /// Opens the crypto profile of the given type; throws VCERT_E_USER_CANCEL when there is none to choose
        /// </summary>
        public static Pki ChooseProfile(PkiType type)
        {
            var root = Environment.GetEnvironmentVariable("VALIDATA_PROFILE");
            var folder = root == null ? null : Path.Combine(root, type.ToString());
            if (folder == null || !Directory.Exists(folder))
                throw new Exception($"VCERT_E_USER_CANCEL: профиль {type} не выбран");
            return new Pki(folder);
        }

        /// <summary>
        /// Personal certificate of the profile, null when there is none
        /// </summary>
        public X509Certificate2 PersonalCertificate
        {
            get
            {
                var file = Path.Combine(_folder, "personal.cer");
                return File.Exists(file) ? new X509Certificate2(file) : null;
            }
        }

        /// <summary>
        /// Certificate directory of the profile
        /// </summary>
        public IEnumerable<X509Certificate2> Certificates =>
            Directory.GetFiles(_folder, "*.cer").Select(file => new X509Certificate2(file));
    }
}
