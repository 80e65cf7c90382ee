/*
 * Main window of a full-screen headline reader. At startup it runs an fmUnzip update check and
 * loads Config and a skin whose values place and color the title buttons and the article dialog.
 * DocManager then loads an index, and ViewManager splits it into pages sized to the body panel.
 * BuildView draws each page into a fixed pool of twenty labels and three picture boxes, with lprev
 * or pbImage3 showing the tail of the previous page. The highlighted label (NavIndex) and the page
 * (the scrollbar value) are shared state moved by keys, timers and taps; they are saved to
 * News\Index.ini on exit and restored at start. Label color doubles as state: labels in
 * CategoryColor are skipped by navigation and taps.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;

namespace MI
{
	/// <summary>
	/// Summary description for fmMain.
	/// </summary>
	public class fmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// True while the title panel is fully shown; tmTitle_Tick slides the panel up when true
		/// and down when false, flipping it once the slide ends.
		/// </summary>
		private bool ShowTitle = true;

		private PictureBox pbExit;
		private PictureBox pbTitle;
		private Panel pnBody;
		private Panel pnTitle;
		private PictureBox pbAbout;
		private PictureBox pbUpdate;
		private VScrollBar sbBody;
		private Label l0;
		private Label l3;
		private Label l2;
		private Label l1;
		private Label l7;
		private Label l6;
		private Label l5;
		private Label l4;
		private Label l11;
		private Label l10;
		private Label l9;
		private Label l8;
		private Label l12;
		private Label l13;
		private Label l16;
		private Label l15;
		private Label l14;
		private Timer tmTitle;
		private PictureBox pbImage1;
		private PictureBox pbImage3;
		private PictureBox pbImage2;
		public Config ConfigMain;
		private DocManager Doc;
		private ViewManager View;
		private Label lprev;
		/// <summary>
		/// Counts picture boxes handed out by PopImage for the current page; ClearLabel resets it
		/// to 0.
		/// </summary>
		private int ImageIndex = 0;
		/// <summary>
		/// Position of the highlighted label in the pool, -1 when none; also passed to
		/// View.PageDocIndex to get the article's document index.
		/// </summary>
		private int NavIndex = -1;
		private Timer keyRepeat;
		/// <summary>
		/// Set by NavUp just before stepping back a page, so InitNav highlights the last selectable
		/// label instead of the first.
		/// </summary>
		private bool NavBack = false;
		/// <summary>
		/// Last arrow key pressed; keyRepeat_Tick replays it, but only Up and Down are handled
		/// there.
		/// </summary>
		private Keys KeyAction;
		private PictureBox pbIE;
		private PictureBox pbOption;
		private fmArticle DlgArticle = new fmArticle();
		private Label l17;
		/// <summary>
		/// Control that the next label is stacked under while BuildView lays out a page.
		/// </summary>
		private Control PrevControl = null;
		private Label l18;
		private Label l19;
		/// <summary>
		/// Kept so fmMain_Load can close it once the main form has painted.
		/// </summary>
		private fmUnzip StartupForm;

		public fmMain()
		{
			//
			// Required for Windows Form Designer support
			//
			ShowStartup();
			InitializeComponent();

			this.pbExit.Click += new EventHandler(pbExit_Click);
			this.pbTitle.Click += new EventHandler(pbTitle_Click);
			this.pbAbout.Click += new EventHandler(pbAbout_Click);
			this.pbUpdate.Click += new EventHandler(pbUpdate_Click);
			this.pbOption.Click += new EventHandler(pbOption_Click);
			this.pbIE.Click += new EventHandler(pbIE_Click);
			this.sbBody.ValueChanged += new EventHandler(sbBody_ValueChanged);
			this.pnBody.MouseDown += new MouseEventHandler(pnBody_MouseDown);
			// A title label takes a tap itself, so it hands the tap on to the body as well.
			for(int i=0; i<LabelCount(); i++) 
			{
				LabelIndex(i).MouseDown += new MouseEventHandler(pnBody_MouseDown);
			}

			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Location = new Point(0,0);
			// Covers the whole primary screen, overriding the designer ClientSize of 240x384.
			this.Width = Screen.PrimaryScreen.Bounds.Width;
			this.Height = Screen.PrimaryScreen.Bounds.Height;

			// LoadConfig returns false and exits the app when the config or skin is missing; Doc
			// then stays null, which the check below relies on.
			if( LoadConfig() ) 
			{
				Doc = new DocManager();
				View = new ViewManager(Doc);
				DlgArticle.Init(Doc,this);
				InitApp();
			}
			if( Doc != null && File.Exists(Utility.GetAppPath() + "\\News\\Index.ini") )
			{
				// The file holds "navIndex;page;" as written by pbExit_Click, e.g. "3;1;" restores
				// page 1 with label 3 highlighted. When the value changes, setting sbBody.Value
				// fires sbBody_ValueChanged, which rebuilds the page and runs InitNav before the
				// saved highlight is applied. With NavIndex -1, LabelIndex returns lprev.
				string context = Utility.GetText(Utility.GetAppPath() + "\\News\\index.ini");
				string[] values = context.Split(';');
				sbBody.Value = Math.Min(Convert.ToInt32(values[1]), sbBody.Maximum);
				Label lb = LabelIndex(NavIndex);
				lb.ForeColor = ConfigMain.TitleColor;
				// Clamped to the last label of the page, e.g. a saved 7 on a page of 5 entries
				// gives 4.
				NavIndex = Math.Min(Convert.ToInt32(values[0]), View.PageCount() - 1);
				lb = LabelIndex(NavIndex);
				lb.ForeColor = ConfigMain.HighlightColor;

			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// DlgArticle is created with the form, so it is disposed with it.
			DlgArticle.Dispose();
		base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnBody = new System.Windows.Forms.Panel();
			this.sbBody = new System.Windows.Forms.VScrollBar();
			this.l17 = new System.Windows.Forms.Label();
			this.pbImage3 = new System.Windows.Forms.PictureBox();
			this.pbImage1 = new System.Windows.Forms.PictureBox();
			this.pbImage2 = new System.Windows.Forms.PictureBox();
			this.lprev = new System.Windows.Forms.Label();
			this.l16 = new System.Windows.Forms.Label();
			this.l15 = new System.Windows.Forms.Label();
			this.l14 = new System.Windows.Forms.Label();
			this.l13 = new System.Windows.Forms.Label();
			this.l12 = new System.Windows.Forms.Label();
			this.l11 = new System.Windows.Forms.Label();
			this.l10 = new System.Windows.Forms.Label();
			this.l9 = new System.Windows.Forms.Label();
			this.l8 = new System.Windows.Forms.Label();
			this.l7 = new System.Windows.Forms.Label();
			this.l6 = new System.Windows.Forms.Label();
			this.l5 = new System.Windows.Forms.Label();
			this.l4 = new System.Windows.Forms.Label();
			this.l3 = new System.Windows.Forms.Label();
			this.l2 = new System.Windows.Forms.Label();
			this.l1 = new System.Windows.Forms.Label();
			this.l0 = new System.Windows.Forms.Label();
			this.l18 = new System.Windows.Forms.Label();
			this.l19 = new System.Windows.Forms.Label();
			this.tmTitle = new System.Windows.Forms.Timer();
			this.pnTitle = new System.Windows.Forms.Panel();
			this.pbIE = new System.Windows.Forms.PictureBox();
			this.pbAbout = new System.Windows.Forms.PictureBox();
			this.pbOption = new System.Windows.Forms.PictureBox();
			this.pbUpdate = new System.Windows.Forms.PictureBox();
			this.pbExit = new System.Windows.Forms.PictureBox();
			this.pbTitle = new System.Windows.Forms.PictureBox();
			this.keyRepeat = new System.Windows.Forms.Timer();
			// 
			// pnBody
			// 
			this.pnBody.Controls.Add(this.sbBody);
			this.pnBody.Controls.Add(this.l17);
			this.pnBody.Controls.Add(this.pbImage3);
			this.pnBody.Controls.Add(this.pbImage1);
			this.pnBody.Controls.Add(this.pbImage2);
			this.pnBody.Controls.Add(this.lprev);
			this.pnBody.Controls.Add(this.l16);
			this.pnBody.Controls.Add(this.l15);
			this.pnBody.Controls.Add(this.l14);
			this.pnBody.Controls.Add(this.l13);
			this.pnBody.Controls.Add(this.l12);
			this.pnBody.Controls.Add(this.l11);
			this.pnBody.Controls.Add(this.l10);
			this.pnBody.Controls.Add(this.l9);
			this.pnBody.Controls.Add(this.l8);
			this.pnBody.Controls.Add(this.l7);
			this.pnBody.Controls.Add(this.l6);
			this.pnBody.Controls.Add(this.l5);
			this.pnBody.Controls.Add(this.l4);
			this.pnBody.Controls.Add(this.l3);
			this.pnBody.Controls.Add(this.l2);
			this.pnBody.Controls.Add(this.l1);
			this.pnBody.Controls.Add(this.l0);
			this.pnBody.Controls.Add(this.l18);
			this.pnBody.Controls.Add(this.l19);
			this.pnBody.Location = new System.Drawing.Point(0, 104);
			this.pnBody.Size = new System.Drawing.Size(240, 303);
			// 
			// sbBody
			// 
			this.sbBody.LargeChange = 1;
			this.sbBody.Location = new System.Drawing.Point(224, 0);
			this.sbBody.Maximum = 3;
			this.sbBody.Size = new System.Drawing.Size(16, 224);
			// 
			// l17
			// 
			this.l17.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Bold);
			this.l17.ForeColor = System.Drawing.Color.Black;
			this.l17.Location = new System.Drawing.Point(4, 143);
			this.l17.Size = new System.Drawing.Size(224, 16);
			this.l17.Visible = false;
			// 
			// pbImage3
			// 
			this.pbImage3.Location = new System.Drawing.Point(8, 40);
			this.pbImage3.Size = new System.Drawing.Size(208, 144);
			this.pbImage3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbImage3.Visible = false;
			// 
			// pbImage1
			// 
			this.pbImage1.Location = new System.Drawing.Point(8, 40);
			this.pbImage1.Size = new System.Drawing.Size(208, 144);
			this.pbImage1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			// 
			// pbImage2
			// 
			this.pbImage2.Location = new System.Drawing.Point(8, 200);
			this.pbImage2.Size = new System.Drawing.Size(208, 144);
			this.pbImage2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbImage2.Visible = false;
			// 
			// lprev
			// 
			this.lprev.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Bold);
			this.lprev.ForeColor = System.Drawing.Color.Gray;
			this.lprev.Location = new System.Drawing.Point(4, 296);
			this.lprev.Size = new System.Drawing.Size(224, 16);
			// 
			// l16
			// 
			this.l16.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Bold);
			this.l16.ForeColor = System.Drawing.Color.Gray;
			this.l16.Location = new System.Drawing.Point(4, 280);
			this.l16.Size = new System.Drawing.Size(224, 16);
			this.l16.Visible = false;
			// 
			// l15
			// 
			this.l15.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Bold);
			this.l15.ForeColor = System.Drawing.Color.Black;
			this.l15.Location = new System.Drawing.Point(4, 264);
			this.l15.Size = new System.Drawing.Size(224, 16);
			this.l15.Visible = false;
			// 
			// l14
			// 
			this.l14.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Bold);
			this.l14.ForeColor = System.Drawing.Color.Black;
			this.l14.Location = new System.Drawing.Point(4, 248);
			this.l14.Size = new System.Drawing.Size(224, 16);
			this.l14.Visible = false;
			// 
			// l13
			// 
			this.l13.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Bold);
			this.l13.ForeColor = System.Drawing.Color.Black;
			this.l13.Location = new System.Drawing.Point(4, 232);
			this.l13.Size = new System.Drawing.Size(224, 16);
			this.l13.Visible = false;
			// 
			// l12
			// 
			this.l12.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Bold);
			this.l12.ForeColor = System.Drawing.Color.Black;
			this.l12.Location = new System.Drawing.Point(4, 216);
			this.l12.Size = new System.Drawing.Size(224, 16);
			this.l12.Visible = false;
			// 
			// l11
			// 
			this.l11.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Bold);
			this.l11.ForeColor = System.Drawing.Color.Black;
			this.l11.Location = new System.Drawing.Point(4, 200);
			this.l11.Size = new System.Drawing.Size(224, 16);
			this.l11.Visible = false;
			// 
			// l10
			// 
			this.l10.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Bold);
			this.l10.ForeColor = System.Drawing.Color.Black;
			this.l10.Location = new System.Drawing.Point(4, 184);
			this.l10.Size = new System.Drawing.Size(224, 16);
			this.l10.Visible = false;
			// 
			// l9
			// 
			this.l9.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Bold);
			this.l9.ForeColor = System.Drawing.Color.Black;
			this.l9.Location = new System.Drawing.Point(4, 168);
			this.l9.Size = new System.Drawing.Size(224, 16);
			this.l9.Visible = false;
			// 
			// l8
			// 
			this.l8.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Bold);
			this.l8.ForeColor = System.Drawing.Color.Black;
			this.l8.Location = new System.Drawing.Point(4, 152);
			this.l8.Size = new System.Drawing.Size(224, 16);
			this.l8.Visible = false;
			// 
			// l7
			// 
			this.l7.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Bold);
			this.l7.ForeColor = System.Drawing.Color.Black;
			this.l7.Location = new System.Drawing.Point(4, 136);
			this.l7.Size = new System.Drawing.Size(224, 16);
			this.l7.Visible = false;
			// 
			// l6
			// 
			this.l6.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Bold);
			this.l6.ForeColor = System.Drawing.Color.Black;
			this.l6.Location = new System.Drawing.Point(4, 120);
			this.l6.Size = new System.Drawing.Size(224, 16);
			this.l6.Visible = false;
			// 
			// l5
			// 
			this.l5.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Bold);
			this.l5.ForeColor = System.Drawing.Color.Black;
			this.l5.Location = new System.Drawing.Point(4, 104);
			this.l5.Size = new System.Drawing.Size(224, 16);
			this.l5.Visible = false;
			// 
			// l4
			// 
			this.l4.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Bold);
			this.l4.ForeColor = System.Drawing.Color.Black;
			this.l4.Location = new System.Drawing.Point(4, 88);
			this.l4.Size = new System.Drawing.Size(224, 16);
			this.l4.Visible = false;
			// 
			// l3
			// 
			this.l3.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Bold);
			this.l3.ForeColor = System.Drawing.Color.Black;
			this.l3.Location = new System.Drawing.Point(4, 72);
			this.l3.Size = new System.Drawing.Size(224, 16);
			this.l3.Visible = false;
			// 
			// l2
			// 
			this.l2.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Bold);
			this.l2.ForeColor = System.Drawing.Color.Black;
			this.l2.Location = new System.Drawing.Point(4, 56);
			this.l2.Size = new System.Drawing.Size(224, 16);
			this.l2.Visible = false;
			// 
			// l1
			// 
			this.l1.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Bold);
			this.l1.ForeColor = System.Drawing.Color.Black;
			this.l1.Location = new System.Drawing.Point(4, 40);
			this.l1.Size = new System.Drawing.Size(224, 16);
			this.l1.Visible = false;
			// 
			// l0
			// 
			this.l0.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Bold);
			this.l0.ForeColor = System.Drawing.Color.Black;
			this.l0.Location = new System.Drawing.Point(4, 0);
			this.l0.Size = new System.Drawing.Size(224, 16);
			this.l0.Visible = false;
			// 
			// l18
			// 
			this.l18.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Bold);
			this.l18.ForeColor = System.Drawing.Color.Black;
			this.l18.Location = new System.Drawing.Point(4, 151);
			this.l18.Size = new System.Drawing.Size(224, 16);
			this.l18.Visible = false;
			// 
			// l19
			// 
			this.l19.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Bold);
			this.l19.ForeColor = System.Drawing.Color.Black;
			this.l19.Location = new System.Drawing.Point(4, 151);
			this.l19.Size = new System.Drawing.Size(224, 16);
			this.l19.Visible = false;
			// 
			// tmTitle
			// 
			this.tmTitle.Interval = 40;
			this.tmTitle.Tick += new System.EventHandler(this.tmTitle_Tick);
			// 
			// pnTitle
			// 
			this.pnTitle.Controls.Add(this.pbIE);
			this.pnTitle.Controls.Add(this.pbAbout);
			this.pnTitle.Controls.Add(this.pbOption);
			this.pnTitle.Controls.Add(this.pbUpdate);
			this.pnTitle.Controls.Add(this.pbExit);
			this.pnTitle.Controls.Add(this.pbTitle);
			this.pnTitle.Size = new System.Drawing.Size(240, 76);
			// 
			// pbIE
			// 
			this.pbIE.Location = new System.Drawing.Point(208, 48);
			this.pbIE.Size = new System.Drawing.Size(25, 24);
			// 
			// pbAbout
			// 
			this.pbAbout.Location = new System.Drawing.Point(144, 53);
			this.pbAbout.Size = new System.Drawing.Size(55, 15);
			// 
			// pbOption
			// 
			this.pbOption.Location = new System.Drawing.Point(77, 53);
			this.pbOption.Size = new System.Drawing.Size(55, 14);
			// 
			// pbUpdate
			// 
			this.pbUpdate.Location = new System.Drawing.Point(10, 53);
			this.pbUpdate.Size = new System.Drawing.Size(57, 14);
			// 
			// pbExit
			// 
			this.pbExit.Location = new System.Drawing.Point(224, 8);
			this.pbExit.Size = new System.Drawing.Size(12, 12);
			// 
			// pbTitle
			// 
			this.pbTitle.Size = new System.Drawing.Size(240, 75);
			// 
			// keyRepeat
			// 
			this.keyRepeat.Interval = 125;
			this.keyRepeat.Tick += new System.EventHandler(this.keyRepeat_Tick);
			// 
			// fmMain
			// 
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.ClientSize = new System.Drawing.Size(240, 384);
			this.Controls.Add(this.pnTitle);
			this.Controls.Add(this.pnBody);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.fmMain_KeyDown);
			this.GotFocus += new System.EventHandler(this.fmMain_GotFocus);
			this.Load += new System.EventHandler(this.fmMain_Load);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.fmMain_KeyUp);
		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run( new fmMain() );
		}

		private void ShowStartup()
		{
			// Kept in StartupForm until CloseStartup runs from fmMain_Load.
			StartupForm = new fmUnzip();
			StartupForm.CheckUpdate();
		}
		private void CloseStartup()
		{
			if( StartupForm != null ) 
			{
				StartupForm.Close();
				StartupForm.Dispose();
			}
		}
		/// <summary>
		/// On a successful index load, resets the image counter and highlight and lays out the body
		/// through ResizePanel, which computes pages and builds the first one; otherwise the
		/// scrollbar is hidden.
		/// </summary>
		private void InitApp() 
		{
			if( Doc.LoadIndex() ) {
				ImageIndex = 0;
				NavIndex = -1;
				this.sbBody.Visible = true;
				ResizePanel();
			}
			else {
				this.sbBody.Visible = false;
			}
		}
		
		/// <summary>
		/// A throwing Config constructor is treated as a missing config file. Each failure shows a
		/// message, calls Application.Exit and returns false, so the constructor skips creating Doc
		/// and View.
		/// </summary>
		private bool LoadConfig()
		{
			try 
			{
				ConfigMain = new Config();
			}
			catch(Exception)
			{
				MessageBox.Show("設定檔不存在! 請利用PC重新進行同步,更新設定檔");
				Application.Exit();
				return false;
			}

			if(!LoadSkin()) 
			{
				System.Windows.Forms.MessageBox.Show("SKIN檔不存在! 您必須重新安裝軟體或由PC進行同步!");
				System.Windows.Forms.Application.Exit();
				return false;
			}

			return true;
		}

		private bool LoadSkin()
		{
			// Fields are positional. 0 to 2 are "r,g,b" colors for category, highlight and title.
			// 3 to 5 are the title image and size. Then come five groups of image, left, top,
			// width and height for the update, option, about, IE and exit buttons (6 to 30). 31 to
			// 33 are the update image and size, 34 to 36 the close button, and 37 to 39 the
			// article colors. Fewer than 40 fields throws, and the outer catch returns false.
			string[] v = ConfigMain.LoadSkinIni();
			if( v != null )
			{
				try 
				{
					string path = ConfigMain.FullSkinPath;
					string[] rgb = v[0].Split(',');
					ConfigMain.CategoryColor = Color.FromArgb(Convert.ToInt32(rgb[0]),
						Convert.ToInt32(rgb[1]),
						Convert.ToInt32(rgb[2]));
					rgb = v[1].Split(',');
					ConfigMain.HighlightColor = Color.FromArgb(Convert.ToInt32(rgb[0]),
						Convert.ToInt32(rgb[1]),
						Convert.ToInt32(rgb[2]));
					rgb = v[2].Split(',');
					ConfigMain.TitleColor = Color.FromArgb(Convert.ToInt32(rgb[0]),
						Convert.ToInt32(rgb[1]),
						Convert.ToInt32(rgb[2]));

					// A bad title image or size only shows a message; loading continues and the
					// title keeps its designer size.
					try 
					{
						this.pbTitle.Image = new System.Drawing.Bitmap(path + v[3]);
						this.pbTitle.Width = Convert.ToInt32(v[4]);
						this.pbTitle.Height = Convert.ToInt32(v[5]);
						this.pnTitle.Width = this.pbTitle.Width;
						this.pnTitle.Height = this.pbTitle.Height;
					} 
					catch( Exception e) 
					{
						MessageBox.Show("SKIN檔格式有誤!" + e.Message);
					}
					// Any failure from here on, or in the colors above, reaches the outer catch
					// and returns false, which makes LoadConfig exit the app.
					this.pbUpdate.Image = new System.Drawing.Bitmap(path + v[6]);
					this.pbUpdate.Left = Convert.ToInt32(v[7]);
					this.pbUpdate.Top = Convert.ToInt32(v[8]);
					this.pbUpdate.Width = Convert.ToInt32(v[9]);
					this.pbUpdate.Height = Convert.ToInt32(v[10]);

					this.pbOption.Image = new System.Drawing.Bitmap(path + v[11]);
					this.pbOption.Left = Convert.ToInt32(v[12]);
					this.pbOption.Top = Convert.ToInt32(v[13]);
					this.pbOption.Width = Convert.ToInt32(v[14]);
					this.pbOption.Height = Convert.ToInt32(v[15]);

					this.pbAbout.Image = new System.Drawing.Bitmap(path + v[16]);
					this.pbAbout.Left = Convert.ToInt32(v[17]);
					this.pbAbout.Top = Convert.ToInt32(v[18]);
					this.pbAbout.Width = Convert.ToInt32(v[19]);
					this.pbAbout.Height = Convert.ToInt32(v[20]);

					this.pbIE.Image = new System.Drawing.Bitmap(path + v[21]);
					this.pbIE.Left = Convert.ToInt32(v[22]);
					this.pbIE.Top = Convert.ToInt32(v[23]);
					this.pbIE.Width = Convert.ToInt32(v[24]);
					this.pbIE.Height = Convert.ToInt32(v[25]);

					this.pbExit.Image = new System.Drawing.Bitmap(path + v[26]);
					this.pbExit.Left = Convert.ToInt32(v[27]);
					this.pbExit.Top = Convert.ToInt32(v[28]);
					this.pbExit.Width = Convert.ToInt32(v[29]);
					this.pbExit.Height = Convert.ToInt32(v[30]);
					this.ConfigMain.UpdImg = v[31];
					this.ConfigMain.UpdW = Convert.ToInt32(v[32]);
					this.ConfigMain.UpdH = Convert.ToInt32(v[33]);
					// The article dialog is skinned here, before the constructor calls
					// DlgArticle.Init.
					this.DlgArticle.pbClose.Image = new System.Drawing.Bitmap(path + v[34]);
					this.DlgArticle.pbClose.Width = Convert.ToInt32(v[35]);
					this.DlgArticle.pbClose.Height = Convert.ToInt32(v[36]);

					string[] articleBack = v[37].Split(',');
					this.DlgArticle.pnMain.BackColor = Color.FromArgb(Convert.ToInt32(articleBack[0]),
						Convert.ToInt32(articleBack[1]),
						Convert.ToInt32(articleBack[2]));

					string[] articleTitle = v[38].Split(',');
					this.DlgArticle.lbTitle.ForeColor = Color.FromArgb(Convert.ToInt32(articleTitle[0]),
						Convert.ToInt32(articleTitle[1]),
						Convert.ToInt32(articleTitle[2]));

					string[] articleText = v[39].Split(',');
					this.DlgArticle.lbText.ForeColor = Color.FromArgb(Convert.ToInt32(articleText[0]),
						Convert.ToInt32(articleText[1]),
						Convert.ToInt32(articleText[2]));
										
					return true;
				}
				catch (Exception) 
				{
					return false;
				}
			}
			return false;
		}

		private void pbAbout_Click(object sender, System.EventArgs e)
		{
			fmAbout dlg = new fmAbout();
			try 
			{
				dlg.ShowDialog();
			} 
			finally 
			{
				dlg.Dispose();
			}
		}

		private void pbUpdate_Click(object sender, System.EventArgs e)
		{
			fmUpdate dlg = new fmUpdate(ConfigMain);
			try 
			{
				if( dlg.ShowDialog() == DialogResult.OK )
				{
					// After OK the document is closed and a new fmUnzip runs the check; the index
					// is reloaded only if CheckUpdate returns true.
					Doc.Close();
					StartupForm = new fmUnzip();
					if( StartupForm.CheckUpdate() ) 
					{
						InitApp();
					}
					StartupForm.Close();
					StartupForm.Dispose();
				}
			} 
			finally 
			{
				dlg.Dispose();
			}
		}

		private void pbOption_Click(object sender, System.EventArgs e)
		{
			fmOption dlg = new fmOption(ConfigMain);
			try 
			{
				dlg.ShowDialog();
			} 
			finally 
			{
				dlg.Dispose();
			}
		}

		private void pbExit_Click(object sender, System.EventArgs e)
		{
			try 
			{
				// Same "navIndex;page;" format that the constructor reads back.
				string inst = NavIndex.ToString() +";"+ this.sbBody.Value.ToString() +";";
				Utility.WriteText(Utility.GetAppPath() + "\\News\\Index.ini",inst);
			}
			catch(Exception) {};
			this.Close();
		}

		private void pbTitle_Click(object sender, System.EventArgs e)
		{
			// The slide only starts when there is content.
			if( !Doc.IsEmpty ) tmTitle.Enabled = true;
		}

		private void tmTitle_Tick(object sender, System.EventArgs e)
		{
			if( ShowTitle ) 
			{
				// Each 40 ms tick moves 7 px. With height 75, Top goes 0, -7, … and reaches -77 on
				// tick 11 (-77+75 < 0). It is then parked at -70, leaving 5 px visible, and the
				// body grows into the freed space.
				this.pnTitle.Top -= 7;
				if( this.pnTitle.Top + this.pnTitle.Height < 0 ) 
				{
					this.pnTitle.Top  = -this.pnTitle.Height + 5;
					ShowTitle = !ShowTitle;
					tmTitle.Enabled = false;
					ResizePanel();
					// Rebuilds the current page for the new body height.
					View.PageChange(sbBody.Value);
					BuildView();
					InitNav();
				}
			}
			else 
			{
				// From -70 the panel reaches 7 on tick 11; Top > 0 ends the slide, and Top is
				// snapped back to 0.
				this.pnTitle.Top += 7;
				if( this.pnTitle.Top > 0 ) 
				{
					ShowTitle = !ShowTitle;
					this.pnTitle.Top = 0;
					tmTitle.Enabled = false;
					ResizePanel();
					View.PageChange(sbBody.Value);
					BuildView();
					InitNav();
				}
			}
		}

		private void ResizePanel()
		{
			// The body starts under the title panel and fills the rest of the form; the scrollbar
			// spans it.
			this.pnBody.Top = this.pnTitle.Bottom;
			this.pnBody.Height = this.Height - this.pnTitle.Bottom;
			this.sbBody.Top = 0;
			this.sbBody.Height = this.pnBody.Height;
			InitView();
		}

		private int LabelCount()
		{
			// Matches the pool l0..l19.
			return 20;
		}

		private Label LabelIndex(int index) 
		{
			switch (index) 
			{
				case 0:
					return this.l0;
				case 1:
					return this.l1;
				case 2:
					return this.l2;
				case 3:
					return this.l3;
				case 4:
					return this.l4;
				case 5:
					return this.l5;
				case 6:
					return this.l6;
				case 7:
					return this.l7;
				case 8:
					return this.l8;
				case 9:
					return this.l9;
				case 10:
					return this.l10;
				case 11:
					return this.l11;
				case 12:
					return this.l12;
				case 13:
					return this.l13;
				case 14:
					return this.l14;
				case 15:
					return this.l15;
				case 16:
					return this.l16;
				case 17:
					return this.l17;
				case 18:
					return this.l18;
				case 19:
					return this.l19;
				default:
					// Any other index, including -1, maps to lprev.
					return this.lprev;
			}
		}

		/// <summary>
		/// Hides the whole pool and resets ImageIndex so PopImage starts again at pbImage1.
		/// </summary>
		private void ClearLabel() 
		{
			for(int i=0; i<this.LabelCount(); i++) 
			{
				Label l = LabelIndex(i);
				l.Visible = false;
			}
			pbImage1.Visible = false;
			pbImage2.Visible = false;
			pbImage3.Visible = false;
			ImageIndex = 0;
			lprev.Visible = false;
		}

		private PictureBox PopImage()
		{
			// Only three images per page; the fourth and later get null and are not shown.
			ImageIndex ++;
			switch(ImageIndex) 
			{
				case 1:
					return pbImage1;
				case 2:
					return pbImage2;
				case 3:
					return pbImage3;
				default:
					return null;
			}
		}

		private bool InitView()
		{
			// 16 and 144 are the designer heights of a label and a picture box.
			if( View.CalcPaperLength(this.pnBody.Height,16,144) )
			{
				int v = this.sbBody.Value;
				this.sbBody.Enabled = false;
				this.sbBody.Minimum = 0;
				this.sbBody.Maximum = View.Pages.Count - 1;
				// Keeps the page within the new range, e.g. value 5 with 4 pages becomes 3.
				this.sbBody.Value = Math.Min(v, this.sbBody.Maximum);
				this.sbBody.Enabled = true;
				BuildView();
				InitNav();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Moves the highlight to the previous non-category label. If there is none, it steps back
		/// a page with NavBack set so the rebuild highlights the last entry. Returns the document
		/// index of the highlighted label.
		/// </summary>
		public int NavUp() 
		{
			int oldIndex = NavIndex;

			for(int Index = NavIndex - 1; Index >= 0; Index--) 
			{
				Label lb = LabelIndex(Index);
				if( lb.ForeColor != ConfigMain.CategoryColor) 
				{
					NavIndex = Index;
					break;
				}
			}
			if( oldIndex == NavIndex ) 
			{
				if( sbBody.Value > sbBody.Minimum ) 
				{
					NavBack = true;
					this.sbBody.Value--;
				}
			}
			else {
				Label l = LabelIndex(oldIndex);
				l.ForeColor = ConfigMain.TitleColor;
				l = LabelIndex(NavIndex);
				l.ForeColor = ConfigMain.HighlightColor;
			}
			return View.PageDocIndex(NavIndex);
		}

		/// <summary>
		/// Mirror of NavUp, bounded by PageCount; stepping forward a page lets InitNav pick the
		/// first entry.
		/// </summary>
		public int NavDown()
		{
			int oldIndex = NavIndex;

			for(int Index = NavIndex + 1; Index < View.PageCount() ; Index++) 
			{
				Label lb = LabelIndex(Index);
				if( lb.ForeColor != ConfigMain.CategoryColor) 
				{
					NavIndex = Index;
					break;
				}
			}
			if( oldIndex == NavIndex ) 
			{
				if( sbBody.Value < sbBody.Maximum ) 
				{
					this.sbBody.Value++;
				}
			}
			else {
				Label l = LabelIndex(oldIndex);
				l.ForeColor = ConfigMain.TitleColor;
				l = LabelIndex(NavIndex);
				l.ForeColor = ConfigMain.HighlightColor;
			}
			return View.PageDocIndex(NavIndex);
		}

		/// <summary>
		/// Highlights the first (or, with NavBack, the last) label not in CategoryColor. If none is
		/// found, NavIndex keeps its old value. NavBack is cleared either way.
		/// </summary>
		private void InitNav()
		{
			if( !NavBack ) 
			{
				for(int Index =0; Index < View.PageCount() ; Index++) 
				{
					Label lb = LabelIndex(Index);
					if( lb.ForeColor != ConfigMain.CategoryColor) 
					{
						NavIndex = Index;
						lb.ForeColor = ConfigMain.HighlightColor;
						break;
					}
				}
			}
			else 
			{
				for(int Index = View.PageCount() - 1; Index >=0 ; Index--) 
				{
					Label lb = LabelIndex(Index);
					if( lb.ForeColor != ConfigMain.CategoryColor) 
					{
						NavIndex = Index;
						lb.ForeColor = ConfigMain.HighlightColor;
						NavBack = false;
						break;
					}
				}
				NavBack = false;
			}
		}

		/// <summary>
		/// Color is the only record of a category; NavUp, NavDown, InitNav and LabelClick compare
		/// ForeColor against CategoryColor.
		/// </summary>
		private void SetCategoryLabel(Label l, bool isCategory)
		{
			if( isCategory ) 
			{
				l.ForeColor = ConfigMain.CategoryColor;
			}
			else
			{
				l.ForeColor = ConfigMain.TitleColor;
			}
		}

		/// <summary>
		/// When the page does not start at 0, the previous page's last article is shown as pbImage3
		/// if it has an image, else as lprev. Its bottom lands at PageHeadPos(), and the first
		/// label stacks under it. At 0, lprev is moved above the panel so its Bottom is 0 and
		/// labels start at the top.
		/// </summary>
		private void BuildPrevPageExtent() 
		{
			PrevControl = lprev;
			if( View.PageHeadPos() != 0 ) 
			{
				if( View.LoadPrevPageLastArticle() ) 
				{
					if ( Doc.Image != "") 
					{
						PrevControl = pbImage3;
						if (pbImage3.Image != null) pbImage3.Image.Dispose();
						try 
						{
							pbImage3.Image = new System.Drawing.Bitmap(Doc.Image);
						}
						catch(Exception) 
						{
							pbImage3.Image = null;
						}
					}
					else 
					{
						SetCategoryLabel(lprev,Doc.IsCategory);
						lprev.Text = Doc.Title;
					}
					PrevControl.Visible = true;
					PrevControl.Top = View.PageHeadPos() - PrevControl.Height;
				}
			}
			else
			{
				PrevControl.Top = -PrevControl.Height;
			}

		}

		/// <summary>
		/// Each label is stacked under the previous label or picture. A failed image load leaves
		/// the label as the anchor, so the next label closes up the gap.
		/// </summary>
		private void BuildView() 
		{
			ClearLabel();
			BuildPrevPageExtent();

			for(int Index = 0; Index < View.PageCount(); Index++) 
			{
				// Stops at the first article that fails to load; the remaining labels stay hidden.
				if( !View.LoadArticle(Index) ) return;
				Label l = LabelIndex(Index);
				// Doc's fields describe the article LoadArticle just loaded.
				l.Text = Doc.Title;
				l.Visible = true;
				l.Top = PrevControl.Bottom;
				PrevControl = l;
				SetCategoryLabel(l,Doc.IsCategory);

				if (Doc.Image != "") 
				{
					PictureBox p = PopImage();
					if (p != null) 
					{
						// The old bitmap is disposed before being replaced.
						if(p.Image != null) p.Image.Dispose();
						try 
						{
							p.Image = new System.Drawing.Bitmap(Doc.Image);
							p.Top = l.Bottom;
							p.Visible = true;
							PrevControl = p;
						}
						catch(Exception) {}
					}
				}
				else 
				{
					PrevControl = l;
				}
			}
		}

		private void sbBody_ValueChanged(object sender, System.EventArgs e)
		{
			// The scrollbar value is the page number.
			View.PageChange(sbBody.Value);
			BuildView();
			InitNav();
		}

		private void fmMain_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Up:					//上
					keyRepeat.Enabled = false;
					break;
				case Keys.Down:				//下
					keyRepeat.Enabled = false;
					break;
			}
		}

		private void fmMain_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if( Doc.IsEmpty ) return;

			switch (e.KeyCode)
			{
				case Keys.Up:					//上
				case Keys.Left:				//左
					NavUp();
					KeyAction = e.KeyCode;
					// The first move happens at once; the timer repeats it every 125 ms until
					// KeyUp.
					keyRepeat.Enabled = true;
					break;
				case Keys.Down:				//下
				case Keys.Right:			//右
					NavDown();
					KeyAction = e.KeyCode;
					keyRepeat.Enabled = true;
					break;
				case Keys.Enter:			//Enter
					// Opens the article behind the highlighted label.
					this.DlgArticle.ShowArticle(View.PageDocIndex(NavIndex));
					break;
			}
		}

		private void keyRepeat_Tick(object sender, System.EventArgs e)
		{
			switch (KeyAction)
			{
				case Keys.Up:					//上
					NavUp();
					break;
				case Keys.Down:				//下
					NavDown();
					break;
			}
		}

		private void fmMain_GotFocus(object sender, System.EventArgs e)
		{
			// Reasserts foreground and full-screen state whenever the form regains focus.
			Win32.SetForegroundWindow(Win32.GetFocus());
			Win32.SHFullScreen(Win32.GetFocus(), 0x2A);
		}

		private void pnBody_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Converts the sender-relative point into pnBody coordinates, so taps on labels and on
			// the panel hit-test alike. For example, a tap at (10,5) on a label at Left 4, Top 40
			// becomes (14,45).
			Point p = pnBody.PointToClient(((Control) sender).PointToScreen(new Point(e.X,e.Y)));
			LabelClick(p.X,p.Y);
		}

		/// <summary>
		/// Taps on category labels are ignored; only the first shown label containing the point
		/// counts.
		/// </summary>
		private void LabelClick(int x, int y)
		{
			for(int i=0; i<this.LabelCount(); i++) 
			{
				Label l = LabelIndex(i);
				if( l.Visible && l.Bounds.Contains(x,y) ) 
				{
					if( l.ForeColor != ConfigMain.CategoryColor ) 
					{
						this.DlgArticle.ShowArticle((View.PageDocIndex(i)));
					}
					break;
				}
			}
		}

		private void pbIE_Click(object sender, System.EventArgs e)
		{
			// Opens the configured URL through Win32.Browse.
			Win32.Browse(this.ConfigMain.URL);
		}

		private void fmMain_Load(object sender, System.EventArgs e)
		{
			// Paints the main form before the startup form closes.
			this.Update();
			CloseStartup();
		}
	}
}
