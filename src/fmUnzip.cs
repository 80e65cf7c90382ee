/*
 * Startup splash that unpacks an update zip left in the program folder into News, then deletes it;
 * CheckUpdate shows the form itself first.
 */
namespace MI
{
using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;

//*#* 啟動畫面，解開留在程式目錄的更新檔
public class fmUnzip : System.Windows.Forms.Form
{
	// fmUpdate 下載的更新檔名稱
	public const string UpdateFile = "Update.zip";

	private System.Windows.Forms.Label label1;

	public fmUnzip()
	{
		InitializeComponent();
	}

	#region Windows Form Designer generated code
	private void InitializeComponent()
	{
		this.label1 = new System.Windows.Forms.Label();
		// 
		// label1
		// 
		this.label1.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Bold);
		this.label1.Location = new System.Drawing.Point(0, 150);
		this.label1.Size = new System.Drawing.Size(240, 20);
		this.label1.Text = "移動情報 載入中...";
		this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
		// 
		// fmUnzip
		// 
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
		this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		this.ClientSize = new System.Drawing.Size(240, 320);
		this.Controls.Add(this.label1);
	}
	#endregion

	//*#* 有更新檔就解到 News 目錄並刪除它；解開成功傳回 true
	public bool CheckUpdate()
	{
		this.Show();
		this.Update();

		string zip = Path.Combine(Utility.GetAppPath(), UpdateFile);
		string news = Path.Combine(Utility.GetAppPath(), "News");
		if( !File.Exists(zip) ) return false;
		try
		{
			label1.Text = "資料更新中,請稍候...";
			this.Update();
			Directory.CreateDirectory(news);
			using( ZipArchive archive = ZipFile.OpenRead(zip) )
			{
				foreach( ZipArchiveEntry entry in archive.Entries )
				{
					// Name drops any folder part, so entries land flat in News, overwriting
					// same-named files.
					entry.ExtractToFile(Path.Combine(news, entry.Name), true);
				}
			}
			File.Delete(zip);
			return true;
		}
		catch (Exception)
		{
			// Any failure reports false, as no zip does; the zip is deleted only after every entry
			// extracts.
			return false;
		}
	}
}

}
