/*
 * Checks that a hot key message runs only the callback registered for that key, that registering
 * the same pairs three times still gives one call per press, and that unregistering one callback
 * leaves the other working. The messages are built by hand and passed to Hotkey.ProcessHotKey, so
 * no key is pressed and no window is created.
 */
using System;
using System.Windows.Forms;
using PerFinMan;
using Xunit;

namespace Tests
{
    public class HotkeyTests
    {
        const int WM_HOTKEY = 0x312;

        /// <summary>
        /// WParam holds the modifiers shifted left by 8 with the key in the low byte, and LParam
        /// holds the key in the high word with the modifiers in the low word; Keys.D is 0x44, so
        /// LParam for it is 0x440000 plus the modifier bits.
        /// </summary>
        static Message HotKeyMessage(IntPtr hWnd, HotkeyModifiers modifiers, Keys vk)
        {
            return Message.Create(hWnd, WM_HOTKEY, (IntPtr)(((int)modifiers << 8) | (int)vk), (IntPtr)(((int)vk << 16) | (int)modifiers));
        }

        [Fact]
        public void WmHotKeyCallsTheCallbackOfItsIdOnly()
        {
            IntPtr hWnd = (IntPtr)0x1001;
            int d = 0, one = 0;
            HotKeyCallBackHanlder onD = () => d++;
            HotKeyCallBackHanlder onOne = () => one++;
            // The form registers again on every activation: that must neither fail nor pile up.
            for (int i = 0; i < 3; i++)
            {
                Hotkey.Regist(hWnd, HotkeyModifiers.MOD_SHIFT, Keys.D, onD);
                Hotkey.Regist(hWnd, HotkeyModifiers.MOD_SHIFT, Keys.D1, onOne);
            }

            Hotkey.ProcessHotKey(HotKeyMessage(hWnd, HotkeyModifiers.MOD_SHIFT, Keys.D));
            // d is 1 and not 3, so the repeated registrations did not add up.
            Assert.Equal(1, d);
            Assert.Equal(0, one);
            // 0x100 is WM_KEYDOWN; it carries the same WParam as a hot key for D1, but it is not
            // WM_HOTKEY, so it must not reach onOne.
            Hotkey.ProcessHotKey(Message.Create(hWnd, 0x100, (IntPtr)(((int)HotkeyModifiers.MOD_SHIFT << 8) | (int)Keys.D1), IntPtr.Zero));
            Assert.Equal(0, one);

            Hotkey.UnRegist(hWnd, onD);
            Hotkey.ProcessHotKey(HotKeyMessage(hWnd, HotkeyModifiers.MOD_SHIFT, Keys.D));
            Hotkey.ProcessHotKey(HotKeyMessage(hWnd, HotkeyModifiers.MOD_SHIFT, Keys.D1));
            Assert.Equal(1, d);
            Assert.Equal(1, one);
            // Hotkey is used through static calls, so its registrations outlive this test unless
            // they are removed here.
            Hotkey.UnRegist(hWnd, onOne);
        }
    }
}
