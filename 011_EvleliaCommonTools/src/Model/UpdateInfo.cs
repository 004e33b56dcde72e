/*
 * Plain data holder for one module's update record, holding its id, name, version, description,
 * level and dependence.
 */
namespace Evlelia.CommonTools.Model
{
    public class UpdateInfo
    {
        public string ModuleId { get; set; }
        public string ModuleName { get; set; }
        public string ModuleVersion { get; set; }
        public string ModuleUpdateDes { get; set; }
        public int ModuleLevel { get; set; }
        public string ModuleDependence { get; set; }
    }
}
