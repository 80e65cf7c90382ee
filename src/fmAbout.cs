/*
 * A borderless About form showing an image, a version label and a text box, closed by its button.
 * Each time it gains focus, it brings the focused window to the foreground and calls SHFullScreen
 * on it.
 */
namespace MI
{
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

public class fmAbout : System.Windows.Forms.Form
{
	private System.Windows.Forms.Panel panel2;
	private System.Windows.Forms.Label label2;
	private System.Windows.Forms.TextBox textBox1;
	private System.Windows.Forms.PictureBox pictureBox1;
	private System.Windows.Forms.Button button1;

	public fmAbout()
	{
		InitializeComponent();
		MaximizeBox = false;
		MinimizeBox = false;
		// Set after InitializeComponent, these override the designer's 234 by 320 client size with
		// the primary screen bounds.
		Location = new Point(0, 0);
		Width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
		Height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;		
	}


	protected override void Dispose( bool disposing )
	{
		base.Dispose( disposing );
	}

	#region Windows Form Designer generated code
	private void InitializeComponent()
	{
		System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(fmAbout));
		this.button1 = new System.Windows.Forms.Button();
		this.panel2 = new System.Windows.Forms.Panel();
		this.label2 = new System.Windows.Forms.Label();
		this.textBox1 = new System.Windows.Forms.TextBox();
		this.pictureBox1 = new System.Windows.Forms.PictureBox();
		// 
		// button1
		// 
		this.button1.Location = new System.Drawing.Point(80, 288);
		this.button1.Text = "確定";
		this.button1.Click += new System.EventHandler(this.button1_Click);
		// 
		// panel2
		// 
		this.panel2.BackColor = System.Drawing.Color.LightSteelBlue;
		this.panel2.Size = new System.Drawing.Size(240, 8);
		// 
		// label2
		// 
		this.label2.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Underline);
		this.label2.ForeColor = System.Drawing.Color.Black;
		this.label2.Location = new System.Drawing.Point(0, 88);
		this.label2.Size = new System.Drawing.Size(240, 20);
		this.label2.Text = "版本 :   1.19";
		this.label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
		// 
		// textBox1
		// 
		this.textBox1.Location = new System.Drawing.Point(8, 112);
		this.textBox1.Multiline = true;
		this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
		this.textBox1.Size = new System.Drawing.Size(224, 168);
		this.textBox1.Text = "以 WIP協定( Web Indexing Portocol) 為基礎，移動情報最初在台灣.台北開發,目標為讓PDA能更方便的閱讀及儲存網站資訊,此軟體之程式主體由Microsoft .NET技術為基礎所作之開發,資訊傳輸協定則依照 標準的WIP 1.1協定來定位網站以及存取資訊,本軟體可於個人自由散佈使用,惟不得使用於商業行為,意即不得利用本軟體進行一切販賣及營利行為。對軟體有任何建議請來信 support@mobilenews.example";
		// 
		// pictureBox1
		// 
		this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
		this.pictureBox1.Size = new System.Drawing.Size(240, 80);
		// 
		// fmAbout
		// 
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
		this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		this.ClientSize = new System.Drawing.Size(234, 320);
		this.Controls.Add(this.pictureBox1);
		this.Controls.Add(this.textBox1);
		this.Controls.Add(this.panel2);
		this.Controls.Add(this.button1);
		this.Controls.Add(this.label2);
		this.GotFocus += new System.EventHandler(this.fmAbout_GotFocus);
	}
	#endregion

	private void button1_Click(object sender, System.EventArgs e)
	{
		this.Close();
	}

	//*#* 焦點控管，保證視窗的顯示不會被搶掉
	private void fmAbout_GotFocus(object sender, System.EventArgs e)
	{
		// Runs on every GotFocus, so the form is reasserted each time it is reactivated.
		Win32.SetForegroundWindow( Win32.GetFocus() );
		Win32.SHFullScreen( Win32.GetFocus(), 0x2A );
	}
}

}
