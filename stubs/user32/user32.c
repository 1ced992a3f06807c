/*
 * Stand-in for Windows' user32.dll, which Linux lacks: the few calls that Dorbetra and
 * Zenvania.Controls make, built by the build into libuser32.so beside the assemblies, where
 * Mono finds it for [DllImport("user32.dll")].
 *
 * It holds one low-level keyboard hook, to which SendInput hands each keyboard input on the
 * calling thread, as Windows hands injected input to low-level hooks; the state of every key;
 * each window's long values; and one US keyboard layout. The ListView's scroll-bar calls have
 * no native window to act on under Mono, whose ListView draws its own bars.
 * Types mirror Windows' sizes on x86-64 and arm64 alike.
 */
#include <stdint.h>
#include <stddef.h>

typedef int32_t BOOL;
typedef uint32_t DWORD;
typedef uint32_t UINT;
typedef int32_t LONG;
typedef uint16_t WORD;
typedef uint16_t WCHAR;
typedef uintptr_t ULONG_PTR;
typedef uintptr_t WPARAM;
typedef intptr_t LPARAM;
typedef intptr_t LRESULT;
typedef void *HANDLE;

typedef LRESULT (*HOOKPROC)(int nCode, WPARAM wParam, LPARAM lParam);

typedef struct {
    DWORD vkCode;
    DWORD scanCode;
    DWORD flags;
    DWORD time;
    ULONG_PTR dwExtraInfo;
} KBDLLHOOKSTRUCT;

typedef struct {
    LONG dx;
    LONG dy;
    DWORD mouseData;
    DWORD dwFlags;
    DWORD time;
    ULONG_PTR dwExtraInfo;
} MOUSEINPUT;

typedef struct {
    WORD wVk;
    WORD wScan;
    DWORD dwFlags;
    DWORD time;
    ULONG_PTR dwExtraInfo;
} KEYBDINPUT;

typedef struct {
    DWORD type;
    union {
        MOUSEINPUT mi;
        KEYBDINPUT ki;
    } u;
} INPUT;

#define WH_KEYBOARD_LL 13
#define INPUT_KEYBOARD 1
#define KEYEVENTF_EXTENDEDKEY 0x0001
#define KEYEVENTF_KEYUP 0x0002
#define KEYEVENTF_SCANCODE 0x0008
#define LLKHF_EXTENDED 0x01
#define LLKHF_INJECTED 0x10
#define LLKHF_ALTDOWN 0x20
#define LLKHF_UP 0x80
#define WM_KEYDOWN 0x0100
#define WM_KEYUP 0x0101
#define WM_SYSKEYDOWN 0x0104
#define WM_SYSKEYUP 0x0105
#define MAPVK_VSC_TO_VK 1
#define VK_SHIFT 0x10
#define VK_CONTROL 0x11
#define VK_MENU 0x12
#define VK_CAPITAL 0x14
#define VK_LSHIFT 0xA0
#define VK_RMENU 0xA5

/* The US layout: scan code (with the extended flag) to virtual key, and the characters the key
   types unshifted and shifted. */
