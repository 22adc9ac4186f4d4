/*
 * Contract for a SQL-backed tag store: connection settings as properties, a Connect call, and
 * operations that create a table, create or update tags, and read tags or whole tables. Within a
 * table, a tag is picked out by MAC address, address, protocol and device parameters together.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace SQLCon
{
    public interface ISQLController
    {
        #region Properties
        string ServerAddress { get; set; }
        string Port { get; set; }
        string User { get; set; }
        string Password { get; set; }
        string DatabaseName { get; set; }
        /// <summary>
        /// Has only a getter, so implementations supply it and callers cannot assign it.
        /// </summary>
        string ConnectionString { get; }
        #endregion
        #region Methods
        bool Connect();
        int CreateTable(String tbName);
        int CreateTag(String tbName, String macAddress, String name, String address, String protocol, String deviceParameters, String dataType, Double gain, Double offset, String clientAccess, int timeout);
        int SetTagValue(String tbName, String macAddress, String address, String protocol, String deviceParams, String value, String status);
        int SetWriteTagValue(String tbName, String macAddress, String address, String protocol, String deviceParams, String writeValue);
        SqlTag GetTagInfo(String tbName, String macAddress, String address, String protocol, String deviceParams);
        IEnumerable<SqlTag> GetAllTagInDevice(String tbName, String macAddress);
        IEnumerable<SqlTag> GetAllTag(String tbName);
        DataTable GetAllDataInDevice(String tbName, String macAddress);
        DataTable GetAllData(String tbName);
        DateTime GetSystemDateTime();
        #endregion
    }
}
