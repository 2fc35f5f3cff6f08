/*
 * Seeds a small expenditure and revenue history, opens the report window on it and drives it as a
 * user would: clicking tree nodes through the window's private click handler, filling filter
 * fields, pressing buttons and answering message boxes. The seed rows are chosen so that every
 * node, filter and total asserted here can be traced by hand. Helpers flatten the tree to
 * bracketed text, walk a path of node indices, and read back the grid's 标识 column.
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
    public class ReportTests : FormTest
    {
        /// <summary>
        /// Opened only after the seed inserts, so its tree and grid are built from those rows.
        /// </summary>
        private readonly frmReport form;

        public ReportTests()
        {
            dbAF db = new dbAF();
            // The two expenditure types are inserted in this order, and the query test relies on
            // TypeID 1 meaning 餐饮 and TypeID 2 meaning 交通.
            db.ExOleDb("insert into ExpenditureType (Name,OrderQuotiety) values ('餐饮',1)");
            db.ExOleDb("insert into ExpenditureType (Name,OrderQuotiety) values ('交通',2)");
            db.ExOleDb("insert into RevenueType (Name,OrderQuotiety) values ('工资',1)");
            // Four 2025 rows over March and two January days, plus two 2024 rows on one day, give
            // the tree three levels with several children at some of them; amounts are picked so
            // node totals differ (2025 gives 200, 2025/1 gives 170, 2025/1/10 gives 150).
            foreach (string row in new[] { "30,'晚饭',1,#2025/3/2 19:00#", "100,'午饭',1,#2025/1/10 12:00#", "50,'车票',2,#2025/1/10 08:00#",
                "20,'早饭',1,#2025/1/3#", "10,'早饭',1,#2024/1/20 08:00#", "15,'午饭',1,#2024/1/20 12:00#" })
                db.ExOleDb("insert into Expenditure (Money,Name,TypeID,HappenDate) values (" + row + ")");
            // One revenue row, on a date no expenditure uses, so the income tree cannot be
            // mistaken for the expenditure tree.
            db.ExOleDb("insert into Revenue (Money,Name,TypeID,HappenDate) values (5000,'工资',1,#2024/6/1#)");
            form = Open<frmReport>();
        }

        private TreeView Tree { get { return Get<TreeView>(form, "tvReport"); } }

        /// <summary>
        /// Writes each node's Text, then its children in brackets, with siblings separated by
        /// spaces, recursing to any depth; a year 2024 holding month 1 holding day 20 reads
        /// 2024[1[20]].
        /// </summary>
        private static string Shape(TreeNodeCollection nodes)
        {
            return string.Join(" ", nodes.Cast<TreeNode>().Select(n => n.Text + (n.Nodes.Count > 0 ? "[" + Shape(n.Nodes) + "]" : "")));
        }

        /// <summary>
        /// Indices walk down from the root collection, so (0, 1, 0) is the first year's second
        /// month's first day; an empty path throws. The handler is private, so it is found by name
        /// and called with a single left click, as the tree would raise it.
        /// </summary>
        private void ClickNode(params int[] path)
        {
            TreeNode node = Tree.Nodes[path[0]];
            foreach (int i in path.Skip(1))
                node = node.Nodes[i];
            form.GetType().GetMethod("tvReport_NodeMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(form, new object[] { Tree, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0) });
        }

        /// <summary>
        /// Sorted so assertions compare the labels, duplicates included, whatever order the grid
        /// holds them in.
        /// </summary>
        private string[] Names()
        {
            return Rows(form).Rows.Cast<DataRow>().Select(r => (string)r["标识"]).OrderBy(n => n).ToArray();
        }

        private string Report { get { return Get<Label>(form, "lblReport").Text; } }

        [Fact]
        public void TreeGroupsByYearMonthAndDayNewestFirst()
        {
            // 2025 comes before 2024, March before January, and the 10th before the 3rd.
            Assert.Equal("2025[3[2] 1[10 3]] 2024[1[20]]", Shape(Tree.Nodes));
            Click(form, "rbRevenue");
            // Income shows its own tree, holding only the wage date.
            Assert.Equal("2024[6[1]]", Shape(Tree.Nodes));
            // Another report window starts on expenditure, and this one stays on income.
            Assert.Equal("2025[3[2] 1[10 3]] 2024[1[20]]", Shape(Get<TreeView>(Open<frmReport>(), "tvReport").Nodes));
            // With income shown, (0, 0, 0) is 2024/6/1, whose only record is the wage row.
            ClickNode(0, 0, 0);
            Assert.Equal(new[] { "工资" }, Names());
        }

        [Fact]
        public void ANodeListsItsRecords()
        {
            // 2025/1/10 holds the 100 lunch and the 50 ticket.
            ClickNode(0, 1, 0);
            Assert.Equal(new[] { "午饭", "车票" }, Names());
            // The month node gathers all its days, adding the 3rd's breakfast.
            ClickNode(0, 1);
            Assert.Equal(new[] { "午饭", "早饭", "车票" }, Names());
            // The year node covers all four 2025 rows, March's dinner included.
            ClickNode(0);
            Assert.Equal(4, Rows(form).Rows.Count);
            // (1, 0, 0) reaches 2024/1/20 under the second year.
            ClickNode(1, 0, 0);
            Assert.Equal(new[] { "午饭", "早饭" }, Names());
        }

        [Fact]
        public void ANodeGivesItsTotalAndAverage()
        {
            // The simple report option makes the label show totals and averages for the clicked
            // node.
            Click(form, "rbSimple");
            ClickNode(0);
            Assert.Contains("总金额为：200", Report);
            // 100 matches the 200 total over the two months that have records, March and January.
            Assert.Contains("平均月消费：100", Report);
            ClickNode(0, 1);
            Assert.Contains("总金额为：170", Report);
            // 170 over January's 31 days is about 5.48; Contains only needs the figure to begin
            // with 5.
            Assert.Contains("平均日消费：5", Report);
            ClickNode(0, 1, 0);
            Assert.Contains("总金额为：150", Report);
        }

        [Fact]
        public void QueryFiltersByCategoryLabelAmountAndDate()
        {
            // Only TypeID 1 rows, from both years: two lunches, two breakfasts and one dinner.
            Set(form, "cbbType", "餐饮");
            Click(form, "btnSeek");
            Assert.Equal(new[] { "午饭", "午饭", "早饭", "早饭", "晚饭" }, Names());

            Set(form, "cbbType", "全部");
            // Label and amount filters combine, so of the two lunches only the 100 one is left.
            Set(form, "txtName", "午饭");
            Set(form, "txtMoney", "100");
            Click(form, "btnSeek");
            Assert.Equal(new[] { "午饭" }, Names());

            Set(form, "txtName", "");
            Set(form, "txtMoney", "");
            // Only the 20 breakfast is dated 2025-01-03.
            Set(form, "txtRecordTime", "2025-01-03");
            Click(form, "btnSeek");
            Assert.Equal(new[] { "早饭" }, Names());

            Click(form, "rbSimple");
            Set(form, "txtRecordTime", "");
            Set(form, "cbbType", "交通");
            // Under the simple report a search also sets the total; the one ticket gives 50.
            Click(form, "btnSeek");
            Assert.Contains("总金额为：50", Report);
            Set(form, "txtName", "无此项");
            // The null answer means a search with no matches raises no dialog, while the label
            // still shows a total of 0.
            Assert.Null(Answer(DialogResult.OK, () => Click(form, "btnSeek")));
            Assert.Contains("总金额为：0", Report);

            Set(form, "txtMoney", "abc");
            // A non-numeric amount is refused with a message box.
            Assert.Equal("输入数据有误！", Answer(DialogResult.OK, () => Click(form, "btnSeek")));
        }

        /// <summary>
        /// Mono's grid does not raise UserDeletingRow on the Delete key, so the test raises it
        /// for the selected row as Windows' grid does.
        /// </summary>
        [Fact]
        public void DeletingAReportRowAsksThenDeletesTheRecord()
        {
            // Loads 2025/1/10, whose two rows are the lunch and the ticket.
            ClickNode(0, 1, 0);
            DataGridView grid = Get<DataGridView>(form, "dgvTotal");
            MethodInfo deleting = typeof(DataGridView).GetMethod("OnUserDeletingRow", BindingFlags.Instance | BindingFlags.NonPublic);
            // Cell 1 holds the record's label, kept to check later that this exact record is gone.
            string name = (string)grid.Rows[0].Cells[1].Value;
            DataGridViewRowCancelEventArgs e = new DataGridViewRowCancelEventArgs(grid.Rows[0]);

            // Answering No must cancel the event so the grid keeps the row.
            Assert.Equal("确定要删除该记录？", Answer(DialogResult.No, () => deleting.Invoke(grid, new object[] { e })));
            Assert.True(e.Cancel);
            // Reloading the node reads the database again, so two rows here prove nothing was
            // deleted.
            ClickNode(0, 1, 0);
            Assert.Equal(2, Rows(form).Rows.Count);

            // A new args object, since the previous one already has Cancel set.
            e = new DataGridViewRowCancelEventArgs(grid.Rows[0]);
            Answer(DialogResult.Yes, () => deleting.Invoke(grid, new object[] { e }));
            Assert.False(e.Cancel);
            // After Yes the reloaded node lacks the label and has one row left, so the record left
            // the database, not only the grid.
            ClickNode(0, 1, 0);
            Assert.DoesNotContain(name, Names());
            Assert.Single(Names());
        }

        [Fact]
        public void HelpShowsItsText()
        {
            frmHelper help = Open<frmHelper>();
            Assert.Contains("Ctrl + D 可以快速设置日期项", Get<TextBox>(help, "txtHelper").Text);
        }
    }
}
