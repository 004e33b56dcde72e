using System;

namespace Evlelia.TroubleShooting.Model.GatherCommand
{
    /// <summary>One parsed line of a gather command list (CommandUtil.parseCommandItem). Part 015 has the
    /// same class in its own namespace; 017 cannot reference 015's assembly, so it keeps its copy.</summary>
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
        /// <summary>Text shown to the user (pause_command, tips_command, interval_command).</summary>
        public String tips;
        /// <summary>interval_command: commands run while debugging is on, before cmd2 turns it off.</summary>
        public CommandItem[] midDebugCmds;
        /// <summary>periodic_command: when it last ran.</summary>
        public DateTime LastExcTime;
    }
}
