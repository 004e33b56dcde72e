/*
 * Plain holder of a key name, its list of values, a type and a label.
 */
using System.Collections.Generic;

namespace Evlelia.Maintenance.Model.preContidion
{
    public class TransferInfo
    {
        public string keyName { get; set; }
        public List<string> valueList { get; set; }
        public string type { get; set; }
        public string label { get; set; }
    }
}