static const struct {
    uint8_t scan, extended, vk;
    WCHAR normal, shifted;
} layout[] = {
    {0x01, 0, 0x1B, 0x1B, 0x1B},
    {0x02, 0, '1', '1', '!'}, {0x03, 0, '2', '2', '@'}, {0x04, 0, '3', '3', '#'},
    {0x05, 0, '4', '4', '$'}, {0x06, 0, '5', '5', '%'}, {0x07, 0, '6', '6', '^'},
    {0x08, 0, '7', '7', '&'}, {0x09, 0, '8', '8', '*'}, {0x0A, 0, '9', '9', '('},
    {0x0B, 0, '0', '0', ')'}, {0x0C, 0, 0xBD, '-', '_'}, {0x0D, 0, 0xBB, '=', '+'},
    {0x0E, 0, 0x08, 0x08, 0x08}, {0x0F, 0, 0x09, '\t', '\t'},
    {0x10, 0, 'Q', 'q', 'Q'}, {0x11, 0, 'W', 'w', 'W'}, {0x12, 0, 'E', 'e', 'E'},
    {0x13, 0, 'R', 'r', 'R'}, {0x14, 0, 'T', 't', 'T'}, {0x15, 0, 'Y', 'y', 'Y'},
    {0x16, 0, 'U', 'u', 'U'}, {0x17, 0, 'I', 'i', 'I'}, {0x18, 0, 'O', 'o', 'O'},
    {0x19, 0, 'P', 'p', 'P'}, {0x1A, 0, 0xDB, '[', '{'}, {0x1B, 0, 0xDD, ']', '}'},
    {0x1C, 0, 0x0D, '\r', '\r'}, {0x1D, 0, 0xA2, 0, 0},
    {0x1E, 0, 'A', 'a', 'A'}, {0x1F, 0, 'S', 's', 'S'}, {0x20, 0, 'D', 'd', 'D'},
    {0x21, 0, 'F', 'f', 'F'}, {0x22, 0, 'G', 'g', 'G'}, {0x23, 0, 'H', 'h', 'H'},
    {0x24, 0, 'J', 'j', 'J'}, {0x25, 0, 'K', 'k', 'K'}, {0x26, 0, 'L', 'l', 'L'},
    {0x27, 0, 0xBA, ';', ':'}, {0x28, 0, 0xDE, '\'', '"'}, {0x29, 0, 0xC0, '`', '~'},
    {0x2A, 0, 0xA0, 0, 0}, {0x2B, 0, 0xDC, '\\', '|'},
    {0x2C, 0, 'Z', 'z', 'Z'}, {0x2D, 0, 'X', 'x', 'X'}, {0x2E, 0, 'C', 'c', 'C'},
    {0x2F, 0, 'V', 'v', 'V'}, {0x30, 0, 'B', 'b', 'B'}, {0x31, 0, 'N', 'n', 'N'},
    {0x32, 0, 'M', 'm', 'M'}, {0x33, 0, 0xBC, ',', '<'}, {0x34, 0, 0xBE, '.', '>'},
    {0x35, 0, 0xBF, '/', '?'}, {0x36, 0, 0xA1, 0, 0}, {0x37, 0, 0x6A, '*', '*'},
    {0x38, 0, 0xA4, 0, 0}, {0x39, 0, 0x20, ' ', ' '}, {0x3A, 0, 0x14, 0, 0},
    {0x3B, 0, 0x70, 0, 0}, {0x3C, 0, 0x71, 0, 0}, {0x3D, 0, 0x72, 0, 0},
    {0x3E, 0, 0x73, 0, 0}, {0x3F, 0, 0x74, 0, 0}, {0x40, 0, 0x75, 0, 0},
    {0x41, 0, 0x76, 0, 0}, {0x42, 0, 0x77, 0, 0}, {0x43, 0, 0x78, 0, 0},
    {0x44, 0, 0x79, 0, 0}, {0x45, 0, 0x13, 0, 0}, {0x46, 0, 0x91, 0, 0},
    {0x47, 0, 0x67, '7', '7'}, {0x48, 0, 0x68, '8', '8'}, {0x49, 0, 0x69, '9', '9'},
    {0x4A, 0, 0x6D, '-', '-'}, {0x4B, 0, 0x64, '4', '4'}, {0x4C, 0, 0x65, '5', '5'},
    {0x4D, 0, 0x66, '6', '6'}, {0x4E, 0, 0x6B, '+', '+'}, {0x4F, 0, 0x61, '1', '1'},
    {0x50, 0, 0x62, '2', '2'}, {0x51, 0, 0x63, '3', '3'}, {0x52, 0, 0x60, '0', '0'},
    {0x53, 0, 0x6E, '.', '.'}, {0x57, 0, 0x7A, 0, 0}, {0x58, 0, 0x7B, 0, 0},
    {0x1C, 1, 0x0D, '\r', '\r'}, {0x1D, 1, 0xA3, 0, 0}, {0x35, 1, 0x6F, '/', '/'},
    {0x37, 1, 0x2C, 0, 0}, {0x38, 1, 0xA5, 0, 0}, {0x45, 1, 0x90, 0, 0},
    {0x47, 1, 0x24, 0, 0}, {0x48, 1, 0x26, 0, 0}, {0x49, 1, 0x21, 0, 0},
    {0x4B, 1, 0x25, 0, 0}, {0x4D, 1, 0x27, 0, 0}, {0x4F, 1, 0x23, 0, 0},
    {0x50, 1, 0x28, 0, 0}, {0x51, 1, 0x22, 0, 0}, {0x52, 1, 0x2D, 0, 0},
    {0x53, 1, 0x2E, 0, 0}, {0x5B, 1, 0x5B, 0, 0}, {0x5C, 1, 0x5C, 0, 0},
    {0x5D, 1, 0x5D, 0, 0},
};
#define LAYOUT_SIZE (sizeof(layout) / sizeof(layout[0]))

