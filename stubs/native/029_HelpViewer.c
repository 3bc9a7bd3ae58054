/* Stand-in for the Windows calls of the help viewer (029): shcore's SetProcessDpiAwareness and user32's PostMessage
   and SetWindowPos. There is no Windows window manager here: each call is recorded in the log and succeeds. */
#include "qbhost.h"

int SetProcessDpiAwareness(int awareness)
{
    qbhost_record("SetProcessDpiAwareness %d", awareness);
    return 0;
}

int PostMessage(void *hwnd, unsigned int msg, void *wparam, void *lparam)
{
    qbhost_record("PostMessage %p 0x%04x %p %p", hwnd, msg, wparam, lparam);
    return 1;
}

int SetWindowPos(void *hwnd, void *insertAfter, int x, int y, int cx, int cy, unsigned int flags)
{
    qbhost_record("SetWindowPos %p %p %d %d %d %d 0x%04x", hwnd, insertAfter, x, y, cx, cy, flags);
    return 1;
}
