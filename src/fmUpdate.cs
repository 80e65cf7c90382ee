/*
 * Update dialog: its picture comes from the skin path and sizes in Config, and the Update button
 * asks the WIP service to publish, downloads the package when Deliver reports one, then calls
 * Expire.
 */
namespace MI
{
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;

//*#* 經由 WIP 服務取得新聞更新檔
public class fmUpdate : System.Windows.Forms.Form
{
	private System.Windows.Forms.PictureBox pbImage;
	private System.Windows.Forms.Button btUpdate;
	private System.Windows.Forms.Button btCancel;
	private Config ConfigMain;

	public fmUpdate(Config config)
	{
		ConfigMain = config;
		InitializeComponent();
		pbImage.Image = new System.Drawing.Bitmap(ConfigMain.FullSkinPath + ConfigMain.UpdImg);
		pbImage.Width = ConfigMain.UpdW;
		pbImage.Height = ConfigMain.UpdH;
	}

	#region Windows Form Designer generated code
	private void InitializeComponent()
	{
		this.pbImage = new System.Windows.Forms.PictureBox();
		this.btUpdate = new System.Windows.Forms.Button();
		this.btCancel = new System.Windows.Forms.Button();
		// 
		// pbImage
		// 
		this.pbImage.Size = new System.Drawing.Size(240, 120);
		this.pbImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
		// 
		// btUpdate
		// 
		this.btUpdate.Location = new System.Drawing.Point(40, 288);
		this.btUpdate.Text = "更新";
		this.btUpdate.Click += new System.EventHandler(this.btUpdate_Click);
		// 
		// btCancel
		// 
		this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.btCancel.Location = new System.Drawing.Point(128, 288);
		this.btCancel.Text = "取消";
		// 
		// fmUpdate
		// 
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
		this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		this.ClientSize = new System.Drawing.Size(240, 320);
		this.Controls.Add(this.pbImage);
		this.Controls.Add(this.btUpdate);
		this.Controls.Add(this.btCancel);
	}
	#endregion

	//*#* 請服務產生更新檔；有新資料就下載，告知服務已取走，以 OK 關閉
	private void btUpdate_Click(object sender, System.EventArgs e)
	{
		try
		{
			WIP.WIP ws = new WIP.WIP();
			ws.Url = ConfigMain.ServiceURL;
			// Publish's returned text is ignored; only Deliver decides whether there is anything
			// to fetch.
			ws.Publish(ConfigMain.User, ConfigMain.UserID, ConfigMain.MaxCount, ConfigMain.MinCount);
			if( !ws.Deliver(ConfigMain.User) )
			{
				MessageBox.Show("目前沒有新資料");
				return;
			}
			WebClient client = new WebClient();
			// The zip is saved where fmUnzip looks for it; DownloadFile throws on failure, so
			// Expire runs only after a complete download.
			client.DownloadFile(ConfigMain.Script, Path.Combine(Utility.GetAppPath(), fmUnzip.UpdateFile));
			ws.Expire(ConfigMain.User);
			this.DialogResult = DialogResult.OK;
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message);
		}
	}
}

}
