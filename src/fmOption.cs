/*
 * Options dialog over a shared Config. The constructor fills the boxes from it, and Register sends
 * the typed account to the WIP service. OK parses both counts and checks the account with the
 * service, then updates Config, fetches the script URL and rewrites app.cfg. DialogResult becomes
 * OK only after all of that succeeds, while Cancel sets it through its button.
 */
namespace MI
{
using System;
using System.Drawing;
using System.Windows.Forms;

//*#* 帳號與文章數設定，經由 WIP 服務註冊及確認帳號，存回 app.cfg
public class fmOption : System.Windows.Forms.Form
{
	private System.Windows.Forms.Label lbUser;
	private System.Windows.Forms.Label lbPassword;
	private System.Windows.Forms.Label lbMaxCount;
	private System.Windows.Forms.Label lbMinCount;
	private System.Windows.Forms.TextBox tbUser;
	private System.Windows.Forms.TextBox tbPassword;
	private System.Windows.Forms.TextBox tbMaxCount;
	private System.Windows.Forms.TextBox tbMinCount;
	private System.Windows.Forms.Button btRegister;
	private System.Windows.Forms.Button btOK;
	private System.Windows.Forms.Button btCancel;
	private Config ConfigMain;

	public fmOption(Config config)
	{
		ConfigMain = config;
		InitializeComponent();
		tbUser.Text = ConfigMain.User;
		tbPassword.Text = ConfigMain.Password;
		tbMaxCount.Text = ConfigMain.MaxCount.ToString();
		tbMinCount.Text = ConfigMain.MinCount.ToString();
	}

	#region Windows Form Designer generated code
	private void InitializeComponent()
	{
		this.lbUser = new System.Windows.Forms.Label();
		this.lbPassword = new System.Windows.Forms.Label();
		this.lbMaxCount = new System.Windows.Forms.Label();
		this.lbMinCount = new System.Windows.Forms.Label();
		this.tbUser = new System.Windows.Forms.TextBox();
		this.tbPassword = new System.Windows.Forms.TextBox();
		this.tbMaxCount = new System.Windows.Forms.TextBox();
		this.tbMinCount = new System.Windows.Forms.TextBox();
		this.btRegister = new System.Windows.Forms.Button();
		this.btOK = new System.Windows.Forms.Button();
		this.btCancel = new System.Windows.Forms.Button();
		// 
		// lbUser
		// 
		this.lbUser.Location = new System.Drawing.Point(8, 19);
		this.lbUser.Size = new System.Drawing.Size(72, 20);
		this.lbUser.Text = "帳號";
		// 
		// lbPassword
		// 
		this.lbPassword.Location = new System.Drawing.Point(8, 51);
		this.lbPassword.Size = new System.Drawing.Size(72, 20);
		this.lbPassword.Text = "密碼";
		// 
		// lbMaxCount
		// 
		this.lbMaxCount.Location = new System.Drawing.Point(8, 83);
		this.lbMaxCount.Size = new System.Drawing.Size(72, 20);
		this.lbMaxCount.Text = "最多篇數";
		// 
		// lbMinCount
		// 
		this.lbMinCount.Location = new System.Drawing.Point(8, 115);
		this.lbMinCount.Size = new System.Drawing.Size(72, 20);
		this.lbMinCount.Text = "最少篇數";
		// 
		// tbUser
		// 
		this.tbUser.Location = new System.Drawing.Point(80, 16);
		this.tbUser.Size = new System.Drawing.Size(150, 20);
		// 
		// tbPassword
		// 
		this.tbPassword.Location = new System.Drawing.Point(80, 48);
		this.tbPassword.PasswordChar = '*';
		this.tbPassword.Size = new System.Drawing.Size(150, 20);
		// 
		// tbMaxCount
		// 
		this.tbMaxCount.Location = new System.Drawing.Point(80, 80);
		this.tbMaxCount.Size = new System.Drawing.Size(150, 20);
		// 
		// tbMinCount
		// 
		this.tbMinCount.Location = new System.Drawing.Point(80, 112);
		this.tbMinCount.Size = new System.Drawing.Size(150, 20);
		// 
		// btRegister
		// 
		this.btRegister.Location = new System.Drawing.Point(8, 288);
		this.btRegister.Size = new System.Drawing.Size(70, 23);
		this.btRegister.Text = "註冊";
		this.btRegister.Click += new System.EventHandler(this.btRegister_Click);
		// 
		// btOK
		// 
		this.btOK.Location = new System.Drawing.Point(85, 288);
		this.btOK.Size = new System.Drawing.Size(70, 23);
		this.btOK.Text = "確定";
		this.btOK.Click += new System.EventHandler(this.btOK_Click);
		// 
		// btCancel
		// 
		this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.btCancel.Location = new System.Drawing.Point(162, 288);
		this.btCancel.Size = new System.Drawing.Size(70, 23);
		this.btCancel.Text = "取消";
		// 
		// fmOption
		// 
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
		this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		this.ClientSize = new System.Drawing.Size(240, 320);
		this.Controls.Add(this.lbUser);
		this.Controls.Add(this.lbPassword);
		this.Controls.Add(this.lbMaxCount);
		this.Controls.Add(this.lbMinCount);
		this.Controls.Add(this.tbUser);
		this.Controls.Add(this.tbPassword);
		this.Controls.Add(this.tbMaxCount);
		this.Controls.Add(this.tbMinCount);
		this.Controls.Add(this.btRegister);
		this.Controls.Add(this.btOK);
		this.Controls.Add(this.btCancel);
	}
	#endregion

	/// <summary>
	/// A new proxy per call reads ServiceURL at that moment, so a changed URL applies to the next
	/// press.
	/// </summary>
	private WIP.WIP Service()
	{
		WIP.WIP ws = new WIP.WIP();
		ws.Url = ConfigMain.ServiceURL;
		return ws;
	}

	private void btRegister_Click(object sender, System.EventArgs e)
	{
		try
		{
			MessageBox.Show(Service().Register(tbUser.Text, tbPassword.Text, ConfigMain.UserID));
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message);
		}
	}

	//*#* 帳號確認無誤才存入設定並寫回 app.cfg
	private void btOK_Click(object sender, System.EventArgs e)
	{
		int max;
		int min;
		try
		{
			// Text such as "abc" or an empty box makes Convert.ToInt32 throw, so nothing reaches
			// the service or the file.
			max = Convert.ToInt32(tbMaxCount.Text);
			min = Convert.ToInt32(tbMinCount.Text);
		}
		catch (Exception)
		{
			MessageBox.Show("文章數必須是整數!");
			return;
		}

		try
		{
			WIP.WIP ws = Service();
			if( !ws.CheckAccount(tbUser.Text, tbPassword.Text) )
			{
				MessageBox.Show("帳號或密碼錯誤");
				return;
			}
			ConfigMain.User = tbUser.Text;
			ConfigMain.Password = tbPassword.Text;
			ConfigMain.MaxCount = max;
			ConfigMain.MinCount = min;
			ConfigMain.Script = ws.GetScript(ConfigMain.User);
			// One line of eight semicolon-separated fields: script, site URL, service URL, user,
			// password, max, min, user ID.
			Utility.WriteText(Utility.GetAppPath() + "\\app.cfg", ConfigMain.Script + ";" + ConfigMain.URL + ";" + ConfigMain.ServiceURL + ";"
				+ ConfigMain.User + ";" + ConfigMain.Password + ";" + max + ";" + min + ";" + ConfigMain.UserID);
			this.DialogResult = DialogResult.OK;
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message);
		}
	}
}

}
