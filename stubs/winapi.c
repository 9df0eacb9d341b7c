/* Stand-in for the four Windows API functions Form1 calls through P/Invoke (user32.dll
 * ShowScrollBar, GetDC and ReleaseDC, gdi32.dll GetDeviceCaps). The build compiles it into
 * libwinapi.so, and syleTec.exe.config maps both DLLs to it. There is no native scroll bar to
 * hide under Mono, and the screen is taken to have 96 DPI. */
#define LOGPIXELSX 88
#define LOGPIXELSY 90

int ShowScrollBar(void *hWnd, int wBar, int bShow)
{
    return 1;
}

void *GetDC(void *hWnd)
{
    static int screen;
    return &screen;
}

int ReleaseDC(void *hWnd, void *hdc)
{
    return 1;
}

int GetDeviceCaps(void *hdc, int nIndex)
{
    return (nIndex == LOGPIXELSX || nIndex == LOGPIXELSY) ? 96 : 0;
}
