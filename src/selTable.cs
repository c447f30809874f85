/*
 * Modal picker that shows one checkable tree node for each tableName in the given DataTable. When
 * OK is pressed it appends each checked name as a new row of migForm.selTableList, adding the
 * tableName column first if it is missing, then closes with DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace InsMigrationV3
{
    public class selTable : Form
    {
        private DataTable tableDt;
        private migrationForm migForm;
        private Panel panelTop;
        private Button btnOk;
        private TreeView treeTable;
        private IContainer components = null;

        public selTable(DataTable _tableDt, migrationForm _migForm)
        {
            InitializeComponent();
            this.tableDt = _tableDt;
            this.migForm = _migForm;

            //대상테이블별 체크 노드
            foreach (DataRow dr in this.tableDt.Rows)
            {
                // Nodes follow row order, and a DBNull tableName shows as an empty node.
                this.treeTable.Nodes.Add(dr["tableName"].ToString());
            }
        }

        //체크된 테이블을 migForm.selTableList에 추가
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Rows already in selTableList are kept, so a name checked again in a later dialog is
            // added a second time.
            if (!this.migForm.selTableList.Columns.Contains("tableName"))
            {
                this.migForm.selTableList.Columns.Add("tableName");
            }

            foreach (TreeNode node in this.treeTable.Nodes)
            {
                if (node.Checked)
                {
                    DataRow newRow = this.migForm.selTableList.NewRow();
                    newRow["tableName"] = node.Text;
                    this.migForm.selTableList.Rows.Add(newRow);
                }
            }

            // Closing the dialog any other way leaves selTableList unchanged and gives
            // DialogResult.Cancel to ShowDialog.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panelTop = new Panel();
            this.btnOk = new Button();
            this.treeTable = new TreeView();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.btnOk);
            this.panelTop.Dock = DockStyle.Top;
            this.panelTop.Location = new Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new Size(300, 36);
            this.panelTop.TabIndex = 0;
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(3, 7);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "확인";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // treeTable
            // 
            this.treeTable.CheckBoxes = true;
            this.treeTable.Dock = DockStyle.Fill;
            this.treeTable.Location = new Point(0, 36);
            this.treeTable.Name = "treeTable";
            this.treeTable.Size = new Size(300, 364);
            this.treeTable.TabIndex = 1;
            // 
            // selTable
            // 
            this.AutoScaleDimensions = new SizeF(7F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(300, 400);
            this.Controls.Add(this.treeTable);
            this.Controls.Add(this.panelTop);
            this.Name = "selTable";
            this.Text = "selTable";
            this.panelTop.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
