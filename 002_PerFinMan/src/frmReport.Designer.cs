namespace PerFinMan
{
    partial class frmReport
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmReport));
            this.label5 = new System.Windows.Forms.Label();
            this.pnlInput = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.rbSimple = new System.Windows.Forms.RadioButton();
            this.rbParticular = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rbExpenditure = new System.Windows.Forms.RadioButton();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.rbRevenue = new System.Windows.Forms.RadioButton();
            this.txtRecordTime = new System.Windows.Forms.TextBox();
            this.cbbType = new System.Windows.Forms.ComboBox();
            this.btnSeek = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.btnClear = new System.Windows.Forms.Button();
            this.txtMoney = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.pnlDGV = new System.Windows.Forms.Panel();
            this.dgvTotal = new System.Windows.Forms.DataGridView();
            this.tvReport = new System.Windows.Forms.TreeView();
            this.pnlReportSimple = new System.Windows.Forms.Panel();
            this.lblReport = new System.Windows.Forms.Label();
            this.pnlInput.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlDGV.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTotal)).BeginInit();
            this.pnlReportSimple.SuspendLayout();
            this.SuspendLayout();
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(330, 66);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(41, 12);
            this.label5.TabIndex = 15;
            this.label5.Text = "时间：";
            //
            // pnlInput
            //
            this.pnlInput.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pnlInput.Controls.Add(this.panel2);
            this.pnlInput.Controls.Add(this.panel1);
            this.pnlInput.Controls.Add(this.txtRecordTime);
            this.pnlInput.Controls.Add(this.cbbType);
            this.pnlInput.Controls.Add(this.btnSeek);
            this.pnlInput.Controls.Add(this.label4);
            this.pnlInput.Controls.Add(this.txtName);
            this.pnlInput.Controls.Add(this.btnClear);
            this.pnlInput.Controls.Add(this.txtMoney);
            this.pnlInput.Controls.Add(this.label1);
            this.pnlInput.Controls.Add(this.label3);
            this.pnlInput.Controls.Add(this.label5);
            this.pnlInput.Location = new System.Drawing.Point(12, 364);
            this.pnlInput.Name = "pnlInput";
            this.pnlInput.Size = new System.Drawing.Size(733, 118);
            this.pnlInput.TabIndex = 20;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.rbSimple);
            this.panel2.Controls.Add(this.rbParticular);
            this.panel2.Location = new System.Drawing.Point(102, 21);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(65, 78);
            this.panel2.TabIndex = 18;
            // 
            // rbSimple
            // 
            this.rbSimple.AutoSize = true;
            this.rbSimple.Location = new System.Drawing.Point(5, 31);
            this.rbSimple.Name = "rbSimple";
            this.rbSimple.Size = new System.Drawing.Size(47, 16);
            this.rbSimple.TabIndex = 3;
            this.rbSimple.Text = "简略";
            this.rbSimple.UseVisualStyleBackColor = true;
            this.rbSimple.Click += new System.EventHandler(this.rbSimple_Click);
            // 
            // rbParticular
            // 
            this.rbParticular.AutoSize = true;
            this.rbParticular.Checked = true;
            this.rbParticular.Location = new System.Drawing.Point(5, 5);
            this.rbParticular.Name = "rbParticular";
            this.rbParticular.Size = new System.Drawing.Size(47, 16);
            this.rbParticular.TabIndex = 2;
            this.rbParticular.TabStop = true;
            this.rbParticular.Text = "详细";
            this.rbParticular.UseVisualStyleBackColor = true;
            this.rbParticular.Click += new System.EventHandler(this.rbParticular_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rbExpenditure);
            this.panel1.Controls.Add(this.radioButton1);
            this.panel1.Controls.Add(this.rbRevenue);
            this.panel1.Location = new System.Drawing.Point(33, 21);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(63, 78);
            this.panel1.TabIndex = 17;
            // 
            // rbExpenditure
            // 
            this.rbExpenditure.AutoSize = true;
            this.rbExpenditure.Checked = true;
            this.rbExpenditure.Location = new System.Drawing.Point(6, 31);
            this.rbExpenditure.Name = "rbExpenditure";
            this.rbExpenditure.Size = new System.Drawing.Size(47, 16);
            this.rbExpenditure.TabIndex = 1;
            this.rbExpenditure.TabStop = true;
            this.rbExpenditure.Text = "支出";
            this.rbExpenditure.UseVisualStyleBackColor = true;
            this.rbExpenditure.Click += new System.EventHandler(this.rbExpenditure_Click);
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Location = new System.Drawing.Point(6, 53);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(47, 16);
            this.radioButton1.TabIndex = 16;
            this.radioButton1.Text = "收支";
            this.radioButton1.UseVisualStyleBackColor = true;
            this.radioButton1.Visible = false;
            // 
            // rbRevenue
            // 
            this.rbRevenue.AutoSize = true;
            this.rbRevenue.Location = new System.Drawing.Point(6, 5);
            this.rbRevenue.Name = "rbRevenue";
            this.rbRevenue.Size = new System.Drawing.Size(47, 16);
            this.rbRevenue.TabIndex = 0;
            this.rbRevenue.Text = "收入";
            this.rbRevenue.UseVisualStyleBackColor = true;
            this.rbRevenue.Click += new System.EventHandler(this.rbRevenue_Click);
            // 
            // txtRecordTime
            // 
            this.txtRecordTime.Location = new System.Drawing.Point(368, 60);
            this.txtRecordTime.Name = "txtRecordTime";
            this.txtRecordTime.Size = new System.Drawing.Size(110, 21);
            this.txtRecordTime.TabIndex = 6;
            // 
            // cbbType
            // 
            this.cbbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbbType.FormattingEnabled = true;
            this.cbbType.Location = new System.Drawing.Point(368, 27);
            this.cbbType.Name = "cbbType";
            this.cbbType.Size = new System.Drawing.Size(110, 20);
            this.cbbType.TabIndex = 4;
            // 
            // btnSeek
            // 
            this.btnSeek.Location = new System.Drawing.Point(491, 27);
            this.btnSeek.Name = "btnSeek";
            this.btnSeek.Size = new System.Drawing.Size(75, 23);
            this.btnSeek.TabIndex = 7;
            this.btnSeek.Text = "查询(&S)";
            this.btnSeek.UseVisualStyleBackColor = true;
            this.btnSeek.Click += new System.EventHandler(this.btnSeek_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(330, 32);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(41, 12);
            this.label4.TabIndex = 13;
            this.label4.Text = "分类：";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(216, 26);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(100, 21);
            this.txtName.TabIndex = 2;
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(491, 59);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(75, 23);
            this.btnClear.TabIndex = 8;
            this.btnClear.Text = "重置(&R)";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // txtMoney
            // 
            this.txtMoney.Location = new System.Drawing.Point(216, 60);
            this.txtMoney.Name = "txtMoney";
            this.txtMoney.Size = new System.Drawing.Size(100, 21);
            this.txtMoney.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(178, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 11;
            this.label1.Text = "标识：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(178, 66);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 12);
            this.label3.TabIndex = 12;
            this.label3.Text = "金额：";
            // 
            // pnlDGV
            // 
            this.pnlDGV.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlDGV.Controls.Add(this.dgvTotal);
            this.pnlDGV.Location = new System.Drawing.Point(432, 12);
            this.pnlDGV.Name = "pnlDGV";
            this.pnlDGV.Size = new System.Drawing.Size(334, 224);
            this.pnlDGV.TabIndex = 21;
            // 
            // dgvTotal
            // 
            this.dgvTotal.AllowUserToAddRows = false;
            this.dgvTotal.AllowUserToResizeRows = false;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.LightSalmon;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvTotal.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvTotal.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvTotal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvTotal.Location = new System.Drawing.Point(0, 0);
            this.dgvTotal.Name = "dgvTotal";
            this.dgvTotal.ReadOnly = true;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvTotal.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dgvTotal.RowTemplate.Height = 23;
            this.dgvTotal.Size = new System.Drawing.Size(334, 224);
            this.dgvTotal.TabIndex = 18;
            this.dgvTotal.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.dgvTotal_UserDeletingRow);
            // 
            // tvReport
            // 
            this.tvReport.Location = new System.Drawing.Point(12, 12);
            this.tvReport.Name = "tvReport";
            this.tvReport.Size = new System.Drawing.Size(123, 297);
            this.tvReport.TabIndex = 22;
            this.tvReport.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvReport_NodeMouseClick);
            // 
            // pnlReportSimple
            // 
            this.pnlReportSimple.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlReportSimple.BackColor = System.Drawing.Color.Gainsboro;
            this.pnlReportSimple.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlReportSimple.Controls.Add(this.lblReport);
            this.pnlReportSimple.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pnlReportSimple.Location = new System.Drawing.Point(141, 98);
            this.pnlReportSimple.Name = "pnlReportSimple";
            this.pnlReportSimple.Size = new System.Drawing.Size(670, 138);
            this.pnlReportSimple.TabIndex = 23;
            this.pnlReportSimple.Visible = false;
            // 
            // lblReport
            // 
            this.lblReport.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblReport.AutoSize = true;
            this.lblReport.Font = new System.Drawing.Font("宋体", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblReport.ForeColor = System.Drawing.Color.OrangeRed;
            this.lblReport.Location = new System.Drawing.Point(29, 20);
            this.lblReport.Name = "lblReport";
            this.lblReport.Size = new System.Drawing.Size(0, 27);
            this.lblReport.TabIndex = 0;
            // 
            // frmReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(822, 483);
            this.Controls.Add(this.tvReport);
            this.Controls.Add(this.pnlInput);
            this.Controls.Add(this.pnlDGV);
            this.Controls.Add(this.pnlReportSimple);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmReport";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "数据报告";
            this.Load += new System.EventHandler(this.frmReport_Load);
            this.Resize += new System.EventHandler(this.frmReport_Resize);
            this.pnlInput.ResumeLayout(false);
            this.pnlInput.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.pnlDGV.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvTotal)).EndInit();
            this.pnlReportSimple.ResumeLayout(false);
            this.pnlReportSimple.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion


        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Panel pnlInput;
        private System.Windows.Forms.TextBox txtRecordTime;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbbType;
        private System.Windows.Forms.Button btnSeek;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.RadioButton rbExpenditure;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.RadioButton rbRevenue;
        private System.Windows.Forms.TextBox txtMoney;
        private System.Windows.Forms.Panel pnlDGV;
        private System.Windows.Forms.DataGridView dgvTotal;
        private System.Windows.Forms.TreeView tvReport;
        private System.Windows.Forms.RadioButton radioButton1;
        private System.Windows.Forms.Panel pnlReportSimple;
        private System.Windows.Forms.Label lblReport;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.RadioButton rbSimple;
        private System.Windows.Forms.RadioButton rbParticular;
    }
}
