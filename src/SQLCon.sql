-- The tag table and the stored procedures that SqlController calls, for SQL Server.
-- The table name goes in through QUOTENAME and every value through sp_executesql parameters.
CREATE PROCEDURE createTable @tbName nvarchar(128)
AS
    IF OBJECT_ID(QUOTENAME(@tbName), N'U') IS NULL
    BEGIN
        DECLARE @sql nvarchar(max) = N'CREATE TABLE ' + QUOTENAME(@tbName) + N' (
            Id int IDENTITY PRIMARY KEY, MacAddress nvarchar(max), Name nvarchar(max), Address nvarchar(max),
            Protocol nvarchar(max), DeviceParameters nvarchar(max), Value nvarchar(max), DataType nvarchar(max),
            Status nvarchar(max), TimeStamp datetime, Gain float, [Offset] float, WriteValue nvarchar(max),
            WriteFlag int, Timeout int, ClientAccess nvarchar(max))';
        EXEC sp_executesql @sql;
    END
GO
CREATE PROCEDURE createTag @tbName nvarchar(128), @macAddress nvarchar(max), @name nvarchar(max), @address nvarchar(max),
    @protocol nvarchar(max), @deviceParameters nvarchar(max), @dataType nvarchar(max), @gain float, @offset float,
    @clientAccess nvarchar(max), @timeout int
AS
    DECLARE @sql nvarchar(max) = N'IF NOT EXISTS (SELECT 1 FROM ' + QUOTENAME(@tbName) + N' WHERE MacAddress = @macAddress
        AND Address = @address AND Protocol = @protocol AND DeviceParameters = @deviceParameters)
        INSERT INTO ' + QUOTENAME(@tbName) + N' (MacAddress, Name, Address, Protocol, DeviceParameters, DataType, Gain,
            [Offset], WriteFlag, Timeout, ClientAccess)
        VALUES (@macAddress, @name, @address, @protocol, @deviceParameters, @dataType, @gain, @offset, 0, @timeout, @clientAccess)';
    EXEC sp_executesql @sql, N'@macAddress nvarchar(max), @name nvarchar(max), @address nvarchar(max), @protocol nvarchar(max),
        @deviceParameters nvarchar(max), @dataType nvarchar(max), @gain float, @offset float, @clientAccess nvarchar(max), @timeout int',
        @macAddress, @name, @address, @protocol, @deviceParameters, @dataType, @gain, @offset, @clientAccess, @timeout;
GO
CREATE PROCEDURE setTagValue @tbName nvarchar(128), @macAddress nvarchar(max), @address nvarchar(max), @protocol nvarchar(max),
    @deviceParams nvarchar(max), @value nvarchar(max), @status nvarchar(max)
AS
    DECLARE @sql nvarchar(max) = N'UPDATE ' + QUOTENAME(@tbName) + N' SET Value = @value, Status = @status, TimeStamp = GETDATE()
        WHERE MacAddress = @macAddress AND Address = @address AND Protocol = @protocol AND DeviceParameters = @deviceParams';
    EXEC sp_executesql @sql, N'@macAddress nvarchar(max), @address nvarchar(max), @protocol nvarchar(max), @deviceParams nvarchar(max),
        @value nvarchar(max), @status nvarchar(max)', @macAddress, @address, @protocol, @deviceParams, @value, @status;
GO
CREATE PROCEDURE setWriteTagValue @tbName nvarchar(128), @macAddress nvarchar(max), @address nvarchar(max), @protocol nvarchar(max),
    @deviceParams nvarchar(max), @writeValue nvarchar(max)
AS
    DECLARE @sql nvarchar(max) = N'UPDATE ' + QUOTENAME(@tbName) + N' SET WriteValue = @writeValue, WriteFlag = 1
        WHERE MacAddress = @macAddress AND Address = @address AND Protocol = @protocol AND DeviceParameters = @deviceParams';
    EXEC sp_executesql @sql, N'@macAddress nvarchar(max), @address nvarchar(max), @protocol nvarchar(max), @deviceParams nvarchar(max),
        @writeValue nvarchar(max)', @macAddress, @address, @protocol, @deviceParams, @writeValue;
GO
CREATE PROCEDURE resetWriteFlag @tbName nvarchar(128), @macAddress nvarchar(max), @address nvarchar(max)
AS
    DECLARE @sql nvarchar(max) = N'UPDATE ' + QUOTENAME(@tbName) + N' SET WriteFlag = 0
        WHERE MacAddress = @macAddress AND Address = @address';
    EXEC sp_executesql @sql, N'@macAddress nvarchar(max), @address nvarchar(max)', @macAddress, @address;
GO
