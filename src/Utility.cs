/*
 * Static file helpers: the folder of the running assembly, and whole-file UTF-8 text reads and
 * writes such as fmOption's save of app.cfg.
 */
namespace MI
{
using System;
using System.IO;
using System.Text;

//*#* 檔案與路徑工具
public class Utility
{
	//*#* 程式所在目錄，結尾不含分隔字元
	public static string GetAppPath()
	{
		return Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
	}

	public static string GetText(string path)
	{
		return File.ReadAllText(path, Encoding.UTF8);
	}

	public static void WriteText(string path, string text)
	{
		File.WriteAllText(path, text, Encoding.UTF8);
	}
}
}
