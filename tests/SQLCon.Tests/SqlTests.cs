/*
 * These tests run the SQL controller and the driver against a server process that the fixture
 * launches once for the test class and kills afterwards. All tests in the class therefore share
 * one server and its data. The controller reports failures by throwing SqlException, while the
 * driver's Connect returns false. A tag is found by MAC, address, protocol and device parameters,
 * and the lookups below check each of these parts.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

namespace SQLCon.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in (stubs/SqlServer) on a free port with its own data folder.
    /// </summary>
    public sealed class SqlServerFixture : IDisposable
    {
        private readonly Process server;
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        public readonly string Port;

        public SqlServerFixture()
        {
            // The server's build folder is derived from this test build folder by swapping the
            // project path segment and the target framework folder name.
            string dll = AppDomain.CurrentDomain.BaseDirectory.Replace(Path.Combine("tests", "SQLCon.Tests"), Path.Combine("stubs", "SqlServer")).Replace("net48", "net10.0");
            // The arguments are port 0, the login and the data folder; the login matches the
            // default password of Controller below.
            server = Process.Start(new ProcessStartInfo("dotnet", $"\"{Path.Combine(dll, "SqlServer.dll")}\" 0 sa s3cret \"{folder}\"") { RedirectStandardOutput = true, UseShellExecute = false });
            // This blocks until the server writes its first output line, then takes the text after
            // the last colon as the listening port.
            Port = server.StandardOutput.ReadLine().Split(':').Last();
        }

        public SqlController Controller(string password = "s3cret") =>
            new SqlController { ServerAddress = "127.0.0.1", Port = Port, DatabaseName = "Plant", User = "sa", Password = password };

        public void Dispose()
        {
            // The process is killed and waited on before its data folder is deleted, so the folder
            // is no longer held by it.
            server.Kill();
            server.WaitForExit();
            Directory.Delete(folder, true);
        }
    }

    public class SqlTests : IClassFixture<SqlServerFixture>
    {
        private readonly SqlServerFixture server;

        public SqlTests(SqlServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void SqlControllerKeepsTagsThroughTheProcedures()
        {
            var sql = server.Controller();
            Assert.True(sql.Connect());
            sql.CreateTable("Tags");
            // Creating an existing table a second time must not throw.
            sql.CreateTable("Tags");
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("tr-TR"); // writes 1.5 as "1,5"
            // The call returns the affected row count, and the gain written under a comma-decimal
            // culture is read back later as 1.5.
            Assert.Equal(1, sql.CreateTag("Tags", "AA", "Level", "40001", "MBTCP", "10.0.0.2|502|1", "Word", 1.5, -2, "ReadWrite", 30));
            CultureInfo.CurrentCulture = culture;
            // This has the same device, address, protocol and parameters as the first tag, so no
            // new row appears and the stored name and gain stay those of "Level".
            sql.CreateTag("Tags", "AA", "Level again", "40001", "MBTCP", "10.0.0.2|502|1", "Word", 1, 0, "ReadWrite", 30);
            sql.CreateTag("Tags", "AA", "Flow", "40002", "MBTCP", "10.0.0.2|502|1", "Float", 1, 0, "ReadOnly", 30);
            sql.CreateTag("Tags", "BB", "Level", "40001", "MBRTU", "7||", "Word", 1, 0, "ReadWrite", 10);

            // SetTagValue changes Value and Status but leaves WriteFlag at 0 and keeps the gain,
            // offset and timeout given at creation.
            Assert.Equal(1, sql.SetTagValue("Tags", "AA", "40001", "MBTCP", "10.0.0.2|502|1", "42", "Good"));
            var tag = sql.GetTagInfo("Tags", "AA", "40001", "MBTCP", "10.0.0.2|502|1");
            Assert.Equal(new object[] { "Level", "42", "Good", "Word", 1.5, -2.0, 0, 30, "ReadWrite" },
                new object[] { tag.Name, tag.Value, tag.Status, tag.DataType, tag.Gain, tag.Offset, tag.WriteFlag, tag.Timeout, tag.ClientAccess });
            Assert.True(Math.Abs((DateTime.Parse(tag.TimeStamp) - DateTime.Now).TotalMinutes) < 1);
            // Only the device parameters differ, and that alone means no match, which is returned
            // as null.
            Assert.Null(sql.GetTagInfo("Tags", "AA", "40001", "MBTCP", "10.0.0.3|502|1"));

            Assert.Equal(new[] { "Level", "Flow" }, sql.GetAllTagInDevice("Tags", "AA").Select(t => t.Name));
            // GetAllTag returns every row of the table, here in creation order across devices.
            Assert.Equal(new[] { "AA", "AA", "BB" }, sql.GetAllTag("Tags").Select(t => t.MacAddress));
            Assert.Equal("7||", sql.GetAllDataInDevice("Tags", "BB").Rows.Cast<System.Data.DataRow>().Single()["DeviceParameters"]);
            Assert.Equal(3, sql.GetAllData("Tags").Rows.Count);

            // The write goes to WriteValue and raises WriteFlag to 1 without touching Value;
            // ResetWriteFlag takes the tag object and sets the flag back to 0.
            Assert.Equal(1, sql.SetWriteTagValue("Tags", "BB", "40001", "MBRTU", "7||", "5"));
            tag = sql.GetAllTagInDevice("Tags", "BB").Single();
            Assert.Equal(new object[] { "5", 1 }, new object[] { tag.WriteValue, tag.WriteFlag });
            Assert.Equal(1, sql.ResetWriteFlag("Tags", tag));
            Assert.Equal(0, sql.GetAllTagInDevice("Tags", "BB").Single().WriteFlag);

            Assert.True(Math.Abs((sql.GetSystemDateTime() - DateTime.Now).TotalMinutes) < 1);
            // Both "AA" rows match, so the raw helpers report 2 affected rows and then find 2
            // rows.
            Assert.Equal(2, sql.ExecuteNonQuery(sql.ConnectionString, "update [Tags] set Status = 'Bad' where MacAddress = 'AA'"));
            Assert.Equal(2, sql.ExecuteQuery(sql.ConnectionString, "select Name from [Tags] where Status = 'Bad'").Rows.Count);
        }

        [Fact]
        public void SqlControllerFailsOnAWrongPasswordAClosedPortOrAMissingTable()
        {
            // A wrong password throws with the server's "Login failed" message instead of making
            // Connect return false.
            Assert.Contains("Login failed", Assert.Throws<SqlException>(() => server.Controller("wrong").Connect()).Message);
            var closed = server.Controller();
            // No listener is expected on port 1, so the connection attempt throws.
            closed.Port = "1";
            Assert.Throws<SqlException>(() => closed.Connect());
            var sql = server.Controller();
            // A missing table throws for reads and writes alike rather than yielding null or 0.
            Assert.Throws<SqlException>(() => sql.GetTagInfo("Missing", "AA", "40001", "MBTCP", ""));
            Assert.Throws<SqlException>(() => sql.GetAllTag("Missing"));
            Assert.Throws<SqlException>(() => sql.SetTagValue("Missing", "AA", "40001", "MBTCP", "", "1", "Good"));
        }

        [Fact]
        public void DriverConnectsReadsAndWritesItsTag()
        {
            var driver = new ATDriver
            {
                ChannelAddress = $"127.0.0.1|{server.Port}|Plant|sa|{"s3cret".Encrypt()}|Run|30|1000",
                DeviceID = "CC|MBTCP|10.0.0.9|502|3|",
                TagName = "Speed",
                TagAddress = "40010",
                TagType = "Int16",
                TagClientAccess = "ReadWrite"
            };
            Assert.True(driver.Connect());
            // After Connect and this first Read, the table holds the driver's single tag with gain
            // 1, offset 0 and the channel's timeout of 30; Read gives null while no value has been
            // stored.
            Assert.Null(driver.Read());
            var sql = server.Controller();
            var tag = sql.GetAllTag("Run").Single();
            Assert.Equal(new object[] { "CC", "Speed", "40010", "MBTCP", "10.0.0.9|502|3", "Int16", 1.0, 0.0, 30, "ReadWrite" },
                new object[] { tag.MacAddress, tag.Name, tag.Address, tag.Protocol, tag.DeviceParameters, tag.DataType, tag.Gain, tag.Offset, tag.Timeout, tag.ClientAccess });
            sql.SetTagValue("Run", "CC", "40010", "MBTCP", "10.0.0.9|502|3", "1200", "Good");
            Assert.Equal("1200", driver.Read());
            // Write leaves Value unchanged; it stores WriteValue and raises WriteFlag, as the
            // controller's SetWriteTagValue does.
            Assert.True(driver.Write("1500"));
            tag = sql.GetAllTag("Run").Single();
            Assert.Equal(new object[] { "1500", 1 }, new object[] { tag.WriteValue, tag.WriteFlag });

            driver.ChannelAddress = $"127.0.0.1|{server.Port}|Plant|sa|{"wrong".Encrypt()}|Run|30|1000";
            // A bad password in the channel address makes the driver's Connect return false,
            // unlike the controller's Connect, which throws.
            Assert.False(driver.Connect());
        }
    }
}
