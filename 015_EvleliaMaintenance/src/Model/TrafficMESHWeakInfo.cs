/*
 * Plain holder for one MESH weak-signal record; every value, even the numeric ones, is kept as
 * unvalidated text.
 */
namespace Evlelia.Maintenance.Model
{
    /// <summary>
    /// MESH弱信号信息
    /// </summary>
    public class TrafficMESHWeakInfo
    {
        public string APName { get; set; }

        public string ResonCode { get; set; }

        public string RSSI { get; set; }

        public string Time { get; set; }
    }
}
