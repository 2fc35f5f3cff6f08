/*
 * Drives frmMain and frmMainManager through their named controls with the helpers of its base
 * class, then checks the rows bound to the grid and the status bar text. The tests cover entering
 * records and new categories, the ten-row listing, refused input, editing, deleting, switching
 * between expenditure and revenue, searching, and Ctrl hot keys. Some rows are written straight
 * into the database with dbAF.ExOleDb to set up or change data behind the form. Grid columns are
 * read by their Chinese header names.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PerFinMan;
using Xunit;

namespace Tests
{
    public class MainManagerTests : FormTest
    {
        /// <summary>
        /// Fills amount, name, category and date, then clicks Add; it returns the form so a call
        /// can wrap Open directly.
        /// </summary>
        private frmMainManager Enter(frmMainManager form, string money, string name, string type, string date)
        {
            Set(form, "txtMoney", money);
            Set(form, "txtName", name);
            Set(form, "cbbType", type);
            Set(form, "txtHappenDate", date);
            Click(form, "btnAdd");
            return form;
        }

        private static string Status(frmMainManager form)
        {
            // Both success reports and validation messages appear in this label.
            return Get<ToolStripStatusLabel>(form, "tsslblDealInfo").Text;
        }

        /// <summary>
        /// Records entered within one second tie on CreateDate, so rows are found by label.
        /// </summary>
        private static DataRow Row(frmMainManager form, string name)
        {
            // Single throws when two shown rows share a name, so each test keeps names unique
            // among the rows on screen.
            return Rows(form).Rows.Cast<DataRow>().Single(r => (string)r["标识"] == name);
        }

        private static string[] Names(frmMainManager form)
        {
            // Sorting by name keeps the checks independent of display order, which tied entry
            // times can change.
            return Rows(form).Rows.Cast<DataRow>().Select(r => (string)r["标识"]).OrderBy(n => n).ToArray();
        }

        private static void Select(frmMainManager form, string name)
        {
            // Clears the selection first so only one row is selected; the grid row is found by the
            // DataRow's index in the bound table, which relies on the grid listing rows in table
            // order.
            DataGridView grid = Get<DataGridView>(form, "dgvTotal");
            grid.ClearSelection();
            grid.Rows[Rows(form).Rows.IndexOf(Row(form, name))].Selected = true;
        }

        [Fact]
        public void MainWindowOpensTheOtherWindows()
        {
            // Clicking every top-level menu item should open each of the other windows; DoEvents
            // lets those forms show up in Application.OpenForms.
            frmMain main = Open<frmMain>();
            foreach (ToolStripItem item in main.MainMenuStrip.Items)
                item.PerformClick();
            Application.DoEvents();
            Form[] open = Application.OpenForms.Cast<Form>().ToArray();
            Assert.Contains(open, f => f is frmMainManager);
            Assert.Contains(open, f => f is frmReport);
            Assert.Contains(open, f => f is frmHelper);
            foreach (Form form in open.Where(f => !(f is frmMain)))
                form.Dispose();
        }

        [Fact]
        public void EnteringWithANewCategoryStoresTheCategoryFirst()
        {
            // The second date uses slashes and the third is empty; both are accepted, and the
            // empty one becomes the current date and time.
            frmMainManager form = Enter(Open<frmMainManager>(), "12.5", "午饭", "餐饮", "2024-01-05");
            Enter(form, "30", "车票", "交通", "2024/1/6");
            Enter(form, "8", "晚饭", "餐饮", "");
            // Typing leaves no item selected; a name that only begins an existing one is new.
            Get<ComboBox>(form, "cbbType").SelectedIndex = -1;
            Enter(form, "20", "夜宵", "餐", "");

            Assert.Equal(new[] { "午饭", "夜宵", "晚饭", "车票" }, Names(form));
            Assert.Equal("餐饮", Row(form, "午饭")["类别"]);
            Assert.Equal("交通", Row(form, "车票")["类别"]);
            Assert.Equal("餐饮", Row(form, "晚饭")["类别"]);
            Assert.Equal("餐", Row(form, "夜宵")["类别"]);
            Assert.Equal(12.5m, Convert.ToDecimal(Row(form, "午饭")["金额"]));
            Assert.Equal(new DateTime(2024, 1, 5), Row(form, "午饭")["产生时间"]);
            Assert.Equal(DateTime.Today, ((DateTime)Row(form, "晚饭")["产生时间"]).Date);
            // Four entries leave three categories, 餐饮, 交通 and 餐, because 餐饮 was used again rather
            // than stored twice.
            Assert.Equal(3, Get<ComboBox>(form, "cbbType").Items.Count);
            Assert.Equal("", Get<TextBox>(form, "txtName").Text);
            Assert.Contains("标识：夜宵 金额：20", Get<Label>(form, "lblLastInput").Text);
        }

        [Fact]
        public void TheListShowsTheTenNewestByEntryTime()
        {
            // Eleven rows for January 1 to 11 go straight into the table with Access #...# date
            // literals, so their CreateDate values differ by whole days.
            dbAF db = new dbAF();
            for (int day = 1; day <= 11; day++)
                db.ExOleDb(string.Format("insert into [Expenditure] ([Money],[Name],HappenDate,CreateDate) values ({0},'n{0}',#2024/1/{0}#,#1/{0}/2024 08:00:00#)", day));
            frmMainManager form = Open<frmMainManager>();
            DataTable rows = Rows(form);
            // Only ten rows are listed, newest entry first: day 11 at the top, day 2 at the
            // bottom, and day 1 left out.
            Assert.Equal(10, rows.Rows.Count);
            Assert.Equal("n11", rows.Rows[0]["标识"]);
            Assert.Equal("n2", rows.Rows[9]["标识"]);
            Assert.Equal(new DateTime(2024, 1, 11, 8, 0, 0), rows.Rows[0]["录入日期"]);
        }

        [Fact]
        public void BadInputIsRefusedWithItsMessage()
        {
            // An empty name, an amount with a unit and an impossible date are each stopped with
            // their own message; no row is stored and no category is added.
            frmMainManager form = Enter(Open<frmMainManager>(), "12", "", "餐饮", "");
            Assert.Equal("标记输入不可为空！", Status(form));
            Enter(form, "12元", "午饭", "餐饮", "");
            Assert.Equal("金额输入有误！", Status(form));
            Enter(form, "12", "午饭", "餐饮", "2024-13-45");
            Assert.Equal("日期输入有误！", Status(form));
            Assert.Empty(Rows(form).Rows);
            Assert.Empty(Get<ComboBox>(form, "cbbType").Items);
        }

        [Fact]
        public void TheSelectedRecordIsEditedThenTheFormAddsAgain()
        {
            // The date includes a time so the edit can be checked to the minute.
            frmMainManager form = Enter(Open<frmMainManager>(), "12.5", "午饭", "餐饮", "2024-01-05 12:30:00");
            Enter(form, "3", "水", "饮料", "2024-01-05");
            Select(form, "午饭");
            // Update loads the selected record into the entry fields and switches the Add button
            // to its submit caption; after a successful submit it switches back.
            Click(form, "tsbtnUpdate");
            Assert.Equal("午饭", Get<TextBox>(form, "txtName").Text);
            Assert.Equal("提交(&E)", Get<Button>(form, "btnAdd").Text);

            Set(form, "txtMoney", "15");
            Set(form, "cbbType", "饮料");
            Click(form, "btnAdd");
            Assert.Equal("编辑成功！", Status(form));
            Assert.Contains("类型：饮料 标识：午饭 金额：15", Get<Label>(form, "lblLastInput").Text);
            Assert.Equal("添加(&A)", Get<Button>(form, "btnAdd").Text);
            DataRow edited = Row(form, "午饭");
            Assert.Equal(15m, Convert.ToDecimal(edited["金额"]));
            Assert.Equal("饮料", edited["类别"]);
            // The date went to the form as the grid shows it and came back unchanged.
            Assert.Equal(new DateTime(2024, 1, 5, 12, 30, 0), edited["产生时间"]);

            // An edit with the date cleared takes the current time, as an entry does.
            Select(form, "水");
            Click(form, "tsbtnUpdate");
            Set(form, "txtHappenDate", "");
            Click(form, "btnAdd");
            Assert.Equal("编辑成功！", Status(form));
            Assert.Equal(DateTime.Today, ((DateTime)Row(form, "水")["产生时间"]).Date);

            // After the edits, Add inserts again: three rows, two of them edited and one new.
            Enter(form, "1", "糖", "饮料", "");
            Assert.Equal(3, Rows(form).Rows.Count);
        }

        /// <summary>
        /// Mono's grid does not raise UserDeletingRow on the Delete key, so the test raises it for
        /// the row as Windows' grid does.
        /// </summary>
        [Fact]
        public void ToolbarAndDeleteKeyDeleteFromTheTableOnShow()
        {
            frmMainManager form = Enter(Open<frmMainManager>(), "100", "午饭", "餐饮", "2024-01-05");
            // The revenue radio button switches both entry and grid to the revenue table.
            Click(form, "rbRevenue");
            Enter(form, "5000", "工资", "工资", "2024-01-05");
            Enter(form, "200", "奖金", "工资", "2024-01-06");
            Select(form, "工资");
            // The toolbar deletes only the selected row; the other revenue row stays.
            Click(form, "tsbtnDelete");
            Assert.Equal("删除成功！", Status(form));
            Assert.Equal(new[] { "奖金" }, Names(form));
            Click(form, "btnRefresh");
            DataGridView grid = Get<DataGridView>(form, "dgvTotal");
            // The grid's protected OnUserDeletingRow is invoked by reflection for the first row,
            // and Answer supplies Yes for any dialog raised while it runs.
            DataGridViewRowCancelEventArgs e = new DataGridViewRowCancelEventArgs(grid.Rows[0]);
            MethodInfo deleting = typeof(DataGridView).GetMethod("OnUserDeletingRow", BindingFlags.Instance | BindingFlags.NonPublic);
            Answer(DialogResult.Yes, () => deleting.Invoke(grid, new object[] { e }));
            Click(form, "btnRefresh");
            Assert.Empty(Rows(form).Rows);
            Click(form, "rbExpenditure");
            // The expenditure record survived both deletes, since they acted only on the revenue
            // table being shown.
            Assert.Equal("午饭", Rows(form).Rows[0]["标识"]);
        }

        [Fact]
        public void SwitchingRefreshAndResetShowTheRightRecords()
        {
            frmMainManager form = Enter(Open<frmMainManager>(), "100", "午饭", "餐饮", "2024-01-05");
            // Choosing revenue in the search group also checks the revenue entry button, and the
            // grid shows revenue, which is still empty.
            Click(form, "rbRevenueSearch");
            Assert.True(Get<RadioButton>(form, "rbRevenue").Checked);
            Assert.Empty(Rows(form).Rows);
            Enter(form, "5000", "工资", "工资", "2024-01-05");
            Assert.Equal("工资", Rows(form).Rows[0]["类别"]);

            // Every revenue row is removed behind the form; the grid changes only after Refresh
            // reloads it.
            new dbAF().ExOleDb("delete * from Revenue");
            Click(form, "btnRefresh");
            Assert.Empty(Rows(form).Rows);

            Click(form, "rbExpenditureSearch");
            Assert.True(Get<RadioButton>(form, "rbExpenditure").Checked);
            Assert.Equal("午饭", Rows(form).Rows[0]["标识"]);

            Set(form, "txtName", "x");
            Set(form, "txtMoney", "1");
            Set(form, "txtRemark", "y");
            // Clear empties the name, amount and remark fields.
            Click(form, "btnClear");
            Assert.Equal("", Get<TextBox>(form, "txtName").Text + Get<TextBox>(form, "txtMoney").Text + Get<TextBox>(form, "txtRemark").Text);
        }

        [Fact]
        public void SearchFindsByLabelAmountCategoryAndDate()
        {
            frmMainManager form = Open<frmMainManager>();
            Enter(form, "10", "午饭", "餐饮", "2024-01-05 12:00:00");
            Enter(form, "20", "午饭", "餐饮", "2024-01-06");
            Enter(form, "10", "车票", "交通", "2024-01-05");
            // The private DataBindCBBAll is invoked by reflection to reload the search category
            // list, so the categories entered above can be chosen; the date is unchecked so it is
            // not used as a criterion.
            form.GetType().GetMethod("DataBindCBBAll", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
            DateTimePicker date = Get<DateTimePicker>(form, "dtpHappenDateTime");
            date.Checked = false;

            Set(form, "txtNameSearch", "午饭");
            Click(form, "btnSearch");
            Assert.Equal(2, Rows(form).Rows.Count);

            // The criteria combine: the name alone matched two rows, and adding the amount 10
            // leaves one.
            Set(form, "txtMoneySearch", "10");
            Click(form, "btnSearch");
            Assert.Single(Rows(form).Rows.Cast<DataRow>());

            Set(form, "txtNameSearch", "");
            Set(form, "cbbTypeSearch", "交通");
            Click(form, "btnSearch");
            Assert.Equal("车票", Rows(form).Rows[0]["标识"]);
            Assert.Single(Rows(form).Rows.Cast<DataRow>());

            Set(form, "txtMoneySearch", "");
            // With 2024-01-05 checked, both records of that day are found, including the one at
            // 12:00, so the date matches by day rather than by exact time.
            Set(form, "cbbTypeSearch", "全部");
            date.Checked = true;
            date.Value = new DateTime(2024, 1, 5);
            Click(form, "btnSearch");
            Assert.Equal(new[] { "午饭", "车票" }, Names(form));

            // An amount that is not a plain number is refused with the amount message.
            Set(form, "txtMoneySearch", "10 or 1=1");
            Click(form, "btnSearch");
            Assert.Equal("金额输入有误！", Status(form));
        }

        [Fact]
        public void HotKeysMoveTheDateAndPickACategory()
        {
            // The three entries create the categories 类别0 to 类别2 at combo indexes 0 to 2.
            frmMainManager form = Open<frmMainManager>();
            for (int i = 0; i < 3; i++)
                Enter(form, "1", "x", "类别" + i, "");
            // No window manager raises Activated and Deactivate here, so the test raises them as
            // Windows would.
            Action<Form, string> raise = (f, name) => typeof(Form).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { EventArgs.Empty });
            raise(form, "OnActivated");
            // WndProc is protected, so it is invoked by reflection; press builds a WM_HOTKEY with
            // Ctrl and the key packed the same way Hotkey messages are.
            MethodInfo wndProc = typeof(Form).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
            Action<Keys> press = key =>
            {
                Message m = Message.Create(form.Handle, 0x312, (IntPtr)(((int)HotkeyModifiers.MOD_CONTROL << 8) | (int)key), (IntPtr)(((int)key << 16) | (int)HotkeyModifiers.MOD_CONTROL));
                wndProc.Invoke(form, new object[] { m });
            };

            Set(form, "txtHappenDate", "");
            // Ctrl+D with an empty date fills in today; with a date already there, it moves one
            // day forward, so 2024-01-31 becomes 2024-02-01 and 2024-12-31 becomes 2025-01-01.
            press(Keys.D);
            Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), Get<TextBox>(form, "txtHappenDate").Text);
            Set(form, "txtHappenDate", "2024-01-31");
            press(Keys.D);
            Assert.Equal("2024-02-01", Get<TextBox>(form, "txtHappenDate").Text);

            // Ctrl with a digit selects the category at that index.
            press(Keys.D2);
            Assert.Equal(2, Get<ComboBox>(form, "cbbType").SelectedIndex);
            press(Keys.D0);
            Assert.Equal(0, Get<ComboBox>(form, "cbbType").SelectedIndex);
            // There is no eighth category: the selection stays.
            press(Keys.D7);
            Assert.Equal(0, Get<ComboBox>(form, "cbbType").SelectedIndex);

            // A second window takes the hot keys over once the first one is deactivated.
            frmMainManager first = form;
            form = Open<frmMainManager>();
            // Deactivating the first window and activating the second hands the keys over, so
            // Ctrl+D changes the second window's date field.
            raise(first, "OnDeactivate");
            raise(form, "OnActivated");
            Set(form, "txtHappenDate", "2024-12-31");
            press(Keys.D);
            Assert.Equal("2025-01-01", Get<TextBox>(form, "txtHappenDate").Text);
            form.Close();
            first.Close();
        }
    }
}
