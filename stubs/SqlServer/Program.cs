// Stand-in for SQL Server, for SQLCon's own code and tests: it listens on 127.0.0.1, speaks the
// part of TDS 7.4 that System.Data.SqlClient uses (prelogin without encryption, login, SQL batch,
// sp_executesql RPC), accepts only the user and password it was started with, and keeps each
// database (the Initial Catalog) in a SQLite file in the data folder. It carries out the stored
// procedures of src/SQLCon.sql and runs other SQL on SQLite.
// Usage: SqlServer <port, 0 = any free one> <user> <password> <dataFolder>
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

// Each accepted connection gets its own background thread and Session, and each message opens a
// fresh SQLite connection. Unlike SQL Server, this means no temporary table or open transaction
// lasts beyond one batch or call.
if (args.Length != 4)
{
    Console.Error.WriteLine("Usage: SqlServer <port> <user> <password> <dataFolder>");
    return 1;
}
Directory.CreateDirectory(args[3]);
var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
listener.Start();
Console.WriteLine($"Listening on {listener.LocalEndpoint}");
while (true)
{
    var client = listener.AcceptTcpClient();
    new Thread(() => new Session(client.GetStream(), args[1], args[2], args[3]).Run()) { IsBackground = true }.Start();
}

class Session(Stream stream, string user, string password, string dataFolder)
{
    // The procedures of src/SQLCon.sql: their parameters in order, and the same work in SQLite
    // ({0} is the quoted table name).
    const string Tag = " WHERE MacAddress = @macAddress AND Address = @address AND Protocol = @protocol AND DeviceParameters = @deviceParams";
    static readonly Dictionary<string, (string Parameters, string Sql)> Procedures = new(StringComparer.OrdinalIgnoreCase)
    {
        ["createTable"] = ("@tbName", "CREATE TABLE IF NOT EXISTS {0} (Id INTEGER PRIMARY KEY AUTOINCREMENT, MacAddress TEXT, Name TEXT, " +
            "Address TEXT, Protocol TEXT, DeviceParameters TEXT, Value TEXT, DataType TEXT, Status TEXT, TimeStamp TEXT, Gain REAL, " +
            "\"Offset\" REAL, WriteValue TEXT, WriteFlag INTEGER, Timeout INTEGER, ClientAccess TEXT)"),
        ["createTag"] = ("@tbName @macAddress @name @address @protocol @deviceParams @dataType @gain @offset @clientAccess @timeout",
            "INSERT INTO {0} (MacAddress, Name, Address, Protocol, DeviceParameters, DataType, Gain, \"Offset\", WriteFlag, Timeout, ClientAccess) " +
            "SELECT @macAddress, @name, @address, @protocol, @deviceParams, @dataType, @gain, @offset, 0, @timeout, @clientAccess " +
            "WHERE NOT EXISTS (SELECT 1 FROM {0}" + Tag + ")"),
        ["setTagValue"] = ("@tbName @macAddress @address @protocol @deviceParams @value @status",
            "UPDATE {0} SET Value = @value, Status = @status, TimeStamp = getdate()" + Tag),
        ["setWriteTagValue"] = ("@tbName @macAddress @address @protocol @deviceParams @writeValue",
            "UPDATE {0} SET WriteValue = @writeValue, WriteFlag = 1" + Tag),
        ["resetWriteFlag"] = ("@tbName @macAddress @address", "UPDATE {0} SET WriteFlag = 0 WHERE MacAddress = @macAddress AND Address = @address"),
    };

    string database;
    byte packetId;

    public void Run()
    {
        try
        {
            while (Read(out byte type) is byte[] message)
            {
                var reply = new MemoryStream();
                switch (type)
                {
                    case 0x12: // PRELOGIN: version, encryption not supported, instance, thread id, MARS off
                        reply.Write([0, 0, 26, 0, 6, 1, 0, 32, 0, 1, 2, 0, 33, 0, 1, 3, 0, 34, 0, 0, 4, 0, 34, 0, 1, 0xFF, 16, 0, 0, 0, 0, 0, 2, 0, 0]);
                        break;
                    case 0x10: // LOGIN7
                        if (!Login(message, reply))
                        {
                            Send(reply);
                            return;
                        }
                        break;
                    case 0x01: // SQL batch
                        Execute(Encoding.Unicode.GetString(message[HeadersLength(message)..]), [], reply);
                        break;
                    case 0x03: // RPC: sp_executesql
                        Rpc(message, reply);
                        break;
                    default:
                        continue;
                }
                Send(reply);
            }
        }
        catch (IOException) { }
        finally { stream.Dispose(); }
    }