static HOOKPROC keyboardHook;
static uint8_t keyState[256];   /* 0x80: down, 0x01: toggled */

static struct {
    HANDLE hWnd;
    int index;
    LONG value;
} windowLongs[256];
static int windowLongCount;

HANDLE SetWindowsHookExW(int idHook, HOOKPROC lpfn, HANDLE hmod, DWORD dwThreadId)
{
    if (idHook != WH_KEYBOARD_LL)
        return NULL;
    keyboardHook = lpfn;
    return &keyboardHook;
}

BOOL UnhookWindowsHookEx(HANDLE hhk)
{
    if (hhk != &keyboardHook)
        return 0;
    keyboardHook = NULL;
    return 1;
}

LRESULT CallNextHookEx(HANDLE hhk, int nCode, WPARAM wParam, LPARAM lParam)
{
    /* The one hook is the last in its chain. */
    return 0;
}

static int FindKey(unsigned scan, unsigned extended)
{
    for (int i = 0; i < (int)LAYOUT_SIZE; i++)
        if (layout[i].scan == scan && layout[i].extended == extended)
            return i;
    return -1;
}

/* The key's state, and that of the shift, control or alt key that stands for both sides. */
static void SetKeyDown(unsigned vk, int down)
{
    unsigned generic = vk >= VK_LSHIFT && vk <= VK_RMENU ? VK_SHIFT + (vk - VK_LSHIFT) / 2 : 0;
    unsigned keys[2] = {vk, generic};
    for (int i = 0; i < (generic ? 2 : 1); i++) {
        if (down && !(keyState[keys[i]] & 0x80))
            keyState[keys[i]] ^= 0x01;
        keyState[keys[i]] = down ? (keyState[keys[i]] | 0x80) : (keyState[keys[i]] & 0x01);
    }
}

UINT SendInput(UINT cInputs, INPUT *pInputs, int cbSize)
{
    if (cbSize != (int)sizeof(INPUT))
        return 0;
    for (UINT n = 0; n < cInputs; n++) {
        if (pInputs[n].type != INPUT_KEYBOARD)
            continue;
        KEYBDINPUT *ki = &pInputs[n].u.ki;
        unsigned extended = (ki->dwFlags & KEYEVENTF_EXTENDEDKEY) ? 1 : 0;
        unsigned up = (ki->dwFlags & KEYEVENTF_KEYUP) ? 1 : 0;
        unsigned vk = ki->wVk;
        if (ki->dwFlags & KEYEVENTF_SCANCODE) {
            int k = FindKey(ki->wScan, extended);
            vk = k < 0 ? 0 : layout[k].vk;
        }
        /* Alt held, or Alt itself going down, makes the message a system key's. */
        int alt = (keyState[VK_MENU] & 0x80) || (!up && (vk == 0xA4 || vk == VK_RMENU));
        KBDLLHOOKSTRUCT info = {vk, ki->wScan,
            (extended ? LLKHF_EXTENDED : 0) | LLKHF_INJECTED | (alt ? LLKHF_ALTDOWN : 0) | (up ? LLKHF_UP : 0),
            ki->time, ki->dwExtraInfo};
        WPARAM msg = up ? (alt ? WM_SYSKEYUP : WM_KEYUP) : (alt ? WM_SYSKEYDOWN : WM_KEYDOWN);
        /* A hook that answers non-zero swallows the key. */
        if (keyboardHook != NULL && keyboardHook(0, msg, (LPARAM)&info) != 0)
            continue;
        if (vk != 0)
            SetKeyDown(vk, !up);
    }
    return cInputs;
}

