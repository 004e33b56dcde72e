-- Schema of the suite's local device database (PlatDatabase creates it on first use).
-- Node: the area tree (NodeType 0 = the one global root, 1 = an area); Device: a managed device
-- under a node; Device*Cfg: its connection settings (passwords as SecretHelper text);
-- DeviceProxyCfg: its proxy hops by level; GlobalCOMCfg: the one serial setting of all devices.
CREATE TABLE IF NOT EXISTS Node (
    NodeID INTEGER PRIMARY KEY AUTOINCREMENT,
    ParentID INTEGER NOT NULL DEFAULT 0,
    NodeName TEXT NOT NULL,
    NodeType INTEGER NOT NULL,
    ModifyTime TEXT NOT NULL
);
CREATE TABLE IF NOT EXISTS Device (
    DeviceID INTEGER PRIMARY KEY AUTOINCREMENT,
    NodeID INTEGER NOT NULL REFERENCES Node(NodeID),
    DeviceName TEXT NOT NULL,
    IP TEXT,
    LoginMode INTEGER NOT NULL,
    ProxyEnabled INTEGER NOT NULL DEFAULT 0,
    AdminAccessEnabled INTEGER NOT NULL DEFAULT 0,
    DeviceType INTEGER NOT NULL DEFAULT 0,
    IsVCFCDevice INTEGER NOT NULL DEFAULT 0,
    IsCASDevice INTEGER NOT NULL DEFAULT 0,
    ModifyTime TEXT NOT NULL
);
CREATE TABLE IF NOT EXISTS DeviceTelnetCfg (
    DeviceID INTEGER PRIMARY KEY REFERENCES Device(DeviceID) ON DELETE CASCADE,
    UserName TEXT,
    Port INTEGER NOT NULL,
    Password TEXT,
    AdminPassword TEXT
);
CREATE TABLE IF NOT EXISTS DeviceSSHCfg (
    DeviceID INTEGER PRIMARY KEY REFERENCES Device(DeviceID) ON DELETE CASCADE,
    UserName TEXT,
    Port INTEGER NOT NULL,
    Password TEXT,
    AdminPassword TEXT
);
CREATE TABLE IF NOT EXISTS DeviceCOMCfg (
    DeviceID INTEGER PRIMARY KEY REFERENCES Device(DeviceID) ON DELETE CASCADE,
    Port TEXT NOT NULL
);
CREATE TABLE IF NOT EXISTS DeviceProxyCfg (
    ProxyID INTEGER PRIMARY KEY AUTOINCREMENT,
    DeviceID INTEGER NOT NULL REFERENCES Device(DeviceID) ON DELETE CASCADE,
    ProxyLevel INTEGER NOT NULL,
    ProxyType INTEGER NOT NULL,
    LoginMode INTEGER NOT NULL,
    IP TEXT NOT NULL,
    Port INTEGER NOT NULL,
    UserName TEXT,
    Password TEXT
);
CREATE TABLE IF NOT EXISTS GlobalCOMCfg (
    ID INTEGER PRIMARY KEY,
    Baudrate INTEGER NOT NULL,
    Databits INTEGER NOT NULL,
    Parity INTEGER NOT NULL,
    Stopbits TEXT NOT NULL
);
INSERT OR IGNORE INTO Node (NodeID, ParentID, NodeName, NodeType, ModifyTime) VALUES (1, 0, '全局', 0, '2000-01-01 00:00:00');
INSERT OR IGNORE INTO Node (NodeID, ParentID, NodeName, NodeType, ModifyTime) VALUES (2, 1, '默认局点', 1, '2000-01-01 00:00:00');
INSERT OR IGNORE INTO GlobalCOMCfg (ID, Baudrate, Databits, Parity, Stopbits) VALUES (1, 9600, 8, 0, '1');
