/*
 * Stand-in for Windows' User32.dll, built as libUser32.so off Windows so that Mono finds
 * [DllImport("User32.dll")]. It answers only the calls the code makes: ShowWindowAsync and
 * SetForegroundWindow (IxtaZo's ControlWindow) accept any window; RegisterHotKey and
 * UnregisterHotKey keep a table of registrations and, as Windows does, refuse a combination
 * or an id already registered. No WM_HOTKEY is ever sent from here.
 */
#include <stdint.h>

#define MAX_HOTKEYS 256

struct hotkey { intptr_t hwnd; int id; unsigned mods; unsigned vk; int used; };
static struct hotkey hotkeys[MAX_HOTKEYS];

int ShowWindowAsync(intptr_t hwnd, int cmdShow) { return hwnd != 0; }

int SetForegroundWindow(intptr_t hwnd) { return hwnd != 0; }

int RegisterHotKey(intptr_t hwnd, int id, unsigned mods, unsigned vk)
{
    int i, free = -1;
    for (i = 0; i < MAX_HOTKEYS; i++) {
        if (!hotkeys[i].used) { if (free < 0) free = i; continue; }
        if ((hotkeys[i].mods == mods && hotkeys[i].vk == vk) || (hotkeys[i].hwnd == hwnd && hotkeys[i].id == id))
            return 0;
    }
    if (free < 0) return 0;
    hotkeys[free].hwnd = hwnd; hotkeys[free].id = id; hotkeys[free].mods = mods; hotkeys[free].vk = vk;
    hotkeys[free].used = 1;
    return 1;
}

int UnregisterHotKey(intptr_t hwnd, int id)
{
    int i;
    for (i = 0; i < MAX_HOTKEYS; i++) {
        if (hotkeys[i].used && hotkeys[i].hwnd == hwnd && hotkeys[i].id == id) {
            hotkeys[i].used = 0;
            return 1;
        }
    }
    return 0;
}
