/*
 * Pairs a script's run status with a SessionID string, both as plain field wrappers that raise no
 * change notification.
 */
#region

using System;

#endregion

namespace Evlelia.Console.Model
{
    /// <summary>
    /// 脚本运行类
    /// </summary>
    public class ScriptRunInfo
    {
        private ScriptRunStatus _scriptRunStatus;

        /// <summary>
        /// 脚本运行状态
        /// </summary>
        public ScriptRunStatus ScriptRunStatus
        {
            get { return _scriptRunStatus; }
            set { _scriptRunStatus = value; }
        }

        /// <summary>
        /// 脚本ID
        /// </summary>
        public string SessionID
        {
            get { return _sessionID; }
            set { _sessionID = value; }
        }

        /// <summary>
        /// Starts empty, so SessionID returns an empty string rather than null before any
        /// assignment.
        /// </summary>
        private string _sessionID = string.Empty;
    }
}
