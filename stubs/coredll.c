/* Stand-in for the Pocket PC's coredll.dll, built into libcoredll.so beside MI.exe:
   only the entry points that Win32.cs calls. The window calls answer success;
   CreateProcess prints the program and command line that it was asked to start. */
#include <stdio.h>
#include <stdint.h>

static void put(const uint16_t *s)
{
	for (; s && *s; s++)
	{
		if (*s < 0x80) putchar(*s);
		else if (*s < 0x800) { putchar(0xC0 | *s >> 6); putchar(0x80 | (*s & 0x3F)); }
		else { putchar(0xE0 | *s >> 12); putchar(0x80 | (*s >> 6 & 0x3F)); putchar(0x80 | (*s & 0x3F)); }
	}
}

void *GetFocus(void)
{
	return (void *) 1;
}

int SetForegroundWindow(void *hWnd)
{
	return 1;
}

int CreateProcess(const uint16_t *imageName, const uint16_t *cmdLine, void *pa, void *ta, int inherit, int flags, void *env, void *dir, void *si, void *pi)
{
	put(imageName);
	putchar(' ');
	put(cmdLine);
	putchar('\n');
	fflush(stdout);
	return 1;
}
