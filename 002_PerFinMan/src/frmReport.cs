/*
 * A report window over the Revenue and Expenditure tables. Loading builds a year, month and day
 * tree from the distinct HappenDate values, sizes the panels and fills the category list.
 * typeControl holds the current table name: the two kind radio buttons set it before rebuilding
 * the tree and list, and tree clicks and row deletion read it. The query button builds its own
 * WHERE clause from the inputs and picks its table from rbExpenditure. Both query paths either
 * fill the grid (detailed mode) or write a summed total into lblReport (simple mode). Every query
 * goes through the single db helper.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Data.OleDb;
using IxtaZo;
using Base = IxtaZo.Base;

namespace PerFinMan
{
    public partial class frmReport : Form
    {
        /// <summary>
        /// 全局类型控制
        /// </summary>
        public string typeControl = "Expenditure";
        /// <summary>
        /// One helper instance serves every query and the delete in this form.
        /// </summary>
        private dbAF db = new dbAF();
        //设置时间范围
        DateTime dateStart = DateTime.Parse("2006/7/12");
        DateTime dateEnd = DateTime.Now;

        public frmReport()
        {
            InitializeComponent();
        }

        private void frmReport_Load(object sender, EventArgs e)
        {
            // The tree is built before the panels are sized, and both come before the list is
            // filled, which starts out on expenditure types to match the default checked radio
            // button.
            BindTree();
            ResizePanel(pnlDGV);
            ResizePanel(pnlReportSimple);
            DataBindCBB("ExpenditureType");
            txtName.Focus();
        }

        /// <summary>
        /// 绑定一条日节点
        /// </summary>
        /// <param name="day"></param>
        private void BindTreeDay(int day)
        {
            // Appends to the last month of the last year, which BindTreeMonthOrDay has just used
            // as the current year, so days stay under the month being filled.
            TreeNode dayNode = new TreeNode(day.ToString());
            int indexLastYear = tvReport.Nodes.Count - 1;
            int indexLastMonth = tvReport.Nodes[indexLastYear].Nodes.Count - 1;
            tvReport.Nodes[indexLastYear].Nodes[indexLastMonth].Nodes.Add(dayNode);
        }

        /// <summary>
        /// 绑定一个月份节点
        /// </summary>
        /// <param name="motherNode"></param>
        /// <param name="dt"></param>
        /// <param name="pastDay"></param>
        private void BindTreeMonth(TreeNode motherNode, DateTime dt, int pastDay)
        {
            // A new month always gets its first day node at once, so a month node is never empty
            // when BindTree builds it; pastDay is unused here.
            TreeNode monthNode = new TreeNode(dt.Month.ToString());
            motherNode.Nodes.Add(monthNode);

            TreeNode dayNode = new TreeNode(dt.Day.ToString());
            monthNode.Nodes.Add(dayNode);
        }

        /// <summary>
        /// 绑定年下的月、日节点
        /// </summary>
        /// <param name="monthMotherNode"></param>
        /// <param name="dtNow"></param>
        /// <param name="pastMonth"></param>
        /// <param name="pastDay"></param>
        private void BindTreeMonthOrDay(TreeNode monthMotherNode, DateTime dtNow, int pastMonth, int pastDay)
        {
            // Only a month or day change adds a node; a repeated day, such as two HappenDate
            // values on one day with different times, adds nothing.
            if (dtNow.Month != pastMonth)//月份不相同
            {
                BindTreeMonth(monthMotherNode, dtNow, pastDay);
            }
            else
            {
                if (dtNow.Day != pastDay)//日期不相同
                {
                    BindTreeDay(dtNow.Day);
                }
            }
        }


        /// <summary>
        /// 绑定树
        /// </summary>
        private void BindTree()
        {
            tvReport.Nodes.Clear();
            // Rows come newest first, so each year's first month and each month's first day are
            // the latest ones, which GetSelectTime relies on.
            DataTable dt = db.ReSelectdtb("select distinct [HappenDate] from " + typeControl + " order by HappenDate desc");
            if ((dt == null) || (dt.Rows.Count == 0))
                return;

            DateTime dtNow;//记录当前行时间
            int pastYear = 0;//记录上一行年
            int pastMonth = 0;//记录上一行月
            int pastDay = 0;//记录上一行日
            TreeNode yearNode;

            // Example: 2008-03-15, 2008-03-10, 2008-02-28, 2007-12-31 gives 2008 > 3 > 15, 10;
            // 2008 > 2 > 28; 2007 > 12 > 31.
            foreach (DataRow dr in dt.Rows)
            {
                if (Util.ToDateTime(dr["HappenDate"], out dtNow))
                {
                    if (dtNow.Year != pastYear)//年份不相同
                    {
                        yearNode = new TreeNode(dtNow.Year.ToString());
                        tvReport.Nodes.Add(yearNode);

                        // A new year always starts with a month node, even when its month is the
                        // previous row's month of the year before.
                        BindTreeMonthOrDay(yearNode, dtNow, 0, pastDay);
                    }
                    else
                    {
                        BindTreeMonthOrDay(tvReport.Nodes[tvReport.Nodes.Count - 1], dtNow, pastMonth, pastDay);
                    }
                }

                // These are updated after every row, including one whose conversion reported
                // failure.
                pastYear = dtNow.Year;
                pastMonth = dtNow.Month;
                pastDay = dtNow.Day;
            }
        }

        /// <summary>
        /// 数据绑定
        /// </summary>
        /// <param name="type"></param>
        /// <param name="where"></param>
        private void DataBind(string type, string where)
        {
            // The left join keeps records with no matching type row, showing an empty category;
            // the column order puts RecordID first, which the delete handler reads as Cells[0].
            dgvTotal.DataSource = db.ReSelectdtb("select a.RecordID as 编号,a.Name as 标识,a.Money as 金额,b.Name as 类别,a.HappenDate as 产生时间,a.CreateDate as 录入日期,a.Remark as 备注 from " 
                + type + " as a left join " + type +"Type as b on a.TypeID=b.RecordID "+where);
            dgvTotal.RowHeadersWidth = 60;

            //编号
            for (int i = 0; i < dgvTotal.Rows.Count; i++)
            {
                // Row headers show a 1-based running number, independent of RecordID.
                dgvTotal.Rows[i].HeaderCell.Value = (i + 1).ToString();
            }
        }

        /// <summary>
        /// 简略统计
        /// </summary>
        /// <param name="type"></param>
        /// <param name="sql"></param>
        private void DataBindSimple(string type, string sql)
        {
            try
            {
                // The alias a lets the btnSeek conditions that name a.Name and a.HappenDate work
                // against this single-table sum.
                OleDbDataReader dr = db.ReSelectdr("select sum(Money) from " + type + " as a " + sql);
                if (dr.Read())
                {
                    // An empty result gives a DBNull sum, which is a zero total.
                    int totalMoney = dr.IsDBNull(0) ? 0 : Convert.ToInt32(dr.GetValue(0));

                    StringBuilder sb = new StringBuilder();
                    sb.AppendFormat("总金额为：{0}", totalMoney);
                    sb.Append("\r\n\r\n");
                    // Each filter line shows 无 when its box is empty.
                    sb.AppendFormat("分类限定：{0}", string.IsNullOrEmpty(cbbType.Text) ? "无" : cbbType.Text);
                    sb.Append("\r\n\r\n");
                    sb.AppendFormat("标识限定：{0}", string.IsNullOrEmpty(txtName.Text) ? "无" : txtName.Text);
                    sb.Append("\r\n\r\n");
                    sb.AppendFormat("金额限定：{0}", string.IsNullOrEmpty(txtMoney.Text) ? "无" : txtMoney.Text);
                    sb.Append("\r\n\r\n");
                    sb.AppendFormat("时间限定：{0}", string.IsNullOrEmpty(txtRecordTime.Text) ? "无" : txtRecordTime.Text);

                    lblReport.Text = sb.ToString();
                }
                dr.Close();
            }
            catch { MessageBox.Show("输入有误！"); }
        }

        private void DataBindSimple(string type, TreeNode node)
        {
            try
            {
                // The date range comes from GetSelectTime, the same clause the detailed view uses.
                OleDbDataReader dr = db.ReSelectdr("select sum(Money) from " + type + " as a " + this.GetSelectTime(node));
                if (dr.Read())
                {
                    int totalMoney = dr.IsDBNull(0) ? 0 : Convert.ToInt32(dr.GetValue(0));

                    StringBuilder sb = new StringBuilder();
                    sb.AppendFormat("总金额为：{0}", totalMoney);
                    sb.Append("\r\n\r\n");
                    switch (node.Level)
                    {
                        // Integer division over the month nodes the year has, i.e. months with
                        // records: 1000 over 3 months shows 333. A day node (level 2) gets only
                        // the total.
                        case 0: sb.AppendFormat("平均月消费：{0}", totalMoney / node.Nodes.Count); break;
                        // Divides by what Base.DateTimeCom.GetLastDay returns for the month and
                        // year node texts.
                        case 1: sb.AppendFormat("平均日消费：{0}", totalMoney / Base.DateTimeCom.GetLastDay(node.Text, node.Parent.Text)); break;
                    }

                    lblReport.Text = sb.ToString();
                }
                dr.Close();
            }
            catch { MessageBox.Show("查询有误！"); }
        }

        /// <summary>
        /// 支出收入类型绑定
        /// </summary>
        private void DataBindCBB(string tableName)
        {
            // If the query returns null, the list keeps its previous items with this text.
            cbbType.Text = "全部";
            DataTable dt = db.ReSelectdtb("select Name,RecordID from " + tableName);
            if (dt == null)
                return;

            // The 全部 row is appended last with RecordID -1 and stands for no category filter.
            DataRow newdr = dt.NewRow();
            newdr["Name"] = "全部";
            newdr["RecordID"] = -1;
            dt.Rows.Add(newdr);

            cbbType.DataSource = dt;
            cbbType.DisplayMember = "Name";
            cbbType.ValueMember = "RecordID";
            cbbType.Text = "全部";
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSeek_Click(object sender, EventArgs e)
        {

            // CheckInputData returns true when input is invalid.
            if (CheckInputData())//检验数据
            {
                MessageBox.Show("输入数据有误！");
                return;
            }

            string type = "Revenue";

            string where = string.Empty;


            // FindString gives -1 when no item starts with the text, and then no category
            // condition is added.
            int index = cbbType.FindString(cbbType.Text);
            if (index != -1)
            {
                if (cbbType.Text != "全部")
                    where = " TypeID=" + cbbType.SelectedValue.ToString();
            }
            // Single quotes are doubled, so a'b becomes 'a''b'.
            if (txtName.Text != "")
            {
                if (where != "")
                    where += " and ";
                where += " a.Name='" + txtName.Text.Replace("'", "''") + "'";
            }
            // The money text goes in unquoted; CheckInputData has already parsed it as a decimal.
            if (txtMoney.Text != "")
            {
                if (where != "")
                    where += " and ";
                where += " Money=" + txtMoney.Text;
            }
            // The date is wrapped in # as a date literal after it parsed as a DateTime. An exact
            // match means a stored time of day must equal the entered one.
            if (txtRecordTime.Text != "")
            {
                if (where != "")
                    where += " and ";
                where += " a.HappenDate=#" + txtRecordTime.Text + "#";
            }
            // Example: category 3 and money 50 give " where  TypeID=3 and  Money=50".
            if (where != "")
            {
                where = " where " + where;
            }

            // The table comes from the radio button here, not from typeControl.
            if (rbExpenditure.Checked)
            {
                type = "Expenditure";
            }

            if (rbSimple.Checked)
            {
                DataBindSimple(type, where);
            }
            else
            {
                DataBind(type, where);
            }
        }

        /// <summary>
        /// 判断输入数据的有效性
        /// </summary>
        private bool CheckInputData()
        {
            // The money box is checked before the date box, so only the first bad box gets focus.
            if (txtMoney.Text != "")
            {
                try
                {
                    decimal.Parse(txtMoney.Text);
                }
                catch { txtMoney.Focus(); return true; }
            }

            if (txtRecordTime.Text != "")
            {
                try
                {
                    DateTime.Parse(txtRecordTime.Text);
                }
                catch { txtRecordTime.Focus(); return true; }
            }
            return false;
        }

        /// <summary>
        /// 清空数据
        /// </summary>
        private void ClearData()
        {
            // The category and date filters are left as they are.
            txtName.Text = "";
            txtMoney.Text = "";
            txtName.Focus();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void frmMainManager_Resize(object sender, EventArgs e)
        {
            // Sizes the grid panel from the form's size and keeps the input panel near the bottom.
            pnlDGV.Height = this.Height - 150;
            pnlDGV.Width = this.Width - 70;
            dgvTotal.Height = pnlDGV.Height;
            dgvTotal.Width = pnlDGV.Width;
            pnlInput.Top = this.Height - 130;
        }

        private void rbRevenue_Click(object sender, EventArgs e)
        {
            // typeControl must be set before BindTree, which reads it for the table name.
            typeControl = "Revenue";
            BindTree();
            DataBindCBB("RevenueType");
        }

        private void rbExpenditure_Click(object sender, EventArgs e)
        {
            typeControl = "Expenditure";
            BindTree();
            DataBindCBB("ExpenditureType");
        }

        private void tvReport_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (rbSimple.Checked)
            {
                // Tree clicks query the table named by typeControl, whatever the category and text
                // filters hold.
                DataBindSimple(typeControl, e.Node);
            }
            else
            {
                DataBind(typeControl, GetSelectTime(e.Node));
            }
        }

        private string GetSelectTime(TreeNode selectNode)
        {
            TreeNode node = selectNode;
            string datePrefix = string.Empty;
            string selectTime = string.Empty;
            switch (selectNode.Level)
            {
                case 0:
                    // Year level: from day 1 of the last, i.e. earliest, month node to the end of
                    // the first, i.e. latest, recorded day of the first month node, e.g. 2008/2/1
                    // to 2008/3/15 23:59:59.
                    datePrefix = node.Text;
                    selectTime = " between #" + datePrefix + "/" + node.LastNode.Text + "/1# and #"
                        + datePrefix + "/" + node.FirstNode.Text + "/" + node.FirstNode.FirstNode.Text + " 23:59:59#";
                    break;
                case 1:
                    // Month level: from day 1 to the latest recorded day, or to day 31 when the
                    // month has no day nodes.
                    datePrefix = node.Parent.Text + "/" + node.Text;

                    if (node.FirstNode == null)
                        selectTime = " between #" + datePrefix + "/1# and #" + datePrefix + "/31 23:59:59#";
                    else
                        selectTime = " between #" + datePrefix + "/1# and #" + datePrefix + "/" + node.FirstNode.Text + " 23:59:59#";

                    break;
                case 2:
                    // FullPath joins year, month and day with the tree's backslash separator, so
                    // 2008\3\15 becomes 2008/3/15, and the range covers that whole day.
                    selectTime = node.FullPath.Replace("\\", "/");
                    selectTime = " between #" + selectTime + "# and #" + selectTime + " 23:59:59#";
                    break;
                default:
                    break;
            }
            // The result begins with where, so callers pass it straight in as the WHERE clause.
            selectTime = "where a.HappenDate" +  selectTime;
            return selectTime;
        }


        private void ResizePanel(Panel panel)
        {
            // Puts a panel right of the tree, at left 160 and top 5, sized from the form. The
            // input panel is moved too.
            panel.Height = this.Height - 150;
            panel.Width = this.Width - 168;
            panel.Left = 160;
            panel.Top = 5;
            pnlInput.Top = this.Height - 130;
        }

        private void frmReport_Resize(object sender, EventArgs e)
        {
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            ClearData();
        }

        private void rbParticular_Click(object sender, EventArgs e)
        {
            // Only one result panel is visible at a time, and the shown one is resized on each
            // switch.
            pnlReportSimple.Visible = false;
            pnlDGV.Visible = true;
            ResizePanel(pnlDGV);
        }

        private void rbSimple_Click(object sender, EventArgs e)
        {
            pnlReportSimple.Visible = true;
            pnlDGV.Visible = false;
            ResizePanel(pnlReportSimple);
        }

        private void dgvTotal_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            // The grid's new-row placeholder is ignored.
            if (e.Row.IsNewRow) return;

            DialogResult message = MessageBox.Show("确定要删除该记录？", "数据输入和验证", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            if (message == DialogResult.Yes)
            {
                // RecordID is taken from the first column of the row.
                db.ExOleDb("delete * from " + typeControl + " where RecordID=" + e.Row.Cells[0].Value.ToString());

            }
            else
            {
                // Cancelling keeps the row in the grid and the record in the table.
                e.Cancel = true;
            }
        }
    }
}
