/*
 * Opens, closes and queries the form's two database sides over MS-SQL or PostgreSQL. Each side's
 * connection is kept in _connFrom/_connTo or _pgconnFrom/_pgconnTo; target "F" means the From side
 * and anything else means To. _localConn and _pgconn are shared working slots that the connect and
 * query methods repoint before use, so the connection a parameterless helper uses depends on the
 * last call that set them. Query helpers return a DataSet or null, non-query helpers return 0 or
 * 9, connects return 0 or a negative code, and failure text is left in _lastDbErrorMessage for
 * callers to log.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;


using Npgsql;
using NpgsqlTypes;

namespace InsMigrationV3
{
    partial class migrationForm
    {
        #region "MS-SQL connect"
        //New Connect String
        public int newConnectMS(string _target, SqlConnection _conn, string _connstr)
        {
            try
            {
                // A passed connection only seeds _localConn briefly; disConnect_M below reassigns
                // it to the stored connection of the side in gubunT.
                if (_conn != null)
                {
                    _localConn = _conn;
                }

                // gubunT must be set before disConnect_M, which picks the side to close from it,
                // and before Open, whose StateChange handler reads it to label the side in the
                // log.
                gubunT = _target;

                // Closes and disposes the previous connection of this side only, so reconnecting
                // From leaves To open and the reverse.
                disConnect_M();

                // An empty string returns -9 after the old connection was already closed, so this
                // side then has no open connection.
                if (string.IsNullOrEmpty(_connstr)) return -9;

                // Either branch creates a new SqlConnection and subscribes the handler before
                // Open, so the transition to Open itself is logged.
                if (_localConn != null && _localConn.State == ConnectionState.Closed)
                {
                    _localConn = new SqlConnection();
                    _localConn.ConnectionString = _connstr;
                    _localConn.StateChange += new StateChangeEventHandler(_conn_StateChange);
                    _localConn.Open();
                }
                else
                {
                    _localConn = new SqlConnection();
                    _localConn.ConnectionString = _connstr;
                    _localConn.StateChange += new StateChangeEventHandler(_conn_StateChange);
                    _localConn.Open();
                }

                // "F" stores the connection on the From side; any other target, including "T",
                // stores it on the To side.
                if(_target=="F")
                {
                    _connFrom = _localConn;
                }
                else
                {
                    _connTo = _localConn;
                }


            }
            catch (Exception ex)
            {
                // Kept for setConMessage, which appends it to the failure log line.
                _lastDbErrorMessage = ex.Message;
                writeLog("MS-SQL Connection Fail (Reason : " + ex.Message + ")");

                if (_localConn.State == ConnectionState.Open)
                {
                    _localConn.Close();
                    _localConn.Dispose();
                }

                // -8 marks a failed open; callers only compare the result with 0.
                return -8;
            }

            return 0;
        }

        /// <summary>
        /// Logs each state change of an MS-SQL connection, with a success line for Open and a
        /// release line for Closed.
        /// </summary>
        private void _conn_StateChange(object sender, StateChangeEventArgs e)
        {

            // An open side's connection is known by sender; a connection still being opened is not
            // stored yet, so it takes the side of the current connect attempt (gubunT).
            if (sender == _connFrom || (sender != _connTo && gubunT == "F"))
            {
                // gubunName stays set after the event and is reused in the query helpers' error
                // messages.
                gubunName = "From";
            }
            else
            {
                gubunName = "To";
            }


            writeLog("MS-SQL(" + gubunName + ") Connection 상태 : " + e.CurrentState);

            if (e.CurrentState == ConnectionState.Open)
            {
                writeLog("MS-SQL(" + gubunName + ") 접속 성공");
            }
            else
                if (e.CurrentState == ConnectionState.Closed)
            {
                writeLog("MS-SQL(" + gubunName + ") 접속 해제)");
            }


        }

        /// <summary>
        /// Closes and disposes the stored connection of the side named by gubunT; the field keeps
        /// referring to the disposed object.
        /// </summary>
        public void disConnect_M()
        {

            if (gubunT == "F")
            {
                // Overwrites _localConn, so whatever it held before this call is replaced.
                _localConn = _connFrom;
            }
            else
            {
                _localConn = _connTo;
            }

            // Only an open connection is closed; a closed or null one is left as it is.
            if (_localConn != null && _localConn.State == ConnectionState.Open)
            {
                _localConn.Close();
                _localConn.Dispose();
            }
        }

        //mssql Query실행 후 DataTable Return
        public DataSet MSsqlQueryExec(SqlConnection _conn, string query)
        {
            // Also repoints the shared _localConn, so ExecuteNonQuery(string) afterwards runs on
            // the connection last queried here.
            _localConn = _conn;

            DataSet myDataset = new DataSet();
            SqlDataAdapter myDataAdapter = new SqlDataAdapter();
            SqlCommand myCommand = _localConn.CreateCommand();

            try
            {
                // A closed connection returns null with a message; gubunName names the side of the
                // last state change, which need not be _conn.
                if (_localConn.State == ConnectionState.Open)
                {
                    myCommand.Connection = _localConn;
                    myCommand.CommandText = query;
                    // 180-second command timeout, the same as the non-query helpers.
                    myCommand.CommandTimeout = 180;
                    myDataAdapter.SelectCommand = myCommand;
                    // Fill adds one DataTable per result set; callers read only Tables[0].
                    myDataAdapter.Fill(myDataset);
                }
                else
                {
                    _lastDbErrorMessage = "MS-SQL(" + gubunName + ") Database 접속이 실패하였습니다.";
                    return null;
                }

            }
            catch (SqlException ex)
            {
                // Only SqlException is caught here; other exceptions reach the caller.
                _lastDbErrorMessage = "MS-SQL(" + gubunName + ") Database 조회실패 | Query  : " + query + ex.Message;
                return null;
            }

            return myDataset;
        }

        /// <summary>
        /// Runs one statement batch on _localConn inside its own transaction, committed after
        /// success; returns 0, or 9 with _lastDbErrorMessage set.
        /// </summary>
        public int ExecuteNonQuery(string szQuery)
        {
            System.Data.Common.DbCommand cmd = null;

            try
            {
                if (_localConn.State == ConnectionState.Open)
                {
                    cmd = _localConn.CreateCommand();
                    cmd.Transaction = _localConn.BeginTransaction();
                    cmd.Connection = _localConn;
                    cmd.CommandTimeout = 180;
                    cmd.CommandText = szQuery;
                    cmd.ExecuteNonQuery();
                    cmd.Transaction.Commit();

                    return 0;
                }
                else
                {
                    _lastDbErrorMessage = "MS-SQL(" + gubunName + ") Database 접속이 실패하였습니다.";
                    return 9;
                }

            }
            catch (Exception ex)
            {
                // The rollback is attempted only when a command and transaction exist, since cmd
                // stays null if CreateCommand failed.
                if (cmd != null && cmd.Transaction != null) cmd.Transaction.Rollback();
                _lastDbErrorMessage = "MS-SQL(" + gubunName + ") Database 실행실패 | Query  : " + szQuery + ex.Message;
                return 9;
            }

        }

        /// <summary>
        /// Same as the overload above but on an explicit connection; btnRun_Click sends the whole
        /// generated script here, so it commits or rolls back as one transaction.
        /// </summary>
        public int ExecuteNonQuery(SqlConnection _conn, string szQuery)
        {
            System.Data.Common.DbCommand cmd = null;

            try
            {
                if (_conn.State == ConnectionState.Open)
                {
                    cmd = _conn.CreateCommand();
                    cmd.Transaction = _conn.BeginTransaction();
                    cmd.Connection = _conn;
                    cmd.CommandTimeout = 180;
                    cmd.CommandText = szQuery;
                    cmd.ExecuteNonQuery();
                    cmd.Transaction.Commit();

                    return 0;
                }
                else
                {
                    _lastDbErrorMessage = "MS-SQL(" + gubunName + ") Database 접속이 실패하였습니다.";
                    return 9;
                }

            }
            catch (SqlException ex)
            {
                // Only SqlException is caught; other exceptions propagate to btnRun_Click's own
                // catch.
                if (cmd.Transaction != null) cmd.Transaction.Rollback();
                _lastDbErrorMessage = "MS-SQL(" + gubunName + ") Database 실행실패 " + ex.Message;
                return 9;
            }

        }
        #endregion


        #region "PostgreSQL connect"
        /// <summary>
        /// _target "F" or "T": that side's earlier PostgreSQL connection is closed first and the
        /// new one is kept in _pgconnFrom or _pgconnTo, so the other side stays connected.
        /// </summary>
        public int newConnectPG(string _target, string _connstr)
        {
            try
            {
                // Points _pgconn at this side's previous connection so that disConnect_P closes
                // that one and not the other side's.
                _pgconn = (_target == "F") ? _pgconnFrom : _pgconnTo;
                disConnect_P();

                _pgconn = new NpgsqlConnection();
                _pgconn.ConnectionString = _connstr;
                // Subscribed before Open so the opening transition is logged.
                _pgconn.StateChange += new StateChangeEventHandler(_pgconn_StateChange);
                _pgconn.Open();

                // Only a successful Open reaches this line, so a failed attempt stores nothing on
                // either side field.
                if (_target == "F") _pgconnFrom = _pgconn; else _pgconnTo = _pgconn;
            }
            catch (Exception ex)
            {
                // -1 marks failure; the caller then logs _lastDbErrorMessage through
                // setConMessage.
                _lastDbErrorMessage = ex.Message;

                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Logs PostgreSQL state changes without naming the side.
        /// </summary>
        private void _pgconn_StateChange(object sender, StateChangeEventArgs e)
        {
            writeLog("PostgreSQL Connection 상태 : " + e.CurrentState);

            if (e.CurrentState == ConnectionState.Open)
            {
                writeLog("PostgreSQL 접속 성공");
            }
            else
                if (e.CurrentState == ConnectionState.Closed)
            {
                writeLog("PostgreSQL 접속 해제");
            }
        }



        //postgre 비조회성 쿼리 실행시
        public int pgSQLExecuteNonQuery(string _query)
        {
            // Runs on _pgconn, whichever side Execute or newConnectPG last selected; a closed
            // connection logs and returns 9 without setting _lastDbErrorMessage.
            try
            {
                if (_pgconn.State == ConnectionState.Open)
                {
                    using (Npgsql.NpgsqlCommand com = new Npgsql.NpgsqlCommand())
                    {
                        com.Connection = _pgconn;
                        com.CommandText = _query;
                        com.ExecuteNonQuery();
                        return 0;
                    }
                }
                else
                {
                    writeLog("PostgreSQL Database 접속안됨.");

                    return 9;
                }

            }
            catch (Npgsql.NpgsqlException ex)
            {
                _lastDbErrorMessage = ex.Message;

                writeLog("PostgreSQL 실행Error  : " + _query);

                return 9;
            }
        }

        /// <summary>
        /// Fills a DataSet from _pgconn; Execute sets _pgconn to the requested side just before
        /// calling this.
        /// </summary>
        public DataSet pgSQLExecuteQuery(string _query)
        {

            DataSet ds = new DataSet();

            try
            {
                if (_pgconn.State == ConnectionState.Open)
                {
                    NpgsqlDataAdapter da = new NpgsqlDataAdapter(_query, _pgconn);
                    da.Fill(ds);
                }
                else
                {
                    _lastDbErrorMessage = "PostgreSQL Database 접속안됨.";
                    return null;
                }

            }
            catch (Npgsql.NpgsqlException ex)
            {
                _lastDbErrorMessage = "PostgreSQL Database 조회실패 - Query" + _query + ex.Message;
                return null;
            }

            return ds;
        }

        /// <summary>
        /// Runs the query through a data adapter and discards the rows; only 0 or 9 is returned,
        /// which postgreExecute uses per statement.
        /// </summary>
        public int pgSQLExecuteQuery(NpgsqlConnection _pgcon, string _query)
        {
            DataSet ds = new DataSet();

            try
            {
                if (_pgcon.State == ConnectionState.Open)
                {

                    using (Npgsql.NpgsqlCommand com = new Npgsql.NpgsqlCommand())
                    {
                        com.Connection = _pgcon;
                        com.CommandText = _query;

                        NpgsqlDataAdapter da = new NpgsqlDataAdapter(com);
                        da.Fill(ds);
                    }
                    return 0;
                }
                else
                {
                    _lastDbErrorMessage = "PostgreSQL Database 접속안됨.";
                    return 9;
                }

            }
            catch (Npgsql.NpgsqlException ex)
            {
                _lastDbErrorMessage = "PostgreSQL Database 조회실패 - Query" + _query + ex.Message;
                return 9;
            }
        }


        /// <summary>
        /// Closes and disposes _pgconn only when it is open; the field is not cleared.
        /// </summary>
        public void disConnect_P()
        {

            if (_pgconn != null && _pgconn.State == ConnectionState.Open)
            {
                _pgconn.Close();
                _pgconn.Dispose();
            }
        }

        #endregion
    }




}
