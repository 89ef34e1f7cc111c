-- Schema of the reporting database that Zenvono.Data's queries read and write.
-- Types are ones that both Jet and SQLite read. Make an empty database with:
--   sqlite3 Reporting.db < Zenvono.Data/Reporting.sql
CREATE TABLE LogRecords (
    [Key] TEXT(50) NOT NULL PRIMARY KEY,
    RecordType TEXT(30),
    IsAlarm BIT,
    LogNumber INTEGER,
    MachineID INTEGER,
    Station TEXT(1),
    [Text] TEXT(50),
    Program SMALLINT,
    Data TEXT(50),
    [Timestamp] DATETIME
);
CREATE TABLE CycleReports (
    [Key] TEXT(50) NOT NULL PRIMARY KEY,
    MachineID INTEGER,
    Station TEXT(1),
    StartTimestamp DATETIME,
    EndTimestamp DATETIME,
    CycleCount SMALLINT,
    DisinfectantCycleCount SMALLINT,
    OperatorID INTEGER,
    PatientID INTEGER,
    PhysicianID INTEGER,
    ScopeID INTEGER,
    SSGRatio TEXT(20)
);
CREATE TABLE CycleReportLogRecords (
    CycleReportKey TEXT(50) NOT NULL,
    LogRecordKey TEXT(50) NOT NULL
);
CREATE TABLE ArchiveLogRecords (
    [Key] TEXT(50) NOT NULL PRIMARY KEY,
    RecordType TEXT(30),
    IsAlarm BIT,
    LogNumber INTEGER,
    MachineID INTEGER,
    Station TEXT(1),
    [Text] TEXT(50),
    Program SMALLINT,
    Data TEXT(50),
    [Timestamp] DATETIME
);
CREATE TABLE ArchiveCycleReports (
    [Key] TEXT(50) NOT NULL PRIMARY KEY,
    MachineID INTEGER,
    Station TEXT(1),
    StartTimestamp DATETIME,
    EndTimestamp DATETIME,
    CycleCount SMALLINT,
    DisinfectantCycleCount SMALLINT,
    OperatorID INTEGER,
    PatientID INTEGER,
    PhysicianID INTEGER,
    ScopeID INTEGER,
    SSGRatio TEXT(20)
);
CREATE TABLE ArchiveCycleReportLogRecords (
    CycleReportKey TEXT(50) NOT NULL,
    LogRecordKey TEXT(50) NOT NULL
);
