/*
 * P/Invoke declarations for the device's coredll and aygshell libraries; Browse wraps the private
 * CreateProcess, passing iexplore.exe as the image and the URL as its whole command line.
 */
namespace MI
{
using System;
using System.Runtime.InteropServices;

//*#* 裝置的系統呼叫 (coredll, aygshell)
public class Win32
{
	[DllImport("coredll.dll")]
	public static extern IntPtr GetFocus();

	[DllImport("coredll.dll")]
	public static extern bool SetForegroundWindow(IntPtr hWnd);

	[DllImport("aygshell.dll")]
	public static extern bool SHFullScreen(IntPtr hWnd, uint dwState);

	[DllImport("coredll.dll", CharSet=CharSet.Unicode)]
	private static extern bool CreateProcess(string imageName, string cmdLine, IntPtr processAttributes, IntPtr threadAttributes, bool inheritHandles, int creationFlags, IntPtr environment, IntPtr currentDir, IntPtr startupInfo, byte[] processInformation);

	//*#* 以裝置的瀏覽器開啟網址
	public static void Browse(string url)
	{
		// The return value is dropped and the 16-byte process-information buffer is never read.
		CreateProcess("iexplore.exe", url, IntPtr.Zero, IntPtr.Zero, false, 0, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, new byte[16]);
	}
}
}
