/*
 * Main window of a tool that moves table data between MS-SQL and PostgreSQL databases by
 * generating and optionally running INSERT scripts. The user connects a From and a To side; query
 * generation reads the From table list, keeps names found in useTableQuery's list, lets the
 * selTable dialog fill selTableList, counts each table's rows and writes per-table SQL into
 * tbQuery through getQuery and getQueryString. Run sends that text to an MS-SQL To side, and the
 * count buttons compare row counts per table through compareTable dialogs. Shared state across
 * handlers is the db kind strings "M"/"P"/empty, the connected flags, AsisTableList, selTableList
 * and runQuery; Execute routes every read to the right engine and side.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

using System.Drawing;

using Npgsql;
using NpgsqlTypes;

namespace InsMigrationV3
{
    public partial class migrationForm : Form
    {
        /// <summary>
        /// Shown in the window title by the constructor.
        /// </summary>
        protected string _version = "1.6.4";
        /// <summary>
        /// Stored by newConnectMS for the From side; replaced on each successful connect.
        /// </summary>
        protected SqlConnection _connFrom;
        protected SqlConnection _connTo;
        /// <summary>
        /// Working slot reassigned by the MS-SQL connect and query helpers.
        /// </summary>
        private SqlConnection _localConn;
        /// <summary>
        /// PostgreSQL connection used by the parameterless PostgreSQL helpers; Execute and
        /// newConnectPG repoint it to one side.
        /// </summary>
        protected NpgsqlConnection _pgconn;
        protected NpgsqlConnection _pgconnFrom;
        protected NpgsqlConnection _pgconnTo;

        /// <summary>
        /// Rebuilt from the text boxes on each connect click.
        /// </summary>
        public string constring_F;
        public string constring_T;
        public string backUpTables = string.Empty;

        /// <summary>
        /// Set only by setConMessage: true after a successful connect, false after a failed one.
        /// </summary>
        public bool fromDbCon = false;
        /// <summary>
        /// "M" or "P" after a successful From connect, empty after a failed one; compared with the
        /// combo value to color the button.
        /// </summary>
        public string fromDbKind = string.Empty;

        public bool toDbCon = false;
        public string toDbKind = string.Empty;

        public string _lastErrorMessage = string.Empty;
        /// <summary>
        /// Filled by the database helpers on failure and appended to log lines; it is not cleared
        /// after a later success.
        /// </summary>
        public string _lastDbErrorMessage = string.Empty;

        public Utility _util;
        public useTableQuery _use;

        public compareTable cp;

        /// <summary>
        /// One column tableName; null until query generation or the From count fills it, and
        /// btnDataCheck refuses to run while it is null.
        /// </summary>
        public DataTable AsisTableList;

        //ToBe 선택된 리스트
        public DataTable selTableList = new DataTable();

        //Query 생성을 위한 String Builder
        public StringBuilder sInsertQuery = new StringBuilder();

        //Query Run유무
        bool runQuery = false;

        //임시
        public bool chkFileBackUp2 = false;
        /// <summary>
        /// With chkFileBackUp2, copied onto the truncate and backup check boxes in getCount after
        /// the comparison dialog returns OK.
        /// </summary>
        public bool chkTruncate2 = false;

        /// <summary>
        /// Progress counters: the timer adds one to prgcnt each second and getQuery also sets it to
        /// the current table number; prgallcnt is the table count.
        /// </summary>
        int prgcnt = 0;
        int prgallcnt = 0;
        /// <summary>
        /// Row count above which a table may get one INSERT ... SELECT statement instead of per-row
        /// inserts; Ctrl+Shift+C lowers it to 3000.
        /// </summary>
        int bigcnt = 5000;

        /// <summary>
        /// Side label set by the MS-SQL StateChange handler and reused in error messages.
        /// </summary>
        string gubunName = string.Empty;
        /// <summary>
        /// Side ("F" or other) of the MS-SQL connect in progress.
        /// </summary>
        string gubunT = string.Empty;

        public migrationForm()
        {
            InitializeComponent();
            this.Text = "InsMigration Ver " + _version;

            _util = new Utility();
            _use = new useTableQuery();

        }

        //Load된 후 초기값 세팅
        private void migrationForm_Load(object sender, EventArgs e)
        {
            // setBasicScr writes the MS-SQL defaults into both sides after the combos have their
            // data.
            setComboData();
            setBasicScr();

            // Builds the INSERT template with {table_name}, {columns} and {datas} placeholders
            // joined by tabs; getQueryString fills a copy per row and trims it, e.g. "INSERT INTO
            // t (\t[a]\t) VALUES (\t1\t);" with the final tab removed.
            sInsertQuery.Append("INSERT INTO {table_name} (")
                        .Append("\t");
            sInsertQuery.Append("{columns}")
                          .Append("\t");
            sInsertQuery.Append(") VALUES (")
                        .Append("\t");
            sInsertQuery.Append("{datas}")
                        .Append("\t");
            sInsertQuery.Append(")")
                        .Append(";\t");

            pgBar.Visible = false;

            // Both options start checked; btnToCon_Click may later turn chkAllTable off.
            chkAllTable.Checked = true;
            chkFileBackup.Checked = true;

            // Keeps the label in step with bigcnt at load; the hotkey does not update it.
            chkAllTable.Text = "대량건수테이블 자동구문적용(" + bigcnt.ToString() + "건)";

            // One tick per second once getQuery starts the timer.
            timer1.Tick += Timer1_Tick;
            timer1.Interval = 1000;

        }

        //시간 Tick
        private void Timer1_Tick(object sender, EventArgs e)
        {
            // Each tick raises prgcnt and moves the bar to prgcnt*2 percent; e.g. with 10 tables
            // the 11th tick disables the timer, and with 60 tables tick 51 gives 102 and leaves
            // the bar as is.
            if (timer1.Enabled == true)
            {

                prgcnt++;
                if (prgcnt > prgallcnt)
                {
                    timer1.Enabled = false;
                }
                else
                {
                    int uppos = prgcnt * 2;
                    if (uppos > 100)
                    {
                        return;
                    }

                    pgBar.Step = 2;
                    pgBar.Value = uppos;

                }


            }

        }

        #region "setFunction"
        //Database MS<->PostgreSQL 콤보박스 데이터셋팅
        public void setComboData()
        {
            // Each pair is a display name and a kind code; "M" and "P" are the codes the whole
            // form tests.
            string[][] data = { new string[] { "MS-SQL", "M" }, new string[] { "PostgreSQL", "P" } };

            // The table has key and value columns, bound below as display and value members.
            DataTable dbNameT = _util.ArrayToDataTable(data);
            // Separate copies give each combo its own binding, so changing one side's selection
            // does not move the other.
            DataTable dbName = dbNameT.Copy();
            DataTable dbName2 = dbNameT.Copy();

            cbFrom구분.DataSource = dbName;
            cbFrom구분.DisplayMember = "key";
            cbFrom구분.ValueMember = "value";
            cbFrom구분.SelectedIndex = 0;

            cbTo구분.DataSource = dbName2;
            cbTo구분.DisplayMember = "key";
            cbTo구분.ValueMember = "value";
            cbTo구분.SelectedIndex = 0;
        }

        //basicConnect
        public void setBasicScr()
        {
            // Resets both sides to MS-SQL and fills the From and To fields with their default
            // connection values.
            cbFrom구분.SelectedIndex = 0;
            cbTo구분.SelectedIndex = 0;

            tbFromIP.Text = "127.0.0.1";
            tbFromPort.Text = "3433";
            tbFromDBName.Text = "DZICUBE";
            tbFromID.Text = "dzicube";
            tbFromPW.Text = "<dzicube-password>";

            tbToIP.Text = "localhost";
            tbToPort.Text = "3433";
            tbToDBName.Text = "insidebankdb";
            tbToID.Text = "insuser";
            tbToPW.Text = "<insuser-password>";
        }

        //From DB구분 변경시 기본 접속정보 셋팅
        private void cbFrom구분_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Refills the From fields with the defaults for the chosen kind, then colors the
            // connect button.
            if (cbFrom구분.SelectedValue.ToString() == "P")
            {
                tbFromIP.Text = "127.0.0.1";
                tbFromPort.Text = "5432";
                tbFromDBName.Text = "insidebankdb";
                tbFromID.Text = "insuser";
                tbFromPW.Text = "<insuser-password>";
            }
            else if (cbFrom구분.SelectedValue.ToString() == "M")
            {
                tbFromIP.Text = "127.0.0.1";
                tbFromPort.Text = "3433";
                tbFromDBName.Text = "DZICUBE";
                tbFromID.Text = "dzicube";
                tbFromPW.Text = "<dzicube-password>";
            }

            // Gray unless the selected kind equals the kind already connected; a matching
            // PostgreSQL connection shows blue and a matching MS-SQL one red.
            if (fromDbKind != cbFrom구분.SelectedValue.ToString() || fromDbKind == "")
            {
                btnFromCon.BackColor = System.Drawing.Color.LightGray;
                btnFromCon.ForeColor = System.Drawing.Color.Black;
            }
            else
            {
                if (fromDbKind == "P")
                {
                    btnFromCon.BackColor = System.Drawing.Color.MediumBlue;
                    btnFromCon.ForeColor = System.Drawing.Color.White;
                }
                else
                {
                    btnFromCon.BackColor = System.Drawing.Color.Red;
                    btnFromCon.ForeColor = System.Drawing.Color.White;
                }
            }
        }

        //To DB구분 변경시 기본 접속정보 셋팅
        private void cbTo구분_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same as the From handler for the To side; the MS-SQL defaults here keep the
            // PostgreSQL database name and user.
            if (cbTo구분.SelectedValue.ToString() == "P")
            {
                tbToIP.Text = "127.0.0.1";
                tbToPort.Text = "5432";
                tbToDBName.Text = "insidebankdb";
                tbToID.Text = "insuser";
                tbToPW.Text = "<insuser-password>";
            }
            else if (cbTo구분.SelectedValue.ToString() == "M")
            {
                tbToIP.Text = "127.0.0.1";
                tbToPort.Text = "3433";
                tbToDBName.Text = "insidebankdb";
                tbToID.Text = "insuser";
                tbToPW.Text = "<insuser-password>";
            }

            // Gray unless the selection matches the connected To kind; blue for PostgreSQL, red
            // for MS-SQL.
            if (toDbKind != cbTo구분.SelectedValue.ToString() || toDbKind == "")
            {
                btnToCon.BackColor = System.Drawing.Color.LightGray;
                btnToCon.ForeColor = System.Drawing.Color.Black;
            }
            else
            {
                if (toDbKind == "P")
                {
                    btnToCon.BackColor = System.Drawing.Color.MediumBlue;
                    btnToCon.ForeColor = System.Drawing.Color.White;
                }
                else
                {
                    btnToCon.BackColor = System.Drawing.Color.Red;
                    btnToCon.ForeColor = System.Drawing.Color.White;
                }
            }
        }
        #endregion

        #region "BtnEvent"
        //From-Database Connection
        private void btnFromCon_Click(object sender, EventArgs e)
        {
            // Connects the From side with the selected kind, then records the result through
            // setConMessage, fromDbKind and the button color.
            string gubun = cbFrom구분.SelectedValue.ToString();

            int result = 0;

            //From 정보입력체크
            if (string.IsNullOrEmpty(tbFromIP.Text) || string.IsNullOrEmpty(tbFromPort.Text) || string.IsNullOrEmpty(tbFromID.Text) || string.IsNullOrEmpty(tbFromPW.Text))
            {
                // The database name is not part of this check, so an empty name still reaches the
                // connect call.
                MessageBox.Show("[From]접속에 필요한 정보가 입력되지 않았습니다.");
                return;
            }

            //PostgreSQL Connection
            if (gubun.Equals("P"))
            {
                // Npgsql key=value form, with host and port as separate keys.
                constring_F = "User ID=" + tbFromID.Text + ";Password=" + tbFromPW.Text + ";Host=" + tbFromIP.Text + ";Port=" + tbFromPort.Text + ";Database=" + tbFromDBName.Text + ";";

                result = newConnectPG("F", constring_F);

                if (result == 0)
                {
                    setConMessage("F", "PostgreSQL", "S");
                    fromDbKind = "P";
                    btnFromCon.BackColor = System.Drawing.Color.MediumBlue;
                    btnFromCon.ForeColor = System.Drawing.Color.White;
                }
                else
                {
                    setConMessage("F", "PostgreSQL", "C");
                    fromDbKind = string.Empty;
                    btnFromCon.BackColor = System.Drawing.Color.LightGray;
                    btnFromCon.ForeColor = System.Drawing.Color.Black;
                }

            }
            //MS-SQL Connection
            else if (gubun.Equals("M"))
            {
                constring_F = @"Data Source=" + tbFromIP.Text + "," + tbFromPort.Text + ";Database=" + tbFromDBName.Text + ";UID=" + tbFromID.Text + ";PWD=" + tbFromPW.Text + ";Connection Timeout=3600";

                // Passes the current From connection; newConnectMS closes it and stores the new
                // one back in _connFrom.
                result = newConnectMS("F", _connFrom, constring_F);

                if (result == 0)
                {
                    setConMessage("F", "MS-SQL", "S");
                    fromDbKind = "M";
                    btnFromCon.BackColor = System.Drawing.Color.Red;
                    btnFromCon.ForeColor = System.Drawing.Color.White;
                }
                else
                {
                    setConMessage("F", "MS-SQL", "C");
                    fromDbKind = string.Empty;
                    btnFromCon.BackColor = System.Drawing.Color.LightGray;
                    btnFromCon.ForeColor = System.Drawing.Color.Black;
                }

            }
        }

        //To-Database Connect
        private void btnToCon_Click(object sender, EventArgs e)
        {
            // Connects the To side the same way as btnFromCon_Click, then adjusts chkAllTable.
            string gubun = cbTo구분.SelectedValue.ToString();

            int result = 0;

            //To 정보입력체크
            if (gubun != "L")
            {
                if (string.IsNullOrEmpty(tbToIP.Text) || string.IsNullOrEmpty(tbToPort.Text) || string.IsNullOrEmpty(tbToID.Text) || string.IsNullOrEmpty(tbToPW.Text))
                {
                    MessageBox.Show("[To]접속에 필요한 정보가 입력되지 않았습니다."); return;
                }
            }

            //PostgreSQL Connection
            if (gubun.Equals("P"))
            {
                // Same Npgsql string layout as the From side.
                constring_T = "User ID=" + tbToID.Text + ";Password=" + tbToPW.Text + ";Host=" + tbToIP.Text + ";Port=" + tbToPort.Text + ";Database=" + tbToDBName.Text + ";";

                result = newConnectPG("T", constring_T);

                if (result == 0)
                {
                    setConMessage("T", "PostgreSQL", "S");
                    toDbKind = "P";
                    btnToCon.BackColor = System.Drawing.Color.MediumBlue;
                    btnToCon.ForeColor = System.Drawing.Color.White;
                }
                else
                {
                    setConMessage("T", "PostgreSQL", "C");
                    toDbKind = string.Empty;
                    btnToCon.BackColor = System.Drawing.Color.LightGray;
                    btnToCon.ForeColor = System.Drawing.Color.Black;
                }

            }
            //MS-SQL Connection
            else if (gubun.Equals("M"))
            {
                constring_T = @"Data Source=" + tbToIP.Text + "," + tbToPort.Text + ";Database=" + tbToDBName.Text + ";UID=" + tbToID.Text + ";PWD=" + tbToPW.Text + ";Connection Timeout=3600";

                // newConnectMS stores the new connection in _connTo.
                result = newConnectMS("T", _connTo, constring_T);

                if (result == 0)
                {
                    setConMessage("T", "MS-SQL", "S");
                    toDbKind = "M";
                    btnToCon.BackColor = System.Drawing.Color.Red;
                    btnToCon.ForeColor = System.Drawing.Color.White;
                }
                else
                {
                    setConMessage("T", "MS-SQL", "C");
                    toDbKind = string.Empty;
                    btnToCon.BackColor = System.Drawing.Color.LightGray;
                    btnToCon.ForeColor = System.Drawing.Color.Black;
                }

            }

            //To Connect 시 MS-SQL -> PostgreSQL 변경체크 시 AllTable셋팅
            if (fromDbKind != "" && fromDbKind != toDbKind)
            {
                // When From is connected and the kinds differ (e.g. From "M", To "P") the bulk
                // option is forced off, because its INSERT ... SELECT reads a bracketed three-part
                // MS-SQL name; an unconnected From (empty) re-enables it.
                chkAllTable.Checked = false;
                chkAllTable.Enabled = false;
            }
            else
            {
                chkAllTable.Checked = true;
                chkAllTable.Enabled = true;
            }

        }

        /// <summary>
        /// gbn is "F" or "T" and constat is "S" on success; a failure appends the last DB error to
        /// the log and clears fromDbCon or toDbCon, since that side's earlier connection is closed.
        /// </summary>
        public void setConMessage(string gbn, string dbType, string constat)
        {
            // E.g. a failed connect with error text "x" logs "접속실패(x)"; the flag of the other side
            // is left alone.
            string constr = "접속실패";

            if (constat == "S") { constr = "접속성공"; }
            else { if (!string.IsNullOrEmpty(_lastDbErrorMessage)) constr += "(" + _lastDbErrorMessage + ")"; }

            if (gbn == "F")
            {
                writeLog("From접속정보 : " + dbType + " " + constr);
                fromDbCon = (constat == "S");
            }
            if (gbn == "T")
            {
                writeLog("To접속정보 : " + dbType + " " + constr);
                toDbCon = (constat == "S");

            }

        }
        #endregion

        //작업Log 출력
        public void writeLog(string _str)
        {
            // Appends a timestamped line to the status box; getTableCount runs on a worker thread
            // and reaches this through Invoke.
            tbStatus.AppendText("[" + DateTime.Now.ToString() + "]" + _str + "\r\n");
        }

        //생성된 Query 출력
        public void writeQuery(string _str)
        {
            // Each query block is followed by a blank line.
            tbQuery.AppendText(_str + "\r\n\r\n");
        }

        //마이그레이션할 Query생성
        private void btnMakeQuery_Click(object sender, EventArgs e)
        {
            // Lists migratable From tables, lets the user pick some, counts their rows and starts
            // getQuery.
            try
            {

                // Only the From side must be connected; the To kind still shapes the generated
                // SQL.
                if (!fromDbCon)
                {
                    MessageBox.Show("쿼리를 생성할 From Database가 접속되지 않았습니다.");
                    return;
                }

                //매핑테이블
                DataTable tbMapp = new DataTable();
                //생성테이블
                DataTable mkTable = new DataTable();

                string selQuery = string.Empty;

                DataSet ds = new DataSet();

                // The listing query's result is used through its t_name and t_size columns, and
                // its first column holds the table name.
                selQuery = _use.getTableList(fromDbKind);
                ds = Execute(fromDbKind, selQuery, "f");

                // A failed listing leaves tbMapp empty, so no table qualifies and the dialog gets
                // an empty list.
                if (ds != null)
                {
                    tbMapp = ds.Tables[0];

                    foreach (DataRow dr in tbMapp.Rows)
                    {
                        // Delete only marks these filled rows as deleted, so the enumeration
                        // continues, and Select below leaves them out.
                        if (dr["t_size"].ToString() == "0")
                        {
                            dr.Delete();
                        }
                    }
                }



                //마이그레이션 대상테이블 리스트
                var tables = _use.mAllTables;

                // Keeps the order of useTableQuery's list and only names present in the listing
                // with a nonzero size.
                mkTable = new DataTable();
                mkTable.Columns.Add("tableName");

                for (int i = 0; i < tables.Length; i++)
                {
                    // DataTable.Select compares strings case-insensitively by default, so a
                    // listing name in other letter case still matches.
                    DataRow[] dr = tbMapp.Select("t_name = '" + tables[i] + "'");

                    if (dr.Length > 0)
                    {
                        DataRow rk = mkTable.NewRow();
                        rk["tableName"] = dr[0][0].ToString();
                        mkTable.Rows.Add(rk);
                    }
                }

                //마이그레이션 대상Table가져옴
                AsisTableList = mkTable.Copy();
                // Cleared before the dialog, which receives the list and this form; the rows in
                // selTableList afterwards are what gets processed.
                selTableList.Clear();
                writeLog("마이그레이션 대상테이블수 : " + mkTable.Rows.Count.ToString());

                selTable seltree = new selTable(AsisTableList, this);

                DialogResult diaresult = seltree.ShowDialog();

                // Any result other than OK ends the job without generating SQL.
                if (diaresult != DialogResult.OK)
                {
                    writeLog("마이그레이션 작업이 취소되었습니다.");
                    return;
                }


                // Added once; counts are stored as text and parsed again in getQuery.
                if (!selTableList.Columns.Contains("datacnt"))
                {
                    selTableList.Columns.Add("datacnt");
                }

                for (int i = 0; i < selTableList.Rows.Count; i++)
                {
                    DataSet cktable = new DataSet();
                    string cktableqry = "select count(*) as fromcnt from " + selTableList.Rows[i]["tableName"].ToString();
                    cktable = Execute(fromDbKind, cktableqry, "f");

                    // A failed count stores "0", which keeps that table on the per-row path.
                    if ((cktable == null) || (cktable.Tables[0] == null))
                    {
                        selTableList.Rows[i]["datacnt"] = "0";
                    }
                    else
                    {
                        selTableList.Rows[i]["datacnt"] = cktable.Tables[0].Rows[0]["fromcnt"].ToString();
                    }

                }


                // Clears both text boxes, then getQuery runs asynchronously and this handler
                // returns at its first await.
                initializeForm();
                getQuery(selTableList);




            }
            catch (Exception ex)
            {
                writeLog("Query 생성시 오류가 발생하였습니다. " + ex.Message + "\r\nDB오류 : " + _lastDbErrorMessage);
            }

        }

        //Query 생성
        public async void getQuery(DataTable _asdt)
        {
            //테이블별 insert건수만큼 select쿼리생성
            string inqry = string.Empty;
            // Builds the script table by table on the UI thread, moving each per-row SELECT and
            // string build onto a worker task so the window stays responsive.
            string runqry = string.Empty;

            try
            {
                // Blocks initializeForm and the count comparison while generation runs.
                runQuery = true;
                prgallcnt = _asdt.Rows.Count;
                timer1.Start();

                if (toDbKind == "M")
                {
                    // An MS-SQL target script starts by switching to the To database name.
                    writeQuery("use " + tbToDBName.Text.Trim());
                }

                bool bigprc = false;
                for (int i = 0; i < _asdt.Rows.Count; i++)
                {
                    bigprc = false;

                    string asTableName = _asdt.Rows[i][0].ToString().Trim();

                    // Bulk path: with the option on, a table outside the six excluded names whose
                    // count exceeds bigcnt gets one INSERT ... SELECT; e.g. with 5000, a count of
                    // 12000 is bulk and 5000 is not.
                    if (chkAllTable.Checked)
                    {
                        if (!equalString(asTableName, "GKSNET_CARD_BUY") && !equalString(asTableName, "GTRAN_EXEC_DTL") && !equalString(asTableName, "GKSNET_CARD_APPR") && !equalString(asTableName, "GKSNET_CARD_BILL") && !equalString(asTableName, "GKSNET_CARD") && !equalString(asTableName, "GKSNET_CARD_LIMIT"))
                        {
                            // A count that is not a number throws here and ends the whole run
                            // through the catch.
                            if (long.Parse(_asdt.Rows[i]["datacnt"].ToString()) > bigcnt)
                            {
                                inqry = "insert into " + asTableName + " select * from [dzicube].[dbo].[" + asTableName + "];\r\n";

                                bigprc = true;
                            }
                        }

                    }

                    // Between two MS-SQL sides these four tables always take the statement from
                    // cTableQuery, whether or not the bulk option is on.
                    if (fromDbKind == "M" && toDbKind == "M")
                    {
                        if (equalString(asTableName, "gtran_exec_dtl") || equalString(asTableName, "gksnet_card_buy") || equalString(asTableName, "gksnet_card_appr") || equalString(asTableName, "gksnet_card_bill"))
                        {
                            inqry = _use.cTableQuery(asTableName) + "\r\n";
                            bigprc = true;
                        }
                    }

                    //Truncate구문 추가시
                    if (chkTruncate.Checked)
                    {
                        // Prepended to the insert text below when truncate is chosen.
                        runqry = "truncate table " + asTableName + ";";
                    }

                    writeLog("(" + (i + 1) + " / " + _asdt.Rows.Count + ") 번째 마이그레이션 : " + asTableName + " 진행중...");

                    if (!bigprc)
                    {

                        // getQueryString reads the From side and builds every INSERT off the UI
                        // thread; the await brings the result back on the UI thread.
                        Task<string> taskA = Task.Run(() => getQueryString(fromDbKind, asTableName));
                        prgcnt = i + 1;
                        inqry = await taskA;

                    }

                    if (chkTruncate.Checked)
                    {
                        // E.g. truncate on gives "truncate table t;" then the inserts on the next
                        // line.
                        runqry = runqry + "\r\n" + inqry;
                    }
                    else
                    {
                        runqry = inqry;
                    }

                    //Identity존재하는 테이블체크

                    if (toDbKind == "M")
                    {
                        if (equalString(asTableName, "gwelfare_fd_code") || equalString(asTableName, "gmanual_input"))
                        {
                            // These two tables are wrapped in identity_insert on and off so
                            // explicit key values can be inserted on an MS-SQL target.
                            runqry = "set identity_insert " + asTableName.Trim() + " on; \r\n" + runqry + " \r\n set identity_insert " + asTableName.Trim() + " off; ";
                        }
                    }

                    //Insert할 데이터가 없으면 Query생성안함
                    if (string.IsNullOrEmpty(inqry))
                    {
                        // A table with no rows or a failed read writes no block at all, not even
                        // its truncate line.
                        runqry = string.Empty;
                    }

                    writeQuery(runqry);

                    writeLog("(" + (i + 1) + " / " + _asdt.Rows.Count + ") 번째 마이그레이션 : " + asTableName + " 완료!");
                }

            }
            catch (Exception ex)
            {
                // The finally block still runs after this return.
                writeLog("getQuery Async 도중오류가 발생하였습니다. ====>" + ex.Message);
                return;
            }
            finally
            {
                // Runs after success, an error or an exception: clears runQuery, stops the timer
                // and optionally saves the script.
                writeLog("마이그레이션 Query작업이 완료되었습니다.");
                runQuery = false;
                timer1.Stop();

                if (chkFileBackup.Checked)
                {
                    _util.makeFd("C:\\InsMigration");

                    // File name is the local time to milliseconds plus a fixed suffix, so repeated
                    // runs do not overwrite each other.
                    string _filename = DateTime.Now.ToString("yyyyMMddHHmmss.fff") + "_InsideBank.sql";

                    // makeFileText is treated as successful only when it returns 0.
                    int filemakecnt = _util.makeFileText(tbQuery.Text, "C:\\InsMigration", _filename);

                    if (filemakecnt == 0)
                    {
                        writeLog("Query 파일이 정상적으로 생성되었습니다.");
                    }
                    else
                    {
                        writeLog("Query 파일생성중 오류가 발생하였습니다.");
                    }

                }


            }
        }

        //테이블별 데이터 Query 생성
        public string getQueryString(string _conn, string _tableName)
        {
            // Reads every row of one From table and returns one INSERT statement per row joined by
            // CRLF, or an empty string when the read fails, returns no rows or throws.
            try
            {

                string inqry = string.Empty;
                DataSet dataQuery = new DataSet();
                string selquery = "select * from " + _tableName;
                // Always reads the From side, with the engine named by _conn.
                dataQuery = Execute(_conn, selquery, "f");

                // Execute returns null on a failed MS-SQL or PostgreSQL read.
                if (dataQuery == null || dataQuery.Tables[0] == null)
                {
                    return "";
                }

                DataTable _dt = dataQuery.Tables[0];

                //컬럼에 type_dvcd추가
                if (equalString(_tableName, "gksnet_card") || equalString(_tableName, "gksnet_card_buy") || equalString(_tableName, "gksnet_card_appr") || equalString(_tableName, "gksnet_card_bill"))
                {
                    // These four tables get an empty TYPE_DVCD column at the end, filled per row
                    // from CLASS below; the limit table instead renames its CLASS column.
                    if (!_dt.Columns.Contains("TYPE_DVCD")) _dt.Columns.Add("TYPE_DVCD");
                }
                else if (equalString(_tableName, "GKSNET_CARD_LIMIT"))
                {
                    if (_dt.Columns.Contains("CLASS")) _dt.Columns["CLASS"].ColumnName = "TYPE_DVCD";
                }

                var cnt = _dt.Columns.Count;
                StringBuilder sbCol = new StringBuilder();
                // Column list built once per table: plain names for a PostgreSQL target, bracketed
                // names for MS-SQL unless a name already holds "[", e.g. a, b becomes "[a], [b]".
                for (int i = 0; i < cnt; i++)
                {
                    if (i == 0)
                    {
                        if (toDbKind == "P")
                        {
                            sbCol.Append(_dt.Columns[i].ColumnName);
                        }
                        else
                        {
                            if (!_dt.Columns[i].ColumnName.Contains("["))
                            {
                                sbCol.Append("[" + _dt.Columns[i].ColumnName + "]");
                            }
                            else
                            {
                                sbCol.Append(_dt.Columns[i].ColumnName);
                            }
                        }
                    }
                    else
                    {
                        //GONLINE_INFO 테이블 CERT_PATH컬럼 제외
                        if (equalString(_tableName, "GONLINE_INFO") && equalString(_dt.Columns[i].ColumnName, "CERT_PATH"))
                        {

                        }
                        else
                        {
                            if (toDbKind == "P")
                            {
                                sbCol.Append(", ").Append(_dt.Columns[i].ColumnName);
                            }
                            else
                            {
                                if (!_dt.Columns[i].ColumnName.Contains("["))
                                {
                                    sbCol.Append(", ").Append("[" + _dt.Columns[i].ColumnName + "]");
                                }
                                else
                                {
                                    sbCol.Append(", ").Append(_dt.Columns[i].ColumnName);
                                }
                            }
                        }
                    }


                }

                // Value list per row, formatted by each column's .NET type class.
                foreach (DataRow row in _dt.Rows)
                {
                    StringBuilder sbRow = new StringBuilder();
                    string str = string.Empty;
                    string dattype = string.Empty;
                    for (int i = 0; i < cnt; i++)
                    {
                        // GetDatatype_MSToMS sorts the .NET column type into a class: "S" values
                        // are quoted with ' doubled, "N"/"T" empty values and database NULLs
                        // become Null, and anything else is written unquoted as is.
                        dattype = _dt.Columns[i].DataType.Name;
                        str = _util.GetDatatype_MSToMS(dattype);

                        if (i == 0)
                        {
                            // First column only: e.g. O'Neil becomes 'O''Neil', an empty number or
                            // date becomes Null, and a date is written as 'yyyy-MM-dd' without
                            // time.
                            if ("S".Equals(str) && row[i] != DBNull.Value)
                                sbRow.Append("'").Append(row[i].ToString().Replace("'", "''").Replace(@"\s+", " ")).Append("'");
                            else if (("N".Equals(str) || "T".Equals(str) || row[i] == DBNull.Value) && row[i].ToString() == "")
                                sbRow.Append("Null");
                            else if ("T".Equals(str) && row[i].ToString() != "")
                                sbRow.Append("'").Append(String.Format("{0:yyyy-MM-dd}", row[i]).Replace("'", "''").Replace(@"\s+", " ")).Append("'");
                            else
                                sbRow.Append(row[i].ToString());
                        }
                        else
                        {
                            //GONLINE_INFO 테이블 CERT_PATH컬럼 제외
                            if (equalString(_tableName, "GONLINE_INFO") && equalString(_dt.Columns[i].ColumnName, "CERT_PATH"))
                            {

                            }
                            //gksnet_card, gksnet_card_buy, gksnet_card_approval, gksnet_card_bill TYPE_DVCD컬럼의 공백이면 CLASS컬럼값으로
                            else
                                if ((equalString(_tableName, "gksnet_card") || equalString(_tableName, "gksnet_card_buy") || equalString(_tableName, "gksnet_card_appr") || equalString(_tableName, "gksnet_card_bill")) && equalString(_dt.Columns[i].ColumnName, "TYPE_DVCD"))
                            {
                                // An empty TYPE_DVCD takes the row's CLASS value; these tables
                                // must have a CLASS column, or the indexer throws and the message
                                // box path returns an empty string.
                                if (string.IsNullOrEmpty(row["TYPE_DVCD"].ToString()))
                                {
                                    row["TYPE_DVCD"] = row["CLASS"].ToString();
                                    sbRow.Append(",").Append("'" + row[i].ToString() + "'");
                                }
                                else
                                {
                                    sbRow.Append(",").Append("'" + row[i].ToString() + "'");
                                }
                            }
                            else
                                {
                                    // Later columns follow the same rules, but dates carry time to
                                    // milliseconds in invariant format, e.g. '2000-01-31
                                    // 13:05:00.000'.
                                    if ("S".Equals(str) && row[i] != DBNull.Value)
                                        sbRow.Append(",'").Append(row[i].ToString().Replace("'", "''").Replace(@"\s+", " ")).Append("'");
                                    else if (("N".Equals(str) || "T".Equals(str) || row[i] == DBNull.Value) && row[i].ToString() == "")
                                        sbRow.Append(" ,Null");
                                    else if ("T".Equals(str) && row[i].ToString() != "")
                                        sbRow.Append(" ,'").Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss.fff}", row[i])).Append("'");
                                    else
                                        sbRow.Append(",").Append(row[i].ToString());
                                }
                        }
                    }

                    // Fills a fresh copy of the template per row; Trim drops the trailing tab.
                    string qry = sInsertQuery.ToString();
                    qry = qry.Replace("{table_name}", _tableName).Replace("{columns}", sbCol.ToString()).Replace("{datas}", sbRow.ToString());
                    qry = qry.Trim();

                    // Appends the statement and a line break, so the returned text has one INSERT
                    // per line.
                    inqry += qry + "\r\n";
                }


                return inqry;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return string.Empty;
            }

        }

        //쿼리 실행
        private void btnRun_Click(object sender, EventArgs e)
        {
            // Runs the whole generated script on an MS-SQL To side after a confirmation prompt.
            int Res = 0;

            if (string.IsNullOrEmpty(tbQuery.Text))
            {
                MessageBox.Show("Migration Query가 생성되지 않았습니다.\r\n생성후 진행해주세요.");
                return;
            }

            // The To side must be connected; toDbCon is set only by setConMessage.
            if (!toDbCon)
            {
                MessageBox.Show("입력할 Database가 연결되지 않았습니다.\r\n연결후 진행해주세요.");
                return;
            }

            if (toDbKind == "P")
            {
                // A PostgreSQL target stops here, so only MS-SQL scripts are run from this button.
                MessageBox.Show("PostgreSQL마이그레이션 직접실행할 수 없습니다.\r\nTool에서 진행해주세요.");
                return;
            }

            if (MessageBox.Show("직접실행시 실제 DB에 입력됩니다.\r\n진행하시겠습니까?", "직접실행", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                string queryText = tbQuery.Text;

                try
                {
                    if (toDbKind == "M")
                    {
                        // The whole text, including the use line, goes as one batch in one
                        // transaction, so one failing statement rolls back every table.
                        Res = ExecuteNonQuery(_connTo, queryText);
                    }
                    else if (toDbKind == "P")  //Queryinsert PostgreSQL
                    {
                        postgreExecute(queryText);
                    }

                    if (Res != 0)
                    {
                        // Strips a fixed phrase from the server message before logging it.
                        _lastDbErrorMessage = _lastDbErrorMessage.Replace("문이 종료되었습니다.", "");
                        writeLog("마이그레이션 직접실행중 오류가 발생하였습니다.\r\nDB오류 : " + _lastDbErrorMessage);
                    }
                    else
                    {
                        writeLog("마이그레이션 직접실행이 완료되었습니다.");
                    }
                }
                catch (Exception ex)
                {
                    writeLog("마이그레이션 직접실행중 오류가 발생하였습니다." + ex.Message + "\r\nDB오류 : " + _lastDbErrorMessage);
                }

            }
        }



        /// <summary>
        /// Splits text on ';' and runs each piece with ';' added back on the To PostgreSQL
        /// connection, stopping at the first failure with 9.
        /// </summary>
        private int postgreExecute(string insquery)
        {
            int Res = 0;

            string[] cmdQuery = insquery.Split(';');
            try
            {
                for (int i = 0; i < cmdQuery.Length; i++)
                {
                    writeLog(i + "번째 Query실행중...");
                    // Each piece is logged with its zero-based index before it runs.
                    Res = pgSQLExecuteQuery(_pgconnTo, cmdQuery[i] + ";");

                    if (Res != 0) { return 9; }

                }

                return 0;
            }
            catch (Exception ex)
            {
                // Sets _lastErrorMessage, not _lastDbErrorMessage, for an exception outside the
                // helper's own catch.
                _lastErrorMessage = "PostgreSQL 직접실행중 오류가 발생하였습니다." + ex.Message;
                return 9;
            }
        }

        //중지
        private async void btnStop_Click(object sender, EventArgs e)
        {
            runQuery = false;

            // Stopping works only through runQuery, which getQuery sets again and never checks
            // inside its loop.
            await Task.Delay(1000);
        }

        //초기화
        private void btnClear_Click(object sender, EventArgs e)
        {
            // Refused while runQuery is set.
            initializeForm();
        }

        public void initializeForm()
        {
            // Keeps the running script and log from being wiped mid-generation.
            if (runQuery)
            {
                MessageBox.Show("작업중에는 초기화할 수 없습니다.");
                return;
            }

            tbStatus.Text = string.Empty;
            tbQuery.Text = string.Empty;

        }

        //데이터 건수 비교(To.Asis)
        private void btnDataCheck_Click(object sender, EventArgs e)
        {
            // Compares From and To row counts per table in AsisTableList, then may regenerate for
            // the tables chosen in the dialog.
            if (runQuery)
            {
                MessageBox.Show("작업중에는 초기화할 수 없습니다.");
                return;
            }

            if (!fromDbCon || !toDbCon)
            {
                MessageBox.Show("데이터베이스 접속이 원활하지 않습니다. (from:" + fromDbCon.ToString() + "|to:" + toDbCon.ToString() + ")");
                return;
            }

            // AsisTableList is filled by query generation or the From count button.
            if (AsisTableList == null)
            {
                MessageBox.Show("Query가 생성되지 않았습니다.");
                return;
            }

            tbStatus.Text = string.Empty;

            // getCount is async void and returns at its first await.
            getCount();

        }

        //From-ToBe 대상건수
        public async void getCount()
        {
            // Counts both sides on a worker task, shows them in compareTable, and on OK repeats
            // the count-and-generate steps of btnMakeQuery for selTableList.
            try
            {
                //1) AsisTable의 건수
                Task<DataTable> dt = Task.Run(() => getTableCount(AsisTableList));

                DataTable difTable = await dt;

                if (difTable != null)
                {
                    // compareTable receives this form and the value 3.
                    cp = new compareTable(this, 3);

                    // Cleared before the dialog so only rows present after it closes are
                    // processed.
                    selTableList.Clear();
                    //datagridview에 DB 건수비교Table 보여줌
                    cp.setDataSource(difTable);
                    cp.ShowDialog();

                    if (cp.DialogResult == DialogResult.OK)
                    {
                        if (selTableList != null && selTableList.Rows.Count > 0)
                        {
                            // The dialog's chosen options are copied onto the form's check boxes
                            // before generation reads them.
                            chkFileBackup.Checked = chkFileBackUp2;
                            chkTruncate.Checked = chkTruncate2;

                            if (!selTableList.Columns.Contains("datacnt"))
                            {
                                selTableList.Columns.Add("datacnt");
                            }

                            // Recounts From rows as btnMakeQuery does; a failed count stores "0".
                            for (int i = 0; i < selTableList.Rows.Count; i++)
                            {
                                DataSet ds = new DataSet();
                                string selquery = "select count(*) as fromcnt from " + selTableList.Rows[i]["tableName"].ToString();
                                ds = Execute(fromDbKind, selquery, "f");

                                if ((ds == null) || (ds.Tables[0] == null))
                                {
                                    selTableList.Rows[i]["datacnt"] = "0";
                                }
                                else
                                {
                                    selTableList.Rows[i]["datacnt"] = ds.Tables[0].Rows[0]["fromcnt"].ToString();
                                }


                            }

                            initializeForm();

                            // Same sequence as btnMakeQuery: clear, then generate asynchronously.
                            getQuery(selTableList);
                        }
                    }
                }





            }
            catch (Exception ex)
            {
                writeLog("DataCheck Async 도중오류가 발생하였습니다. ====>" + ex.Message + "\r\n화면오류 : " + _lastErrorMessage + "\r\nDB오류 : " + _lastDbErrorMessage);
            }

        }

        //데이터 건수 비교(To.Asis)
        public DataTable getTableCount(DataTable _dt)
        {
            //생성테이블
            DataTable mkTable = new DataTable();

            // Runs on a worker thread and walks AsisTableList, counting each table on From and To
            // and labelling the pair, e.g. 100 and 100 give "일치" and 100 and 98 give "불일치".
            try
            {
                mkTable.Columns.Add("tableName");
                mkTable.Columns.Add("asis");
                mkTable.Columns.Add("tobe");
                mkTable.Columns.Add("compareCnt");

                for (int i = 0; i < AsisTableList.Rows.Count; i++)
                {
                    string cktable = AsisTableList.Rows[i][0].ToString();

                    DataSet asisData = new DataSet();
                    string asisquery = "select count(*) as fromcnt from " + cktable;
                    asisData = Execute(fromDbKind, asisquery, "f");

                    // A failed count stops the loop; rows already counted are still returned by
                    // the catch.
                    if ((asisData == null) || (asisData.Tables[0] == null)) throw new Exception("From 데이터건수가 없습니다.");
                    // Counts are parsed as int.
                    int fromcnt = int.Parse(asisData.Tables[0].Rows[0]["fromcnt"].ToString());

                    DataSet tobeData = new DataSet();
                    string tobequery = "select count(*) as tocnt from " + cktable;
                    // "t" routes the read to the To connection of the given kind.
                    tobeData = Execute(toDbKind, tobequery, "t");

                    if ((tobeData == null) || (tobeData.Tables[0] == null)) throw new Exception("To 데이터건수가 없습니다.");
                    int tocnt = int.Parse(tobeData.Tables[0].Rows[0]["tocnt"].ToString());

                    string compareValue = string.Empty;

                    if (fromcnt == tocnt)
                    {
                        compareValue = "일치";
                    }
                    else
                    {
                        compareValue = "불일치";
                    }

                    DataRow dr = mkTable.NewRow();
                    dr["tableName"] = cktable;
                    dr["asis"] = fromcnt;
                    dr["tobe"] = tocnt;
                    dr["compareCnt"] = compareValue;

                    mkTable.Rows.Add(dr);
                }

                return mkTable;
            }
            catch (Exception ex)
            {
                // Invoke moves the log write onto the UI thread, since this method runs on a
                // worker.
                this.Invoke(new Action(() => writeLog(ex.Message)));
                return mkTable;
            }

        }

        //From-Asis 대상건수
        private void btnFromCnt_Click(object sender, EventArgs e)
        {
            // Builds AsisTableList like btnMakeQuery but without a selection dialog, then shows
            // From row counts.
            if (!fromDbCon)
            {
                MessageBox.Show("From 데이터베이스 접속이 원활하지 않습니다.");
                return;
            }

            tbStatus.Text = string.Empty;

            //매핑테이블
            DataTable oriData = new DataTable();
            //생성테이블
            DataTable mkTable = new DataTable();

            string selQuery = string.Empty;

            DataSet ds = new DataSet();

            selQuery = _use.getTableList(fromDbKind);
            ds = Execute(fromDbKind, selQuery, "f");

            if (ds != null)
            {
                oriData = ds.Tables[0];

                foreach (DataRow dr in oriData.Rows)
                {
                    if (dr["t_size"].ToString() == "0")
                    {
                        dr.Delete();
                    }
                }
            }
            else
            {
                // A failed listing leaves AsisTableList unchanged.
                writeLog("From DataCheck 도중오류가 발생하였습니다.\r\nDB오류 : " + _lastDbErrorMessage);
                return;
            }



            // The shorter list is used unless the bulk option is checked, which selects the full
            // list.
            var fTables = _use.mTables;

            if (chkAllTable.Checked)
            {
                fTables = _use.mAllTables;
            }

            mkTable = new DataTable();
            mkTable.Columns.Add("tableName");

            for (int i = 0; i < fTables.Length; i++)
            {
                DataRow[] dr = oriData.Select("t_name = '" + fTables[i] + "'");

                if (dr.Length > 0)
                {
                    DataRow rk = mkTable.NewRow();
                    rk["tableName"] = dr[0][0].ToString();
                    mkTable.Rows.Add(rk);
                }
            }

            // Replaces the list that the comparison button later walks.
            AsisTableList = mkTable.Copy();

            fnFromGetCount();
        }

        //From건수 체크
        public void fnFromGetCount()
        {
            // Counts each listed From table synchronously on the UI thread and shows the counts in
            // compareTable with 0.
            cp = new compareTable(this, 0);


            DataTable fromTable = new DataTable();
            fromTable.Columns.Add("tableName");
            fromTable.Columns.Add("fromcnt");
            fromTable.Columns.Add("bigo");

            DataSet ds = new DataSet();

            try
            {
                for (int i = 0; i < AsisTableList.Rows.Count; i++)
                {
                    int fromcnt = 0;
                    string checkTable = AsisTableList.Rows[i][0].ToString();

                    string selquery = "select count(*) as fromcnt from " + checkTable;

                    ds = Execute(fromDbKind, selquery, "f");

                    if ((ds == null) || (ds.Tables[0] == null))
                    {
                        // A failed count is shown as 0.
                        fromcnt = 0;
                    }
                    else
                    {
                        fromcnt = int.Parse(ds.Tables[0].Rows[0]["fromcnt"].ToString());
                    }

                    string bigo = string.Empty;
                    // Flags tables above bigcnt, e.g. with 5000 a count of 5001 is flagged and
                    // 5000 is not.
                    if (fromcnt > bigcnt) { bigo = " Insert * Select 쿼리대상!!!!"; }

                    DataRow dr = fromTable.NewRow();
                    dr["tableName"] = checkTable;
                    dr["fromcnt"] = fromcnt;
                    dr["bigo"] = bigo;
                    fromTable.Rows.Add(dr);

                }

                cp.setDataSource(fromTable);
                cp.ShowDialog();

            }
            catch (Exception ex)
            {
                writeLog("From DataCheck 도중오류가 발생하였습니다. ====>" + ex.Message + "\r\n화면오류 : " + _lastErrorMessage + "\r\nDB오류 : " + _lastDbErrorMessage);
                return;
            }
        }

        private void migrationForm_KeyDown(object sender, KeyEventArgs e)
        {

            // KeyPreview lets the form see Ctrl+Shift+C before the focused control; the lower
            // threshold lasts until the program closes.
            if (e.Control && e.Shift && e.KeyCode == Keys.C)
            {
                bigcnt = 3000;
                MessageBox.Show("핫키적용!! 3000건!!");
            }


        }

        /// <summary>
        /// fromto "f" reads from _connFrom (_pgconnFrom) and anything else from _connTo (_pgconnTo).
        /// </summary>
        public DataSet Execute(string dbKind, string query, string fromto)
        {
            // A kind other than "M" or "P", e.g. empty after a failed connect, returns this empty
            // DataSet with no tables instead of null.
            DataSet dsRunExec = new DataSet();

            if (dbKind == "M")
            {
                if (fromto == "f")
                    dsRunExec = MSsqlQueryExec(_connFrom, query);
                else
                    dsRunExec = MSsqlQueryExec(_connTo, query);
            }
            else if (dbKind == "P")
            {
                // Also leaves _pgconn on this side for later parameterless PostgreSQL calls.
                _pgconn = (fromto == "f") ? _pgconnFrom : _pgconnTo;
                dsRunExec = pgSQLExecuteQuery(query);

            }
            return dsRunExec;
        }

        //string equal ignore case (From-to)
        public bool equalString(string from, string to)
        {
            // Ordinal comparison ignoring case, so "gksnet_card" matches "GKSNET_CARD"; a null
            // first argument throws.
            return from.Equals(to, StringComparison.OrdinalIgnoreCase);
        }

    }






}
