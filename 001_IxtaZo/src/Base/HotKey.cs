/*
 * Hotkey modifier flags, each a distinct power of two so they combine bitwise, plus a
 * parameterless hotkey callback delegate.
 */
using System.Windows.Forms;

namespace IxtaZo.Base
{
    public enum HotkeyModifiers
    {
        MOD_None = 0,
        MOD_Alt = 1,
        MOD_Ctrl = 2,
        MOD_Shift = 4,
        MOD_WindowsKey = 8
    }

    public delegate void HotKeyCallBackHanlder();
}
