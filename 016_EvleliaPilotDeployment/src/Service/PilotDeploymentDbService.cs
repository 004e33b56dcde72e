/*
 * IPilotDeploymentDbService kept in one JSON file (Conf\PilotDeploymentDb.json beside the
 * program): device id -> version text and reboot state. Each write saves the whole file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Evlelia.PilotDeployment.Service.Interface;
using GalaSoft.MvvmLight.Ioc;
using Newtonsoft.Json;

namespace Evlelia.PilotDeployment.Service
{
    /// <summary>
    /// Holds the device records in memory after the first access, and rewrites the whole JSON file
    /// on each SetVersionInfo call.
    /// </summary>
    public class PilotDeploymentDbService : IPilotDeploymentDbService
    {
        /// <summary>
        /// One JSON object per device; either property may be null, as for a device that has only
        /// had SetVersionInfo called.
        /// </summary>
        public class DeviceRecord
        {
            public string VersionInfo { get; set; }
            public short? RebootStatus { get; set; }
        }

        /// <summary>
        /// Every public method takes this lock before touching Records, so the lazy load and the
        /// whole-file rewrite cannot interleave.
        /// </summary>
        private readonly object _lock = new object();
        private readonly string _dbPath;
        /// <summary>
        /// Stays null until Records first loads it; after that, changes made to the file on disk
        /// are not seen.
        /// </summary>
        private Dictionary<long, DeviceRecord> _records;

        /// <summary>
        /// Tells the MvvmLight SimpleIoc container to build the service with this constructor,
        /// using the Conf folder under the program's base directory.
        /// </summary>
        [PreferredConstructor]
        public PilotDeploymentDbService()
            : this(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Conf", "PilotDeploymentDb.json"))
        {
        }

        /// <summary>
        /// The file is not read here; reading waits until the first access to Records.
        /// </summary>
        public PilotDeploymentDbService(string dbPath)
        {
            _dbPath = dbPath;
        }

        private Dictionary<long, DeviceRecord> Records
        {
            get
            {
                if (_records == null)
                {
                    // A missing file or a file holding JSON null both give an empty dictionary;
                    // malformed JSON throws and leaves _records null, so the next access tries
                    // again.
                    _records = File.Exists(_dbPath)
                        ? JsonConvert.DeserializeObject<Dictionary<long, DeviceRecord>>(File.ReadAllText(_dbPath)) ?? new Dictionary<long, DeviceRecord>()
                        : new Dictionary<long, DeviceRecord>();
                }
                return _records;
            }
        }

        public short? GetRebootStatus(long deviceId)
        {
            lock (_lock)
            {
                DeviceRecord record;
                // An unknown device and a device with no status both return null.
                return Records.TryGetValue(deviceId, out record) ? record.RebootStatus : null;
            }
        }

        public string GetVersionInfo(long deviceId)
        {
            lock (_lock)
            {
                DeviceRecord record;
                return Records.TryGetValue(deviceId, out record) ? record.VersionInfo : null;
            }
        }

        public void SetVersionInfo(long deviceId, string versionInfo)
        {
            lock (_lock)
            {
                DeviceRecord record;
                if (!Records.TryGetValue(deviceId, out record))
                {
                    record = new DeviceRecord();
                    Records[deviceId] = record;
                }
                record.VersionInfo = versionInfo;
                // Needed on the first save when the Conf folder does not exist yet; does nothing
                // if it does.
                Directory.CreateDirectory(Path.GetDirectoryName(_dbPath));
                // Writes every record, not just this device; if the write throws, the in-memory
                // change is already made.
                File.WriteAllText(_dbPath, JsonConvert.SerializeObject(Records, Formatting.Indented));
            }
        }
    }
}
