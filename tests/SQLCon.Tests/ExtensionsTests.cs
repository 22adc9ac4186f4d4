/*
 * These tests pin down the string, enum and DataTable extension methods used across the program.
 * Each validator returns the empty string for an accepted address and a fixed help text otherwise,
 * so each case only states whether the input is valid. The channel-address test also fixes the
 * layout that the driver tests in SqlTests rely on.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Data;
using Xunit;

namespace SQLCon.Tests
{
    public class ExtensionsTests
    {
        /// <summary>
        /// The cases show that a leading 0 octet, an octet of 256 and a three-part address all
        /// fail.
        /// </summary>
        [Theory]
        [InlineData("192.168.1.5", true)]
        [InlineData("0.1.2.3", false)]
        [InlineData("256.1.1.1", false)]
        [InlineData("192.168.1", false)]
        [InlineData(null, false)]
        public void IsIpAddressTakesOnlyIpv4(string value, bool expected)
        {
            // This is called as an extension on a null string, so the null case checks that it
            // returns false instead of throwing.
            Assert.Equal(expected, value.IsIpAddress());
        }

        /// <summary>
        /// The cases come in pairs on each side of a limit: $IX stops after bit 4, $QX after bit 5,
        /// $IW is taken where $MW is not, a bare word tops out at 65535 and a bit index at 15, and
        /// text without $ or empty text is rejected.
        /// </summary>
        [Theory]
        [InlineData("$IX0.4", true)]
        [InlineData("$IX0.5", false)]
        [InlineData("$QX0.5", true)]
        [InlineData("$QX0.6", false)]
        [InlineData("$IW1", true)]
        [InlineData("$MW2", false)]
        [InlineData("$65535", true)]
        [InlineData("$M100.15", true)]
        [InlineData("$100.16", false)]
        [InlineData("$65536", false)]
        [InlineData("100", false)]
        [InlineData("", false)]
        public void ValidateTagAddressHMIEmkoGivesHelpForAWrongAddress(string address, bool valid)
        {
            // A wrong address must return the exact public help constant, not just any non-empty
            // text.
            Assert.Equal(valid ? string.Empty : Extensions.HMIEmkoAddressHelpInformation, address.ValidateTagAddressHMIEmko());
        }

        /// <summary>
        /// The accepted cases are 1, 9999, 10001, 30001 and 49999; 0, 10000, 20001, 40000 and 50000
        /// lie just outside or between those, and text with a letter or null gives the help text
        /// instead of throwing.
        /// </summary>
        [Theory]
        [InlineData("1", true)]
        [InlineData("9999", true)]
        [InlineData("10001", true)]
        [InlineData("30001", true)]
        [InlineData("49999", true)]
        [InlineData("0", false)]
        [InlineData("10000", false)]
        [InlineData("20001", false)]
        [InlineData("40000", false)]
        [InlineData("50000", false)]
        [InlineData("4x", false)]
        [InlineData(null, false)]
        public void ValidateTagAddressModbusGivesHelpForAWrongAddress(string address, bool valid)
        {
            Assert.Equal(valid ? string.Empty : Extensions.ModbusAddressHelpInformation, address.ValidateTagAddressModbus());
        }

        [Fact]
        public void ChannelAddressGivesItsParametersWithThePasswordDecrypted()
        {
            // The first line pins the exact encrypted text of a short string, and the second
            // checks a round trip through non-ASCII letters.
            Assert.Equal("700061007300", "pas".Encrypt());
            Assert.Equal("Pässwörd", "Pässwörd".Encrypt().Decrypt());
            ("db.local|1433|Plant|sa|" + "s3cret".Encrypt() + "|Tags|30|1000").GetParamsFromChannelAddress(
                out string server, out string port, out string dbName, out string user, out string password, out string tbName, out int timeout, out int updateInterval);
            // The address carries eight pipe-separated fields: server, port, database, user,
            // encrypted password, table, timeout and update interval; the password comes back
            // decrypted and the last two come back as ints.
            Assert.Equal(new object[] { "db.local", "1433", "Plant", "sa", "s3cret", "Tags", 30, 1000 }, new object[] { server, port, dbName, user, password, tbName, timeout, updateInterval });
        }

        [Fact]
        public void GetDescriptionGivesTheDescriptionOrNull()
        {
            Assert.Equal("Modbus TCP/IP", Protocol.MBTCP.GetDescription());
            Assert.Equal("Internal Memory HMIBellafen", Protocol.HMIEmko.GetDescription());
            // A member without a description gives null, and so does a value outside the enum such
            // as 99.
            Assert.Null(ClientAccess.ReadOnly.GetDescription());
            Assert.Null(((Protocol)99).GetDescription());
        }

        /// <summary>
        /// The Display name binds the "Mac Address" column, and Value starts as "unset" so the test
        /// can see when a cell was skipped.
        /// </summary>
        public class Row
        {
            [Display(Name = "Mac Address")]
            public string MacAddress { get; set; }
            public double Gain { get; set; }
            public int? Timeout { get; set; }
            public string Value { get; set; } = "unset";
        }

        [Fact]
        public void ToObjectsMapByNameOrDisplayNameSkippingNulls()
        {
            var table = new DataTable();
            foreach (var column in new[] { "Mac Address", "Gain", "Timeout", "Value", "Other" })
                table.Columns.Add(column, typeof(string));
            table.Rows.Add("AA", "1.5", "30", "NULL", "x");
            table.Rows.Add("BB", "2", DBNull.Value, "7", "y");
            var rows = table.ToObjects<Row>();
            // The text "NULL" counts as no value, so Value keeps its default; the "Other" column
            // has no matching property and is ignored.
            Assert.Equal(new object[] { "AA", 1.5, 30, "unset" }, new object[] { rows[0].MacAddress, rows[0].Gain, rows[0].Timeout, rows[0].Value });
            // A DBNull cell sets the nullable Timeout to null, while a real "7" overwrites the
            // default.
            Assert.Equal(new object[] { "BB", 2.0, null, "7" }, new object[] { rows[1].MacAddress, rows[1].Gain, rows[1].Timeout, rows[1].Value });
            // ConvertTo maps null to a nullable type's null and parses text into the target type.
            Assert.Null(((object)null).ConvertTo<int?>());
            Assert.Equal(12, "12".ConvertTo<int>());
        }
    }
}
