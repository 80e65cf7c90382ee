/*
 * Config reads app.cfg from the application directory as one semicolon-separated string and
 * assigns its first eight fields, by position, to the public fields. It also reads Skin.ini from
 * the skin folder into a string array. UIConfig and SkinConfig only carry public fields for other
 * code to fill.
 */
namespace MI
{
using System;
using System.Drawing;

//*#* 讀取 App.cfg
public class Config
{
	public Color CategoryColor;
	public Color HighlightColor;
	public Color TitleColor;

	public string UpdImg;
	public int UpdW;
	public int UpdH;

	public string Script;
    	public string URL;

		public string ServiceURL;

	public string User;
	public string Password;

	
	public int MinCount;
	public int MaxCount;

	/// <summary>
	/// SkinPath is relative to the application directory; LoadSkinIni and FullSkinPath both build
	/// on it.
	/// </summary>
	public string SkinPath = "Skin";

	public string UserID;

	//*#* 讀取 App.cfg
	public Config()
	{
	/*** Format
	
	<Script>;<URL>;<ServiceURL>;<User>;<Password>;<MaxCount>;<MinCount>;<UserID>

	***/
		string[] t;
		// Fields are positional, so MaxCount is index 5 and MinCount index 6. A file with fewer
		// than eight fields throws IndexOutOfRangeException, and a non-numeric count throws
		// FormatException from Convert.ToInt32.
		string Cfg = Utility.GetText(Utility.GetAppPath()+"\\app.cfg");
		t = Cfg.Split(';');

		Script = t[0];
		URL = t[1];
		ServiceURL = t[2];
		User = t[3];
		Password = t[4];
		MaxCount = Convert.ToInt32(t[5]);
		MinCount = Convert.ToInt32(t[6]);
		UserID = t[7];
	}

	//*#* 讀取 Skin.ini
	public string[] LoadSkinIni()
	{
		string s;
		string[] t;
		try
		{
		// Any failure while reading is caught and null is returned, so callers must check for null
		// before indexing the result.
		s = Utility.GetText(Utility.GetAppPath()+"\\"+SkinPath+"\\Skin.ini");
		t = s.Split(';');
		}
		catch
		{
		return null;
		}
	
		return t;
	}

	//*#* 讀取Skin路徑
	public string FullSkinPath
	{
	get
	{
		// The path ends in the directory separator, so a file name can be appended directly.
		return Utility.GetAppPath()+System.IO.Path.DirectorySeparatorChar+SkinPath+System.IO.Path.DirectorySeparatorChar;
	}
	}
}

//*#* 記錄有關UI上的參數
public class UIConfig
{
	public int ScrollbarValue;
	public int NavIndex;

	public UIConfig()
	{
	}

}

//*#* 讀取 Skin.ini
public class SkinConfig
{
	public string Channel;		// Channels
	public string URL;		// User Option

	public Color CategoryColor;	// UI Config
	public Color HighlightColor;
	public Color TitleColor;

	public string Background;	// UI Resource
	public	int	bW;
	public	int	bh;

	public string Update;
	public	int	ul;
	public	int	ut;
	public	int	uw;
	public	int	uh;

	public string Option;
	public int ol;
	public int ot;
	public int ow;
	public int oh;

	public string About;
	public int al;
	public int at;
	public int aw;
	public int aht;
	
	public string IE;
	public int il;
	public int it;
	public int iw;
	public int ih;

	public string Close;
	public int cl;
	public int ct;
	public int cw;
	public int ch;

	public SkinConfig(string filename)
	{
	}
}
}
