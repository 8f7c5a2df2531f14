// Stand-in for the Windows user32.dll entries the program calls. Under Xvfb there is no window
// manager to bring a window forward and Mono's text boxes draw no system caret, so both calls
// have nothing to do and report success.
int SwitchToThisWindow(void *hwnd, int altTab)
{
    return 1;
}

int HideCaret(void *hwnd)
{
    return 1;
}
