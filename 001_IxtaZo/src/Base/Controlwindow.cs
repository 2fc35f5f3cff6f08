/*
 * Win32 user32 imports for showing a window asynchronously and for bringing a window to the
 * foreground. Only ShowWindowAsync is public.
 */
using System;
using System.Runtime.InteropServices;

namespace IxtaZo.Base
{
    public class ControlWindow
    {
        const int WS_SHOWNORMAL = 1;

        [DllImport("User32.dll", EntryPoint = "ShowWindowAsync")]
        public static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);

        [DllImport("User32.dll", EntryPoint = "SetForegroundWindow")]
        static extern bool SetForegroundWindow(IntPtr hWnd);
    }
}
