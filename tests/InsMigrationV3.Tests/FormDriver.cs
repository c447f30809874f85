/*
 * Test helper that opens migrationForm as the program would and drives it from the test thread. It
 * finds controls by name, reads and writes private fields and calls private methods through
 * reflection, and clicks buttons. Modal dialogs are answered by timers that fire inside the
 * dialog's own message loop. Waiting pumps the WinForms queue until a condition holds or 60
 * seconds pass, and static Npgsql helpers seed and count rows directly.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using Npgsql;

namespace InsMigrationV3.Tests
{
    //migrationForm을 프로그램처럼 띄우고 버튼/대화상자를 조작
    public class FormDriver : IDisposable
    {
        const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        public migrationForm form;
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the test's context
        /// before it is replaced, and Dispose can restore it.
        /// </summary>
        SynchronizationContext testContext = SynchronizationContext.Current;

        public FormDriver()
        {
            //폼의 async 메서드는 WinForms 컨텍스트로 돌아와야 함
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            this.form = new migrationForm();
            this.form.Show();
            // Lets the Load and Shown messages run before a test touches any control.
            Application.DoEvents();
        }

        public T ctl<T>(string name) where T : Control
        {
            // Searches nested controls too. No match throws IndexOutOfRangeException, and a
            // control of another type throws InvalidCastException.
            return (T)this.form.Controls.Find(name, true)[0];
        }

        public string log { get { return ctl<TextBox>("tbStatus").Text; } }
        public string query { get { return ctl<TextBox>("tbQuery").Text; } }

        public object field(string name)
        {
            return typeof(migrationForm).GetField(name, all).GetValue(this.form);
        }

        public void setField(string name, object value)
        {
            typeof(migrationForm).GetField(name, all).SetValue(this.form, value);
        }

        public object call(string method, params object[] args)
        {
            // GetMethod throws AmbiguousMatchException for an overloaded name, and an exception
            // inside the method arrives wrapped in TargetInvocationException.
            return typeof(migrationForm).GetMethod(method, all).Invoke(this.form, args);
        }

        public void click(string button)
        {
            ctl<Button>(button).PerformClick();
        }

        //side "From"/"To", kind 0 MS-SQL, 1 PostgreSQL
        public void connect(string side, int kind, string password = null)
        {
            // Control names are built from side: for example "From" with kind 1 selects index 1 of
            // cbFrom구분 and then clicks btnFromCon. A null password leaves tbFromPW as it is.
            ctl<ComboBox>("cb" + side + "구분").SelectedIndex = kind;
            if (password != null) ctl<TextBox>("tb" + side + "PW").Text = password;
            click("btn" + side + "Con");
        }

        //열려있는 대화상자 T에 타이머로 응답
        public void answer<T>(Action<T> act, Func<T, bool> match = null) where T : Form
        {
            // A Forms timer ticks on the UI thread even inside the nested loop of ShowDialog or
            // MessageBox, so it must be started before the click that opens the dialog. It polls
            // every 100 ms and stops before calling act, so act runs once.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += (s, e) =>
            {
                T dlg = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (match == null || match(f)));
                if (dlg == null) return;
                timer.Stop();
                act(dlg);
            };
            timer.Start();
        }

        //MessageBox의 해당 버튼을 누름
        public void answerMessage(DialogResult result)
        {
            // Looks for a button whose caption equals the enum name, e.g. DialogResult.Yes looks
            // for "Yes". First throws if none matches.
            answer<Form>(box => box.Controls.OfType<Button>().First(b => b.Text == result.ToString()).PerformClick(), f => f.GetType().Name == "MessageBoxForm");
        }

        //selTable에서 names를 체크하고 확인, 제시된 테이블 목록을 돌려줌
        public string[] makeQuery(params string[] names)
        {
            string[] offered = null;
            // Registered before the click because the click does not return until the modal dialog
            // closes. If the dialog never appears, offered stays null.
            answer<selTable>(dlg =>
            {
                TreeView tree = (TreeView)dlg.Controls.Find("treeTable", true)[0];
                offered = tree.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
                tick(tree, names);
                ((Button)dlg.Controls.Find("btnOk", true)[0]).PerformClick();
            });
            click("btnMakeQuery");
            waitQuery();
            return offered;
        }

        static void tick(TreeView tree, params string[] names)
        {
            // Sets Checked on every node, so names not given are unchecked. Matching is exact and
            // case-sensitive.
            foreach (TreeNode node in tree.Nodes) node.Checked = names.Contains(node.Text);
        }

        //조건이 될 때까지 메시지 처리
        public static void pumpUntil(Func<bool> done)
        {
            Stopwatch sw = Stopwatch.StartNew();
            // Returns quietly after 60 seconds even if the condition is still false, so callers
            // must check the result themselves.
            while (!done() && sw.Elapsed.TotalSeconds < 60)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        //getQuery가 끝날 때까지 메시지 처리
        public void waitQuery()
        {
            pumpUntil(() => !(bool)field("runQuery"));
        }

        public void Dispose()
        {
            // DoEvents flushes the messages posted by closing before the original context is put
            // back.
            this.form.Close();
            this.form.Dispose();
            Application.DoEvents();
            SynchronizationContext.SetSynchronizationContext(this.testContext);
        }

        public static void sql(string connstr, string sql)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection(connstr))
            {
                conn.Open();
                using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn)) cmd.ExecuteNonQuery();
            }
        }

        public static long count(string connstr, string table)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection(connstr))
            {
                conn.Open();
                // The table name is placed straight into the SQL text, and count(*) returns
                // bigint, which is why the result is cast to long.
                using (NpgsqlCommand cmd = new NpgsqlCommand("select count(*) from " + table, conn)) return (long)cmd.ExecuteScalar();
            }
        }
    }
}
