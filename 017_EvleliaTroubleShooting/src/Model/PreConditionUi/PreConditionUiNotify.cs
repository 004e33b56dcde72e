/*
 * Display-only message item built from key, values and label; it sets no Type and yields no
 * result.
 */
using System.Collections.Generic;

namespace Evlelia.TroubleShooting.Model.PreConditionUi
{
    public class PreConditionUiNotify:PreConditionUiBase
    {
        public PreConditionUiNotify(string key, IEnumerable<string> values, string label) : base(key, values, label)
        {
        }
    }
}
