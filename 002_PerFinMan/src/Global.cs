/*
 * Declares a no-argument callback delegate and modifier values that each use a separate bit, so
 * MOD_ALT|MOD_CONTROL gives 0x3.
 */
using System.Data.OleDb;
using System.Windows.Forms;
using IxtaZo;
using PerFinMan.Model;
using System.Data.SqlClient;

public delegate void HotKeyCallBackHanlder();
public enum HotkeyModifiers
{
    MOD_NONE = 0x0,
    MOD_ALT = 0x1,
    MOD_CONTROL = 0x2,
    MOD_SHIFT = 0x4,
    MOD_WIN = 0x8
}
