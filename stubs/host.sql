-- The host's part of the database: the dbo schema that SQL Server has by default, and the table
-- behind ModuleController's tab-module settings.
CREATE SCHEMA IF NOT EXISTS dbo;
CREATE TABLE IF NOT EXISTS TabModuleSettings (
    TabModuleId int NOT NULL,
    SettingName text NOT NULL,
    SettingValue text NOT NULL,
    PRIMARY KEY (TabModuleId, SettingName)
);
