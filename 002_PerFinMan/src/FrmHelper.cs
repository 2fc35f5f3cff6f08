/*
 * Shows a fixed help dialog: on Load it builds text about the data-entry query feature, the
 * Ctrl+0–9 and Ctrl+D shortcuts, adding custom types and where to report problems, then puts it in
 * a multiline text box. The Close button closes the form.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace PerFinMan
{
    public partial class frmHelper : Form
    {
        public frmHelper()
        {
            InitializeComponent();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void frmHelper_Load(object sender, EventArgs e)
        {
            StringBuilder line= new StringBuilder();
	        line.AppendLine("更新2010-09-02");
			// Appending "\r\n" with AppendLine produces an extra blank line between sections.
			line.AppendLine("添加数据录入窗体可以进行查询功能");line.AppendLine("\r\n");
            line.AppendLine("主要功能介绍"); //帮助文件的标题
            line.AppendLine("主要快捷键"); //说明快捷键的使用。
            line.AppendLine("Ctrl + 0");
            line.AppendLine("至");
            line.AppendLine("Ctrl + 9");
            line.AppendLine("可以快速设置下拉框的选中项为第一到第十个类型");
            line.AppendLine("Ctrl + D 可以快速设置日期项。当前日期输入为空，则设置为今天的日期，否则，在输入日期的基础上加1。");
            line.AppendLine("如果分类里没有你想录入的类别，那么可以输入一个自己想要的类型，程序会自动记录下该类型。");
            line.AppendLine("在使用时，如果发生问题，或者有好的改善建议，请访问作者博客");
            line.AppendLine("http://blog.example/author/help.html");
            line.AppendLine("或者发送邮件至author@mail.example");

            // AppendText adds to the box's initial "\r\n" text and leaves the caret at the end, so
            // the help starts after one blank line.
            txtHelper.AppendText(line.ToString());
            txtHelper.Select(0, 0); //让滚动条回到顶部。
        }
    }
}
