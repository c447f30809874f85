namespace InsMigrationV3
{
    partial class migrationForm
    {
        /// <summary>
        /// 필수 디자이너 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 사용 중인 모든 리소스를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 디자이너에서 생성한 코드

        /// <summary>
        /// 디자이너 지원에 필요한 메서드입니다. 
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마세요.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btnToCon = new System.Windows.Forms.Button();
            this.tbToPW = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tbToID = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.tbToDBName = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.tbToPort = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.tbToIP = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.cbTo구분 = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnSQLitePath = new System.Windows.Forms.Button();
            this.btnFromCon = new System.Windows.Forms.Button();
            this.tbFromPW = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tbFromID = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbFromDBName = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbFromPort = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbFromIP = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cbFrom구분 = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.btnFromCnt = new System.Windows.Forms.Button();
            this.chkAllTable = new System.Windows.Forms.CheckBox();
            this.chkTruncate = new System.Windows.Forms.CheckBox();
            this.pgBar = new System.Windows.Forms.ProgressBar();
            this.label15 = new System.Windows.Forms.Label();
            this.btnDataCheck = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.chkFileBackup = new System.Windows.Forms.CheckBox();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnRun = new System.Windows.Forms.Button();
            this.btnMakeQuery = new System.Windows.Forms.Button();
            this.tbQuery = new System.Windows.Forms.TextBox();
            this.tbStatus = new System.Windows.Forms.TextBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(800, 183);
            this.panel1.TabIndex = 4;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.btnToCon);
            this.panel3.Controls.Add(this.tbToPW);
            this.panel3.Controls.Add(this.label9);
            this.panel3.Controls.Add(this.tbToID);
            this.panel3.Controls.Add(this.label10);
            this.panel3.Controls.Add(this.tbToDBName);
            this.panel3.Controls.Add(this.label11);
            this.panel3.Controls.Add(this.tbToPort);
            this.panel3.Controls.Add(this.label12);
            this.panel3.Controls.Add(this.tbToIP);
            this.panel3.Controls.Add(this.label13);
            this.panel3.Controls.Add(this.cbTo구분);
            this.panel3.Controls.Add(this.label14);
            this.panel3.Controls.Add(this.label2);
            this.panel3.Location = new System.Drawing.Point(394, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(406, 182);
            this.panel3.TabIndex = 5;
            // 
            // btnToCon
            // 
            this.btnToCon.BackColor = System.Drawing.SystemColors.Control;
            this.btnToCon.Location = new System.Drawing.Point(346, 6);
            this.btnToCon.Name = "btnToCon";
            this.btnToCon.Size = new System.Drawing.Size(51, 23);
            this.btnToCon.TabIndex = 26;
            this.btnToCon.Text = "접속";
            this.btnToCon.UseVisualStyleBackColor = false;
            this.btnToCon.Click += new System.EventHandler(this.btnToCon_Click);
            // 
            // tbToPW
            // 
            this.tbToPW.Location = new System.Drawing.Point(72, 144);
            this.tbToPW.MaxLength = 50;
            this.tbToPW.Name = "tbToPW";
            this.tbToPW.PasswordChar = '*';
            this.tbToPW.Size = new System.Drawing.Size(251, 21);
            this.tbToPW.TabIndex = 25;
            this.tbToPW.UseSystemPasswordChar = true;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(21, 149);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(43, 12);
            this.label9.TabIndex = 24;
            this.label9.Text = "DB PW";
            // 
            // tbToID
            // 
            this.tbToID.Location = new System.Drawing.Point(72, 116);
            this.tbToID.MaxLength = 50;
            this.tbToID.Name = "tbToID";
            this.tbToID.Size = new System.Drawing.Size(146, 21);
            this.tbToID.TabIndex = 23;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(21, 121);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(36, 12);
            this.label10.TabIndex = 22;
            this.label10.Text = "DB ID";
            // 
            // tbToDBName
            // 
            this.tbToDBName.Location = new System.Drawing.Point(72, 88);
            this.tbToDBName.MaxLength = 50;
            this.tbToDBName.Name = "tbToDBName";
            this.tbToDBName.Size = new System.Drawing.Size(146, 21);
            this.tbToDBName.TabIndex = 21;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(21, 94);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(33, 12);
            this.label11.TabIndex = 20;
            this.label11.Text = "DB명";
            // 
            // tbToPort
            // 
            this.tbToPort.Location = new System.Drawing.Point(285, 57);
            this.tbToPort.MaxLength = 5;
            this.tbToPort.Name = "tbToPort";
            this.tbToPort.Size = new System.Drawing.Size(71, 21);
            this.tbToPort.TabIndex = 19;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(230, 62);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(47, 12);
            this.label12.TabIndex = 18;
            this.label12.Text = "DB Port";
            // 
            // tbToIP
            // 
            this.tbToIP.Location = new System.Drawing.Point(72, 58);
            this.tbToIP.MaxLength = 50;
            this.tbToIP.Name = "tbToIP";
            this.tbToIP.Size = new System.Drawing.Size(146, 21);
            this.tbToIP.TabIndex = 17;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(21, 65);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(36, 12);
            this.label13.TabIndex = 16;
            this.label13.Text = "DB IP";
            // 
            // cbTo구분
            // 
            this.cbTo구분.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTo구분.FormattingEnabled = true;
            this.cbTo구분.Location = new System.Drawing.Point(72, 31);
            this.cbTo구분.Name = "cbTo구분";
            this.cbTo구분.Size = new System.Drawing.Size(121, 20);
            this.cbTo구분.TabIndex = 15;
            this.cbTo구분.SelectedIndexChanged += new System.EventHandler(this.cbTo구분_SelectedIndexChanged);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(21, 36);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(45, 12);
            this.label14.TabIndex = 14;
            this.label14.Text = "DB구분";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("굴림", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.label2.Location = new System.Drawing.Point(8, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(106, 12);
            this.label2.TabIndex = 1;
            this.label2.Text = "◀ To Database";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnSQLitePath);
            this.panel2.Controls.Add(this.btnFromCon);
            this.panel2.Controls.Add(this.tbFromPW);
            this.panel2.Controls.Add(this.label8);
            this.panel2.Controls.Add(this.tbFromID);
            this.panel2.Controls.Add(this.label7);
            this.panel2.Controls.Add(this.tbFromDBName);
            this.panel2.Controls.Add(this.label6);
            this.panel2.Controls.Add(this.tbFromPort);
            this.panel2.Controls.Add(this.label5);
            this.panel2.Controls.Add(this.tbFromIP);
            this.panel2.Controls.Add(this.label4);
            this.panel2.Controls.Add(this.cbFrom구분);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(394, 182);
            this.panel2.TabIndex = 4;
            // 
            // btnSQLitePath
            // 
            this.btnSQLitePath.Location = new System.Drawing.Point(215, 117);
            this.btnSQLitePath.Name = "btnSQLitePath";
            this.btnSQLitePath.Size = new System.Drawing.Size(75, 23);
            this.btnSQLitePath.TabIndex = 14;
            this.btnSQLitePath.Text = "경로설정";
            this.btnSQLitePath.UseVisualStyleBackColor = true;
            this.btnSQLitePath.Visible = false;
            // 
            // btnFromCon
            // 
            this.btnFromCon.BackColor = System.Drawing.SystemColors.Control;
            this.btnFromCon.Location = new System.Drawing.Point(337, 6);
            this.btnFromCon.Name = "btnFromCon";
            this.btnFromCon.Size = new System.Drawing.Size(51, 23);
            this.btnFromCon.TabIndex = 13;
            this.btnFromCon.Text = "접속";
            this.btnFromCon.UseVisualStyleBackColor = false;
            this.btnFromCon.Click += new System.EventHandler(this.btnFromCon_Click);
            // 
            // tbFromPW
            // 
            this.tbFromPW.Location = new System.Drawing.Point(63, 146);
            this.tbFromPW.MaxLength = 50;
            this.tbFromPW.Name = "tbFromPW";
            this.tbFromPW.PasswordChar = '*';
            this.tbFromPW.Size = new System.Drawing.Size(251, 21);
            this.tbFromPW.TabIndex = 12;
            this.tbFromPW.UseSystemPasswordChar = true;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(12, 151);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(43, 12);
            this.label8.TabIndex = 11;
            this.label8.Text = "DB PW";
            // 
            // tbFromID
            // 
            this.tbFromID.Location = new System.Drawing.Point(63, 118);
            this.tbFromID.MaxLength = 50;
            this.tbFromID.Name = "tbFromID";
            this.tbFromID.Size = new System.Drawing.Size(146, 21);
            this.tbFromID.TabIndex = 10;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(12, 123);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(36, 12);
            this.label7.TabIndex = 9;
            this.label7.Text = "DB ID";
            // 
            // tbFromDBName
            // 
            this.tbFromDBName.Location = new System.Drawing.Point(63, 90);
            this.tbFromDBName.MaxLength = 50;
            this.tbFromDBName.Name = "tbFromDBName";
            this.tbFromDBName.Size = new System.Drawing.Size(146, 21);
            this.tbFromDBName.TabIndex = 8;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 96);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(33, 12);
            this.label6.TabIndex = 7;
            this.label6.Text = "DB명";
            // 
            // tbFromPort
            // 
            this.tbFromPort.Location = new System.Drawing.Point(276, 59);
            this.tbFromPort.MaxLength = 5;
            this.tbFromPort.Name = "tbFromPort";
            this.tbFromPort.Size = new System.Drawing.Size(71, 21);
            this.tbFromPort.TabIndex = 6;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(221, 64);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(47, 12);
            this.label5.TabIndex = 5;
            this.label5.Text = "DB Port";
            // 
            // tbFromIP
            // 
            this.tbFromIP.Location = new System.Drawing.Point(63, 60);
            this.tbFromIP.MaxLength = 50;
            this.tbFromIP.Name = "tbFromIP";
            this.tbFromIP.Size = new System.Drawing.Size(146, 21);
            this.tbFromIP.TabIndex = 4;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 67);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(36, 12);
            this.label4.TabIndex = 3;
            this.label4.Text = "DB IP";
            // 
            // cbFrom구분
            // 
            this.cbFrom구분.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFrom구분.FormattingEnabled = true;
            this.cbFrom구분.Location = new System.Drawing.Point(63, 33);
            this.cbFrom구분.Name = "cbFrom구분";
            this.cbFrom구분.Size = new System.Drawing.Size(121, 20);
            this.cbFrom구분.TabIndex = 2;
            this.cbFrom구분.SelectedIndexChanged += new System.EventHandler(this.cbFrom구분_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 38);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(45, 12);
            this.label3.TabIndex = 1;
            this.label3.Text = "DB구분";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("굴림", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.label1.Location = new System.Drawing.Point(12, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(122, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "▶ From Database";
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.DarkOrange;
            this.panel4.Controls.Add(this.btnFromCnt);
            this.panel4.Controls.Add(this.chkAllTable);
            this.panel4.Controls.Add(this.chkTruncate);
            this.panel4.Controls.Add(this.pgBar);
            this.panel4.Controls.Add(this.label15);
            this.panel4.Controls.Add(this.btnDataCheck);
            this.panel4.Controls.Add(this.btnStop);
            this.panel4.Controls.Add(this.chkFileBackup);
            this.panel4.Controls.Add(this.btnClear);
            this.panel4.Controls.Add(this.btnRun);
            this.panel4.Controls.Add(this.btnMakeQuery);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Location = new System.Drawing.Point(0, 183);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(800, 63);
            this.panel4.TabIndex = 5;
            // 
            // btnFromCnt
            // 
            this.btnFromCnt.BackColor = System.Drawing.Color.AliceBlue;
            this.btnFromCnt.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFromCnt.Location = new System.Drawing.Point(14, 35);
            this.btnFromCnt.Name = "btnFromCnt";
            this.btnFromCnt.Size = new System.Drawing.Size(78, 23);
            this.btnFromCnt.TabIndex = 25;
            this.btnFromCnt.Text = "0.건수체크";
            this.btnFromCnt.UseVisualStyleBackColor = false;
            this.btnFromCnt.Click += new System.EventHandler(this.btnFromCnt_Click);
            // 
            // chkAllTable
            // 
            this.chkAllTable.AutoSize = true;
            this.chkAllTable.CausesValidation = false;
            this.chkAllTable.Font = new System.Drawing.Font("굴림", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.chkAllTable.Location = new System.Drawing.Point(170, 35);
            this.chkAllTable.Name = "chkAllTable";
            this.chkAllTable.Size = new System.Drawing.Size(256, 16);
            this.chkAllTable.TabIndex = 24;
            this.chkAllTable.Text = "대량건수테이블 자동구문적용(5,000건)";
            this.chkAllTable.UseVisualStyleBackColor = true;
            // 
            // chkTruncate
            // 
            this.chkTruncate.AutoSize = true;
            this.chkTruncate.Font = new System.Drawing.Font("굴림", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.chkTruncate.Location = new System.Drawing.Point(432, 37);
            this.chkTruncate.Name = "chkTruncate";
            this.chkTruncate.Size = new System.Drawing.Size(139, 16);
            this.chkTruncate.TabIndex = 23;
            this.chkTruncate.Text = "Truncate구문 추가";
            this.chkTruncate.UseVisualStyleBackColor = true;
            // 
            // pgBar
            // 
            this.pgBar.Location = new System.Drawing.Point(197, 9);
            this.pgBar.Name = "pgBar";
            this.pgBar.Size = new System.Drawing.Size(31, 23);
            this.pgBar.TabIndex = 8;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Font = new System.Drawing.Font("굴림", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.label15.Location = new System.Drawing.Point(234, 14);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(192, 12);
            this.label15.TabIndex = 22;
            this.label15.Text = "(백업경로 : C:\\InsMigration)";
            // 
            // btnDataCheck
            // 
            this.btnDataCheck.BackColor = System.Drawing.Color.Honeydew;
            this.btnDataCheck.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDataCheck.Location = new System.Drawing.Point(713, 8);
            this.btnDataCheck.Name = "btnDataCheck";
            this.btnDataCheck.Size = new System.Drawing.Size(78, 23);
            this.btnDataCheck.TabIndex = 21;
            this.btnDataCheck.Text = "3.건수비교";
            this.btnDataCheck.UseVisualStyleBackColor = false;
            this.btnDataCheck.Click += new System.EventHandler(this.btnDataCheck_Click);
            // 
            // btnStop
            // 
            this.btnStop.BackColor = System.Drawing.Color.Red;
            this.btnStop.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnStop.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.btnStop.Location = new System.Drawing.Point(81, 9);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(51, 23);
            this.btnStop.TabIndex = 20;
            this.btnStop.Text = "중지";
            this.btnStop.UseVisualStyleBackColor = false;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // chkFileBackup
            // 
            this.chkFileBackup.AutoSize = true;
            this.chkFileBackup.Font = new System.Drawing.Font("굴림", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.chkFileBackup.Location = new System.Drawing.Point(432, 14);
            this.chkFileBackup.Name = "chkFileBackup";
            this.chkFileBackup.Size = new System.Drawing.Size(102, 16);
            this.chkFileBackup.TabIndex = 19;
            this.chkFileBackup.Text = "백업파일생성";
            this.chkFileBackup.UseVisualStyleBackColor = true;
            // 
            // btnClear
            // 
            this.btnClear.BackColor = System.Drawing.Color.Honeydew;
            this.btnClear.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClear.Location = new System.Drawing.Point(14, 9);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(64, 23);
            this.btnClear.TabIndex = 18;
            this.btnClear.Text = "초기화";
            this.btnClear.UseVisualStyleBackColor = false;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnRun
            // 
            this.btnRun.BackColor = System.Drawing.Color.Honeydew;
            this.btnRun.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRun.Location = new System.Drawing.Point(635, 8);
            this.btnRun.Name = "btnRun";
            this.btnRun.Size = new System.Drawing.Size(75, 23);
            this.btnRun.TabIndex = 17;
            this.btnRun.Text = "2.직접실행";
            this.btnRun.UseVisualStyleBackColor = false;
            this.btnRun.Click += new System.EventHandler(this.btnRun_Click);
            // 
            // btnMakeQuery
            // 
            this.btnMakeQuery.BackColor = System.Drawing.Color.Honeydew;
            this.btnMakeQuery.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMakeQuery.Location = new System.Drawing.Point(543, 8);
            this.btnMakeQuery.Name = "btnMakeQuery";
            this.btnMakeQuery.Size = new System.Drawing.Size(89, 23);
            this.btnMakeQuery.TabIndex = 16;
            this.btnMakeQuery.Text = "1.Query생성";
            this.btnMakeQuery.UseVisualStyleBackColor = false;
            this.btnMakeQuery.Click += new System.EventHandler(this.btnMakeQuery_Click);
            // 
            // tbQuery
            // 
            this.tbQuery.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.tbQuery.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbQuery.Location = new System.Drawing.Point(0, 342);
            this.tbQuery.Multiline = true;
            this.tbQuery.Name = "tbQuery";
            this.tbQuery.ReadOnly = true;
            this.tbQuery.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbQuery.Size = new System.Drawing.Size(800, 239);
            this.tbQuery.TabIndex = 6;
            // 
            // tbStatus
            // 
            this.tbStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.tbStatus.Location = new System.Drawing.Point(0, 246);
            this.tbStatus.Multiline = true;
            this.tbStatus.Name = "tbStatus";
            this.tbStatus.ReadOnly = true;
            this.tbStatus.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbStatus.Size = new System.Drawing.Size(800, 96);
            this.tbStatus.TabIndex = 7;
            // 
            // migrationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 581);
            this.Controls.Add(this.tbQuery);
            this.Controls.Add(this.tbStatus);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel1);
            this.KeyPreview = true;
            this.Name = "migrationForm";
            this.ShowIcon = false;
            this.Text = "InsMigration";
            this.Load += new System.EventHandler(this.migrationForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.migrationForm_KeyDown);
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Button btnToCon;
        private System.Windows.Forms.TextBox tbToPW;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox tbToID;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox tbToDBName;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox tbToPort;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox tbToIP;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.ComboBox cbTo구분;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel2;

        private System.Windows.Forms.Button btnSQLitePath;

        private System.Windows.Forms.Button btnFromCon;

        private System.Windows.Forms.TextBox tbFromPW;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox tbFromID;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tbFromDBName;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbFromPort;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbFromIP;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cbFrom구분;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.CheckBox chkFileBackup;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnRun;
        private System.Windows.Forms.Button btnMakeQuery;
        private System.Windows.Forms.TextBox tbQuery;
        private System.Windows.Forms.TextBox tbStatus;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.Button btnDataCheck;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.ProgressBar pgBar;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.CheckBox chkTruncate;
        private System.Windows.Forms.CheckBox chkAllTable;
        private System.Windows.Forms.Button btnFromCnt;
    }
}
