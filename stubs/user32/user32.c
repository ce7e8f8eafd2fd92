/* Stand-in for the Windows user32 library, which Mono lacks: built as libUser32.so beside
   QuickNote.exe. There is no OneNote window to raise, so it reports success. */
int SetForegroundWindow(int hWnd)
{
    return 1;
}
