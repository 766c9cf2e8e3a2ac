// Stand-in for Microsoft SQL Server, which cannot run here. It listens for TDS 7.4 (MS-TDS) on
// the address its second argument gives (default 127.0.0.1:1433), loads the SQL file its first argument
// names into an in-memory SQLite database, and runs each SQL batch a client sends there for real.
// It answers PRELOGIN (no encryption), accepts any LOGIN7, and returns result sets, row counts and
// errors as TDS tokens. No stored procedures, transactions or encryption: the site sends SQL batches only.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    public static class Program
    {
        const byte TypeInt = 0x26, TypeFloat = 0x6D, TypeNVarChar = 0xE7;
        const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10;

        static SqliteConnection database;

        public static void Main(string[] args)
        {
            database = new SqliteConnection("Data Source=:memory:");
            database.Open();
            using (SqliteCommand load = database.CreateCommand())
            {
                load.CommandText = File.ReadAllText(args[0]);
                load.ExecuteNonQuery();
            }

            TcpListener listener = new TcpListener(IPEndPoint.Parse(args.Length > 1 ? args[1] : "127.0.0.1:1433"));
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on " + listener.LocalEndpoint);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        static void Serve(TcpClient client)
        {
            client.NoDelay = true;
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                byte type;
                byte[] message;
                while ((message = ReadMessage(stream, out type)) != null)
                {
                    // Any packet type other than PRELOGIN, LOGIN7 and SQL batch, including an
                    // attention signal, is answered with an error message, whereas SQL Server
                    // acknowledges an attention with a DONE token and runs RPC requests.
                    if (type == 0x12)
                        Send(stream, PreLoginResponse());
                    else if (type == 0x10)
                        Send(stream, LoginResponse());
                    else if (type == 0x01)
                    {
                        int headers = BitConverter.ToInt32(message, 0);   // ALL_HEADERS' total length
                        Send(stream, RunBatch(Encoding.Unicode.GetString(message, headers, message.Length - headers)));
                    }
                    else
                        Send(stream, Error("The SQL Server stand-in takes SQL batches only (packet type " + type + ")."));
                }
            }
        }

        // A message is one or more packets: an 8-byte header (type, status with 0x01 on the last, big-endian length) and data.
        static byte[] ReadMessage(Stream stream, out byte type)
        {
            MemoryStream data = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            do
            {
                if (!ReadFully(stream, header, 8))
                    return null;
                type = header[0];
                byte[] body = new byte[(header[2] << 8 | header[3]) - 8];
                if (!ReadFully(stream, body, body.Length))
                    return null;
                data.Write(body, 0, body.Length);
            } while ((header[1] & 0x01) == 0);
            return data.ToArray();
        }

        static bool ReadFully(Stream stream, byte[] buffer, int count)
        {
            int read = 0, n;
            while (read < count && (n = stream.Read(buffer, read, count - read)) > 0)
                read += n;
            return read == count;
        }

        static void Send(Stream stream, byte[] data)
        {
            const int chunk = 4096 - 8;
            byte packetId = 1;
            for (int offset = 0; offset == 0 || offset < data.Length; offset += chunk)
            {
                int length = Math.Min(chunk, data.Length - offset);
                bool last = offset + length >= data.Length;
                byte[] packet = new byte[length + 8];
                new byte[] { 0x04, (byte)(last ? 0x01 : 0x00), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, packetId++, 0 }.CopyTo(packet, 0);
                Array.Copy(data, offset, packet, 8, length);
                stream.Write(packet, 0, packet.Length);
            }
        }

        static byte[] PreLoginResponse()
        {
            // Options VERSION, ENCRYPTION (0x02: not supported), INSTOPT and MARS, each as token, offset, length; then 0xFF.
            byte[] tokens = { 0x00, 0x01, 0x02, 0x04 };
            byte[][] values = { new byte[] { 12, 0, 0, 0, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0x00 }, new byte[] { 0x00 } };
            MemoryStream head = new MemoryStream(), body = new MemoryStream();
            int offset = tokens.Length * 5 + 1;
            for (int i = 0; i < tokens.Length; i++)
            {
                head.Write(new byte[] { tokens[i], (byte)(offset >> 8), (byte)offset, 0, (byte)values[i].Length }, 0, 5);
                body.Write(values[i], 0, values[i].Length);
                offset += values[i].Length;
            }
            head.WriteByte(0xFF);
            body.WriteTo(head);
            return head.ToArray();
        }

        static byte[] LoginResponse()
        {
            TokenWriter body = new TokenWriter();
            body.Byte(0x01);                                      // interface: T-SQL
            body.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });    // TDS 7.4
            body.ShortText("SQL Server stand-in");
            body.Bytes(new byte[] { 12, 0, 0, 0 });               // program version
            // The login reply carries only LOGINACK and DONE, whereas SQL Server also sends
            // ENVCHANGE tokens for the database, collation and packet size.
            TokenWriter tokens = new TokenWriter();
            tokens.Token(0xAD, body);
            tokens.Done(0, 0, 0);
            return tokens.ToArray();
        }

        static byte[] RunBatch(string sql)
        {
            TokenWriter tokens = new TokenWriter();
            lock (database)
            {
                try
                {
                    List<object[]>[] results = ReadResults(sql, out List<string[]> names, out int affected);
                    for (int i = 0; i < results.Length; i++)
                    {
                        // Columns are typed from the values returned, so an integer column always
                        // comes back as bigint and a text column as nvarchar(max), whereas SQL
                        // Server sends each column's declared type.
                        byte[] types = ColumnTypes(results[i], names[i].Length);
                        tokens.Metadata(names[i], types);
                        foreach (object[] row in results[i])
                            tokens.Row(row, types);
                        tokens.Done(DoneCount | DoneMore, 0xC1, results[i].Count);
                    }
                    tokens.Done(affected >= 0 ? DoneCount : (ushort)0, 0, Math.Max(affected, 0));
                }
                catch (SqliteException e)
                {
                    // When any statement in the batch fails, the client gets only this error and
                    // none of the earlier result sets, whereas SQL Server sends the results that
                    // came before the error. Statements that already ran are not rolled back.
                    return Error(e.Message);
                }
            }
            return tokens.ToArray();
        }

        static List<object[]>[] ReadResults(string sql, out List<string[]> names, out int affected)
        {
            List<List<object[]>> results = new List<List<object[]>>();
            names = new List<string[]>();
            using (SqliteCommand command = database.CreateCommand())
            {
                command.CommandText = sql;
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    do
                    {
                        if (reader.FieldCount == 0)
                            continue;
                        string[] columns = new string[reader.FieldCount];
                        for (int i = 0; i < columns.Length; i++)
                            columns[i] = reader.GetName(i);
                        List<object[]> rows = new List<object[]>();
                        while (reader.Read())
                        {
                            object[] row = new object[columns.Length];
                            reader.GetValues(row);
                            rows.Add(row);
                        }
                        names.Add(columns);
                        results.Add(rows);
                    } while (reader.NextResult());
                    affected = reader.RecordsAffected;
                }
            }
            return results.ToArray();
        }

        // SQLite types values, not columns: a column is bigint when all its values are integers, float when all are numbers, else nvarchar(max).
        static byte[] ColumnTypes(List<object[]> rows, int count)
        {
            byte[] types = new byte[count];
            for (int i = 0; i < count; i++)
            {
                types[i] = TypeInt;
                foreach (object[] row in rows)
                {
                    if (row[i] is double && types[i] == TypeInt)
                        types[i] = TypeFloat;
                    else if (!(row[i] is long || row[i] is double || row[i] is DBNull))
                        types[i] = TypeNVarChar;
                }
            }
            return types;
        }

        static byte[] Error(string message)
        {
            TokenWriter body = new TokenWriter();
            body.Int(50000);                 // number
            body.Byte(1);                    // state
            body.Byte(16);                   // class: a user error, which SqlClient raises as SqlException
            body.UShort(message.Length);
            body.Bytes(Encoding.Unicode.GetBytes(message));
            body.ShortText("SqlServerStandIn");
            body.ShortText("");
            body.Int(1);                     // line number
            TokenWriter tokens = new TokenWriter();
            tokens.Token(0xAA, body);
            tokens.Done(DoneError, 0, 0);
            return tokens.ToArray();
        }

        class TokenWriter
        {
            readonly MemoryStream stream = new MemoryStream();

            public int Length { get { return (int)stream.Length; } }
            public byte[] ToArray() { return stream.ToArray(); }
            public void Byte(byte value) { stream.WriteByte(value); }
            public void Bytes(byte[] value) { stream.Write(value, 0, value.Length); }
            public void UShort(int value) { Bytes(BitConverter.GetBytes((ushort)value)); }
            public void Int(int value) { Bytes(BitConverter.GetBytes(value)); }
            public void Long(long value) { Bytes(BitConverter.GetBytes(value)); }

            // A token whose body is prefixed with its length.
            public void Token(byte type, TokenWriter body)
            {
                Byte(type);
                UShort(body.Length);
                Bytes(body.ToArray());
            }

            public void ShortText(string value)
            {
                Byte((byte)value.Length);
                Bytes(Encoding.Unicode.GetBytes(value));
            }

            public void Done(ushort status, ushort command, long rows)
            {
                Byte(0xFD);
                UShort(status);
                UShort(command);
                Long(rows);
            }

            public void Metadata(string[] names, byte[] types)
            {
                Byte(0x81);
                UShort(names.Length);
                for (int i = 0; i < names.Length; i++)
                {
                    Int(0);                  // user type
                    UShort(0x0001);          // flags: nullable
                    Byte(types[i]);
                    if (types[i] == TypeNVarChar)
                        Bytes(new byte[] { 0xFF, 0xFF, 0x09, 0x04, 0xD0, 0x00, 0x34 });   // max length, collation Latin1_General_CI_AS
                    else
                        Byte(8);
                    ShortText(names[i]);
                }
            }

            public void Row(object[] row, byte[] types)
            {
                Byte(0xD1);
                for (int i = 0; i < row.Length; i++)
                {
                    if (types[i] == TypeNVarChar)
                    {
                        // PLP: total length, one chunk, terminator; all ones for NULL.
                        if (row[i] is DBNull)
                        {
                            Long(-1);
                            continue;
                        }
                        byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(row[i], CultureInfo.InvariantCulture));
                        Long(text.Length);
                        if (text.Length > 0)
                        {
                            Int(text.Length);
                            Bytes(text);
                        }
                        Int(0);
                    }
                    else if (row[i] is DBNull)
                        Byte(0);
                    else
                    {
                        Byte(8);
                        if (types[i] == TypeInt)
                            Long((long)row[i]);
                        else
                            Bytes(BitConverter.GetBytes(Convert.ToDouble(row[i], CultureInfo.InvariantCulture)));
                    }
                }
            }
        }
    }
}
