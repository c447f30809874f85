/*
 * Drives the migration form through FormDriver against one local PostgreSQL database that serves
 * as both From and To. Each test starts from freshly rebuilt tables, because the constructor
 * resets the data before it creates the driver, and Dispose releases that driver. The tests cover
 * the start-up defaults, switching the database kind, connecting, the count and compare dialogs,
 * query generation with its backup file, cancelling, clearing, stopping and the bulk-threshold
 * hotkey, checking the form's controls, log and query text.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using Xunit;

namespace InsMigrationV3.Tests
{
    //PostgreSQL(insidebankdb)을 From/To로 한 작업들
    public class PostgresJobTests : IDisposable
    {
        /// <summary>
        /// Connection string for the insidebankdb database on localhost; QueryStringTests uses it
        /// too.
        /// </summary>
        public const string insidebankdb = "Host=localhost;Username=insuser;Password=<insuser-password>;Database=insidebankdb";
        FormDriver d;

        public PostgresJobTests()
        {
            // The data is rebuilt before the form is created, so no test sees rows that another
            // test added.
            resetData();
            this.d = new FormDriver();
        }

        public void Dispose()
        {
            this.d.Dispose();
        }

        //비어있지 않은 이관테이블 4개와 빈 테이블 1개
        internal static void resetData()
        {
            // Drops all six table names, including gtran_exec_dtl, which only the count test
            // creates, and recreates five tables. gksnet_card_limit stays empty so it should be
            // left out of the lists. The 'It''s' row and the NULL values feed the quoting and null
            // checks in QueryStringTests.
            FormDriver.sql(insidebankdb, @"
DROP TABLE IF EXISTS gwelfare_fd_code, gmanual_input, gonline_info, gksnet_card_limit, gksnet_card_bill, gtran_exec_dtl;
CREATE TABLE gwelfare_fd_code (base_dt date, fd_nm varchar(50), reg_dt timestamp, amt numeric(10,2));
INSERT INTO gwelfare_fd_code VALUES ('2024-01-05', 'fund', '2024-03-01 15:30:00', 12.50), ('2024-01-06', 'It''s', NULL, NULL);
CREATE TABLE gmanual_input (seq int, memo varchar(100));
INSERT INTO gmanual_input VALUES (1, 'a'), (2, 'b'), (3, 'c');
CREATE TABLE gonline_info (seq int, cert_path varchar(100), nm varchar(20));
INSERT INTO gonline_info VALUES (1, '/cert', 'n1'), (2, '/cert', 'n2');
CREATE TABLE gksnet_card_bill (card_no varchar(20), class varchar(2));
INSERT INTO gksnet_card_bill VALUES ('1111', 'A');
CREATE TABLE gksnet_card_limit (card_no varchar(20));");
        }

        /// <summary>
        /// Index 1 is the second kind, PostgreSQL, in the combo order checked by
        /// start_opensWithDefaults.
        /// </summary>
        void connectBoth()
        {
            this.d.connect("From", 1);
            this.d.connect("To", 1);
        }

        [Fact]
        public void start_opensWithDefaults()
        {
            Assert.Equal("InsMigration Ver 1.6.4", this.d.form.Text);
            foreach (string side in new[] { "From", "To" })
            {
                ComboBox cb = this.d.ctl<ComboBox>("cb" + side + "구분");
                // The combo is bound to rows with a "key" column, and "M" is the selected value of
                // the first entry.
                Assert.Equal(new[] { "MS-SQL", "PostgreSQL" }, cb.Items.Cast<DataRowView>().Select(r => r["key"].ToString()));
                Assert.Equal("M", cb.SelectedValue);
                Assert.Equal("3433", this.d.ctl<TextBox>("tb" + side + "Port").Text);
            }
            Assert.Equal("DZICUBE", this.d.ctl<TextBox>("tbFromDBName").Text);
            Assert.Equal("dzicube", this.d.ctl<TextBox>("tbFromID").Text);
            Assert.Equal("insidebankdb", this.d.ctl<TextBox>("tbToDBName").Text);
            Assert.Equal("대량건수테이블 자동구문적용(5000건)", this.d.ctl<CheckBox>("chkAllTable").Text);
        }

        [Fact]
        public void dbKindSwitch_setsDefaultsAndColoursOnlyTheConnectedKind()
        {
            this.d.connect("From", 1);
            Assert.Equal("5432", this.d.ctl<TextBox>("tbFromPort").Text);
            Assert.Equal("insidebankdb", this.d.ctl<TextBox>("tbFromDBName").Text);
            Assert.Equal("insuser", this.d.ctl<TextBox>("tbFromID").Text);
            Assert.Equal(Color.MediumBlue, this.d.ctl<Button>("btnFromCon").BackColor);

            // Switching From back to index 0 restores the MS-SQL defaults and turns the connect
            // button grey again.
            this.d.ctl<ComboBox>("cbFrom구분").SelectedIndex = 0;
            Assert.Equal("DZICUBE", this.d.ctl<TextBox>("tbFromDBName").Text);
            Assert.Equal(Color.LightGray, this.d.ctl<Button>("btnFromCon").BackColor);

            // The To side is switched to PostgreSQL without connecting, so its defaults change but
            // its button stays grey.
            this.d.ctl<ComboBox>("cbTo구분").SelectedIndex = 1;
            Assert.Equal("5432", this.d.ctl<TextBox>("tbToPort").Text);
            Assert.Equal(Color.LightGray, this.d.ctl<Button>("btnToCon").BackColor);
        }

        [Fact]
        public void fromConnect_postgresLogsSuccessAndRefusesWrongPassword()
        {
            this.d.connect("From", 1);
            Assert.Contains("From접속정보 : PostgreSQL 접속성공", this.d.log);

            // The same side is connected again with the third argument "wrong". The log must then
            // hold the server's authentication error, and the button must lose its connected
            // colour.
            this.d.connect("From", 1, "wrong");
            Assert.Contains("From접속정보 : PostgreSQL 접속실패(", this.d.log);
            Assert.Contains("password authentication failed", this.d.log);
            Assert.Equal(Color.LightGray, this.d.ctl<Button>("btnFromCon").BackColor);
        }

        [Fact]
        public void fromCount_listsNonEmptyTablesWithCountsAndBulkNote()
        {
            // 5001 rows is one more than the 5000 named on the bulk checkbox, so this table should
            // get the Insert * Select note.
            FormDriver.sql(insidebankdb, "CREATE TABLE gtran_exec_dtl (seq int); INSERT INTO gtran_exec_dtl SELECT generate_series(1, 5001);");
            this.d.connect("From", 1);

            string[] rows = null;
            string total = null;
            bool checkColumn = true, makeQueryShown = true;
            // The callback is registered before the click below opens the compareTable dialog. It
            // reads the grid and then closes the dialog so the click can return.
            this.d.answer<compareTable>(dlg =>
            {
                DataGridView grid = (DataGridView)dlg.Controls.Find("dataGrid", true)[0];
                rows = grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["tableName"].Value + "|" + r.Cells["fromcnt"].Value + "|" + r.Cells["bigo"].Value).ToArray();
                checkColumn = grid.Columns.Contains("check");
                makeQueryShown = dlg.Controls.Find("btnMakeQuery2", true)[0].Visible;
                total = dlg.Controls.Find("lbl총건수", true)[0].Text;
                dlg.Close();
            });
            this.d.click("btnFromCnt");

            // The empty gksnet_card_limit is missing from the list, and the total counts only the
            // listed tables.
            Assert.Equal(new[] { "gksnet_card_bill|1|", "gtran_exec_dtl|5001| Insert * Select 쿼리대상!!!!", "gwelfare_fd_code|2|", "gmanual_input|3|", "gonline_info|2|" }, rows);
            Assert.Equal("총 5건", total);
            // A From-only count has no tick column and hides the regenerate button.
            Assert.False(checkColumn);
            Assert.False(makeQueryShown);
        }

        [Fact]
        public void makeQuery_writesInsertsForPickedTablesAndBackupFile()
        {
            connectBoth();
            // The offered list leaves out the empty table.
            string[] offered = this.d.makeQuery("gmanual_input", "gonline_info");

            Assert.Equal(new[] { "gksnet_card_bill", "gwelfare_fd_code", "gmanual_input", "gonline_info" }, offered);
            // A PostgreSQL target gets no "use " line.
            Assert.DoesNotContain("use ", this.d.query);
            Assert.Contains("INSERT INTO gmanual_input (\tseq, memo\t) VALUES (\t1,'a'\t);\r\nINSERT INTO gmanual_input (\tseq, memo\t) VALUES (\t2,'b'\t);", this.d.query);
            // The expected column list omits cert_path, so that column is not written.
            Assert.Contains("INSERT INTO gonline_info (\tseq, nm\t) VALUES (\t1,'n1'\t);", this.d.query);
            Assert.DoesNotContain("gwelfare_fd_code", this.d.query);
            Assert.Contains("(2 / 2) 번째 마이그레이션 : gonline_info 완료!", this.d.log);
            Assert.Contains("Query 파일이 정상적으로 생성되었습니다.", this.d.log);

            // The newest *_InsideBank.sql file in C:\InsMigration is taken as this run's backup,
            // and it must match the query text exactly.
            string backup = new DirectoryInfo("C:\\InsMigration").GetFiles("*_InsideBank.sql").OrderBy(f => f.LastWriteTimeUtc).Last().FullName;
            Assert.Equal(this.d.query, File.ReadAllText(backup));
        }

        [Fact]
        public void makeQuery_closingTheDialogCancels()
        {
            connectBoth();
            // Closing the table picker without choosing must cancel the run and leave the query
            // box empty.
            this.d.answer<selTable>(dlg => dlg.Close());
            this.d.click("btnMakeQuery");

            Assert.Contains("마이그레이션 작업이 취소되었습니다.", this.d.log);
            Assert.Equal("", this.d.query);
        }

        [Fact]
        public void countCompare_filtersAndRegeneratesTickedTablesWithDialogChoices()
        {
            connectBoth();
            this.d.makeQuery("gmanual_input");

            string[] rows = null;
            string[] totals = new string[3];
            this.d.answer<compareTable>(dlg =>
            {
                DataGridView grid = (DataGridView)dlg.Controls.Find("dataGrid", true)[0];
                ComboBox filter = (ComboBox)dlg.Controls.Find("cb일치여부", true)[0];
                Label total = (Label)dlg.Controls.Find("lbl총건수", true)[0];
                // The rows are read before the filter changes.
                rows = grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["tableName"].Value + "|" + r.Cells["asis"].Value + "|" + r.Cells["tobe"].Value + "|" + r.Cells["compareCnt"].Value).ToArray();
                totals[0] = total.Text;
                // Every table matches, so filter index 2 shows no rows and index 1 shows all four
                // again.
                filter.SelectedIndex = 2;
                totals[1] = total.Text;
                filter.SelectedIndex = 1;
                totals[2] = total.Text;

                //헤더 체크박스는 처음 그릴 때 생김
                FieldInfo header = typeof(compareTable).GetField("chkAllHeader", BindingFlags.Instance | BindingFlags.NonPublic);
                // The header checkbox is private and only exists once the grid has painted, so the
                // test forces a repaint and pumps messages until the field is set.
                grid.Refresh();
                FormDriver.pumpUntil(() => header.GetValue(dlg) != null);
                ((CheckBox)header.GetValue(dlg)).Checked = true;
                ((CheckBox)dlg.Controls.Find("chkTruncate", true)[0]).Checked = true;
                ((CheckBox)dlg.Controls.Find("chkFile", true)[0]).Checked = false;
                ((Button)dlg.Controls.Find("btnMakeQuery2", true)[0]).PerformClick();
            });
            this.d.click("btnDataCheck");
            // The dialog work happens inside the click, so the test waits for the rows and then
            // for the regeneration to finish before it asserts.
            FormDriver.pumpUntil(() => rows != null);
            this.d.waitQuery();

            //From과 To가 같은 데이터베이스이므로 모두 일치
            Assert.Equal(new[] { "gksnet_card_bill|1|1|일치", "gwelfare_fd_code|2|2|일치", "gmanual_input|3|3|일치", "gonline_info|2|2|일치" }, rows);
            Assert.Equal(new[] { "총 4건", "총 0건", "총 4건" }, totals);
            // The truncate and file choices made in the dialog are copied back to the main form's
            // chkTruncate and chkFileBackup.
            Assert.True(this.d.ctl<CheckBox>("chkTruncate").Checked);
            Assert.False(this.d.ctl<CheckBox>("chkFileBackup").Checked);
            // Each table's truncate statement comes right before its inserts.
            Assert.Contains("truncate table gksnet_card_bill;\r\nINSERT INTO gksnet_card_bill (", this.d.query);
            Assert.Contains("truncate table gonline_info;\r\nINSERT INTO gonline_info (", this.d.query);
            Assert.Contains("(4 / 4) 번째 마이그레이션 : gonline_info 완료!", this.d.log);
        }

        [Fact]
        public void clear_emptiesLogAndQuery()
        {
            connectBoth();
            this.d.makeQuery("gmanual_input");
            this.d.click("btnClear");

            Assert.Equal("", this.d.log);
            Assert.Equal("", this.d.query);
        }

        [Fact]
        public void stop_clearsRunFlag()
        {
            // Sets the private run flag to act as if a migration is running.
            this.d.setField("runQuery", true);
            this.d.click("btnStop");
            Assert.False((bool)this.d.field("runQuery"));

            //btnStop_Click은 1초 대기 후 끝남
            DateTime end = DateTime.Now.AddSeconds(1.5);
            // Messages are pumped for 1.5 seconds so the handler's 1-second wait ends before
            // Dispose.
            FormDriver.pumpUntil(() => DateTime.Now > end);
        }

        [Fact]
        public void hotkey_lowersBulkThresholdTo3000()
        {
            // 3001 rows is below the default 5000 but above 3000, so only the lowered threshold
            // treats this table as bulk.
            FormDriver.sql(insidebankdb, "TRUNCATE gonline_info; INSERT INTO gonline_info SELECT g, '/cert', 'n' FROM generate_series(1, 3001) g;");
            connectBoth();
            // Answers in advance the message box that the hotkey shows.
            this.d.answerMessage(DialogResult.OK);
            // Ctrl+Shift+C is delivered straight to the form's KeyDown handler.
            this.d.call("migrationForm_KeyDown", this.d.form, new KeyEventArgs(Keys.Control | Keys.Shift | Keys.C));
            this.d.makeQuery("gonline_info");

            // A bulk table becomes a single insert-select from the [dzicube].[dbo] source, with no
            // row-by-row inserts.
            Assert.Contains("insert into gonline_info select * from [dzicube].[dbo].[gonline_info];", this.d.query);
            Assert.DoesNotContain("INSERT INTO gonline_info", this.d.query);
        }
    }
}
