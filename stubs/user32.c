/* Stand-in for Windows' user32.dll, built as libuser32.so on hosts that have no Win32 windows.
   Only the two functions that Program calls are here: no window is ever found, and no message is posted. */
#include <stddef.h>

void *FindWindow(const char *lpClassName, const char *lpWindowName)
{
    return NULL;
}

int PostMessage(void *hWnd, unsigned int Msg, void *wParam, void *lParam)
{
    return 0;
}
