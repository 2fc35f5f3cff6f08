using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PerFinMan
{
    /// <summary>
    /// 全局热键：注册组合键，收到 WM_HOTKEY 时调用该组合键的回调
    /// </summary>
    public static class Hotkey
    {
        const int WM_HOTKEY = 0x312;

        /// <summary>
        /// 热键编号到回调
        /// </summary>
        private static Dictionary<int, HotKeyCallBackHanlder> keymap = new Dictionary<int, HotKeyCallBackHanlder>();

        [DllImport("User32.dll")]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, HotkeyModifiers fsModifiers, Keys vk);

        [DllImport("User32.dll")]
        private static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        /// <summary>
        /// The id is made from the combination (modifiers in the high byte, key in the low byte),
        /// so registering the same combination again replaces the earlier registration instead of
        /// adding another.
        /// </summary>
        public static void Regist(IntPtr hWnd, HotkeyModifiers modifiers, Keys vk, HotKeyCallBackHanlder callBack)
        {
            int id = ((int)modifiers << 8) | (int)vk;
            UnregisterHotKey(hWnd, id);
            keymap.Remove(id);
            if (RegisterHotKey(hWnd, id, modifiers, vk))
            {
                keymap[id] = callBack;
            }
        }

        /// <summary>
        /// 注销该回调的所有热键
        /// </summary>
        public static void UnRegist(IntPtr hWnd, HotKeyCallBackHanlder callBack)
        {
            foreach (int id in keymap.Where(k => k.Value == callBack).Select(k => k.Key).ToList())
            {
                UnregisterHotKey(hWnd, id);
                keymap.Remove(id);
            }
        }

        /// <summary>
        /// 处理窗体消息：WM_HOTKEY 的 WParam 是热键编号
        /// </summary>
        public static void ProcessHotKey(Message m)
        {
            HotKeyCallBackHanlder callBack;
            if (m.Msg == WM_HOTKEY && keymap.TryGetValue(m.WParam.ToInt32(), out callBack))
            {
                callBack();
            }
        }
    }
}
