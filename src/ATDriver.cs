/*
 * ATDriver implements the host's driver contract over one SQL Server tag table. The design-mode
 * properties hold what the design controls save, and the host copies them into the run-time
 * properties. Setting ChannelAddress parses the pipe-separated string, builds a new SqlController
 * and keeps the table name and timeout. Setting DeviceID splits out the MAC address, protocol and
 * device parameters that every tag query matches on. ChannelAddress and DeviceID must both be set
 * before Connect, Read or Write, because those use the controller and the parsed fields.
 */
using ATDriverInterface;
using System;
using System.Windows.Forms;

namespace SQLCon
{
    public class ATDriver : IATDriver
    {
        private ISQLController sqlController;
        private string channelAddress, tbName, deviceID, macAddress, protocol, deviceParams;
        private int timeout;

        public UserControl DeviceDesignControl => new ctlDeviceDesign(this);
        public UserControl TagDesignControl => new ctlTagDesign(this);

        public string DeviceNameDesignMode { get; set; }
        // "NewID" marks a device that has no saved settings yet.
        public string DeviceIDDesignMode { get; set; } = "NewID";
        public string TagName { get; set; }
        public string TagNameDesignMode { get; set; }
        public string TagAddressDesignMode { get; set; }
        // A new tag starts on "Default", which the tag design's check turns into Word.
        public string TagTypeDesignMode { get; set; } = "Default";
        public string TagClientAccessDesignMode { get; set; }
        public string TagDescription { get; set; }

        /// <summary>
        /// server|port|database|user|encryptedPassword|table|timeout|updateInterval
        /// </summary>
        public string ChannelAddress
        {
            get => channelAddress;
            set
            {
                // The eighth field is discarded; the timeout is kept only to pass to createTag
                // when Read registers a tag.
                value.GetParamsFromChannelAddress(out string serverAddress, out string port, out string dbName, out string user, out string password, out tbName, out timeout, out _);
                // Each assignment replaces the controller, so the connection settings always
                // follow the latest channel address.
                sqlController = new SqlController { ServerAddress = serverAddress, Port = port, DatabaseName = dbName, User = user, Password = password };
                channelAddress = value;
            }
        }

        /// <summary>
        /// address|protocol|info1|info2|info3| as the device design saves it: the address is the
        /// MacAddress column, the three info fields the DeviceParameters.
        /// </summary>
        public string DeviceID
        {
            get => deviceID;
            set
            {
                string[] device = value.Split('|');
                macAddress = device[0];
                protocol = device[1];
                deviceParams = string.Join("|", device, 2, 3);
                deviceID = value;
            }
        }
        public string TagAddress { get; set; }
        public string TagType { get; set; }
        public string TagClientAccess { get; set; }

        public bool Connect()
        {
            try
            {
                sqlController.Connect();
                // The table is created as part of connecting, so Read and Write can assume it
                // exists. A failure in either step is logged and turned into false rather than
                // thrown.
                sqlController.CreateTable(tbName);
                return true;
            }
            catch (Exception ex)
            {
                IoC.Logger.Log(ex.Message, LogLevel.Error);
                return false;
            }
        }

        public string Read()
        {
            SqlTag tag = sqlController.GetTagInfo(tbName, macAddress, TagAddress, protocol, deviceParams);
            if (tag != null)
                return tag.Value;
            // The first Read of an unknown tag registers it with gain 1 and offset 0 and returns
            // null. Later reads return whatever value the table holds.
            sqlController.CreateTag(tbName, macAddress, TagName, TagAddress, protocol, deviceParams, TagType, 1, 0, TagClientAccess, timeout);
            return null;
        }

        public bool Write(string value)
        {
            // Returns true only when the count reported by ExecuteNonQuery is above zero, so a
            // write to a tag no Read has created yet gives false.
            return sqlController.SetWriteTagValue(tbName, macAddress, TagAddress, protocol, deviceParams, value) > 0;
        }
    }
}
