namespace ClientTools
{
    partial class frmMain
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            try
            {
                base.Dispose(disposing);
            }
            catch
            {
            }
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.文件FToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuPrintList = new System.Windows.Forms.ToolStripMenuItem();
            this.menuPrintrow = new System.Windows.Forms.ToolStripMenuItem();
            this.menuImport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.chkYCDY = new System.Windows.Forms.CheckBox();
            this.chkYL = new System.Windows.Forms.CheckBox();
            this.chkEWM = new System.Windows.Forms.CheckBox();
            this.btnPrintCode = new System.Windows.Forms.Button();
            this.txtBarCode = new System.Windows.Forms.TextBox();
            this.chkAutoGet = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rServer2 = new System.Windows.Forms.RadioButton();
            this.rServer1 = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.drpPrintDir = new System.Windows.Forms.ComboBox();
            this.txtLeft = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtTop = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.rRemote = new System.Windows.Forms.RadioButton();
            this.rLocation = new System.Windows.Forms.RadioButton();
            this.comboBox2 = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtH = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtW = new System.Windows.Forms.TextBox();
            this.lstPrinter = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtBill = new System.Windows.Forms.TextBox();
            this.btnPrint = new System.Windows.Forms.Button();
            this.txtCode = new System.Windows.Forms.TextBox();
            this.btnUrl = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.dGrid = new System.Windows.Forms.DataGridView();
            this.TypeID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BillName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ywDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.timerCheckServer = new System.Windows.Forms.Timer(this.components);
            this.menuStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.GripMargin = new System.Windows.Forms.Padding(2, 2, 0, 2);
            this.menuStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.文件FToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Padding = new System.Windows.Forms.Padding(7, 3, 0, 3);
            this.menuStrip1.Size = new System.Drawing.Size(1258, 34);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // 文件FToolStripMenuItem
            // 
            this.文件FToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuPrintList,
            this.menuPrintrow,
            this.menuImport,
            this.toolStripMenuItem1,
            this.menuExit});
            this.文件FToolStripMenuItem.Name = "文件FToolStripMenuItem";
            this.文件FToolStripMenuItem.Size = new System.Drawing.Size(84, 28);
            this.文件FToolStripMenuItem.Text = "文件(&F)";
            // 
            // menuPrintList
            // 
            this.menuPrintList.Name = "menuPrintList";
            this.menuPrintList.Size = new System.Drawing.Size(223, 34);
            this.menuPrintList.Text = "打印队列...";
            // 
            // menuPrintrow
            // 
            this.menuPrintrow.Name = "menuPrintrow";
            this.menuPrintrow.Size = new System.Drawing.Size(223, 34);
            this.menuPrintrow.Text = "打印当前行(&P)";
            // 
            // menuImport
            // 
            this.menuImport.Name = "menuImport";
            this.menuImport.Size = new System.Drawing.Size(223, 34);
            this.menuImport.Text = "导入数据";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(220, 6);
            // 
            // menuExit
            // 
            this.menuExit.Name = "menuExit";
            this.menuExit.Size = new System.Drawing.Size(223, 34);
            this.menuExit.Text = "退出(&X)";
            this.menuExit.Click += new System.EventHandler(this.menuExit_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.chkYCDY);
            this.panel1.Controls.Add(this.chkYL);
            this.panel1.Controls.Add(this.chkEWM);
            this.panel1.Controls.Add(this.btnPrintCode);
            this.panel1.Controls.Add(this.txtBarCode);
            this.panel1.Controls.Add(this.chkAutoGet);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.txtBill);
            this.panel1.Controls.Add(this.btnPrint);
            this.panel1.Controls.Add(this.txtCode);
            this.panel1.Controls.Add(this.btnUrl);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 34);
            this.panel1.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1258, 245);
            this.panel1.TabIndex = 2;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // chkYCDY
            // 
            this.chkYCDY.AutoSize = true;
            this.chkYCDY.Location = new System.Drawing.Point(912, 167);
            this.chkYCDY.Name = "chkYCDY";
            this.chkYCDY.Size = new System.Drawing.Size(178, 22);
            this.chkYCDY.TabIndex = 16;
            this.chkYCDY.Text = "启动远程打印监控";
            this.chkYCDY.UseVisualStyleBackColor = true;
            this.chkYCDY.CheckedChanged += new System.EventHandler(this.chkYCDY_CheckedChanged);
            // 
            // chkYL
            // 
            this.chkYL.AutoSize = true;
            this.chkYL.Location = new System.Drawing.Point(747, 167);
            this.chkYL.Name = "chkYL";
            this.chkYL.Size = new System.Drawing.Size(124, 22);
            this.chkYL.TabIndex = 15;
            this.chkYL.Text = "打印前预览";
            this.chkYL.UseVisualStyleBackColor = true;
            // 
            // chkEWM
            // 
            this.chkEWM.AutoSize = true;
            this.chkEWM.Location = new System.Drawing.Point(997, 207);
            this.chkEWM.Name = "chkEWM";
            this.chkEWM.Size = new System.Drawing.Size(88, 22);
            this.chkEWM.TabIndex = 13;
            this.chkEWM.Text = "二维码";
            this.chkEWM.UseVisualStyleBackColor = true;
            this.chkEWM.Visible = false;
            // 
            // btnPrintCode
            // 
            this.btnPrintCode.Location = new System.Drawing.Point(1108, 204);
            this.btnPrintCode.Name = "btnPrintCode";
            this.btnPrintCode.Size = new System.Drawing.Size(107, 33);
            this.btnPrintCode.TabIndex = 12;
            this.btnPrintCode.Text = "打印条码";
            this.btnPrintCode.UseVisualStyleBackColor = true;
            this.btnPrintCode.Visible = false;
            this.btnPrintCode.Click += new System.EventHandler(this.btnPrintCode_Click);
            // 
            // txtBarCode
            // 
            this.txtBarCode.Location = new System.Drawing.Point(864, 204);
            this.txtBarCode.Name = "txtBarCode";
            this.txtBarCode.Size = new System.Drawing.Size(99, 28);
            this.txtBarCode.TabIndex = 11;
            this.txtBarCode.Visible = false;
            // 
            // chkAutoGet
            // 
            this.chkAutoGet.AutoSize = true;
            this.chkAutoGet.Location = new System.Drawing.Point(751, 207);
            this.chkAutoGet.Name = "chkAutoGet";
            this.chkAutoGet.Size = new System.Drawing.Size(106, 22);
            this.chkAutoGet.TabIndex = 10;
            this.chkAutoGet.Text = "自动获取";
            this.chkAutoGet.UseVisualStyleBackColor = true;
            this.chkAutoGet.Visible = false;
            this.chkAutoGet.CheckedChanged += new System.EventHandler(this.chkAutoGet_CheckedChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(653, 207);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(89, 18);
            this.label6.TabIndex = 9;
            this.label6.Text = "条码打印:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label6.Visible = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(651, 123);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(89, 18);
            this.label5.TabIndex = 8;
            this.label5.Text = "单据名称:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rServer2);
            this.groupBox2.Controls.Add(this.rServer1);
            this.groupBox2.Location = new System.Drawing.Point(655, 15);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(444, 75);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "登录选项";
            // 
            // rServer2
            // 
            this.rServer2.AutoSize = true;
            this.rServer2.Checked = true;
            this.rServer2.Location = new System.Drawing.Point(209, 33);
            this.rServer2.Name = "rServer2";
            this.rServer2.Size = new System.Drawing.Size(105, 22);
            this.rServer2.TabIndex = 2;
            this.rServer2.TabStop = true;
            this.rServer2.Text = "安全登录";
            this.rServer2.UseVisualStyleBackColor = true;
            this.rServer2.CheckedChanged += new System.EventHandler(this.rServer2_CheckedChanged);
            // 
            // rServer1
            // 
            this.rServer1.AutoSize = true;
            this.rServer1.Location = new System.Drawing.Point(26, 33);
            this.rServer1.Name = "rServer1";
            this.rServer1.Size = new System.Drawing.Size(105, 22);
            this.rServer1.TabIndex = 1;
            this.rServer1.Text = "普通登录";
            this.rServer1.UseVisualStyleBackColor = true;
            this.rServer1.CheckedChanged += new System.EventHandler(this.rServer1_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.drpPrintDir);
            this.groupBox1.Controls.Add(this.txtLeft);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.txtTop);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.rRemote);
            this.groupBox1.Controls.Add(this.rLocation);
            this.groupBox1.Controls.Add(this.comboBox2);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.txtH);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.txtW);
            this.groupBox1.Controls.Add(this.lstPrinter);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(12, 13);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(621, 211);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "打印参数";
            // 
            // drpPrintDir
            // 
            this.drpPrintDir.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.drpPrintDir.FormattingEnabled = true;
            this.drpPrintDir.Items.AddRange(new object[] {
            "纵向打印",
            "横向打印"});
            this.drpPrintDir.Location = new System.Drawing.Point(348, 27);
            this.drpPrintDir.Name = "drpPrintDir";
            this.drpPrintDir.Size = new System.Drawing.Size(239, 26);
            this.drpPrintDir.TabIndex = 14;
            // 
            // txtLeft
            // 
            this.txtLeft.Location = new System.Drawing.Point(534, 159);
            this.txtLeft.Name = "txtLeft";
            this.txtLeft.Size = new System.Drawing.Size(52, 28);
            this.txtLeft.TabIndex = 13;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(465, 165);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(71, 18);
            this.label8.TabIndex = 12;
            this.label8.Text = "左边距:";
            // 
            // txtTop
            // 
            this.txtTop.Location = new System.Drawing.Point(386, 159);
            this.txtTop.Name = "txtTop";
            this.txtTop.Size = new System.Drawing.Size(52, 28);
            this.txtTop.TabIndex = 11;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(316, 165);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(71, 18);
            this.label7.TabIndex = 10;
            this.label7.Text = "上边距:";
            // 
            // rRemote
            // 
            this.rRemote.AutoSize = true;
            this.rRemote.Location = new System.Drawing.Point(207, 33);
            this.rRemote.Name = "rRemote";
            this.rRemote.Size = new System.Drawing.Size(105, 22);
            this.rRemote.TabIndex = 9;
            this.rRemote.Text = "远程打印";
            this.rRemote.UseVisualStyleBackColor = true;
            this.rRemote.CheckedChanged += new System.EventHandler(this.rRemote_CheckedChanged);
            // 
            // rLocation
            // 
            this.rLocation.AutoSize = true;
            this.rLocation.Checked = true;
            this.rLocation.Location = new System.Drawing.Point(90, 33);
            this.rLocation.Name = "rLocation";
            this.rLocation.Size = new System.Drawing.Size(105, 22);
            this.rLocation.TabIndex = 8;
            this.rLocation.TabStop = true;
            this.rLocation.Text = "本地打印";
            this.rLocation.UseVisualStyleBackColor = true;
            this.rLocation.CheckedChanged += new System.EventHandler(this.rLocation_CheckedChanged);
            // 
            // comboBox2
            // 
            this.comboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox2.FormattingEnabled = true;
            this.comboBox2.Items.AddRange(new object[] {
            "A4",
            "A3",
            "B5",
            "一等份单据",
            "二等份单据",
            "三等份单据",
            "产品合格证"});
            this.comboBox2.Location = new System.Drawing.Point(95, 119);
            this.comboBox2.Name = "comboBox2";
            this.comboBox2.Size = new System.Drawing.Size(492, 26);
            this.comboBox2.TabIndex = 7;
            this.comboBox2.SelectedIndexChanged += new System.EventHandler(this.comboBox2_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(17, 127);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(71, 18);
            this.label4.TabIndex = 6;
            this.label4.Text = "打印纸:";
            // 
            // txtH
            // 
            this.txtH.Location = new System.Drawing.Point(243, 159);
            this.txtH.Name = "txtH";
            this.txtH.Size = new System.Drawing.Size(52, 28);
            this.txtH.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(173, 165);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(71, 18);
            this.label3.TabIndex = 4;
            this.label3.Text = "纸张高:";
            // 
            // txtW
            // 
            this.txtW.Location = new System.Drawing.Point(93, 159);
            this.txtW.Name = "txtW";
            this.txtW.Size = new System.Drawing.Size(59, 28);
            this.txtW.TabIndex = 3;
            // 
            // lstPrinter
            // 
            this.lstPrinter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.lstPrinter.FormattingEnabled = true;
            this.lstPrinter.Location = new System.Drawing.Point(95, 75);
            this.lstPrinter.Name = "lstPrinter";
            this.lstPrinter.Size = new System.Drawing.Size(492, 26);
            this.lstPrinter.TabIndex = 2;
            this.lstPrinter.SelectedIndexChanged += new System.EventHandler(this.lstPrinter_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(15, 165);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(71, 18);
            this.label2.TabIndex = 1;
            this.label2.Text = "纸张宽:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(17, 85);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 18);
            this.label1.TabIndex = 0;
            this.label1.Text = "打印机:";
            // 
            // txtBill
            // 
            this.txtBill.Enabled = false;
            this.txtBill.Location = new System.Drawing.Point(747, 117);
            this.txtBill.Name = "txtBill";
            this.txtBill.Size = new System.Drawing.Size(104, 28);
            this.txtBill.TabIndex = 5;
            // 
            // btnPrint
            // 
            this.btnPrint.Location = new System.Drawing.Point(1107, 117);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(107, 33);
            this.btnPrint.TabIndex = 4;
            this.btnPrint.Text = "打印单据";
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // txtCode
            // 
            this.txtCode.Enabled = false;
            this.txtCode.Location = new System.Drawing.Point(864, 117);
            this.txtCode.Name = "txtCode";
            this.txtCode.Size = new System.Drawing.Size(235, 28);
            this.txtCode.TabIndex = 3;
            // 
            // btnUrl
            // 
            this.btnUrl.Location = new System.Drawing.Point(1107, 25);
            this.btnUrl.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.btnUrl.Name = "btnUrl";
            this.btnUrl.Size = new System.Drawing.Size(111, 63);
            this.btnUrl.TabIndex = 0;
            this.btnUrl.Text = "Web登录";
            this.btnUrl.UseVisualStyleBackColor = true;
            this.btnUrl.Click += new System.EventHandler(this.btnUrl_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.dGrid);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 279);
            this.panel2.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1258, 345);
            this.panel2.TabIndex = 3;
            // 
            // dGrid
            // 
            this.dGrid.AllowUserToAddRows = false;
            this.dGrid.AllowUserToDeleteRows = false;
            this.dGrid.CausesValidation = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dGrid.ColumnHeadersHeight = 30;
            this.dGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.TypeID,
            this.BillName,
            this.Column3,
            this.ywDate});
            this.dGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dGrid.Location = new System.Drawing.Point(0, 0);
            this.dGrid.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.dGrid.Name = "dGrid";
            this.dGrid.RowHeadersWidth = 51;
            this.dGrid.RowTemplate.Height = 23;
            this.dGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dGrid.Size = new System.Drawing.Size(1258, 345);
            this.dGrid.TabIndex = 2;
            // 
            // TypeID
            // 
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.TypeID.DefaultCellStyle = dataGridViewCellStyle2;
            this.TypeID.HeaderText = "IP";
            this.TypeID.MinimumWidth = 6;
            this.TypeID.Name = "TypeID";
            this.TypeID.Width = 110;
            // 
            // BillName
            // 
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.BillName.DefaultCellStyle = dataGridViewCellStyle3;
            this.BillName.HeaderText = "事件";
            this.BillName.MinimumWidth = 6;
            this.BillName.Name = "BillName";
            this.BillName.Width = 125;
            // 
            // Column3
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Column3.DefaultCellStyle = dataGridViewCellStyle4;
            this.Column3.HeaderText = "时间";
            this.Column3.MinimumWidth = 6;
            this.Column3.Name = "Column3";
            this.Column3.Width = 120;
            // 
            // ywDate
            // 
            this.ywDate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.ywDate.DefaultCellStyle = dataGridViewCellStyle5;
            this.ywDate.HeaderText = "描述";
            this.ywDate.MinimumWidth = 6;
            this.ywDate.Name = "ywDate";
            this.ywDate.Width = 320;
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "智印客户端";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseDoubleClick);
            // 
            // timerCheckServer
            // 
            this.timerCheckServer.Interval = 3000;
            this.timerCheckServer.Tick += new System.EventHandler(this.timerCheckServer_Tick);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1258, 624);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.MaximizeBox = false;
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "智印客户端";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.ResizeEnd += new System.EventHandler(this.frmMain_ResizeEnd);
            this.Resize += new System.EventHandler(this.frmMain_Resize);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 文件FToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menuPrintList;
        private System.Windows.Forms.ToolStripMenuItem menuImport;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem menuExit;
        private System.Windows.Forms.ToolStripMenuItem menuPrintrow;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.DataGridView dGrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn TypeID;
        private System.Windows.Forms.DataGridViewTextBoxColumn BillName;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
        private System.Windows.Forms.DataGridViewTextBoxColumn ywDate;
        private System.Windows.Forms.Button btnUrl;
        private System.Windows.Forms.RadioButton rServer2;
        private System.Windows.Forms.RadioButton rServer1;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.TextBox txtCode;
        private System.Windows.Forms.TextBox txtBill;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txtH;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtW;
        private System.Windows.Forms.ComboBox lstPrinter;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBox2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.TextBox txtBarCode;
        private System.Windows.Forms.CheckBox chkAutoGet;
        private System.Windows.Forms.Button btnPrintCode;
        private System.Windows.Forms.CheckBox chkEWM;
        private System.Windows.Forms.RadioButton rRemote;
        private System.Windows.Forms.RadioButton rLocation;
        private System.Windows.Forms.CheckBox chkYL;
        private System.Windows.Forms.Timer timerCheckServer;
        private System.Windows.Forms.CheckBox chkYCDY;
        private System.Windows.Forms.TextBox txtLeft;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtTop;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox drpPrintDir;
    }
}
