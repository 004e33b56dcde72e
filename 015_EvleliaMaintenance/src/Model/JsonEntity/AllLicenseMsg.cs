/*
 * Shapes for JSON about a platform's licenses and runtime: license entries, components, database
 * details with storage spaces, a database manager's running state, host capacities, and processes.
 * Every value, including counts, capacities, dates and flags, is a string, so callers must parse
 * any number they need. The JSON keys are matched by property name, so renaming a property changes
 * which key it reads.
 */
using System.Collections.Generic;

namespace Evlelia.Maintenance.Model.JsonEntity
{
    /// <summary>
    /// License模型
    /// </summary>
    public class AllLicenseMsg
    {
        public List<LicenseInfo> licenseInfo { get; set; }
    }


    public class Component
    {
        public List<ComponentInfo> componentInfo { get; set; }
    }

    public class DataBase
    {
        /// <summary>
        /// The property is named DatabaseInfo while its type is DataBaseInfo; the property name is
        /// the one the key must match.
        /// </summary>
        public DataBaseInfo DatabaseInfo { get; set; }
    }
    public class DBMan
    {
        /// <summary>
        /// Both running flags are kept as text, not bool.
        /// </summary>
        public string isRunning { get; set; }
        public string runState { get; set; }
    }
    public class HostInfos
    {
        public string host { get; set; }
        public string cpuCapacity { get; set; }
        public string memCapacity { get; set; }
        public string diskCapacity { get; set; }
    }
    public class OperatorSystem
    {
        public string name { get; set; }
        public HostInfos hostinfos { get; set; }
    }
    /// <summary>
    /// This Process lives in the JsonEntity namespace and is not System.Diagnostics.Process, so a
    /// file that imports both must qualify one of them.
    /// </summary>
    public class Process
    {
        /// <summary>
        /// The process list sits under the RsProcessInfo key.
        /// </summary>
        public List<ProcessInfo> RsProcessInfo { get; set; }
    }
    public class ComponentInfo
    {
        public string id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string version { get; set; }
        public string deployedVersion { get; set; }
        public string state { get; set; }
        public string location { get; set; }
    }
    public class DataBaseInfo
    {
        public string name { get; set; }
        public string version { get; set; }
        public string connetionNumber { get; set; }
        public string location { get; set; }
        public string isOfficialVersion { get; set; }
        /// <summary>
        /// One entry per storage space, with used and total sizes given as strings.
        /// </summary>
        public List<Space> spaces { get; set; }
    }
    /// <summary>
    /// License详解
    /// </summary>
    public class LicenseInfo
    {
        public string componentName { get; set; }
        public string comDisplayName { get; set; }
        public string maxCount { get; set; }
        public string licUsedCount { get; set; }
        public string maxCountStr { get; set; }
        public string expireDate { get; set; }
        public string version { get; set; }
        public string displayVersion { get; set; }
    }
    public class ProcessInfo
    {
        public string name { get; set; }
        public string description { get; set; }
        public string errorInfo { get; set; }
        public string startTime { get; set; }
        public string cpuOccupied { get; set; }
        public string memoryOccupied { get; set; }
        public string location { get; set; }
        public string processStateStr { get; set; }
        public string processLocationStr { get; set; }
        public string processTypeStr { get; set; }
        public string processStartModeStr { get; set; }
    }
    public class Space
    {
        public string name { get; set; }
        public string usedSpace { get; set; }
        public string totalSpace { get; set; }
    }
}
