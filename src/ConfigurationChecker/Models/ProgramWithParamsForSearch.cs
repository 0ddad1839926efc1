namespace ConfigurationChecker.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// Program with params for searching its path on PC
    /// </summary>
    internal class ProgramWithParamsForSearch
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProgramWithParamsForSearch"/> class.
        /// </summary>
        /// <param name="name">program name</param>
        /// <param name="displayNameList">display name</param>
        /// <param name="pathList">path list</param>
        public ProgramWithParamsForSearch(AvailablePrograms name, List<string> displayNameList, List<string> pathList)
        {
            // The lists are stored as passed, not copied, so later changes by the caller are
            // visible here. Null is accepted.
            Name = name;
            DisplayNameList = displayNameList;
            PathList = pathList;
        }

        public AvailablePrograms Name { get; set; }

        public List<string> DisplayNameList { get; set; }

        public List<string> PathList { get; set; }
    }
}
