/*
 * Description passed between steps: key, value list, item type, label and default, all starting
 * null.
 */
using System.Collections.Generic;

namespace Evlelia.TroubleShooting.Model.preContidion
{
    public class TransferInfo
    {

        public string keyName { get; set; }


        public List<string> valueList { get; set; }
        
        public string type { get; set;}


        public string label { get; set; }


        public string defauleValue { get; set; }

    }
}
