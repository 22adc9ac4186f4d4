/*
 * Static helpers used across the connector: hex encoding of passwords, IPv4 checks, splitting a
 * pipe-delimited channel string into connection settings, validating tag addresses for two address
 * schemes, reading enum descriptions, and mapping DataTable rows onto objects by reflection. Each
 * validator returns an empty string for a valid address and its help text otherwise, so a caller
 * can show the result directly. The row mapper matches each column to a property and converts the
 * cell through ConvertTo, which also unwraps Nullable types.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace SQLCon
{
	public static class Extensions
	{
		#region IP
		public const string IpAddressPattern = @"^([1-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])(\.([0-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])){3}$";
		#endregion


		/// <summary>
		/// Writes two uppercase hex digits per UTF-16LE byte, so each character becomes four
		/// digits: "A" gives "4100", and Decrypt reverses it.
		/// </summary>
		public static string Encrypt(this string value)
		{
			byte[] pass = Encoding.Unicode.GetBytes(value);
			StringBuilder stringBuilder = new StringBuilder(pass.Length * 2);
			foreach (byte b in pass)
			{
				stringBuilder.AppendFormat("{0:X2}", b);
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Reads the text two hex digits at a time back into bytes and decodes them as UTF-16; an
		/// odd length makes the last Substring throw, and a non-hex pair throws FormatException.
		/// </summary>
		public static string Decrypt(this string hexValue)
		{
			int passLength = hexValue.Length;
			byte[] pass = new byte[passLength / 2];
			for (int i = 0; i < passLength; i += 2)
			{
				pass[i / 2] = Convert.ToByte(hexValue.Substring(i, 2), 16);
			}
			return Encoding.Unicode.GetString(pass);
		}

		public static bool IsIpAddress(this string ipValue)
		{
			if (string.IsNullOrWhiteSpace(ipValue)) return false;
			return Regex.IsMatch(ipValue, IpAddressPattern);
		}

		/// <summary>
		/// Expects at least eight '|'-separated fields in the order server, port, database, user,
		/// hex-encoded password, table, timeout, update interval; fewer fields throw
		/// IndexOutOfRangeException, and a non-numeric timeout or interval throws FormatException.
		/// </summary>
		public static void GetParamsFromChannelAddress(this string channelAddress, out string serverAddress, out string port, out string dbName, out string user, out string password, out string tbName, out int timeout, out int updateInterval)
		{
			var channelAddresses = channelAddress.Split('|');
			serverAddress = channelAddresses[0];
			port = channelAddresses[1];
			dbName = channelAddresses[2];
			user = channelAddresses[3];
			password = channelAddresses[4].Decrypt();
			tbName = channelAddresses[5];
			timeout = Convert.ToInt32(channelAddresses[6]);
			updateInterval = Convert.ToInt32(channelAddresses[7]);
		}


		#region TagAddress

		public static string HMIEmkoAddressHelpInformation = "The tag address of HMIEmko supported 8 type:"
															+ Environment.NewLine + "- Digital input: $I0.k with k is in range 0 - 4."
															+ Environment.NewLine + "- Digital output: $Q0.k with k is in range 0 - 5."
															+ Environment.NewLine + "- Analog input: $IWx with x is in range 0 - 1."
															+ Environment.NewLine + "- Analog output: $MWx with x is in range 0 - 1."
															+ Environment.NewLine + "- Volatile memory: $x with x is in range 0 - 65535."
															+ Environment.NewLine + "- Volatile memory bit: $x.k with x is in range 0 - 65535 and k is in range 0 - 15."
															+ Environment.NewLine + "- Non-Volatile memory: $x with x is in range 0 - 65535."
															+ Environment.NewLine + "- Non-Volatile memory: $x.k with x is in range 0 - 65535 and k is in range 0 - 15.";

		public static string ModbusAddressHelpInformation = "The tag address of Modbus protocol supported 4 type:"
															+ Environment.NewLine + "- Output Coils: 1 - 9999."
															+ Environment.NewLine + "- Input Contacts: 10001 - 19999."
															+ Environment.NewLine + "- Input Registers: 30001 - 39999."
															+ Environment.NewLine + "- Holding Registers: 40001 - 49999.";

		/// <summary>
		/// After '$' it accepts IX0.k (k 0–4), IWx or MWx (x 0–1), QX0.k (k 0–5), or else an
		/// optional M followed by x or x.k, with x within ushort and k 0–15. E.g. "$IX0.3" and
		/// "$M100.7" pass, while "$MW2" and "$100.16" fail. Any text not starting with '$' gets the
		/// help text.
		/// </summary>
		public static string ValidateTagAddressHMIEmko(this string address)
		{
			if (!string.IsNullOrWhiteSpace(address))
			{
				// Nếu địa chỉ bắt đầu là $ hoặc M
				if (address.StartsWith("$"))
				{
					string tmp = address.Remove(0, 1);

					// Không phải là private memory
					if (tmp.StartsWith("IX0."))
					{
						tmp = tmp.Remove(0, 4);
						if (ushort.TryParse(tmp, out ushort index))
							if (index >= 0 && index <= 4)
								return string.Empty;
					}
					else if (tmp.StartsWith("IW"))
					{
						tmp = tmp.Remove(0, 2);
						if (ushort.TryParse(tmp, out ushort index))
							if (index >= 0 && index <= 1)
								return string.Empty;
					}
					else if (tmp.StartsWith("QX0."))
					{
						tmp = tmp.Remove(0, 4);
						if (ushort.TryParse(tmp, out ushort index))
							if (index >= 0 && index <= 5)
								return string.Empty;
					}
					else if (tmp.StartsWith("MW"))
					{
						tmp = tmp.Remove(0, 2);
						if (ushort.TryParse(tmp, out ushort index))
							if (index >= 0 && index <= 1)
								return string.Empty;
					}
					else
					{
						bool isPrivateMemory = true;
						if (tmp.StartsWith("M"))
						{
							tmp = tmp.Remove(0, 1);
							isPrivateMemory = false;
						}

						//x.y
						string[] addresses = tmp.Split('.');
						if (addresses.Length == 2) // Bit
						{
							if (ushort.TryParse(addresses[0], out ushort start))
							{
								if (ushort.TryParse(addresses[1], out ushort end))
								{
									if (end >= 0 && end <= 15)
										return string.Empty;
								}
							}

						}
						else if (addresses.Length == 1)
						{
							if (ushort.TryParse(tmp, out ushort index))
							{
								if (isPrivateMemory)
								{
									return string.Empty;
								}
								else
								{
									return string.Empty;
								}
							}
						}
					}
				}
			}
			return Extensions.HMIEmkoAddressHelpInformation;
		}

		/// <summary>
		/// Only whole numbers strictly inside the four ranges pass, so 10000, 20000 through 30000,
		/// and 40000 are rejected: 40001 passes, 40000 returns the help text.
		/// </summary>
		public static string ValidateTagAddressModbus(this string address)
		{
			if (!string.IsNullOrWhiteSpace(address))
			{
				if (uint.TryParse(address, out uint index))
				{
					if ((index > 0 && index < 10000) // Output Coils: 1 - 9999
							|| (index > 10000 && index < 20000) // Input Contacts: 10001 - 19999
							|| (index > 30000 && index < 40000) // Input Registers: 30001 - 39999.
							|| (index > 40000 && index < 50000)) // Holding Registers: 40001 - 49999.
					{
						return string.Empty;
					}
				}
			}
			return Extensions.ModbusAddressHelpInformation;
		}
		#endregion

		#region Descriptions

		#region Enum

		/// <summary>
		/// Get description from enum member
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string GetDescription(this Enum value)
		{
			Type type = value.GetType();
			// GetName returns null for a value that is no declared member, such as a cast integer,
			// and the method then returns null, as it also does when the member has no
			// DescriptionAttribute.
			string name = Enum.GetName(type, value);
			if (name != null)
			{
				FieldInfo field = type.GetField(name);
				if (field != null)
				{
					if (Attribute.GetCustomAttribute(field,
						typeof(DescriptionAttribute)) is DescriptionAttribute attr)
					{
						return attr.Description;
					}
				}
			}
			return null;
		}
		#endregion

		#endregion

		#region For Read

		#region DataRow
		/// <summary>
		/// Convert a DataRow to an object (returns a default instance if DBNull)					
		/// </summary>
		/// <typeparam name="T">Object type</typeparam>
		/// <param name="dataRow">A DataRow</param>
		/// <returns>Strongly typed object instance</returns>
		public static T ToObject<T>(this DataRow dataRow) where T : new()
		{
			T item = new T();
			foreach (DataColumn column in dataRow.Table.Columns)
			{
				PropertyInfo property = GetProperty(typeof(T), column.ColumnName);
				// A column is skipped when no property matches, when the cell is DBNull, or when
				// its text is "NULL", which leaves that property at the value new T() gave it;
				// conversion errors propagate.
				if (property != null && dataRow[column] != DBNull.Value && dataRow[column].ToString() != "NULL")
				{
					property.SetValue(item, ConvertTo(dataRow[column], property.PropertyType), null);
				}
			}
			return item;
		}

		/// <summary>
		/// Returns a List all datarows in this DataTable converted to strongly typed objects.  
		/// </summary>
		/// <typeparam name="T">The type of objects DataRows will be converted to</typeparam>
		/// <param name="dataTable">DataRows will come from this DataTable.</param>
		/// <returns></returns>
		public static List<T> ToObjects<T>(this DataTable dataTable) where T : new()
		{
			List<T> retVal = new List<T>();
			foreach (DataRow row in dataTable.Rows)
			{
				T item = row.ToObject<T>();
				retVal.Add(item);
			}
			return retVal;
		}

		/// <summary>
		/// Looks up a public property by exact name first, then falls back to the first one whose
		/// DisplayAttribute Name equals the column name.
		/// </summary>
		private static PropertyInfo GetProperty(Type type, string attributeName)
		{
			PropertyInfo property = type.GetProperty(attributeName);
			if (property != null)
			{
				return property;
			}
			return type.GetProperties().Where(p => p.IsDefined(typeof(DisplayAttribute), false)
				&& p.GetCustomAttributes(typeof(DisplayAttribute), false).Cast<DisplayAttribute>().Single().Name == attributeName).FirstOrDefault();
		}
		#endregion

		#region Object
		public static T ConvertTo<T>(this object value)
		{
			return (T)ConvertTo(value, typeof(T));
		}

		public static object ConvertTo(this object value, Type type)
		{
			// For Nullable<T>, null stays null and any other value is converted to T, e.g. a long
			// 5 with type int? becomes a boxed int 5; other types go straight to
			// Convert.ChangeType, which throws when the value can't be converted.
			if (type.IsGenericType && type.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
			{
				if (value == null)
				{
					return null;
				}
				return Convert.ChangeType(value, Nullable.GetUnderlyingType(type));
			}
			return Convert.ChangeType(value, type);
		}
		#endregion
		#endregion
	}
}