short GetKeyState(int nVirtKey)
{
    uint8_t state = keyState[nVirtKey & 0xFF];
    return (short)(((state & 0x80) ? 0x8000 : 0) | (state & 0x01));
}

LONG GetWindowLongW(HANDLE hWnd, int nIndex)
{
    for (int i = 0; i < windowLongCount; i++)
        if (windowLongs[i].hWnd == hWnd && windowLongs[i].index == nIndex)
            return windowLongs[i].value;
    return 0;
}

LONG SetWindowLongW(HANDLE hWnd, int nIndex, LONG dwNewLong)
{
    int i = 0;
    while (i < windowLongCount && !(windowLongs[i].hWnd == hWnd && windowLongs[i].index == nIndex))
        i++;
    if (i == windowLongCount) {
        if (windowLongCount == (int)(sizeof(windowLongs) / sizeof(windowLongs[0])))
            return 0;
        windowLongs[windowLongCount].hWnd = hWnd;
        windowLongs[windowLongCount].index = nIndex;
        windowLongs[windowLongCount++].value = 0;
    }
    LONG previous = windowLongs[i].value;
    windowLongs[i].value = dwNewLong;
    return previous;
}

HANDLE GetKeyboardLayout(DWORD idThread)
{
    return (HANDLE)(uintptr_t)0x04090409;   /* English (United States) */
}

UINT MapVirtualKeyExW(UINT uCode, UINT uMapType, HANDLE dwhkl)
{
    if (uMapType != MAPVK_VSC_TO_VK)
        return 0;
    int k = FindKey(uCode & 0xFF, (uCode & 0xFF00) == 0xE000);
    if (k < 0)
        return 0;
    unsigned vk = layout[k].vk;
    /* This map names shift, control and alt without their side. */
    return vk >= VK_LSHIFT && vk <= VK_RMENU ? VK_SHIFT + (vk - VK_LSHIFT) / 2 : vk;
}

int ToUnicodeEx(UINT wVirtKey, UINT wScanCode, const uint8_t *lpKeyState, WCHAR *pwszBuff,
                int cchBuff, UINT wFlags, HANDLE dwhkl)
{
    int k = -1;
    for (int i = 0; i < (int)LAYOUT_SIZE && k < 0; i++)
        if (layout[i].vk == wVirtKey)
            k = i;
    if (k < 0 || cchBuff < 1)
        return 0;
    WCHAR c = layout[k].normal;
    int letter = c >= 'a' && c <= 'z';
    int shifted = (lpKeyState[VK_SHIFT] & 0x80) != 0;
    /* Caps Lock shifts the letters only. */
    if (letter && (lpKeyState[VK_CAPITAL] & 0x01))
        shifted = !shifted;
    if (shifted)
        c = layout[k].shifted;
    if (lpKeyState[VK_CONTROL] & 0x80) {
        /* The US layout has no characters for Ctrl+Alt; Ctrl with a letter gives its control code. */
        if ((lpKeyState[VK_MENU] & 0x80) || !letter)
            return 0;
        c &= 0x1F;
    }
    if (c == 0)
        return 0;
    pwszBuff[0] = c;
    if (cchBuff > 1)
        pwszBuff[1] = 0;
    return 1;
}

BOOL ShowScrollBar(HANDLE hWnd, int wBar, BOOL bShow)
{
    return 1;
}

BOOL EnableScrollBar(HANDLE hWnd, UINT wSBflags, UINT wArrows)
{
    return 1;
}
