/*
 * Builds the main window in code: a menu strip with three items, each opening a new modeless
 * window on every click, so repeated clicks open several copies.
 */
using System;
using System.Windows.Forms;

namespace PerFinMan
{
    /// <summary>
    /// 主窗体：打开数据录入、报表和帮助
    /// </summary>
    public class frmMain : Form
    {
        public frmMain()
        {
            MenuStrip menu = new MenuStrip();
            // The letter after & is the access key that, with Alt, selects the item.
            menu.Items.Add("数据录入(&M)", null, delegate { new frmMainManager().Show(); });
            menu.Items.Add("报表(&R)", null, delegate { new frmReport().Show(); });
            menu.Items.Add("帮助(&H)", null, delegate { new frmHelper().Show(); });
            Controls.Add(menu);
            MainMenuStrip = menu;
            Text = "个人财务管理";
            StartPosition = FormStartPosition.CenterScreen;
        }
    }
}
