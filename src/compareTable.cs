/*
 * A WinForms dialog that lists tables in a grid, in one of two layouts chosen by the gbn argument.
 * Layout 3 shows checkable rows with AS-IS and TO-BE counts and a match column; any other value
 * shows name, count and remark columns. setDataSource keeps a full copy of the data and a separate
 * displayed copy, and the combo-box filter rebuilds the displayed copy from the full one. In
 * layout 3, the query button collects the checked table names, writes them and two checkbox states
 * into the owning migrationForm, and closes with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace InsMigrationV3
{
    public class compareTable : Form
    {
        /// <summary>
        /// The table bound to the grid. Filtering either refills it from AllDt or replaces it with
        /// a new copy.
        /// </summary>
        private DataTable compareDt;
        private migrationForm migForm;
        private Panel panelTop;
        private DataGridView dataGrid;
        private ComboBox cb일치여부;
        private Button btnMakeQuery2;
        private CheckBox chkFile;
        private Label lbl총건수;
        private CheckBox chkTruncate;
        /// <summary>
        /// The unfiltered copy from setDataSource. Filters always read from it, so rows removed
        /// from compareDt can reappear.
        /// </summary>
        private DataTable AllDt = new DataTable();
        /// <summary>
        /// Created on the first header paint of column 0 and then reused.
        /// </summary>
        private CheckBox chkAllHeader;
        private IContainer components = null;
        /// <summary>
        /// InitializeComponent must run first because initControl and setUI use its controls.
        /// Setting the combo index in initControl fires the filter handler while compareDt is still
        /// null, so that handler returns at once.
        /// </summary>
        public compareTable(migrationForm _migForm, int gbn)
        {
            InitializeComponent();
            initControl();
            this.migForm = _migForm;

            setUI(gbn);
            if (gbn == 3) initGrid_3();
            else initGrid_0();
        }

        private void initControl()
        {
            this.cb일치여부.SelectedIndex = 0;
        }

        /// <summary>
        /// compareDt is still null here. The DataPropertyName bindings take effect when
        /// setDataSource assigns the table.
        /// </summary>
        private void initGrid_0()
        {
            this.dataGrid.Columns.Add("tableName", "테이블명");
            this.dataGrid.Columns.Add("fromcnt", "개수");
            this.dataGrid.Columns.Add("bigo", "비고");
            this.dataGrid.Columns[0].Width = 245;
            this.dataGrid.Columns[1].Width = 70;
            this.dataGrid.Columns[2].Width = 200;
            this.dataGrid.Columns[0].DataPropertyName = "tableName";
            this.dataGrid.Columns[1].DataPropertyName = "fromcnt";
            this.dataGrid.Columns[2].DataPropertyName = "bigo";

            this.dataGrid.DataSource = this.compareDt;

            this.dataGrid.AllowUserToAddRows = false;
            this.dataGrid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
        }

        /// <summary>
        /// The check column has no DataPropertyName, so its values live only in the grid rows and
        /// not in compareDt.
        /// </summary>
        private void initGrid_3()
        {
            DataGridViewCheckBoxColumn chk = new DataGridViewCheckBoxColumn();
            chk.HeaderText = "전체";
            chk.Name = "check";
            this.dataGrid.Columns.Add(chk);
            this.dataGrid.Columns.Add("tableName", "테이블명");
            this.dataGrid.Columns.Add("asis", "AS-IS");
            this.dataGrid.Columns.Add("tobe", "TO-BE");
            this.dataGrid.Columns.Add("compareCnt", "일치");
            this.dataGrid.Columns[0].Width = 30;
            this.dataGrid.Columns[1].Width = 245;
            this.dataGrid.Columns[2].Width = 70;
            this.dataGrid.Columns[3].Width = 70;
            this.dataGrid.Columns[4].Width = 90;
            this.dataGrid.Columns[1].DataPropertyName = "tableName";
            this.dataGrid.Columns[2].DataPropertyName = "asis";
            this.dataGrid.Columns[3].DataPropertyName = "tobe";
            this.dataGrid.Columns[4].DataPropertyName = "compareCnt";

            this.dataGrid.DataSource = this.compareDt;

            this.dataGrid.AllowUserToAddRows = false;
            this.dataGrid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;

            this.dataGrid.CellPainting += new DataGridViewCellPaintingEventHandler(dataGrid_CellPainting);
        }

        /// <summary>
        /// Only gbn values 0 and 3 change these controls. Any other value keeps the designer
        /// settings.
        /// </summary>
        private void setUI(int gbn)
        {
            switch(gbn)
            {
                case 0:
                    this.btnMakeQuery2.Visible = false;
                    this.chkFile.Visible = false;
                    this.chkTruncate.Visible = false;
                    this.cb일치여부.Enabled = false;
                    break;

                case 3:
                    this.btnMakeQuery2.Visible = true;
                    this.chkFile.Enabled = true;
                    this.chkTruncate.Visible = true;
                    this.cb일치여부.Enabled = true;
                    break;
            }
        }

        private void dataGrid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // The header of the check column gets its background painted and a real CheckBox
            // centred over it. For a 30-pixel-wide, 23-pixel-high header, offsetX = (30-15)/2+1 =
            // 8 and offsetY = (23-15)/2 = 4.
            if (e.ColumnIndex == 0 && e.RowIndex == -1)
            {
                e.PaintBackground(e.ClipBounds, false);

                Point ptHeader = e.CellBounds.Location;
                int chkWidth = 15;
                int chkHeight = 15;
                int offsetX = ((e.CellBounds.Width - chkWidth) / 2) + 1;
                int offsetY = ((e.CellBounds.Height - chkHeight) / 2);

                ptHeader.X += offsetX;
                ptHeader.Y += offsetY;

                // Only the location is refreshed on later paints, so the box follows the header
                // when it moves or resizes.
                if (this.chkAllHeader == null)
                {
                    this.chkAllHeader = new CheckBox();
                    this.chkAllHeader.Size = new Size(chkWidth, chkHeight);
                    this.chkAllHeader.CheckedChanged += new EventHandler(AllCheckBox_CheckChanged);

                    ((DataGridView)sender).Controls.Add(this.chkAllHeader);
                }
                this.chkAllHeader.Location = ptHeader;

                // Suppresses the default header drawing, so the header text is not painted under
                // the checkbox.
                e.Handled = true;
            }

            if(e.ColumnIndex == 4)
            {
                // Row -1 is the header row, which has no value to test.
                if (e.RowIndex == -1) return;
                if (this.dataGrid[4, e.RowIndex].Value.ToString() == "불일치")
                {
                    this.dataGrid[4, e.RowIndex].Style.ForeColor = Color.Red;
                }
            }
        }

        /// <summary>
        /// Only rows currently shown in the grid get the header's state; rows hidden by the filter
        /// are not touched.
        /// </summary>
        private void AllCheckBox_CheckChanged(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in this.dataGrid.Rows)
            {
                row.Cells["check"].Value = ((CheckBox)sender).Checked;
            }
        }

        /// <summary>
        /// Both tables are copies, so filtering never changes the caller's table or the full set.
        /// </summary>
        public void setDataSource(DataTable dt)
        {
            AllDt = dt.Copy();
            this.compareDt = dt.Copy();
            this.dataGrid.DataSource = this.compareDt;

            this.lbl총건수.Text = "총 " + compareDt.Rows.Count + "건";
        }

        private void cb일치여부_SelectedIndexChanged(object sender, EventArgs e)
        {
            string tmpStr = string.Empty;

            // compareDt is null until setDataSource runs, for example while the constructor sets
            // the initial combo index.
            if (this.compareDt == null) return;

            // Clearing keeps the schema, so imported rows land in the same columns.
            this.compareDt.Clear();

            // Index 0 shows all rows; 1 and 2 filter on compareCnt. For example, if AllDt has 5
            // rows and 2 of them are "불일치", choosing index 2 leaves 2 rows and the label reads "총
            // 2건".
            if (this.cb일치여부.SelectedIndex == 1) tmpStr = "일치";
            else if (this.cb일치여부.SelectedIndex == 2) tmpStr = "불일치";
            else tmpStr = "";

            if (string.IsNullOrEmpty(tmpStr))
            {
                this.compareDt = AllDt.Copy();
            }
            else
            {
                // The value is wrapped in single quotes for the DataTable filter expression. Only
                // layout 3, where the combo is enabled, binds data with a compareCnt column.
                DataRow[] selRows = AllDt.Select("compareCnt = '" + tmpStr + "'");
                if (selRows.Length > 0)
                {
                    for (int i = 0; i < selRows.Length; i++)
                    {
                        DataRow row = selRows[i];
                        compareDt.ImportRow(row);
                    }
                }
            }

            this.dataGrid.DataSource = this.compareDt;
            this.lbl총건수.Text = "총 " + compareDt.Rows.Count + "건";
        }

        private void btnMakeQuery2_Click(object sender, EventArgs e)
        {
            DataTable selDt = new DataTable();
            selDt.Columns.Add("tableName");
            foreach (DataGridViewRow row in this.dataGrid.Rows)
            {
                // A check cell the user never touched has a null value, so its row is skipped.
                if (row.Cells["check"].Value != null)
                {
                    string checkStr = row.Cells["check"].Value.ToString();
                    if (checkStr == "True")
                    {
                        DataRow newRow = selDt.NewRow();
                        newRow["tableName"] = row.Cells["tableName"].Value.ToString();
                        selDt.Rows.Add(newRow);
                    }
                }
            }

            // The new table has no datacnt column at this point, so an empty one is always added.
            if (!selDt.Columns.Contains("datacnt"))
            {
                selDt.Columns.Add("datacnt");
            }

            this.migForm.selTableList = selDt;
            this.migForm.chkFileBackUp2 = this.chkFile.Checked;
            this.migForm.chkTruncate2 = this.chkTruncate.Checked;

            // Returning OK lets the caller of ShowDialog read the migrationForm fields that were
            // just set.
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

        /// <summary>
        /// The top panel is docked at 40 pixels and the grid fills the rest of the form. The combo
        /// items' order must match the index checks in the filter handler.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            this.panelTop = new Panel();
            this.chkFile = new CheckBox();
            this.btnMakeQuery2 = new Button();
            this.cb일치여부 = new ComboBox();
            this.dataGrid = new DataGridView();
            this.lbl총건수 = new Label();
            this.chkTruncate = new CheckBox();
            this.panelTop.SuspendLayout();
            ((ISupportInitialize)(this.dataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.chkTruncate);
            this.panelTop.Controls.Add(this.lbl총건수);
            this.panelTop.Controls.Add(this.chkFile);
            this.panelTop.Controls.Add(this.btnMakeQuery2);
            this.panelTop.Controls.Add(this.cb일치여부);
            this.panelTop.Dock = DockStyle.Top;
            this.panelTop.Location = new Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new Size(523, 40);
            this.panelTop.TabIndex = 0;
            // 
            // chkFile
            // 
            this.chkFile.AutoSize = true;
            this.chkFile.Location = new Point(105, 18);
            this.chkFile.Name = "chkFile";
            this.chkFile.Size = new Size(72, 16);
            this.chkFile.TabIndex = 3;
            this.chkFile.Text = "백업파일";
            this.chkFile.UseVisualStyleBackColor = true;
            // 
            // btnMakeQuery2
            // 
            this.btnMakeQuery2.Location = new Point(3, 12);
            this.btnMakeQuery2.Name = "btnMakeQuery2";
            this.btnMakeQuery2.Size = new Size(90, 23);
            this.btnMakeQuery2.TabIndex = 1;
            this.btnMakeQuery2.Text = "Query생성";
            this.btnMakeQuery2.UseVisualStyleBackColor = true;
            this.btnMakeQuery2.Click += new EventHandler(this.btnMakeQuery2_Click);
            // 
            // cb일치여부
            // 
            this.cb일치여부.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cb일치여부.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cb일치여부.FlatStyle = FlatStyle.Flat;
            this.cb일치여부.FormattingEnabled = true;
            this.cb일치여부.Items.AddRange(new object[] {
            "전체",
            "일치",
            "불일치"});
            this.cb일치여부.Location = new Point(420, 12);
            this.cb일치여부.Name = "cb일치여부";
            this.cb일치여부.Size = new Size(100, 20);
            this.cb일치여부.TabIndex = 0;
            this.cb일치여부.SelectedIndexChanged += new EventHandler(this.cb일치여부_SelectedIndexChanged);
            // 
            // dataGrid
            // 
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("굴림", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(129)));
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this.dataGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGrid.Dock = DockStyle.Fill;
            this.dataGrid.Location = new Point(0, 40);
            this.dataGrid.Name = "dataGrid";
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = SystemColors.Control;
            dataGridViewCellStyle2.Font = new Font("굴림", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(129)));
            dataGridViewCellStyle2.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.True;
            this.dataGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGrid.RowHeadersVisible = false;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.dataGrid.RowsDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGrid.RowTemplate.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.dataGrid.RowTemplate.Height = 23;
            this.dataGrid.Size = new Size(523, 449);
            this.dataGrid.TabIndex = 1;
            // 
            // lbl총건수
            // 
            this.lbl총건수.AutoSize = true;
            this.lbl총건수.Location = new Point(356, 18);
            this.lbl총건수.Name = "lbl총건수";
            this.lbl총건수.Size = new Size(0, 12);
            this.lbl총건수.TabIndex = 4;
            // 
            // chkTruncate
            // 
            this.chkTruncate.AutoSize = true;
            this.chkTruncate.Location = new Point(183, 17);
            this.chkTruncate.Name = "chkTruncate";
            this.chkTruncate.Size = new Size(126, 16);
            this.chkTruncate.TabIndex = 5;
            this.chkTruncate.Text = "Truncate구문 추가";
            this.chkTruncate.UseVisualStyleBackColor = true;
            // 
            // compareTable
            // 
            this.AutoScaleDimensions = new SizeF(7F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(523, 489);
            this.Controls.Add(this.dataGrid);
            this.Controls.Add(this.panelTop);
            this.Name = "compareTable";
            this.Text = "compareTable";
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            ((ISupportInitialize)(this.dataGrid)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
