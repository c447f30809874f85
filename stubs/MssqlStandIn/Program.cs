// SQL Server 스탠드인 (stubs/): 이 머신에는 SQL Server가 없으므로, 프로그램의 System.Data.SqlClient가
// 보내는 만큼의 TDS 7.4를 127.0.0.1에서 받아 각 문장을 PostgreSQL(Npgsql)에 넘기는 작은 대체 서버입니다.
// SQL Server의 데이터베이스 하나는 PostgreSQL 데이터베이스(MSSQL_STANDIN_PGDB) 안의 같은 이름(소문자) 스키마입니다.
// 설정: MSSQL_STANDIN_PORT (기본 3433), MSSQL_STANDIN_PGHOST (기본 localhost), MSSQL_STANDIN_PGPORT (기본 5432),
//       MSSQL_STANDIN_PGDB (기본 mssql_standin)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

using Npgsql;

namespace MssqlStandIn
{
    class Program
    {
        static string setting(string name, string defaultValue)
        {
            return Environment.GetEnvironmentVariable(name) ?? defaultValue;
        }

        static void Main()
        {
            int port = int.Parse(setting("MSSQL_STANDIN_PORT", "3433"));
            string pgConnstr = "Host=" + setting("MSSQL_STANDIN_PGHOST", "localhost") + ";Port=" + setting("MSSQL_STANDIN_PGPORT", "5432")
                + ";Database=" + setting("MSSQL_STANDIN_PGDB", "mssql_standin") + ";Pooling=false";

            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("MS-SQL stand-in listening on 127.0.0.1:" + port);

            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Thread worker = new Thread(() => new TdsSession(client, pgConnstr).run());
                worker.IsBackground = true;
                worker.Start();
            }
        }
    }

    //접속 하나의 TDS 세션
    class TdsSession
    {
        const byte SQL_BATCH = 0x01, REPLY = 0x04, ATTENTION = 0x06, TRANS_MGR = 0x0E, LOGIN7 = 0x10, PRELOGIN = 0x12;
        const ushort DONE_MORE = 0x01, DONE_ERROR = 0x02, DONE_COUNT = 0x10, DONE_ATTN = 0x20;
        static readonly byte[] collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        static readonly DateTime sqlBaseDate = new DateTime(1900, 1, 1);

        TcpClient client;
        NetworkStream stream;
        string pgConnstr;
        int packetSize = 4096;
        NpgsqlConnection pg;
        NpgsqlTransaction tx;
        string loginDatabase = string.Empty;
        long txId = 0;

        public TdsSession(TcpClient _client, string _pgConnstr)
        {
            this.client = _client;
            this.stream = _client.GetStream();
            this.pgConnstr = _pgConnstr;
        }

        public void run()
        {
            try
            {
                while (true)
                {
                    byte type, status;
                    byte[] msg = readMessage(out type, out status);
                    if (msg == null) break;

                    //풀링된 접속 재사용시 세션초기화
                    if ((status & 0x08) != 0) resetSession();

                    switch (type)
                    {
                        case PRELOGIN: preLogin(); break;
                        case LOGIN7: login(msg); break;
                        case SQL_BATCH: sqlBatch(msg); break;
                        case TRANS_MGR: transaction(msg); break;
                        // Here an attention only gets a DONE with the attention flag, and nothing
                        // is cancelled because each batch has already run to the end before the
                        // next message is read. SQL Server stops the running request.
                        case ATTENTION: send(done(DONE_ATTN, 0, 0)); break;
                        default: send(error(50000, "지원하지 않는 TDS 요청입니다: " + type), done(DONE_ERROR, 0, 0)); break;
                    }
                }
            }
            catch (IOException) { }
            catch (Exception ex) { Console.Error.WriteLine(ex); }
            finally
            {
                if (this.pg != null) this.pg.Dispose();
                this.client.Close();
            }
        }

        #region "패킷"
        //EOM까지 여러 패킷을 이어 한 메시지로 읽음
        byte[] readMessage(out byte type, out byte status)
        {
            MemoryStream body = new MemoryStream();
            type = 0; status = 0;
            byte[] header = new byte[8];
            while (true)
            {
                if (!readFully(header, 8)) return null;
                if (body.Length == 0) { type = header[0]; status = header[1]; }
                int length = (header[2] << 8) | header[3];
                byte[] data = new byte[length - 8];
                if (!readFully(data, data.Length)) return null;
                body.Write(data, 0, data.Length);
                if ((header[1] & 0x01) != 0) return body.ToArray();
            }
        }

        bool readFully(byte[] buf, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = this.stream.Read(buf, read, count - read);
                if (n <= 0) return false;
                read += n;
            }
            return true;
        }

        //응답 토큰들을 packetSize 단위의 REPLY 패킷으로 전송
        void send(params byte[][] tokens)
        {
            MemoryStream all = new MemoryStream();
            foreach (byte[] t in tokens) all.Write(t, 0, t.Length);
            byte[] data = all.ToArray();

            int max = this.packetSize - 8;
            int offset = 0;
            byte packetId = 1;
            do
            {
                int len = Math.Min(max, data.Length - offset);
                bool last = offset + len >= data.Length;
                byte[] packet = new byte[len + 8];
                packet[0] = REPLY;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((len + 8) >> 8);
                packet[3] = (byte)(len + 8);
                packet[6] = packetId++;
                Buffer.BlockCopy(data, offset, packet, 8, len);
                this.stream.Write(packet, 0, packet.Length);
                offset += len;
            } while (offset < data.Length);
        }
        #endregion

        #region "토큰"
        static byte[] token(byte type, Action<BinaryWriter> body, bool withLength)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            body(w);
            byte[] data = ms.ToArray();

            MemoryStream outMs = new MemoryStream();
            BinaryWriter o = new BinaryWriter(outMs);
            o.Write(type);
            if (withLength) o.Write((ushort)data.Length);
            o.Write(data);
            return outMs.ToArray();
        }

        static void bVarchar(BinaryWriter w, string s)
        {
            w.Write((byte)s.Length);
            w.Write(Encoding.Unicode.GetBytes(s));
        }

        static void bVarbyte(BinaryWriter w, byte[] b)
        {
            w.Write((byte)b.Length);
            w.Write(b);
        }

        static byte[] done(ushort status, ushort curCmd, long rowCount)
        {
            return token(0xFD, w => { w.Write(status); w.Write(curCmd); w.Write(rowCount); }, false);
        }

        static byte[] error(int number, string message)
        {
            // Every failure, including PostgreSQL errors, is sent as number 50000 with state 1 and
            // severity 16. SQL Server sends the number, state and severity of the actual error.
            return token(0xAA, w =>
            {
                w.Write(number);
                w.Write((byte)1);
                w.Write((byte)16);
                w.Write((ushort)message.Length);
                w.Write(Encoding.Unicode.GetBytes(message));
                bVarchar(w, "MSSQL-STANDIN");
                bVarchar(w, "");
                w.Write(1);
            }, true);
        }

        static byte[] envChange(byte type, Action<BinaryWriter> values)
        {
            return token(0xE3, w => { w.Write(type); values(w); }, true);
        }

        static byte[] txDescriptor(long id)
        {
            return BitConverter.GetBytes(id);
        }
        #endregion

        #region "로그인"
        void preLogin()
        {
            //VERSION, ENCRYPTION(NOT_SUP: TLS 없음), INSTOPT, THREADID, MARS
            byte[][] values = {
                new byte[] { 11, 0, 0, 0, 0, 0 },
                new byte[] { 0x02 },
                new byte[] { 0x00 },
                new byte[0],
                new byte[] { 0x00 } };
            MemoryStream ms = new MemoryStream();
            int offset = values.Length * 5 + 1;
            for (int i = 0; i < values.Length; i++)
            {
                ms.WriteByte((byte)i);
                ms.WriteByte((byte)(offset >> 8)); ms.WriteByte((byte)offset);
                ms.WriteByte((byte)(values[i].Length >> 8)); ms.WriteByte((byte)values[i].Length);
                offset += values[i].Length;
            }
            ms.WriteByte(0xFF);
            foreach (byte[] v in values) ms.Write(v, 0, v.Length);
            send(ms.ToArray());
        }

        static string loginString(byte[] msg, int pos)
        {
            int offset = BitConverter.ToUInt16(msg, pos);
            int length = BitConverter.ToUInt16(msg, pos + 2);
            return Encoding.Unicode.GetString(msg, offset, length * 2);
        }

        void login(byte[] msg)
        {
            int requested = BitConverter.ToInt32(msg, 8);
            string user = loginString(msg, 40);

            //LOGIN7의 비밀번호 인코딩: 바이트마다 XOR 0xA5 후 상하위 니블 교환
            int pwOffset = BitConverter.ToUInt16(msg, 44);
            byte[] pw = new byte[BitConverter.ToUInt16(msg, 46) * 2];
            for (int i = 0; i < pw.Length; i++)
            {
                byte b = (byte)(msg[pwOffset + i] ^ 0xA5);
                pw[i] = (byte)((b << 4) | (b >> 4));
            }
            string password = Encoding.Unicode.GetString(pw);
            this.loginDatabase = loginString(msg, 68);

            try
            {
                NpgsqlConnectionStringBuilder csb = new NpgsqlConnectionStringBuilder(this.pgConnstr);
                csb.Username = user;
                csb.Password = password;
                this.pg = new NpgsqlConnection(csb.ConnectionString);
                this.pg.Open();
                setSearchPath(this.loginDatabase);
            }
            catch (Exception ex)
            {
                if (this.pg != null) this.pg.Dispose();
                this.pg = null;
                send(error(18456, "Login failed for user '" + user + "'. " + pgMessage(ex)), done(DONE_ERROR, 0, 0));
                return;
            }

            if (requested >= 512) this.packetSize = requested;

            byte[] loginAck = token(0xAD, w =>
            {
                w.Write((byte)1);
                w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
                bVarchar(w, "Microsoft SQL Server");
                w.Write(new byte[] { 11, 0, 0, 0 });
            }, true);

            send(envChange(1, w => { bVarchar(w, this.loginDatabase); bVarchar(w, "master"); }),
                 envChange(7, w => { bVarbyte(w, collation); bVarbyte(w, new byte[0]); }),
                 loginAck,
                 envChange(4, w => { bVarchar(w, this.packetSize.ToString()); bVarchar(w, "4096"); }),
                 done(0, 0, 0));
        }

        //데이터베이스 = 스키마
        void setSearchPath(string database)
        {
            using (NpgsqlCommand cmd = new NpgsqlCommand("select set_config('search_path', quote_ident(@db), false)", this.pg))
            {
                cmd.Parameters.AddWithValue("db", database.ToLowerInvariant());
                cmd.ExecuteNonQuery();
            }
        }

        void resetSession()
        {
            if (this.pg == null) return;
            if (this.tx != null) { this.tx.Rollback(); this.tx = null; }
            setSearchPath(this.loginDatabase);
        }

        static string pgMessage(Exception ex)
        {
            PostgresException pex = ex as PostgresException;
            return pex != null ? pex.MessageText : ex.Message;
        }
        #endregion

        #region "트랜잭션"
        void transaction(byte[] msg)
        {
            int pos = BitConverter.ToInt32(msg, 0);
            ushort request = BitConverter.ToUInt16(msg, pos);
            try
            {
                // Only begin (5), commit (7) and rollback (8) are handled here, and any other
                // transaction manager request gets error 50000. SQL Server also accepts the
                // remaining request types, such as save points.
                switch (request)
                {
                    case 5:
                        this.tx = this.pg.BeginTransaction();
                        this.txId++;
                        send(envChange(8, w => { bVarbyte(w, txDescriptor(this.txId)); bVarbyte(w, new byte[0]); }), done(0, 0, 0));
                        break;
                    case 7:
                    case 8:
                        NpgsqlTransaction ending = this.tx;
                        this.tx = null;
                        if (request == 7) ending.Commit(); else ending.Rollback();
                        send(envChange((byte)(request == 7 ? 9 : 10), w => { bVarbyte(w, new byte[0]); bVarbyte(w, txDescriptor(this.txId)); }), done(0, 0, 0));
                        break;
                    default:
                        send(error(50000, "지원하지 않는 트랜잭션 요청입니다: " + request), done(DONE_ERROR, 0, 0));
                        break;
                }
            }
            catch (Exception ex)
            {
                send(error(50000, pgMessage(ex)), done(DONE_ERROR, 0, 0));
            }
        }
        #endregion

        #region "SQL Batch"
        void sqlBatch(byte[] msg)
        {
            int headers = BitConverter.ToInt32(msg, 0);
            string sql = SqlRewriter.rewrite(Encoding.Unicode.GetString(msg, headers, msg.Length - headers));

            List<byte[]> reply = new List<byte[]>();
            try
            {
                long affected = -1;
                if (sql.Trim(' ', '\t', '\r', '\n', ';').Length > 0)
                {
                    using (NpgsqlCommand cmd = new NpgsqlCommand(sql, this.pg, this.tx))
                    using (NpgsqlDataReader reader = cmd.ExecuteReader())
                    {
                        do
                        {
                            if (reader.FieldCount > 0) resultSet(reader, reply);
                        } while (reader.NextResult());
                        affected = reader.RecordsAffected;
                    }
                }
                // The whole rewritten batch runs as one PostgreSQL command and ends with a single
                // DONE carrying the combined affected-row count. SQL Server sends a DONE for each
                // statement.
                reply.Add(affected >= 0 ? done(DONE_COUNT, 0, affected) : done(0, 0, 0));
            }
            catch (Exception ex)
            {
                reply.Add(error(50000, pgMessage(ex)));
                reply.Add(done(DONE_ERROR, 0, 0));
            }
            send(reply.ToArray());
        }

        //결과셋 하나: COLMETADATA, ROW..., DONE(MORE|COUNT)
        static void resultSet(NpgsqlDataReader reader, List<byte[]> reply)
        {
            int cnt = reader.FieldCount;
            List<object[]> rows = new List<object[]>();
            while (reader.Read())
            {
                object[] values = new object[cnt];
                reader.GetValues(values);
                rows.Add(values);
            }

            //decimal은 값들 중 가장 큰 소수자리수를 컬럼 scale로
            Type[] types = new Type[cnt];
            byte[] scales = new byte[cnt];
            for (int i = 0; i < cnt; i++)
            {
                types[i] = reader.GetFieldType(i);
                foreach (object[] row in rows)
                {
                    if (row[i] is decimal) scales[i] = Math.Max(scales[i], (byte)((decimal.GetBits((decimal)row[i])[3] >> 16) & 0xFF));
                }
            }

            reply.Add(token(0x81, w =>
            {
                w.Write((ushort)cnt);
                for (int i = 0; i < cnt; i++)
                {
                    // Every column is sent with user type 0 and only the nullable flag, and its
                    // type comes from the .NET field type rather than from a declared SQL type as
                    // SQL Server reports it.
                    w.Write(0);
                    w.Write((ushort)0x0001);
                    writeTypeInfo(w, types[i], scales[i]);
                    bVarchar(w, reader.GetName(i));
                }
            }, false));

            foreach (object[] row in rows)
            {
                reply.Add(token(0xD1, w =>
                {
                    for (int i = 0; i < cnt; i++) writeValue(w, types[i], scales[i], row[i]);
                }, false));
            }
            reply.Add(done(DONE_MORE | DONE_COUNT, 0xC1, rows.Count));
        }

        //nvarchar, int, bigint, decimal, float, datetime, bit (그 외는 nvarchar)
        static void writeTypeInfo(BinaryWriter w, Type t, byte scale)
        {
            // Types outside this list, such as Guid, go out as nvarchar(max) text. smallint is
            // widened to int, and decimal always claims precision 38 with the scale taken from the
            // values. SQL Server reports each column's declared type, precision and scale.
            if (t == typeof(short) || t == typeof(int)) { w.Write((byte)0x26); w.Write((byte)4); }
            else if (t == typeof(long)) { w.Write((byte)0x26); w.Write((byte)8); }
            else if (t == typeof(decimal)) { w.Write((byte)0x6A); w.Write((byte)17); w.Write((byte)38); w.Write(scale); }
            else if (t == typeof(double) || t == typeof(float)) { w.Write((byte)0x6D); w.Write((byte)8); }
            else if (t == typeof(DateTime)) { w.Write((byte)0x6F); w.Write((byte)8); }
            else if (t == typeof(bool)) { w.Write((byte)0x68); w.Write((byte)1); }
            else { w.Write((byte)0xE7); w.Write((ushort)0xFFFF); w.Write(collation); }
        }

        static void writeValue(BinaryWriter w, Type t, byte scale, object v)
        {
            bool isNull = v == null || v is DBNull;
            if (t == typeof(short) || t == typeof(int))
            {
                if (isNull) w.Write((byte)0); else { w.Write((byte)4); w.Write(Convert.ToInt32(v)); }
            }
            else if (t == typeof(long))
            {
                if (isNull) w.Write((byte)0); else { w.Write((byte)8); w.Write((long)v); }
            }
            else if (t == typeof(decimal))
            {
                if (isNull) { w.Write((byte)0); return; }
                int[] bits = decimal.GetBits((decimal)v);
                BigInteger mantissa = ((BigInteger)(uint)bits[2] << 64) | ((BigInteger)(uint)bits[1] << 32) | (uint)bits[0];
                mantissa *= BigInteger.Pow(10, scale - ((bits[3] >> 16) & 0xFF));
                byte[] mag = new byte[16];
                byte[] le = mantissa.ToByteArray();
                Buffer.BlockCopy(le, 0, mag, 0, Math.Min(le.Length, 16));
                w.Write((byte)17);
                w.Write((byte)(bits[3] < 0 ? 0 : 1));
                w.Write(mag);
            }
            else if (t == typeof(double) || t == typeof(float))
            {
                if (isNull) w.Write((byte)0); else { w.Write((byte)8); w.Write(Convert.ToDouble(v)); }
            }
            else if (t == typeof(DateTime))
            {
                if (isNull) { w.Write((byte)0); return; }
                DateTime d = (DateTime)v;
                w.Write((byte)8);
                w.Write((int)(d.Date - sqlBaseDate).TotalDays);
                w.Write((uint)Math.Round(d.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond));
            }
            else if (t == typeof(bool))
            {
                if (isNull) w.Write((byte)0); else { w.Write((byte)1); w.Write((byte)((bool)v ? 1 : 0)); }
            }
            else
            {
                //PLP (nvarchar(max))
                if (isNull) { w.Write(ulong.MaxValue); return; }
                byte[] s = Encoding.Unicode.GetBytes(Convert.ToString(v, CultureInfo.InvariantCulture));
                w.Write((ulong)s.Length);
                if (s.Length > 0) { w.Write(s.Length); w.Write(s); }
                w.Write(0);
            }
        }
        #endregion
    }

    //프로그램이 보내는 T-SQL 중 PostgreSQL과 다른 부분만 바꿈
    static class SqlRewriter
    {
        static readonly Regex literal = new Regex("'(?:[^']|'')*'");
        static readonly Regex bracket = new Regex(@"\[([^\]]*)\]");
        static readonly Regex threePart = new Regex(@"(""[^""]+""|\w+)\s*\.\s*(""dbo""|dbo)\s*\.", RegexOptions.IgnoreCase);
        static readonly Regex dboPrefix = new Regex(@"(?<![\w"".])(""dbo""|dbo)\s*\.", RegexOptions.IgnoreCase);
        static readonly Regex use = new Regex(@"^(\s*)use\s+(""[^""]+""|\w+)\s*;?", RegexOptions.IgnoreCase | RegexOptions.Multiline);
        static readonly Regex identityInsert = new Regex(@"set\s+identity_insert\s+[^\s;]+\s+(on|off)\s*;?", RegexOptions.IgnoreCase);

        public static string rewrite(string sql)
        {
            //문자열 리터럴은 바꾸지 않도록 잠시 빼둠
            List<string> literals = new List<string>();
            string code = literal.Replace(sql, m => { literals.Add(m.Value); return "\u0001" + (literals.Count - 1) + "\u0001"; });

            //[Name] -> "name" (SQL Server 이름은 대소문자 구분없음)
            code = bracket.Replace(code, m => "\"" + m.Groups[1].Value.ToLowerInvariant() + "\"");
            //db.dbo.table -> db.table (데이터베이스 = 스키마), dbo.table -> table
            code = threePart.Replace(code, "$1.");
            code = dboPrefix.Replace(code, "");
            //use <db> -> search_path
            code = use.Replace(code, m => m.Groups[1].Value + "set search_path to \"" + m.Groups[2].Value.Trim('"').ToLowerInvariant() + "\";");
            //PostgreSQL은 identity 컬럼에 값을 그대로 넣을 수 있음
            code = identityInsert.Replace(code, "");

            return Regex.Replace(code, "\u0001(\\d+)\u0001", m => literals[int.Parse(m.Groups[1].Value)]);
        }
    }
}
