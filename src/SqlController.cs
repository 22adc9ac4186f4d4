/*
 * SqlController wraps System.Data.SqlClient for the tag tables. Every call builds ConnectionString
 * from the five properties, opens its own connection, runs one command and closes it again, so no
 * connection state outlasts a call. Changes go through stored procedures sent as "exec" text with
 * named parameters. Reads select from the caller's table, whose name is bracket-quoted because it
 * cannot be a parameter. Rows come back as a DataTable, which is either returned as is or mapped
 * to SqlTag objects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Globalization;

namespace SQLCon
{
	/// <summary>
	/// One row of a tag table, as GetTagInfo and the GetAll methods map it from a DataRow.
	/// </summary>
	public class SqlTag
	{
		public int Id { get; set; }
		public string MacAddress { get; set; }
		public string Name { get; set; }
		public string Address { get; set; }
		public string Protocol { get; set; }
		public string DeviceParameters { get; set; }
		public string Value { get; set; }
		public string DataType { get; set; }
		public string Status { get; set; }
		public string TimeStamp { get; set; }
		public double Gain { get; set; }
		public double Offset { get; set; }
		public string WriteValue { get; set; }
		public int WriteFlag { get; set; }
		public int Timeout { get; set; }
		public string ClientAccess { get; set; }
	}

	public class SqlController : ISQLController
	{
		/// <summary>
		/// The string is rebuilt on each read, so a changed property takes effect on the next call.
		/// Port follows the server after a comma, as in "host,1433".
		/// </summary>
		public string ConnectionString { get => $"Data Source={ServerAddress},{Port};Initial Catalog={DatabaseName};User ID={User};Password={Password};"; }
		public string ServerAddress { get; set; }
		public string Port { get; set; }
		public string User { get; set; }
		public string Password { get; set; }
		public string DatabaseName { get; set; }

		public SqlController()
		{

		}

		public int CreateTable(string tbName)
		{
			var sqlText = "exec createTable @tbName";
			return ExecuteNonQueryProcedure(ConnectionString, sqlText, Parameter("@tbName", tbName));
		}

		public int CreateTag(string tbName, string macAddress, string name, string address, string protocol, string deviceParameters, string dataType, double gain, double offset, string clientAccess, int timeout)
		{
			var sqlText = "exec createTag @tbName, @macAddress, @name, @address, @protocol, @deviceParameters, @dataType, @gain, @offset, @clientAccess, @timeout";
			// Every value goes as a string. Gain and offset use the invariant culture, so 1.5 is
			// sent as "1.5" even where the local culture would write "1,5".
			return ExecuteNonQueryProcedure(ConnectionString, sqlText,
				Parameter("@tbName", tbName), Parameter("@macAddress", macAddress), Parameter("@name", name), Parameter("@address", address),
				Parameter("@protocol", protocol.ToString()), Parameter("@deviceParameters", deviceParameters), Parameter("@dataType", dataType.ToString()),
				Parameter("@gain", gain.ToString(CultureInfo.InvariantCulture)), Parameter("@offset", offset.ToString(CultureInfo.InvariantCulture)), Parameter("@clientAccess", clientAccess), Parameter("@timeout", timeout.ToString()));
		}

		public int SetTagValue(string tbName, string macAddress, string address, string protocol, string deviceParams, string value, string status)
		{
			var sqlText = "exec setTagValue @tbName, @macAddress, @address, @protocol, @deviceParams, @value, @status";
			return ExecuteNonQueryProcedure(ConnectionString, sqlText,
				Parameter("@tbName", tbName), Parameter("@macAddress", macAddress), Parameter("@address", address), Parameter("@protocol", protocol.ToString()),
				Parameter("@deviceParams", deviceParams), Parameter("@value", value), Parameter("@status", status));
		}

		public int SetWriteTagValue(string tbName, string macAddress, string address, string protocol, string deviceParams, string writeValue)
		{
			var sqlText = "exec setWriteTagValue @tbName, @macAddress, @address, @protocol, @deviceParams, @writeValue";
			return ExecuteNonQueryProcedure(ConnectionString, sqlText,
				Parameter("@tbName", tbName), Parameter("@macAddress", macAddress), Parameter("@address", address), Parameter("@protocol", protocol.ToString()),
				Parameter("@deviceParams", deviceParams), Parameter("@writeValue", writeValue));
		}

		/// <summary>
		/// A tag is identified by all four of MAC address, address, protocol and device parameters.
		/// Only the first matching row is mapped; null means no row matched.
		/// </summary>
		public SqlTag GetTagInfo(string tbName, string macAddress, string address, string protocol, string deviceParams)
		{
			var dt = ExecuteQuery(ConnectionString, "select * from " + QuoteTableName(tbName) + " where " +
					"MacAddress = @macAddress and Address = @address and Protocol = @protocol and DeviceParameters = @deviceParams",
					Parameter("@macAddress", macAddress), Parameter("@address", address), Parameter("@protocol", protocol), Parameter("@deviceParams", deviceParams));
			if (dt.Rows.Count > 0)
			{
				var dr = dt.Rows[0];
				return dr.ToObject<SqlTag>();
			}
			return null;
		}

		/// <summary>
		/// Only the MAC address and address are passed, so protocol and device parameters play no
		/// part in choosing the row here.
		/// </summary>
		public int ResetWriteFlag(string tbName, SqlTag emkoTag)
		{
			return ResetWriteFlag(tbName, emkoTag.MacAddress, emkoTag.Address);
		}
		public int ResetWriteFlag(string tbName, string macAddress, string address)
		{
			return ExecuteNonQueryProcedure(ConnectionString, "exec resetWriteFlag @tbName, @macAddress, @address",
				Parameter("@tbName", tbName), Parameter("@macAddress", macAddress), Parameter("@address", address));
		}

		/// <summary>
		/// This opens and closes one connection to check that the server can be reached and the
		/// login is accepted. A failure throws rather than returning false.
		/// </summary>
		public bool Connect()
		{
			using (System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(ConnectionString))
			{
				connection.Open();
				return true;
			}
		}
		public IEnumerable<SqlTag> GetAllTagInDevice(string tbName, string macAddress)
		{
			var dt = ExecuteQuery(ConnectionString, "select * from " + QuoteTableName(tbName) + " where " +
					"MacAddress = @macAddress", Parameter("@macAddress", macAddress));
			return dt.ToObjects<SqlTag>();
		}

		public IEnumerable<SqlTag> GetAllTag(string tbName)
		{
			var dt = ExecuteQuery(ConnectionString, "select * from " + QuoteTableName(tbName));
			return dt.ToObjects<SqlTag>();
		}

		public DataTable GetAllDataInDevice(string tbName, string macAddress)
		{
			return ExecuteQuery(ConnectionString, "select * from " + QuoteTableName(tbName) + " where " +
					"MacAddress = @macAddress", Parameter("@macAddress", macAddress));
		}

		public DataTable GetAllData(string tbName)
		{
			return ExecuteQuery(ConnectionString, "select * from " + QuoteTableName(tbName));
		}

		/// <summary>
		/// Converting through ToString accepts whatever the first column holds. MinValue is
		/// returned unless exactly one row comes back.
		/// </summary>
		public DateTime GetSystemDateTime()
		{
			var dt = ExecuteQuery(ConnectionString, "select getdate()");
			if (dt.Rows.Count == 1)
				return Convert.ToDateTime(dt.Rows[0][0].ToString());
			return DateTime.MinValue;
		}

		/// <summary>
		/// Each dot-separated part is unquoted and then bracket-quoted. For example, "dbo.Tags"
		/// becomes "[dbo].[Tags]" and "[Tags]" stays "[Tags]", while a ']' inside a name is
		/// doubled, so "a]b" becomes "[a]]b]". A null name gives "[]".
		/// </summary>
		private static string QuoteTableName(string tbName)
		{
			using (var builder = new SqlCommandBuilder())
			{
				var parts = (tbName ?? string.Empty).Split('.');
				for (int i = 0; i < parts.Length; i++)
				{
					parts[i] = builder.QuoteIdentifier(builder.UnquoteIdentifier(parts[i]));
				}
				return string.Join(".", parts);
			}
		}

		/// <summary>
		/// A string value makes an NVarChar parameter. A null would mean the parameter is not
		/// supplied at all, so it is sent as an empty string instead.
		/// </summary>
		private static SqlParameter Parameter(string name, string value)
		{
			return new SqlParameter(name, value ?? string.Empty);
		}

		/// <summary>
		/// The text is sent as a batch; with parameters present, SqlClient runs it through
		/// sp_executesql. The result is the affected-row count reported by the server.
		/// </summary>
		private int ExecuteNonQueryProcedure(string connectionString, string procedure, params SqlParameter[] parameters)
		{

			using (System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(connectionString))
			{
				connection.Open();
				using (System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand())
				{
					cmd.Connection = connection;
					cmd.CommandType = CommandType.Text;
					cmd.CommandText = procedure;
					cmd.Parameters.AddRange(parameters);
					return cmd.ExecuteNonQuery();
				}
			}
		}

		public DataTable ExecuteQuery(string connectionString, string selectQuery)
		{
			return ExecuteQuery(connectionString, selectQuery, new SqlParameter[0]);
		}

		/// <summary>
		/// Errors are written to the debug output and rethrown unchanged, so callers see the
		/// original exception.
		/// </summary>
		private DataTable ExecuteQuery(string connectionString, string selectQuery, params SqlParameter[] parameters)
		{
			DataTable dataTable = new DataTable();
			try
			{
				using (System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(connectionString))
				{
					connection.Open();
					using (System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand())
					{
						cmd.Connection = connection;
						cmd.CommandType = CommandType.Text;
						cmd.CommandText = selectQuery;
						cmd.Parameters.AddRange(parameters);

						using (System.Data.SqlClient.SqlDataAdapter adapter = new System.Data.SqlClient.SqlDataAdapter(cmd))
						{
							adapter.Fill(dataTable);
						}
					}
				}
				return dataTable;
			}
			catch (Exception ex)
			{
				Debug.WriteLine(ex.Message);
				throw;
			}
		}

		/// <summary>
		/// Runs raw text with no parameters on its own connection.
		/// </summary>
		public int ExecuteNonQuery(string connectionString, string query)
		{
			using (System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(connectionString))
			{
				connection.Open();
				using (System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand())
				{
					cmd.Connection = connection;
					cmd.CommandType = CommandType.Text;
					cmd.CommandText = query;
					return cmd.ExecuteNonQuery();
				}
			}
		}
	}
}
