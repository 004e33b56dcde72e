/*
 * The suite's local device database (SQLite file Evlelia.db in the data folder, by default the
 * program folder, where the updater finds the *.db files). The schema ships embedded
 * (Model/DbMap/PlatDb.sql) and is created on first use, with the global root, a default area and
 * the default serial settings. Values always go in as parameters.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using Evlelia.Common.Model;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Utils;

namespace Evlelia.Common.Services
{
    /// <summary>
    /// Static helpers. Every Open gives a new connection that the caller must dispose.
    /// </summary>
    public static class PlatDatabase
    {
        /// <summary>
        /// Times are stored as invariant text to the second. FromDbTime parses exactly this format,
        /// so a stored value in any other form throws FormatException.
        /// </summary>
        private const string TimeFormat = "yyyy-MM-dd HH:mm:ss";
        private static readonly object SchemaLock = new object();
        /// <summary>
        /// Paths whose schema script has already run in this process. The comparison ignores case,
        /// so C:\A\Evlelia.db and c:\a\evlelia.db count once.
        /// </summary>
        private static readonly HashSet<string> ReadyFiles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private static string _dataFolder;

        /// <summary>Folder of the database file and of the Data folder of reports; the program folder unless set.</summary>
        public static string DataFolder
        {
            // When _dataFolder is null the folder falls back to Helper.CurDir; setting null
            // restores that.
            get { return _dataFolder ?? Helper.CurDir; }
            set { _dataFolder = value; }
        }

        public static string DbPath
        {
            get { return Path.Combine(DataFolder, "Evlelia.db"); }
        }

        /// <summary>Root of the areas' and devices' data folders.</summary>
        public static string DataRoot
        {
            get { return Path.Combine(DataFolder, "Data"); }
        }

        /// <summary>
        /// Replaces every character that is invalid in a file name with '_', e.g. "a/b:c" gives
        /// "a_b_c". Backslash, slash and colon are replaced again whatever the platform's invalid
        /// set holds.
        /// </summary>
        internal static string SafeFileName(string name)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }
            return name.Replace('\\', '_').Replace('/', '_').Replace(':', '_');
        }

        internal static SQLiteConnection Open()
        {
            string path = DbPath;
            // ForeignKeys = true turns on SQLite's foreign-key checks for this connection; SQLite
            // leaves them off per connection unless asked.
            var conn = new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = path, ForeignKeys = true }.ToString());
            conn.Open();
            // The script runs on the first Open of each path in every process, including against a
            // database file that already exists. The lock keeps two first callers from running it
            // at once.
            lock (SchemaLock)
            {
                if (!ReadyFiles.Contains(path))
                {
                    using (Stream s = typeof(PlatDatabase).Assembly.GetManifestResourceStream("Evlelia.Common.Model.DbMap.PlatDb.sql"))
                    using (var reader = new StreamReader(s))
                    using (var cmd = new SQLiteCommand(reader.ReadToEnd(), conn))
                    {
                        cmd.ExecuteNonQuery();
                    }
                    // The path is added only after the script succeeded, so if the script throws,
                    // the next Open runs it again.
                    ReadyFiles.Add(path);
                }
            }
            // The caller owns the open connection.
            return conn;
        }

        internal static SQLiteCommand Command(SQLiteConnection conn, string sql, params object[] nameValues)
        {
            var cmd = new SQLiteCommand(sql, conn);
            for (int i = 0; i < nameValues.Length; i += 2)
            {
                cmd.Parameters.AddWithValue((string)nameValues[i], nameValues[i + 1] ?? DBNull.Value);
            }
            return cmd;
        }

        internal static string ToDbTime(DateTime time)
        {
            return time.ToString(TimeFormat, CultureInfo.InvariantCulture);
        }

        private static DateTime FromDbTime(object value)
        {
            return DateTime.ParseExact(Convert.ToString(value), TimeFormat, CultureInfo.InvariantCulture);
        }

        private static string Text(object value)
        {
            // Maps SQL NULL back to null, the reverse of what Command does.
            return value == DBNull.Value ? null : Convert.ToString(value);
        }

        /// <summary>
        /// The row with ID 1 must exist, because the reader's result is used without checking Read.
        /// </summary>
        internal static GlobalCOMCfg ReadGlobalCom()
        {
            using (SQLiteConnection conn = Open())
            using (SQLiteCommand cmd = Command(conn, "SELECT Baudrate, Databits, Parity, Stopbits FROM GlobalCOMCfg WHERE ID = 1"))
            using (SQLiteDataReader r = cmd.ExecuteReader())
            {
                r.Read();
                return new GlobalCOMCfg
                {
                    Baudrate = Convert.ToInt64(r[0]),
                    Databits = Convert.ToInt16(r[1]),
                    Parity = Convert.ToInt16(r[2]),
                    Stopbits = Text(r[3])
                };
            }
        }

        /// <summary>The whole area tree with its devices; its root is the global node.</summary>
        internal static Node LoadTree()
        {
            using (SQLiteConnection conn = Open())
            {
                // Runs in two passes, all nodes first and then the links, so a child whose row
                // comes before its parent's row is still attached.
                var nodes = new Dictionary<long, Node>();
                var parents = new List<KeyValuePair<long, long>>();
                Node root = null;
                using (SQLiteCommand cmd = Command(conn, "SELECT NodeID, ParentID, NodeName, NodeType, ModifyTime FROM Node ORDER BY NodeID"))
                using (SQLiteDataReader r = cmd.ExecuteReader())
                {
                    while (r.Read())
                    {
                        var node = new Node(Convert.ToInt64(r[0]), Text(r[2]), (NodeType)Convert.ToInt16(r[3]), FromDbTime(r[4]));
                        nodes[node.NodeId] = node;
                        parents.Add(new KeyValuePair<long, long>(node.NodeId, Convert.ToInt64(r[1])));
                        // The Global node with the lowest id becomes the root; any later Global
                        // row is treated as an ordinary node.
                        if (node.NodeType == NodeType.Global && root == null)
                        {
                            root = node;
                        }
                    }
                }
                foreach (KeyValuePair<long, long> link in parents)
                {
                    Node parent;
                    // A row whose parent id is not a loaded node, such as the root's own parent
                    // value, stays unattached and is not part of the tree.
                    if (nodes.TryGetValue(link.Value, out parent))
                    {
                        parent.AddChild(nodes[link.Key]);
                    }
                }
                // The device ids are collected first and the reader is closed before ReadDevice
                // runs its own queries on the same connection.
                var ids = new List<KeyValuePair<long, long>>();
                using (SQLiteCommand cmd = Command(conn, "SELECT DeviceID, NodeID FROM Device ORDER BY DeviceID"))
                using (SQLiteDataReader r = cmd.ExecuteReader())
                {
                    while (r.Read())
                    {
                        ids.Add(new KeyValuePair<long, long>(Convert.ToInt64(r[0]), Convert.ToInt64(r[1])));
                    }
                }
                foreach (KeyValuePair<long, long> id in ids)
                {
                    Node parent;
                    // Devices whose node is not loaded are skipped.
                    if (nodes.TryGetValue(id.Value, out parent))
                    {
                        var device = new Device();
                        ReadDevice(conn, id.Key, device);
                        parent.AddDevice(device);
                    }
                }
                // null when no Global row exists.
                return root;
            }
        }

        /// <summary>Fills target with the stored device and its settings.</summary>
        internal static void ReadDevice(SQLiteConnection conn, long deviceId, Device target)
        {
            using (SQLiteCommand cmd = Command(conn,
                "SELECT NodeID, DeviceName, IP, LoginMode, ProxyEnabled, AdminAccessEnabled, DeviceType, IsVCFCDevice, IsCASDevice, ModifyTime FROM Device WHERE DeviceID = @id",
                "@id", deviceId))
            using (SQLiteDataReader r = cmd.ExecuteReader())
            {
                // The row must exist; Read's result is not checked.
                r.Read();
                target.DeviceID = deviceId;
                target.NodeID = Convert.ToInt64(r[0]);
                target.DeviceName = Text(r[1]);
                target.IP = Text(r[2]);
                target.LoginMode = Convert.ToInt16(r[3]);
                // Flags are stored as integers, and any nonzero value counts as true.
                target.ProxyEnabled = Convert.ToInt64(r[4]) != 0;
                target.AdminAccessEnabled = Convert.ToInt64(r[5]) != 0;
                target.DeviceType = (DeviceType)Convert.ToInt16(r[6]);
                target.IsVCFCDevice = Convert.ToInt64(r[7]) != 0;
                target.IsCASDevice = Convert.ToInt64(r[8]) != 0;
                target.ModifyTime = FromDbTime(r[9]);
            }
            // Cleared first, so a reused target loses any settings that are no longer stored.
            target.TelnetCfg = null;
            target.SshCfg = null;
            target.ComCfg = null;
            using (SQLiteCommand cmd = Command(conn, "SELECT UserName, Port, Password, AdminPassword FROM DeviceTelnetCfg WHERE DeviceID = @id", "@id", deviceId))
            using (SQLiteDataReader r = cmd.ExecuteReader())
            {
                if (r.Read())
                {
                    target.TelnetCfg = new DeviceTelnetCfg { UserName = Text(r[0]), Port = Convert.ToInt64(r[1]), Password = Text(r[2]), AdminPassword = Text(r[3]) };
                }
            }
            using (SQLiteCommand cmd = Command(conn, "SELECT UserName, Port, Password, AdminPassword FROM DeviceSSHCfg WHERE DeviceID = @id", "@id", deviceId))
            using (SQLiteDataReader r = cmd.ExecuteReader())
            {
                if (r.Read())
                {
                    target.SshCfg = new DeviceSSHCfg { UserName = Text(r[0]), Port = Convert.ToInt64(r[1]), Password = Text(r[2]), AdminPassword = Text(r[3]) };
                }
            }
            using (SQLiteCommand cmd = Command(conn, "SELECT Port FROM DeviceCOMCfg WHERE DeviceID = @id", "@id", deviceId))
            {
                object port = cmd.ExecuteScalar();
                // ExecuteScalar gives null when there is no row and DBNull when Port is NULL; both
                // cases leave ComCfg null.
                if (port != null && port != DBNull.Value)
                {
                    target.ComCfg = new DeviceCOMCfg { Port = Convert.ToString(port) };
                }
            }
            var proxies = new List<DeviceProxy>();
            using (SQLiteCommand cmd = Command(conn,
                "SELECT ProxyLevel, ProxyType, LoginMode, IP, Port, UserName, Password FROM DeviceProxyCfg WHERE DeviceID = @id ORDER BY ProxyLevel",
                "@id", deviceId))
            using (SQLiteDataReader r = cmd.ExecuteReader())
            {
                while (r.Read())
                {
                    // The hops come in ProxyLevel order, lowest level first.
                    proxies.Add(new DeviceProxy(deviceId, Convert.ToInt32(r[0]), Convert.ToInt16(r[1]), Convert.ToInt16(r[2]),
                        Text(r[3]), Convert.ToInt64(r[4]), Text(r[5]), Text(r[6])));
                }
            }
            // The list is replaced with a new one, not merged into the old one.
            target.Proxies = proxies;
        }

        /// <summary>Stores the batch's device under nodeId (a new row when deviceId is 0) with its settings; gives the device's id.</summary>
        internal static long WriteDevice(SQLiteConnection conn, AddUpdateItemBatch batch, long nodeId, long deviceId)
        {
            Device d = batch.Device;
            // "@id" is passed in both cases; only the UPDATE uses it.
            object[] values =
            {
                "@node", nodeId, "@name", d.DeviceName, "@ip", d.IP, "@mode", d.LoginMode, "@proxy", d.ProxyEnabled ? 1 : 0,
                "@admin", d.AdminAccessEnabled ? 1 : 0, "@type", (short)d.DeviceType, "@vcfc", d.IsVCFCDevice ? 1 : 0,
                "@cas", d.IsCASDevice ? 1 : 0, "@time", ToDbTime(DateTime.Now), "@id", deviceId
            };
            string sql = deviceId == 0
                ? "INSERT INTO Device (NodeID, DeviceName, IP, LoginMode, ProxyEnabled, AdminAccessEnabled, DeviceType, IsVCFCDevice, IsCASDevice, ModifyTime) " +
                  "VALUES (@node, @name, @ip, @mode, @proxy, @admin, @type, @vcfc, @cas, @time)"
                : "UPDATE Device SET NodeID = @node, DeviceName = @name, IP = @ip, LoginMode = @mode, ProxyEnabled = @proxy, AdminAccessEnabled = @admin, " +
                  "DeviceType = @type, IsVCFCDevice = @vcfc, IsCASDevice = @cas, ModifyTime = @time WHERE DeviceID = @id";
            using (SQLiteCommand cmd = Command(conn, sql, values))
            {
                cmd.ExecuteNonQuery();
            }
            // Read right after the device INSERT, because the setting inserts below would change
            // LastInsertRowId.
            if (deviceId == 0)
            {
                deviceId = conn.LastInsertRowId;
            }
            // A setting that is null in the batch leaves the stored row untouched. A setting that
            // is present is written with INSERT OR REPLACE, which replaces any row it conflicts
            // with.
            if (batch.DeviceTelnet != null)
            {
                DeviceTelnetCfg c = batch.DeviceTelnet;
                Execute(conn, "INSERT OR REPLACE INTO DeviceTelnetCfg (DeviceID, UserName, Port, Password, AdminPassword) VALUES (@id, @user, @port, @pwd, @admin)",
                    "@id", deviceId, "@user", c.UserName, "@port", c.Port, "@pwd", c.Password, "@admin", c.AdminPassword);
            }
            if (batch.DeviceSSH != null)
            {
                DeviceSSHCfg c = batch.DeviceSSH;
                Execute(conn, "INSERT OR REPLACE INTO DeviceSSHCfg (DeviceID, UserName, Port, Password, AdminPassword) VALUES (@id, @user, @port, @pwd, @admin)",
                    "@id", deviceId, "@user", c.UserName, "@port", c.Port, "@pwd", c.Password, "@admin", c.AdminPassword);
            }
            if (batch.DeviceCOM != null)
            {
                Execute(conn, "INSERT OR REPLACE INTO DeviceCOMCfg (DeviceID, Port) VALUES (@id, @port)", "@id", deviceId, "@port", batch.DeviceCOM.Port);
            }
            // New hops replace the old ones; a device whose proxy is switched off loses them.
            if (batch.ProxyCfg != null || !d.ProxyEnabled)
            {
                Execute(conn, "DELETE FROM DeviceProxyCfg WHERE DeviceID = @id", "@id", deviceId);
            }
            // Four cases: with hops given and the proxy on, the old hops are deleted and the new
            // ones inserted; with hops given and the proxy off, the hops are deleted only; with no
            // hops and the proxy on, the stored hops are kept; with no hops and the proxy off,
            // they are deleted.
            if (batch.ProxyCfg != null && d.ProxyEnabled)
            {
                foreach (DeviceProxyCfg p in batch.ProxyCfg)
                {
                    Execute(conn, "INSERT INTO DeviceProxyCfg (DeviceID, ProxyLevel, ProxyType, LoginMode, IP, Port, UserName, Password) " +
                                  "VALUES (@id, @level, @type, @mode, @ip, @port, @user, @pwd)",
                        "@id", deviceId, "@level", p.ProxyLevel, "@type", p.ProxyType, "@mode", p.LoginMode, "@ip", p.IP,
                        "@port", p.Port, "@user", p.UserName, "@pwd", p.Password);
                }
            }
            // The shared serial settings row (ID 1) is rewritten whenever the batch carries it,
            // and it applies to every device.
            if (batch.GlobalComCfg != null)
            {
                GlobalCOMCfg g = batch.GlobalComCfg;
                Execute(conn, "UPDATE GlobalCOMCfg SET Baudrate = @baud, Databits = @data, Parity = @parity, Stopbits = @stop WHERE ID = 1",
                    "@baud", g.Baudrate, "@data", g.Databits, "@parity", g.Parity, "@stop", g.Stopbits);
            }
            // The new row's id after an insert, or the given id after an update.
            return deviceId;
        }

        /// <summary>
        /// Runs one statement through Command and disposes the command.
        /// </summary>
        private static void Execute(SQLiteConnection conn, string sql, params object[] nameValues)
        {
            using (SQLiteCommand cmd = Command(conn, sql, nameValues))
            {
                cmd.ExecuteNonQuery();
            }
        }
    }
}
