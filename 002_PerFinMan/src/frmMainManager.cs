/*
 * Records money entries, edits and deletes them, and searches them, working on one record table
 * and its category table at a time: Expenditure with ExpenditureType, or Revenue with RevenueType.
 * The fields tableCur and typeCur hold the current pair, and every query is built from them. The
 * radio handlers change both fields, then rebind the category lists and the grid. Adding and
 * editing share btnAdd_Click: dealRecordID is -1 for a new record, or holds the RecordID loaded by
 * tsbtnUpdate_Click. Ctrl shortcuts are registered on Activated and removed on Deactivate and
 * FormClosed, and WndProc hands every window message to Hotkey to dispatch them.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;

namespace PerFinMan
{
    /// <summary>
    /// 主管理程序
    /// </summary>
    public partial class frmMainManager : Form
    {
        /// <summary>
        /// 改窗体内的控制用表
        /// </summary>
        public static string typeControl = "Expenditure";
        /// <summary>
        /// -1 means btnAdd_Click inserts a new record; any other value is the RecordID it updates.
        /// tsbtnUpdate_Click sets it, and tsbtnAdd_Click and a successful RecordUpdate set it back
        /// to -1.
        /// </summary>
        private int dealRecordID = -1;
        /// <summary>
        /// 当前编辑表
        /// </summary>
        private string tableCur = "Expenditure";
        /// <summary>
        /// 当前使用类型表
        /// </summary>
        private string typeCur = "ExpenditureType";
		
		/// <summary>
		/// The one data-access object this form uses for every query and command.
		/// </summary>
		private dbAF db = new dbAF();
		
        /// <summary>
        /// 构造函数
        /// </summary>
        public frmMainManager()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 窗体加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmMainManager_Load(object sender, EventArgs e)
        {
            // The starting pair, Expenditure and ExpenditureType, matches the expenditure radio
            // buttons the designer checks, so the grid and both category lists start on
            // expenditure.
            DataBind();
            DataBindCBB();
            DataBindCBB(cbbTypeSearch, true);
            txtMoney.Focus();
        }

        #region 数据操作

        /// <summary>
        /// 绑定列表
        /// </summary>
        private void DataBind()
        {
            // Only the ten most recently entered records are shown, newest CreateDate first. The
            // left join keeps records whose TypeID matches no category; their 类别 cell is empty.
            // Other methods read cells by index: 0 id, 1 name, 2 money, 3 category, 4 happen date,
            // 6 remark.
            dgvTotal.DataSource = db.ReSelectdtb("select top 10 a.RecordID as 编号,a.Name as 标识,a.Money as 金额,b.Name as 类别,a.HappenDate as 产生时间,a.CreateDate as 录入日期,a.Remark as 备注 from " + tableCur + " as a left join " + typeCur + " as b on a.TypeID=b.RecordID order by a.CreateDate desc");
        }

        /// <summary>
        /// 绑定列表
        /// </summary>
        private void DataBind(string where)
        {
            // where is empty or starts with a space and "where", as btnSearch_Click builds it, and
            // goes between the join and the order by clause. Unlike the overload above, this has
            // no top 10 limit.
            dgvTotal.DataSource = db.ReSelectdtb("select a.RecordID as 编号,a.Name as 标识,a.Money as 金额,b.Name as 类别,a.HappenDate as 产生时间,a.CreateDate as 录入日期,a.Remark as 备注 from " + tableCur + " as a left join " + typeCur + " as b on a.TypeID=b.RecordID" + where + " order by a.CreateDate desc");
        }

        /// <summary>
        /// 绑定下拉列表
        /// </summary>
        private void DataBindCBB()
        {
            // The input list gets no "全部" entry, so every item is a real category.
            DataBindCBB(cbbType,false);
        }

        /// <summary>
        /// 绑定下拉列表
        /// </summary>
        private void DataBindCBB(ComboBox cbb, bool addAll)
        {
            // Categories come in OrderQuotiety order, which is also the index order that the
            // Ctrl+0 to Ctrl+7 shortcuts select by. On a null result the combo box keeps its
            // earlier data source.
            DataTable dt = db.ReSelectdtb("select Name,RecordID from " + typeCur + " Order by OrderQuotiety");
            if (dt == null)
            {
                return;
            }
            if (addAll)
            {
                // The "全部" row with RecordID -1 goes after the real categories, so it adds no
                // index before them.
                DataRow dr = dt.NewRow();
                dr["Name"] = "全部";
                dr["RecordID"] = -1;
                dt.Rows.Add(dr);
            }
            cbb.DataSource = dt;
            cbb.DisplayMember = "Name";
            cbb.ValueMember = "RecordID";
            if (addAll)
            {
                // Setting Text selects the matching "全部" item, so a new search starts with no
                // category filter.
                cbb.Text = "全部";
            }
        }

        /// <summary>
        /// 绑定总下拉菜单列表
        /// </summary>
        private void DataBindCBBAll()
        {
            // Both lists read from typeCur, so both must be rebound after the table pair changes.
            DataBindCBB(cbbTypeSearch, true);
            DataBindCBB();
        }

        /// <summary>
        /// 添加或编辑一条记录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // CheckInputData returns true for invalid input, after it has already shown the
            // message and focused the bad field.
            if (CheckInputData())
            {
                return;
            }
            string text = cbbType.Text;
            // FindStringExact matches the whole name. -1 means no existing category has the typed
            // name, so it is stored as a new category before the record is saved; otherwise the
            // matching category is selected, since typed text selects no item.
            int index = cbbType.FindStringExact(cbbType.Text);
            if (index == -1)
            {
                //添加类型
                string insertTypeString = "insert into " + typeCur + " (Name,CreateDate) values(@Name,@CreateDate)";
                OleDbParameter[] typeParameters = {
                    new OleDbParameter("@Name", cbbType.Text),
                    new OleDbParameter("@CreateDate", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))};
                // Only Name and CreateDate are stored, so a new category gets no OrderQuotiety
                // value.
                db.ExOleDb(insertTypeString, typeParameters);
                DataBindCBB();
                cbbType.Text = text;
            }
            else
            {
                cbbType.SelectedIndex = index;
            }
            // A row loaded by tsbtnUpdate_Click puts the form in edit mode; otherwise the input
            // becomes a new record.
            if (dealRecordID == -1)
            {
                RecordAdd();
            }
            else
            {
                RecordUpdate();
            }
            DataBind();
            // The summary is built before ClearData empties the name and money boxes.
            lblLastInput.Text = "类型：" + cbbType.Text + " 标识：" + txtName.Text + " 金额：" + txtMoney.Text + " 时间：" + txtHappenDate.Text;
            // ClearData keeps the category and the date, so entries of the same kind and day only
            // need a new name and amount.
            ClearData();
        }

        /// <summary>
        /// 数据添加
        /// </summary>
        public void RecordAdd()
        {
            // OLE DB binds parameters by position, so the parameter array must follow the column
            // order of the values list.
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            strSql.Append("insert into " + tableCur + "(");
            strSql.Append("[Money],[Name],TypeID,Remark,HappenDate,CreateDate)");
            strSql.Append(" values (");
            strSql.Append("@Money,@Name,@TypeID,@Remark,@HappenDate,@CreateDate)");
            OleDbParameter[] parameters = {
					new OleDbParameter("@Money", OleDbType.Decimal),
					new OleDbParameter("@Name", OleDbType.VarChar,50),
					new OleDbParameter("@RevenueTypeID", OleDbType.Integer,4),
					new OleDbParameter("@Remark", OleDbType.VarChar,200),
					new OleDbParameter("@HappenDate",  OleDbType.Date),
                    new OleDbParameter("@CreateDate",  OleDbType.Date)};
            // Money and date go in as text; CheckInputData has already checked that they parse.
            parameters[0].Value = txtMoney.Text;
            parameters[1].Value = txtName.Text;
            // SelectedValue is the selected category's RecordID. btnAdd_Click has just selected
            // it, either by FindStringExact or after inserting the category.
            parameters[2].Value = cbbType.SelectedValue.ToString();
            parameters[3].Value = txtRemark.Text;
            //如果没有录入日期的话，就以当前录入时间作为日期。
            if (txtHappenDate.Text == "")
            {
                parameters[4].Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            else
            {
                parameters[4].Value = txtHappenDate.Text;
            }
            // CreateDate is always the time of entry, and DataBind sorts by it to show the newest
            // first.
            parameters[5].Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            db.ExOleDb(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 数据更新
        /// </summary>
        public void RecordUpdate()
        {
            // CreateDate is not in the set list, so an edited record keeps its place in the
            // newest-first grid.
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            strSql.AppendFormat("update {0} set", tableCur);
            strSql.Append(" [Money]=@Money");
            strSql.Append(",[Name]=@Name");
            strSql.Append(",TypeID=@TypeID");
            strSql.Append(",Remark=@Remark");
            strSql.Append(",HappenDate=@HappenDate");
            strSql.Append(" where RecordID=@RecordID");
            // RecordID comes last in the array because its placeholder comes last in the
            // statement, after the set list.
            OleDbParameter[] parameters = {
					new OleDbParameter("@Money", txtMoney.Text),
					new OleDbParameter("@Name", txtName.Text),
					new OleDbParameter("@TypeID", cbbType.SelectedValue),
					new OleDbParameter("@Remark", txtRemark.Text),
					new OleDbParameter("@HappenDate", txtHappenDate.Text == "" ? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") : txtHappenDate.Text),
                    new OleDbParameter("@RecordID", dealRecordID)};
            // A result above zero counts as success. Otherwise dealRecordID and the "提交" caption
            // stay, so the user can submit again.
            if (db.ReExNum(strSql.ToString(), parameters) > 0)
            {
                tsslblDealInfo.ForeColor = Color.Green;
                tsslblDealInfo.Text = "编辑成功！";
                btnAdd.Text = "添加(&A)";
                dealRecordID = -1;
            }
            else
            {
                tsslblDealInfo.ForeColor = Color.Red;
                tsslblDealInfo.Text = "编辑失败，请重新操作！";
            }
        }

        #endregion 数据操作

        #region 控制
        /// <summary>
        /// 检查数据合法性
        /// </summary>
        /// <returns></returns>
        private bool CheckInputData()
        {
            // Red is set first so that every failure message below shows in red; success clears
            // the text at the end.
            tsslblDealInfo.ForeColor = Color.Red;
            if (txtName.Text.Length == 0)
            {
                tsslblDealInfo.Text = "标记输入不可为空！";
                txtName.SelectAll();
                txtName.Focus();
                return true;
            }
            try
            {
                // Parsing follows the current culture: "12.5" passes, while an empty box or "abc"
                // throws and is reported.
                decimal.Parse(txtMoney.Text);
            }
            catch
            {
                tsslblDealInfo.Text = "金额输入有误！";
                txtMoney.SelectAll();
                txtMoney.Focus();
                return true;
            }
            // An empty date is allowed here. RecordAdd and RecordUpdate then use the current time
            // instead.
            if (txtHappenDate.Text != "")
            {
                try
                {
                    // Any date text the current culture parses is accepted, with or without a time
                    // part.
                    DateTime.Parse(txtHappenDate.Text);
                }
                catch
                {
                    tsslblDealInfo.Text = "日期输入有误！";
                    txtHappenDate.SelectAll();
                    txtHappenDate.Focus();
                    return true;
                }
            }
            tsslblDealInfo.Text = "";
            return false;
        }

        /// <summary>
        /// 清空输入框数据
        /// </summary>
        private void ClearData()
        {
            // Category and date are left alone; focus goes back to the money box, where the next
            // entry starts.
            txtName.Text = "";
            txtMoney.Text = "";
            txtRemark.Text = "";
            txtMoney.Focus();
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            ClearData();
        }

        /// <summary>
        /// 适应窗体变化
        /// </summary>
        private void frmResize()
        {
            // The sizes follow the form's height and width. For example, a form 600 high gives a
            // grid 430 high and puts the input panel's top at 440.
            pnlDGV.Height = this.Height - 170;
            pnlDGV.Width = this.Width - 10;
            dgvTotal.Height = pnlDGV.Height;
            dgvTotal.Width = pnlDGV.Width;
            pnlInput.Top = this.Height - 160;
        } 
        #endregion 控制

        #region 事件
        private void rbRevenue_Click(object sender, EventArgs e)
        {
            // Both fields change together; changing one alone would join records with the other
            // kind's categories.
            typeCur = "RevenueType";
            tableCur = "Revenue";
            DataBindCBBAll();
            DataBind();
            // Setting Checked in code does not raise Click, so this does not call back into
            // rbRevenueSearch_Click.
            rbRevenueSearch.Checked = true;
        }

        private void rbExpenditure_Click(object sender, EventArgs e)
        {
            typeCur = "ExpenditureType";
            tableCur = "Expenditure";
            DataBindCBBAll();
            DataBind();
            rbExpenditureSearch.Checked = true;
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            // The pair is taken again from the input radio buttons. Only the input list and the
            // latest ten records are rebound; the search list keeps its entries.
            if (rbExpenditure.Checked)
            {
                typeCur = "ExpenditureType";
                tableCur = "Expenditure";
                DataBindCBB();
                DataBind();
            }
            else
            {
                typeCur = "RevenueType";
                tableCur = "Revenue";
                DataBindCBB();
                DataBind();
            }
        }

        #region DataGridView

        /// <summary>
        /// Cancelling this event keeps the row in the grid; a Yes answer deletes the record by its
        /// id in cell 0.
        /// </summary>
        private void dgvTotal_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            // The grid's placeholder row for new entries has no record behind it.
            if (e.Row.IsNewRow)
            {
                return;
            }
            DialogResult result = MessageBox.Show("确定要删除该记录？", "数据输入和验证",
       MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation,
      MessageBoxDefaultButton.Button1);
            if (result == DialogResult.Yes)
            {
                db.ExOleDb("delete * from " + tableCur + " where RecordID=" + e.Row.Cells[0].Value.ToString());
            }
            else
            {
                e.Cancel = true;
            }
        }

        private void dgvTotal_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            
        }

        private void UpdateData()
        {
          
        }

        #endregion
 
        #region 热键设置
        /// <summary>
        /// 截获消息，并处理
        /// </summary>
        /// <param name="m">窗体收到的消息。</param>
        protected override void WndProc(ref Message m)
        {
            // The base class handles the message first, as usual; Hotkey then checks it for a
            // registered shortcut.
            base.WndProc(ref m);

            Hotkey.ProcessHotKey(m);//窗体消息处理
        }

        private void frmMainManager_Activated(object sender, EventArgs e)
        {
            // Registering on every activation and removing the shortcuts on deactivation makes
            // them work only while this form is in front. Ctrl+D moves the date, and Ctrl+0 to
            // Ctrl+7 select the category at index 0 to 7.
            Hotkey.Regist(this.Handle, HotkeyModifiers.MOD_CONTROL, System.Windows.Forms.Keys.D, new HotKeyCallBackHanlder(NextDate));
            Hotkey.Regist(this.Handle, HotkeyModifiers.MOD_CONTROL, System.Windows.Forms.Keys.D0, new HotKeyCallBackHanlder(KeyType));
            Hotkey.Regist(this.Handle, HotkeyModifiers.MOD_CONTROL, System.Windows.Forms.Keys.D1, new HotKeyCallBackHanlder(KeyType1));
            Hotkey.Regist(this.Handle, HotkeyModifiers.MOD_CONTROL, System.Windows.Forms.Keys.D2, new HotKeyCallBackHanlder(KeyType2));
            Hotkey.Regist(this.Handle, HotkeyModifiers.MOD_CONTROL, System.Windows.Forms.Keys.D3, new HotKeyCallBackHanlder(KeyType3));
            Hotkey.Regist(this.Handle, HotkeyModifiers.MOD_CONTROL, System.Windows.Forms.Keys.D4, new HotKeyCallBackHanlder(KeyType4));
            Hotkey.Regist(this.Handle, HotkeyModifiers.MOD_CONTROL, System.Windows.Forms.Keys.D5, new HotKeyCallBackHanlder(KeyType5));
            Hotkey.Regist(this.Handle, HotkeyModifiers.MOD_CONTROL, System.Windows.Forms.Keys.D6, new HotKeyCallBackHanlder(KeyType6));
            Hotkey.Regist(this.Handle, HotkeyModifiers.MOD_CONTROL, System.Windows.Forms.Keys.D7, new HotKeyCallBackHanlder(KeyType7));
        }

        private void frmMainManager_Deactivate(object sender, EventArgs e)
        {
            Hotkey.UnRegist(this.Handle, new HotKeyCallBackHanlder(NextDate));
            Hotkey.UnRegist(this.Handle, new HotKeyCallBackHanlder(KeyType));
            Hotkey.UnRegist(this.Handle, new HotKeyCallBackHanlder(KeyType1));
            Hotkey.UnRegist(this.Handle, new HotKeyCallBackHanlder(KeyType2));
            Hotkey.UnRegist(this.Handle, new HotKeyCallBackHanlder(KeyType3));
            Hotkey.UnRegist(this.Handle, new HotKeyCallBackHanlder(KeyType4));
            Hotkey.UnRegist(this.Handle, new HotKeyCallBackHanlder(KeyType5));
            Hotkey.UnRegist(this.Handle, new HotKeyCallBackHanlder(KeyType6));
            Hotkey.UnRegist(this.Handle, new HotKeyCallBackHanlder(KeyType7));
        }

        private void frmMainManager_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The same shortcuts as in frmMainManager_Deactivate are removed when the form closes.
            Hotkey.UnRegist(this.Handle, new HotKeyCallBackHanlder(NextDate));
            Hotkey.UnRegist(this.Handle, new HotKeyCallBackHanlder(KeyType));
            Hotkey.UnRegist(this.Handle, new HotKeyCallBackHanlder(KeyType1));
            Hotkey.UnRegist(this.Handle, new HotKeyCallBackHanlder(KeyType2));
            Hotkey.UnRegist(this.Handle, new HotKeyCallBackHanlder(KeyType3));
            Hotkey.UnRegist(this.Handle, new HotKeyCallBackHanlder(KeyType4));
            Hotkey.UnRegist(this.Handle, new HotKeyCallBackHanlder(KeyType5));
            Hotkey.UnRegist(this.Handle, new HotKeyCallBackHanlder(KeyType6));
            Hotkey.UnRegist(this.Handle, new HotKeyCallBackHanlder(KeyType7));
        }


        private void KeyType()
        {
            // A key beyond the number of categories selects nothing.
            if (0 < cbbType.Items.Count) cbbType.SelectedIndex = 0;
        }

        /// <summary>
        /// Each KeyTypeN picks index N only if it exists, in the order DataBindCBB loaded.
        /// </summary>
        private void KeyType1()
        {
            if (1 < cbbType.Items.Count) cbbType.SelectedIndex = 1;
        }

        private void KeyType2()
        {
            if (2 < cbbType.Items.Count) cbbType.SelectedIndex = 2;
        }

        private void KeyType3()
        {
            if (3 < cbbType.Items.Count) cbbType.SelectedIndex = 3;
        }

        private void KeyType4()
        {
            if (4 < cbbType.Items.Count) cbbType.SelectedIndex = 4;
        }

        private void KeyType5()
        {
            if (5 < cbbType.Items.Count) cbbType.SelectedIndex = 5;
        }

        private void KeyType6()
        {
            if (6 < cbbType.Items.Count) cbbType.SelectedIndex = 6;
        }

        private void KeyType7()
        {
            if (7 < cbbType.Items.Count) cbbType.SelectedIndex = 7;
        }
        private void NextDate()
        {
            DateTime dt;
            // When the text parses, the date moves forward one day; for example, the 31st of a
            // month becomes the 1st of the next month. An empty date becomes today's.
            if (IxtaZo.Util.ToDateTime(txtHappenDate.Text, out dt))
                dt = dt.AddDays(1);
            else if (txtHappenDate.Text == "")
                dt = DateTime.Today;
            txtHappenDate.Text = dt.ToString("yyyy-MM-dd");
        }

        #endregion 热键设置

        #region 菜单按钮
        private void tsbtnUpdate_Click(object sender, EventArgs e)
        {
            // SelectedRows counts whole selected rows only, and MultiSelect is off, so at most the
            // first row is used.
            if (dgvTotal.SelectedRows.Count == 0)
            {
                tsslblDealInfo.ForeColor = Color.Red;
                tsslblDealInfo.Text = "请选择需要编辑的行！";
            }
            else
            {
                // Cell indices follow DataBind's column order; cell 5, the entry date, is not
                // edited.
                dealRecordID = IxtaZo.Util.ToInt(dgvTotal.SelectedRows[0].Cells[0].Value);
                txtMoney.Text = dgvTotal.SelectedRows[0].Cells[2].Value.ToString();
                txtName.Text = dgvTotal.SelectedRows[0].Cells[1].Value.ToString();
                txtRemark.Text = dgvTotal.SelectedRows[0].Cells[6].Value.ToString();
                // Only the category name is loaded; btnAdd_Click turns it back into a RecordID
                // with FindStringExact.
                cbbType.Text = dgvTotal.SelectedRows[0].Cells[3].Value.ToString();
                // The date cell's ToString uses the current culture, and CheckInputData parses it
                // back with the same culture.
                txtHappenDate.Text = dgvTotal.SelectedRows[0].Cells[4].Value.ToString();
                tsslblDealInfo.ForeColor = Color.Blue;
                tsslblDealInfo.Text = "请编辑后提交！";
                // The changed caption marks edit mode until tsbtnAdd_Click or a successful
                // RecordUpdate sets it back.
                btnAdd.Text = "提交(&E)";
            }
        }

        private void tsbtnDelete_Click(object sender, EventArgs e)
        {
            tsslblDealInfo.ForeColor = Color.Red;
            if (dgvTotal.SelectedRows.Count == 0)
            {
                tsslblDealInfo.Text = "请选择需要删除的行！";
            }
            else
            {
                // Only the current record table is affected; the record's category stays.
                string strSql = string.Format("delete from {0} where RecordID={1}", tableCur, IxtaZo.Util.ToInt(dgvTotal.SelectedRows[0].Cells[0].Value));
                if (db.ReExNum(strSql) > 0)
                {
                    tsslblDealInfo.ForeColor = Color.Green;
                    tsslblDealInfo.Text = "删除成功！";
                    DataBind();
                }
                else
                {
                    tsslblDealInfo.Text = "删除失败！";
                }
            }
        }

        /// <summary>
        /// The designer enables this timer at 3000 ms. Setting a message does not restart it, so a
        /// message stays visible for between 0 and 3 seconds.
        /// </summary>
        private void tmrClear_Tick(object sender, EventArgs e)
        {
            tsslblDealInfo.Text = "";
        }

        private void tsbtnAdd_Click(object sender, EventArgs e)
        {
            // Leaves edit mode without saving, so the next submit inserts a new record.
            dealRecordID = -1;
            btnAdd.Text = "添加(&A)";
            ClearData();
        }

        private void txtMoney_KeyUp(object sender, KeyEventArgs e)
        {
            // The key's enum name is used, for example "A" for Keys.A or "D5" for Keys.D5. If "A"
            // is not in IxtaZo.Base.BaseData.Number, "12a" becomes "12", because both the upper
            // and lower forms are removed.
            string key = Enum.GetName(typeof(Keys), e.KeyCode);
            if (IxtaZo.Base.BaseData.Number.IndexOf(key) == -1)
            {
                txtMoney.Text = txtMoney.Text.Replace(key.ToUpper(), "").Replace(key.ToLower(), "");
            }
        }
        #endregion

        #region 搜索数据
        /// <summary>
        /// 搜索数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            // Each filled field adds one condition. A name "Lunch" with money 30 gives " where
            // a.[Name]='Lunch' and a.[Money]=30". Single quotes in the name are doubled so it
            // stays inside the literal.
            tsslblDealInfo.ForeColor = Color.Red;
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            if (txtNameSearch.Text.Length != 0)
            {
                strSql.AppendFormat(" where a.[Name]='{0}'", txtNameSearch.Text.Replace("'", "''"));
            }
            if (txtMoneySearch.Text.Length != 0)
            {
                if (IxtaZo.Base.ValidationUtil.isValidDecimal(txtMoneySearch.Text, false))
                {
                    // The first condition starts with "where" and later ones with "and", depending
                    // on whether the builder is still empty.
                    strSql.Append(strSql.Length == 0 ? " where" : " and");
                    strSql.AppendFormat(" a.[Money]={0}", txtMoneySearch.Text);
                }
                else
                {
                    tsslblDealInfo.Text = "金额输入有误！";
                    txtMoneySearch.Focus();
                    return;
                }
            }
            // The "全部" entry is found by its text; any other choice filters by SelectedValue,
            // which is the category's RecordID.
            if (cbbTypeSearch.Text != "全部")
            {
                strSql.Append(strSql.Length == 0 ? " where" : " and");
                strSql.AppendFormat(" a.[TypeID]={0}", cbbTypeSearch.SelectedValue);
            }
            // Checked reflects the picker's check box (ShowCheckBox is on), so an unticked box
            // means no date filter. Otherwise the range runs from midnight to 23:59:59 of the
            // chosen day, written as #-delimited literals in the culture's short date form.
            if (dtpHappenDateTime.Checked)
            {
                strSql.Append(strSql.Length == 0 ? " where" : " and");
                strSql.AppendFormat(" a.[HappenDate] between#{0}# and #{0} 23:59:59#", dtpHappenDateTime.Value.ToShortDateString());
            }
            // This overload has no row limit, so every match is listed.
            DataBind(strSql.ToString());
        }

        /// <summary>
        /// The search panel's choice switches the records and the categories as the input radio
        /// button does, and ticks it.
        /// </summary>
        private void rbRevenueSearch_Click(object sender, EventArgs e)
        {
            rbRevenue.Checked = true;
            rbRevenue_Click(sender, e);
        }

        private void rbExpenditureSearch_Click(object sender, EventArgs e)
        {
            rbExpenditure.Checked = true;
            rbExpenditure_Click(sender, e);
        }
        #endregion
        #endregion 事件
    }
}
