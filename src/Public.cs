/*
 * Declares the public enums for client access mode, value data types, license result codes and
 * communication protocols. Each Protocol member carries a System.ComponentModel Description
 * attribute with a readable name.
 */
using System.ComponentModel;

namespace SQLCon
{
    /// <summary>
    /// ReadOnly is 0, so an unset ClientAccess field defaults to read-only.
    /// </summary>
    public enum ClientAccess
    {
        ReadOnly,
        ReadWrite
    }
    /// <summary>
    /// Members take implicit values 0 to 11 in declaration order, so reordering them changes their
    /// integers.
    /// </summary>
    public enum DataType
    {
        Bool,
        UInt8,
        Int8,
        Word,
        Int16,
        DWord,
        Int32,
        Float,
        UInt64,
        Int64,
        Double,
        String
    }
    public enum LicenseCode
    {
        OK,
        NOTFOUND,
        FAIL
    }
    public enum Protocol
    {
        [Description("S7 Ethernet")]
        S7Ethernet,
        [Description("Modbus RTU")]
        MBRTU,
        [Description("Modbus TCP/IP")]
        MBTCP,
        [Description("BACnet IP")]
        BACnetIP,
        [Description("BACnet MSTP")]
        BACnetMSTP,
        [Description("Omron Host Link")]
        OmronHostLink,
        [Description("Omron Ethernet-FINS/TCP")]
        OmronFINSIP,
        [Description("Delta DVP PLC Serial")]
        DeltaDVPSerial,
        [Description("Delta DVP PLC Ethernet")]
        DeltaDVPIP,
        [Description("Internal Memory HMIBellafen")]
        HMIEmko,
        [Description("SQL Server")]
        SQLServer
    }
}