    byte[] Read(out byte type)
    {
        var message = new MemoryStream();
        var header = new byte[8];
        type = 0;
        do
        {
            if (!ReadExactly(header)) return null;
            type = header[0];
            var body = new byte[(header[2] << 8 | header[3]) - 8];
            if (!ReadExactly(body)) return null;
            message.Write(body);
        } while ((header[1] & 1) == 0);
        return message.ToArray();
    }

    bool ReadExactly(byte[] buffer)
    {
        try { stream.ReadExactly(buffer); return true; }
        catch (EndOfStreamException) { return false; }
    }

    void Send(MemoryStream reply)
    {
        var data = reply.ToArray();
        int offset = 0;
        do
        {
            int length = Math.Min(4096 - 8, data.Length - offset);
            bool last = offset + length == data.Length;
            stream.Write([4, (byte)(last ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, ++packetId, 0]);
            stream.Write(data, offset, length);
            offset += length;
        } while (offset < data.Length);
    }

    bool Login(byte[] message, MemoryStream reply)
    {
        string Text(int at) => Encoding.Unicode.GetString(message, BitConverter.ToUInt16(message, at), BitConverter.ToUInt16(message, at + 2) * 2);
        var secret = new byte[BitConverter.ToUInt16(message, 46) * 2];
        for (int i = 0; i < secret.Length; i++)
        {
            byte b = message[BitConverter.ToUInt16(message, 44) + i];
            secret[i] = (byte)(((b ^ 0xA5) << 4 | (b ^ 0xA5) >> 4) & 0xFF);
        }
        if (Text(40) != user || Encoding.Unicode.GetString(secret) != password)
        {
            Error(reply, 18456, 14, $"Login failed for user '{Text(40)}'.");
            return false;
        }
        // SQL Server refuses a login to a database that does not exist, but any Initial Catalog is
        // accepted here. Its SQLite file is created by the first statement, because opening a
        // SqliteConnection creates a missing file by default.
        database = Text(68).Length > 0 ? Text(68) : "master";
        reply.Write([0xE3, 8, 0, 7, 5, 0x09, 0x04, 0xD0, 0x00, 0x34, 0]); // ENVCHANGE: SQL collation
        var program = Encoding.Unicode.GetBytes("SqlServer");
        reply.Write([0xAD, (byte)(10 + program.Length), 0, 1, 0x74, 0, 0, 4, (byte)(program.Length / 2)]); // LOGINACK
        reply.Write(program);
        reply.Write([16, 0, 0, 0]);
        Done(reply, 0, 0, 0);
        return true;
    }

    static int HeadersLength(byte[] message) => BitConverter.ToInt32(message, 0);

    void Rpc(byte[] message, MemoryStream reply)
    {
        // The procedure id is skipped without being read, so every RPC runs as sp_executesql. Its
        // first value is taken as the statement, and the second, the parameter declarations, is
        // dropped.
        int at = HeadersLength(message) + 2 + 2 + 2; // ALL_HEADERS, 0xFFFF, procedure id 10, options
        var values = new List<(string Name, string Value)>();
        while (at < message.Length)
        {
            string name = Encoding.Unicode.GetString(message, at + 1, message[at] * 2);
            at += 1 + message[at] * 2 + 1;
            // Only NVARCHAR parameters are taken, which is how SqlClient sends a string
            // SqlParameter; SQL Server itself accepts any type.
            if (message[at] != 0xE7)
            {
                Error(reply, 50000, 16, $"Parameter {name} is not NVARCHAR.");
                return;
            }
            at += 1 + 2 + 5;
            int length = BitConverter.ToUInt16(message, at);
            at += 2;
            values.Add((name, length == 0xFFFF ? null : Encoding.Unicode.GetString(message, at, length)));
            at += length == 0xFFFF ? 0 : length;
        }
        Execute(values[0].Value, values.Skip(2).ToList(), reply);
    }

    void Execute(string sql, List<(string Name, string Value)> parameters, MemoryStream reply)
    {
        try
        {
            using var connection = new SqliteConnection($"Data Source={Path.Combine(dataFolder, database + ".db")}");
            connection.Open();
            // getdate returns text here, not a datetime as in SQL Server, so it comes back as
            // nvarchar.
            connection.CreateFunction("getdate", () => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
            using var command = connection.CreateCommand();
            command.CommandText = sql;
            foreach (var (name, value) in parameters)
                command.Parameters.AddWithValue(name, (object)value ?? DBNull.Value);
            var exec = Regex.Match(sql, @"^\s*exec(?:ute)?\s+(\w+)\s*(.*?)\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (exec.Success)
                Procedure(command, exec.Groups[1].Value, exec.Groups[2].Value, parameters);
            using var reader = command.ExecuteReader();
            if (reader.FieldCount == 0)
            {
                Done(reply, 0x10, 0xC5, reader.RecordsAffected);
                return;
            }
            // Column types go back as int, float or nvarchar.
            var types = new byte[reader.FieldCount];
            for (int i = 0; i < types.Length; i++)
                types[i] = reader.GetDataTypeName(i).ToUpperInvariant() switch { var t when t.Contains("INT") => 0x26, "REAL" or "FLOAT" => 0x6D, _ => 0xE7 };
            reply.Write([0x81, (byte)types.Length, (byte)(types.Length >> 8)]);
            for (int i = 0; i < types.Length; i++)
            {
                reply.Write([0, 0, 0, 0, 1, 0, types[i]]);
                reply.Write(types[i] == 0xE7 ? [0x40, 0x1F, 0x09, 0x04, 0xD0, 0x00, 0x34] : [8]);
                var name = Encoding.Unicode.GetBytes(reader.GetName(i));
                reply.WriteByte((byte)(name.Length / 2));
                reply.Write(name);
            }
            int count = 0;
            for (; reader.Read(); count++)
            {
                reply.WriteByte(0xD1);
                for (int i = 0; i < types.Length; i++)
                    Value(reply, types[i], reader.IsDBNull(i) ? null : reader.GetValue(i));
            }
            Done(reply, 0x10, 0xC1, count);
        }
        catch (Exception ex) when (ex is SqliteException or InvalidDataException)
        {
            // Every SQLite error is reported as number 50000, severity 16, instead of SQL Server's
            // own error numbers.
            Error(reply, 50000, 16, ex.Message);
        }
    }

    // exec name @a, @b, ...: binds the caller's values to the procedure's parameters by position.
    static void Procedure(SqliteCommand command, string name, string arguments, List<(string Name, string Value)> parameters)
    {
        if (!Procedures.TryGetValue(name, out var procedure))
            throw new InvalidDataException($"Could not find stored procedure '{name}'.");
        var names = procedure.Parameters.Split(' ');
        var given = arguments.Length == 0 ? [] : arguments.Split(',').Select(a => a.Trim()).ToArray();
        if (given.Length != names.Length)
            throw new InvalidDataException($"Procedure {name} expects {names.Length} parameters, {given.Length} were given.");
        var values = given.Select(a => parameters.FirstOrDefault(p => p.Name == a).Value).ToArray();
        command.CommandText = string.Format(procedure.Sql, "\"" + values[0]?.Replace("\"", "\"\"") + "\"");
        command.Parameters.Clear();
        for (int i = 1; i < names.Length; i++)
            command.Parameters.AddWithValue(names[i], (object)values[i] ?? DBNull.Value);
    }

    static void Value(MemoryStream rows, byte type, object value)
    {
        if (type == 0xE7)
        {
            var text = value == null ? null : Encoding.Unicode.GetBytes(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
            rows.Write(BitConverter.GetBytes((ushort)(text?.Length ?? 0xFFFF)));
            if (text != null) rows.Write(text);
        }
        else if (value == null)
            rows.WriteByte(0);
        else
        {
            rows.WriteByte(8);
            rows.Write(type == 0x26 ? BitConverter.GetBytes(Convert.ToInt64(value)) : BitConverter.GetBytes(Convert.ToDouble(value)));
        }
    }

    static void Done(MemoryStream reply, ushort status, ushort command, long count)
    {
        reply.WriteByte(0xFD);
        reply.Write(BitConverter.GetBytes(status));
        reply.Write(BitConverter.GetBytes(command));
        reply.Write(BitConverter.GetBytes(count));
    }

    static void Error(MemoryStream reply, int number, byte severity, string text)
    {
        var message = Encoding.Unicode.GetBytes(text);
        var server = Encoding.Unicode.GetBytes("SqlServer");
        reply.WriteByte(0xAA);
        reply.Write(BitConverter.GetBytes((ushort)(4 + 1 + 1 + 2 + message.Length + 1 + server.Length + 1 + 4)));
        reply.Write(BitConverter.GetBytes(number));
        reply.Write([1, severity]);
        reply.Write(BitConverter.GetBytes((ushort)(message.Length / 2)));
        reply.Write(message);
        reply.WriteByte((byte)(server.Length / 2));
        reply.Write(server);
        reply.Write([0, 1, 0, 0, 0]);
        Done(reply, 0x02, 0, 0);
    }
}
