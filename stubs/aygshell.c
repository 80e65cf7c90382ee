/* Stand-in for the Pocket PC's aygshell.dll, built into libaygshell.so beside MI.exe:
   SHFullScreen, the one entry point that Win32.cs calls, answers success. */
int SHFullScreen(void *hWnd, unsigned int dwState)
{
	return 1;
}
