using System;
using System.Linq;

namespace ConfigurationChecker.Models
{
    using Extensions;

    /// <summary>
    /// Class that holds information about application - name, version and installation path
    /// </summary>
    public class AppInfo
    {
        /// <summary>
        /// DisplayName from installation info.
        /// </summary>
        public string DisplayName { get; set; }
        /// <summary>
        /// Version fromInstallationInfo
        /// </summary>
        public Version Version { get; set; }
        /// <summary>
        /// Bitness of application
        /// </summary>
        public AppBits Bits { get; set; }
        /// <summary>
        /// File or directory where application installed.
        /// </summary>
        public string Path { get; set; }

        /// <inheritdoc />
        public override string ToString()
        {
            // Produces two lines: name, bitness and version, then the path after a newline and a
            // space. A null Version prints as empty.
            return $"{DisplayName} ({Bits.ToDescription()}) - {Version} \n {Path}";
        }
    }
}
