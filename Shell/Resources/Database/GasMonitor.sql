-- Schema of the one SQLite database every setting names (Resources\Database\GasMonitor.db).
-- The database file is made from this script: sqlite3 GasMonitor.db < GasMonitor.sql

-- Infrastructure: operation log
CREATE TABLE Log (
    LogId INTEGER PRIMARY KEY AUTOINCREMENT,
    Content TEXT,
    OperateTime DATETIME,
    UserId INTEGER,
    OperateResult INTEGER
);

-- People: users (RoleId 1 = administrator); the seeded administrator logs in as admin / admin
CREATE TABLE User (
    UserId INTEGER PRIMARY KEY AUTOINCREMENT,
    LoginName TEXT NOT NULL,
    UserName TEXT,
    Password TEXT,
    RoleId INTEGER NOT NULL DEFAULT 2,
    IsRememberPWD INTEGER NOT NULL DEFAULT 0,
    IsAutoLogin INTEGER NOT NULL DEFAULT 0
);
INSERT INTO User (LoginName, UserName, Password, RoleId) VALUES ('admin', '管理员', 'admin', 1);

-- Sensor: links, sensors, areas, messages, alarms
CREATE TABLE Link (
    LinkId INTEGER PRIMARY KEY AUTOINCREMENT,
    ProtocolName TEXT NOT NULL DEFAULT 'TC200',
    ConnectType INTEGER NOT NULL DEFAULT 0,
    ComPortName TEXT,
    Baudrate INTEGER NOT NULL DEFAULT 9600,
    IPAddress TEXT,
    DestinationUdpPort INTEGER NOT NULL DEFAULT 8001,
    LocalListenUdpPort INTEGER NOT NULL DEFAULT 9001,
    SendInterval INTEGER NOT NULL DEFAULT 1000,
    IsStop INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE Sensor (
    SensorId INTEGER PRIMARY KEY AUTOINCREMENT,
    SensorNo TEXT,
    Position TEXT,
    ControllerAddress INTEGER NOT NULL DEFAULT 0,
    SensorAddress INTEGER NOT NULL DEFAULT 0,
    LineNumber INTEGER NOT NULL DEFAULT 0,
    GasName TEXT NOT NULL DEFAULT '',
    GasUnit TEXT,
    RangeLow REAL NOT NULL DEFAULT 0,
    RangeHigh REAL NOT NULL DEFAULT 0,
    WarnLow REAL NOT NULL DEFAULT 0,
    WarnHigh REAL NOT NULL DEFAULT 0,
    IsStop INTEGER NOT NULL DEFAULT 0,
    Longitude REAL NOT NULL DEFAULT 0,
    Latitude REAL NOT NULL DEFAULT 0,
    OrgLongitude REAL NOT NULL DEFAULT 0,
    OrgLatitude REAL NOT NULL DEFAULT 0
);
CREATE TABLE Area (
    AreaId INTEGER PRIMARY KEY AUTOINCREMENT,
    ParentId INTEGER NOT NULL DEFAULT 0,
    AreaName TEXT,
    ImgUrl TEXT,
    Longitude REAL NOT NULL DEFAULT 0,
    Latitude REAL NOT NULL DEFAULT 0
);
CREATE TABLE LinkSensor (
    LinkId INTEGER NOT NULL,
    SensorId INTEGER NOT NULL
);
CREATE TABLE AreaSensor (
    AreaId INTEGER NOT NULL,
    SensorId INTEGER NOT NULL
);
CREATE TABLE SensorMessage (
    SensorId INTEGER NOT NULL,
    MessageTime DATETIME NOT NULL,
    StateId INTEGER NOT NULL,
    Concentration REAL
);
CREATE TABLE SensorAlarm (
    AreaId INTEGER NOT NULL,
    SensorId INTEGER NOT NULL,
    AlarmType INTEGER NOT NULL,
    AlarmTime DATETIME NOT NULL
);

-- Portable: uploaded records
CREATE TABLE PortableMessage (
    SerialNumber TEXT,
    Channel INTEGER,
    Gas TEXT,
    Unit TEXT,
    Concentration REAL,
    Time DATETIME,
    StateId INTEGER,
    BNA TEXT,
    BUS TEXT
);

-- Camera: cameras, grid cells, presets
CREATE TABLE Camera (
    CameraId INTEGER PRIMARY KEY AUTOINCREMENT,
    CameraName TEXT,
    BrandName TEXT,
    IPAddress TEXT,
    Port INTEGER NOT NULL DEFAULT 0,
    UserName TEXT,
    Password TEXT,
    Channel INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE CameraGridView (
    CameraGridViewId INTEGER PRIMARY KEY AUTOINCREMENT,
    CellNumber INTEGER NOT NULL,
    CameraId INTEGER NOT NULL DEFAULT 0,
    IsView INTEGER NOT NULL DEFAULT 0
);
INSERT INTO CameraGridView (CellNumber) VALUES (1), (2), (3), (4), (5), (6), (7), (8), (9);
CREATE TABLE CameraSensor (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    CameraId INTEGER NOT NULL,
    SensorId INTEGER NOT NULL DEFAULT 0,
    PresetIndex INTEGER NOT NULL DEFAULT 0,
    PresetName TEXT
);
