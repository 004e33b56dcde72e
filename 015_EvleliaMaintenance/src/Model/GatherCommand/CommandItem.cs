using System;

namespace Evlelia.Maintenance.Model.GatherCommand
{
    /// <summary>One parsed line of a gather command list (CommandUtil.parseCommandItem).</summary>
    public class CommandItem
    {
        /// <summary>command, config, interval_command, periodic_command, continues_command, ...</summary>
        public String op;
        public String view;
        public int arg;
        public String[] cmd1;
        public String[] cmd2;
        public int continues_count;
        public int continues_time;
        public String subSys;
        public String waitCmdArg;
        /// <summary>The line as read.</summary>
        public String strLine;
    }
}
