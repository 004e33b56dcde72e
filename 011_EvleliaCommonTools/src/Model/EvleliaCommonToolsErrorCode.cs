/*
 * Numeric error codes that this module hands to its exception helper.
 */
using System;

namespace Evlelia.CommonTools.Model
{
    public class EvleliaCommonToolsErrorCode
    {
        public const Int32 ADD_COMMON_TOOL_TO_ClOULDSYNC_FAILED = 240010001;
        public const Int32 NOW_HAVE_TOOL_ISRUNNING = 240010002;

    }
}
