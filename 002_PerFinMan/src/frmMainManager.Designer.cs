namespace PerFinMan
{
    partial class frmMainManager
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMainManager));
            this.label1 = new System.Windows.Forms.Label();
            this.btnAdd = new System.Windows.Forms.Button();
            this.dgvTotal = new System.Windows.Forms.DataGridView();
            this.pnlDGV = new System.Windows.Forms.Panel();
            this.txtName = new System.Windows.Forms.TextBox();
            this.txtRemark = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtMoney = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.rbRevenue = new System.Windows.Forms.RadioButton();
            this.rbExpenditure = new System.Windows.Forms.RadioButton();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.cbbType = new System.Windows.Forms.ComboBox();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.pnlInput = new System.Windows.Forms.Panel();
            this.lblLastInput = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.txtHappenDate = new System.Windows.Forms.TextBox();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbtnAdd = new System.Windows.Forms.ToolStripButton();
            this.tsbtnUpdate = new System.Windows.Forms.ToolStripButton();
            this.tsbtnDelete = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsslblDealInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.tmrClear = new System.Windows.Forms.Timer(this.components);
            this.pnlSearch = new System.Windows.Forms.Panel();
            this.rbExpenditureSearch = new System.Windows.Forms.RadioButton();
            this.rbRevenueSearch = new System.Windows.Forms.RadioButton();
            this.cbbTypeSearch = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtNameSearch = new System.Windows.Forms.TextBox();
            this.txtMoneySearch = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.btnSearch = new System.Windows.Forms.Button();
            this.dtpHappenDateTime = new System.Windows.Forms.DateTimePicker();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTotal)).BeginInit();
            this.pnlDGV.SuspendLayout();
            this.pnlInput.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.pnlSearch.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(230, 52);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 11;
            this.label1.Text = "标识：";
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(188, 98);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 7;
            this.btnAdd.Text = "添加(&A)";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // dgvTotal
            // 
            this.dgvTotal.AllowUserToAddRows = false;
            this.dgvTotal.AllowUserToDeleteRows = false;
            this.dgvTotal.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.LightSalmon;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvTotal.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvTotal.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvTotal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvTotal.Location = new System.Drawing.Point(0, 0);
            this.dgvTotal.MultiSelect = false;
            this.dgvTotal.Name = "dgvTotal";
            this.dgvTotal.ReadOnly = true;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 9F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvTotal.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvTotal.RowTemplate.Height = 23;
            this.dgvTotal.Size = new System.Drawing.Size(793, 325);
            this.dgvTotal.TabIndex = 18;
            this.dgvTotal.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.dgvTotal_UserDeletingRow);
            this.dgvTotal.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvTotal_CellDoubleClick);
            // 
            // pnlDGV
            // 
            this.pnlDGV.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.pnlDGV.Controls.Add(this.dgvTotal);
            this.pnlDGV.Location = new System.Drawing.Point(2, 68);
            this.pnlDGV.Name = "pnlDGV";
            this.pnlDGV.Size = new System.Drawing.Size(793, 325);
            this.pnlDGV.TabIndex = 19;
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(272, 46);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(100, 21);
            this.txtName.TabIndex = 3;
            // 
            // txtRemark
            // 
            this.txtRemark.Location = new System.Drawing.Point(168, 71);
            this.txtRemark.Name = "txtRemark";
            this.txtRemark.Size = new System.Drawing.Size(204, 21);
            this.txtRemark.TabIndex = 5;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(126, 77);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 12);
            this.label2.TabIndex = 14;
            this.label2.Text = "备注：";
            // 
            // txtMoney
            // 
            this.txtMoney.Location = new System.Drawing.Point(168, 46);
            this.txtMoney.Name = "txtMoney";
            this.txtMoney.Size = new System.Drawing.Size(58, 21);
            this.txtMoney.TabIndex = 2;
            this.txtMoney.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtMoney_KeyUp);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(126, 52);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 12);
            this.label3.TabIndex = 12;
            this.label3.Text = "金额：";
            // 
            // rbRevenue
            // 
            this.rbRevenue.AutoSize = true;
            this.rbRevenue.Location = new System.Drawing.Point(56, 49);
            this.rbRevenue.Name = "rbRevenue";
            this.rbRevenue.Size = new System.Drawing.Size(47, 16);
            this.rbRevenue.TabIndex = 0;
            this.rbRevenue.Text = "收入";
            this.rbRevenue.UseVisualStyleBackColor = true;
            this.rbRevenue.Click += new System.EventHandler(this.rbRevenue_Click);
            // 
            // rbExpenditure
            // 
            this.rbExpenditure.AutoSize = true;
            this.rbExpenditure.Checked = true;
            this.rbExpenditure.Location = new System.Drawing.Point(56, 75);
            this.rbExpenditure.Name = "rbExpenditure";
            this.rbExpenditure.Size = new System.Drawing.Size(47, 16);
            this.rbExpenditure.TabIndex = 1;
            this.rbExpenditure.TabStop = true;
            this.rbExpenditure.Text = "支出";
            this.rbExpenditure.UseVisualStyleBackColor = true;
            this.rbExpenditure.Click += new System.EventHandler(this.rbExpenditure_Click);
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(277, 98);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(75, 23);
            this.btnClear.TabIndex = 8;
            this.btnClear.Text = "重置(&R)";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(455, 98);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 10;
            this.btnClose.Text = "关闭(&C)";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(378, 49);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(41, 12);
            this.label4.TabIndex = 13;
            this.label4.Text = "分类：";
            // 
            // cbbType
            // 
            this.cbbType.FormattingEnabled = true;
            this.cbbType.Location = new System.Drawing.Point(420, 43);
            this.cbbType.Name = "cbbType";
            this.cbbType.Size = new System.Drawing.Size(110, 20);
            this.cbbType.TabIndex = 4;
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(366, 98);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(75, 23);
            this.btnRefresh.TabIndex = 9;
            this.btnRefresh.Text = "刷新(&F)";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // pnlInput
            // 
            this.pnlInput.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pnlInput.Controls.Add(this.lblLastInput);
            this.pnlInput.Controls.Add(this.label6);
            this.pnlInput.Controls.Add(this.label5);
            this.pnlInput.Controls.Add(this.btnRefresh);
            this.pnlInput.Controls.Add(this.txtHappenDate);
            this.pnlInput.Controls.Add(this.label1);
            this.pnlInput.Controls.Add(this.cbbType);
            this.pnlInput.Controls.Add(this.btnAdd);
            this.pnlInput.Controls.Add(this.label4);
            this.pnlInput.Controls.Add(this.txtName);
            this.pnlInput.Controls.Add(this.btnClose);
            this.pnlInput.Controls.Add(this.label2);
            this.pnlInput.Controls.Add(this.btnClear);
            this.pnlInput.Controls.Add(this.txtRemark);
            this.pnlInput.Controls.Add(this.rbExpenditure);
            this.pnlInput.Controls.Add(this.label3);
            this.pnlInput.Controls.Add(this.rbRevenue);
            this.pnlInput.Controls.Add(this.txtMoney);
            this.pnlInput.Location = new System.Drawing.Point(2, 405);
            this.pnlInput.Name = "pnlInput";
            this.pnlInput.Size = new System.Drawing.Size(679, 129);
            this.pnlInput.TabIndex = 16;
            // 
            // lblLastInput
            // 
            this.lblLastInput.AutoSize = true;
            this.lblLastInput.ForeColor = System.Drawing.Color.DarkGreen;
            this.lblLastInput.Location = new System.Drawing.Point(166, 19);
            this.lblLastInput.Name = "lblLastInput";
            this.lblLastInput.Size = new System.Drawing.Size(0, 12);
            this.lblLastInput.TabIndex = 16;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(102, 19);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 12);
            this.label6.TabIndex = 16;
            this.label6.Text = "当前输入：";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(378, 77);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(41, 12);
            this.label5.TabIndex = 15;
            this.label5.Text = "日期：";
            // 
            // txtHappenDate
            // 
            this.txtHappenDate.Location = new System.Drawing.Point(420, 70);
            this.txtHappenDate.Name = "txtHappenDate";
            this.txtHappenDate.Size = new System.Drawing.Size(110, 21);
            this.txtHappenDate.TabIndex = 6;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbtnAdd,
            this.tsbtnUpdate,
            this.tsbtnDelete});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(795, 25);
            this.toolStrip1.TabIndex = 20;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsbtnAdd
            // 
            this.tsbtnAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnAdd.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnAdd.Image")));
            this.tsbtnAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnAdd.Name = "tsbtnAdd";
            this.tsbtnAdd.Size = new System.Drawing.Size(23, 22);
            this.tsbtnAdd.Text = "添加记录";
            this.tsbtnAdd.Click += new System.EventHandler(this.tsbtnAdd_Click);
            // 
            // tsbtnUpdate
            // 
            this.tsbtnUpdate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnUpdate.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnUpdate.Image")));
            this.tsbtnUpdate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnUpdate.Name = "tsbtnUpdate";
            this.tsbtnUpdate.Size = new System.Drawing.Size(23, 22);
            this.tsbtnUpdate.Text = "编辑记录";
            this.tsbtnUpdate.Click += new System.EventHandler(this.tsbtnUpdate_Click);
            // 
            // tsbtnDelete
            // 
            this.tsbtnDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnDelete.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnDelete.Image")));
            this.tsbtnDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnDelete.Name = "tsbtnDelete";
            this.tsbtnDelete.Size = new System.Drawing.Size(23, 22);
            this.tsbtnDelete.Text = "删除记录";
            this.tsbtnDelete.Click += new System.EventHandler(this.tsbtnDelete_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslblDealInfo});
            this.statusStrip1.Location = new System.Drawing.Point(0, 537);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(795, 22);
            this.statusStrip1.TabIndex = 21;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // tsslblDealInfo
            // 
            this.tsslblDealInfo.Name = "tsslblDealInfo";
            this.tsslblDealInfo.Size = new System.Drawing.Size(0, 17);
            // 
            // tmrClear
            // 
            this.tmrClear.Enabled = true;
            this.tmrClear.Interval = 3000;
            this.tmrClear.Tick += new System.EventHandler(this.tmrClear_Tick);
            // 
            // pnlSearch
            // 
            this.pnlSearch.Controls.Add(this.dtpHappenDateTime);
            this.pnlSearch.Controls.Add(this.btnSearch);
            this.pnlSearch.Controls.Add(this.cbbTypeSearch);
            this.pnlSearch.Controls.Add(this.label7);
            this.pnlSearch.Controls.Add(this.txtNameSearch);
            this.pnlSearch.Controls.Add(this.txtMoneySearch);
            this.pnlSearch.Controls.Add(this.label8);
            this.pnlSearch.Controls.Add(this.label9);
            this.pnlSearch.Controls.Add(this.label10);
            this.pnlSearch.Controls.Add(this.rbExpenditureSearch);
            this.pnlSearch.Controls.Add(this.rbRevenueSearch);
            this.pnlSearch.Location = new System.Drawing.Point(2, 29);
            this.pnlSearch.Name = "pnlSearch";
            this.pnlSearch.Size = new System.Drawing.Size(793, 33);
            this.pnlSearch.TabIndex = 22;
            // 
            // rbExpenditureSearch
            // 
            this.rbExpenditureSearch.AutoSize = true;
            this.rbExpenditureSearch.Checked = true;
            this.rbExpenditureSearch.Location = new System.Drawing.Point(58, 10);
            this.rbExpenditureSearch.Name = "rbExpenditureSearch";
            this.rbExpenditureSearch.Size = new System.Drawing.Size(47, 16);
            this.rbExpenditureSearch.TabIndex = 3;
            this.rbExpenditureSearch.TabStop = true;
            this.rbExpenditureSearch.Text = "支出";
            this.rbExpenditureSearch.UseVisualStyleBackColor = true;
            this.rbExpenditureSearch.Click += new System.EventHandler(this.rbExpenditureSearch_Click);
            // 
            // rbRevenueSearch
            // 
            this.rbRevenueSearch.AutoSize = true;
            this.rbRevenueSearch.Location = new System.Drawing.Point(10, 10);
            this.rbRevenueSearch.Name = "rbRevenueSearch";
            this.rbRevenueSearch.Size = new System.Drawing.Size(47, 16);
            this.rbRevenueSearch.TabIndex = 2;
            this.rbRevenueSearch.Text = "收入";
            this.rbRevenueSearch.UseVisualStyleBackColor = true;
            this.rbRevenueSearch.Click += new System.EventHandler(this.rbRevenueSearch_Click);
            // 
            // cbbTypeSearch
            // 
            this.cbbTypeSearch.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbbTypeSearch.FormattingEnabled = true;
            this.cbbTypeSearch.Location = new System.Drawing.Point(414, 6);
            this.cbbTypeSearch.Name = "cbbTypeSearch";
            this.cbbTypeSearch.Size = new System.Drawing.Size(120, 20);
            this.cbbTypeSearch.TabIndex = 18;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(375, 12);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(41, 12);
            this.label7.TabIndex = 22;
            this.label7.Text = "分类：";
            // 
            // txtNameSearch
            // 
            this.txtNameSearch.Location = new System.Drawing.Point(148, 6);
            this.txtNameSearch.Name = "txtNameSearch";
            this.txtNameSearch.Size = new System.Drawing.Size(107, 21);
            this.txtNameSearch.TabIndex = 16;
            // 
            // txtMoneySearch
            // 
            this.txtMoneySearch.Location = new System.Drawing.Point(298, 6);
            this.txtMoneySearch.Name = "txtMoneySearch";
            this.txtMoneySearch.Size = new System.Drawing.Size(71, 21);
            this.txtMoneySearch.TabIndex = 17;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(110, 12);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(41, 12);
            this.label8.TabIndex = 20;
            this.label8.Text = "标识：";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(260, 12);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(41, 12);
            this.label9.TabIndex = 21;
            this.label9.Text = "金额：";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(540, 12);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(41, 12);
            this.label10.TabIndex = 23;
            this.label10.Text = "时间：";
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new System.Drawing.Point(706, 5);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(75, 23);
            this.btnSearch.TabIndex = 24;
            this.btnSearch.Text = "查找(&S)";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // dtpHappenDateTime
            // 
            this.dtpHappenDateTime.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpHappenDateTime.Location = new System.Drawing.Point(577, 6);
            this.dtpHappenDateTime.Name = "dtpHappenDateTime";
            this.dtpHappenDateTime.ShowCheckBox = true;
            this.dtpHappenDateTime.Size = new System.Drawing.Size(102, 21);
            this.dtpHappenDateTime.TabIndex = 25;
            // 
            // frmMainManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(795, 559);
            this.Controls.Add(this.pnlSearch);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.pnlInput);
            this.Controls.Add(this.pnlDGV);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmMainManager";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "数据录入";
            this.Load += new System.EventHandler(this.frmMainManager_Load);
            this.Activated += new System.EventHandler(this.frmMainManager_Activated);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmMainManager_FormClosed);
            this.Deactivate += new System.EventHandler(this.frmMainManager_Deactivate);
            ((System.ComponentModel.ISupportInitialize)(this.dgvTotal)).EndInit();
            this.pnlDGV.ResumeLayout(false);
            this.pnlInput.ResumeLayout(false);
            this.pnlInput.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.pnlSearch.ResumeLayout(false);
            this.pnlSearch.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.DataGridView dgvTotal;
        private System.Windows.Forms.Panel pnlDGV;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.TextBox txtRemark;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtMoney;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.RadioButton rbRevenue;
        private System.Windows.Forms.RadioButton rbExpenditure;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cbbType;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Panel pnlInput;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtHappenDate;
        private System.Windows.Forms.Label lblLastInput;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsbtnUpdate;
        private System.Windows.Forms.ToolStripButton tsbtnDelete;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel tsslblDealInfo;
        private System.Windows.Forms.Timer tmrClear;
        private System.Windows.Forms.ToolStripButton tsbtnAdd;
        private System.Windows.Forms.Panel pnlSearch;
        private System.Windows.Forms.RadioButton rbExpenditureSearch;
        private System.Windows.Forms.RadioButton rbRevenueSearch;
        private System.Windows.Forms.Button btnSearch;
        private System.Windows.Forms.ComboBox cbbTypeSearch;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtNameSearch;
        private System.Windows.Forms.TextBox txtMoneySearch;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.DateTimePicker dtpHappenDateTime;

    }
}
