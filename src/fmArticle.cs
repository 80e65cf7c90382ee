/*
 * A full-screen reader for one article from a DocManager. Init stores the document and main form
 * and lays out the close box and scroll bar along the right edge, so it must precede ShowArticle.
 * ShowArticle sets the index, runs Compose and shows the form modally. Compose stacks the title,
 * an optional image and the text inside pnMain, and the scroll bar moves that panel up by its
 * value. Left and Right ask the main form for the neighbouring index and recompose.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MI
{
	public class fmArticle : System.Windows.Forms.Form
	{

		private System.Windows.Forms.VScrollBar sbBody;
		public System.Windows.Forms.Panel pnMain;
		public System.Windows.Forms.Label lbText;
		public System.Windows.Forms.Label lbTitle; 
		private int ArticleIndex;
		private System.Windows.Forms.PictureBox pbImage;
		public System.Windows.Forms.PictureBox pbClose;
	
		private DocManager Doc;

		/// <summary>
		/// The main form supplies the new index for NavUp and NavDown.
		/// </summary>
		private fmMain MainForm;

	private Graphics g;
		
		public fmArticle()
		{
			InitializeComponent();
			pbClose.Click += new EventHandler( this.pbClose_Click );
			// One Graphics object is kept for all ResizeLabel measuring. Dispose releases it.
			g = this.CreateGraphics();
		}
	
	// 解構子 09.14
	~fmArticle()
	{
		g.Dispose();
	}
	
		public void Init(DocManager doc, fmMain form)
		{
			MainForm = form;
			
			Doc = doc;
		
			Top = 0;
			Left = 0;
			Width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
			Height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
			
			MaximizeBox = false;
			MinimizeBox = false;
		
			pbClose.Top = 0;
			// The scroll bar sits directly under the close box, with the same width, and fills the
			// remaining height.
			pbClose.Left = Width - pbClose.Width;

			sbBody.Width = pbClose.Width;
			sbBody.Top = pbClose.Bottom;
			sbBody.Left = Width - sbBody.Width;
			sbBody.Height = Height - pbClose.Height;
			sbBody.SmallChange = 10;
			// One page step moves Height - 10 pixels, so 10 pixels of the previous view stay
			// visible.
			sbBody.LargeChange = Height - 10;

			lbTitle.Left = 0;
			pbImage.Left = 0;
			lbText.Left = 0;
			pnMain.Left = 0;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing ) g.Dispose();
			base.Dispose( disposing );
		}

		/// <summary>
		/// Every key goes to KeyDown, even while the scroll bar has the focus, so that the arrow
		/// keys never move the focus instead.
		/// </summary>
		protected override bool ProcessCmdKey( ref Message msg, Keys keyData )
		{
			OnKeyDown( new KeyEventArgs( keyData ) );
			// Returning true marks the key as handled, so default command-key processing does not
			// run.
			return true;
		}


		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.sbBody = new System.Windows.Forms.VScrollBar();
			this.pnMain = new System.Windows.Forms.Panel();
			this.pbImage = new System.Windows.Forms.PictureBox();
			this.lbText = new System.Windows.Forms.Label();
			this.lbTitle = new System.Windows.Forms.Label();
			this.pbClose = new System.Windows.Forms.PictureBox();
			// 
			// sbBody
			// 
			this.sbBody.LargeChange = 300;
			this.sbBody.Location = new System.Drawing.Point(216, 16);
			this.sbBody.Maximum = 310;
			this.sbBody.Size = new System.Drawing.Size(16, 288);
			this.sbBody.SmallChange = 14;
			this.sbBody.ValueChanged += new System.EventHandler(this.sbBody_ValueChanged);
			// 
			// pnMain
			// 
			this.pnMain.Controls.Add(this.pbImage);
			this.pnMain.Controls.Add(this.lbText);
			this.pnMain.Controls.Add(this.lbTitle);
			this.pnMain.Size = new System.Drawing.Size(216, 288);
			// 
			// pbImage
			// 
			this.pbImage.Location = new System.Drawing.Point(0, 32);
			this.pbImage.Size = new System.Drawing.Size(208, 144);
			// 
			// lbText
			// 
			this.lbText.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Regular);
			this.lbText.ForeColor = System.Drawing.Color.DarkOrange;
			this.lbText.Location = new System.Drawing.Point(0, 184);
			this.lbText.Size = new System.Drawing.Size(200, 104);
			// 
			// lbTitle
			// 
			this.lbTitle.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Bold);
			this.lbTitle.ForeColor = System.Drawing.Color.Black;
			this.lbTitle.Size = new System.Drawing.Size(216, 24);
			// 
			// pbClose
			// 
			this.pbClose.Location = new System.Drawing.Point(219, 5);
			this.pbClose.Size = new System.Drawing.Size(16, 15);
			// 
			// fmArticle
			// 
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.ClientSize = new System.Drawing.Size(234, 288);
			this.Controls.Add(this.pbClose);
			this.Controls.Add(this.pnMain);
			this.Controls.Add(this.sbBody);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.fmArticle_KeyDown);
			this.GotFocus += new System.EventHandler(this.fmArticle_GotFocus);
		}
		#endregion
		
		public void Compose()
		{	
			pnMain.Top = 0;

			// 處理圖片
			pbImage.Visible = false;
			// Compose runs again on each navigation, so the previous bitmap is disposed before a
			// new record is loaded.
			if (pbImage.Image != null) pbImage.Image.Dispose();
			pbImage.Image = null;	
			// An index outside the document's range throws ArgumentOutOfRangeException here, and
			// Compose does not catch it.
			Doc.Load( ArticleIndex );

			lbTitle.Text = Doc.Title;
			ResizeLabel( lbTitle );
	
			pnMain.Height = lbTitle.Height;

			if (Doc.Image != "" )
			{				
			try
			{
			pbImage.Visible = true;
			pbImage.Image = new Bitmap(Doc.Image);
				
			pbImage.Top = lbTitle.Bottom;
			pbImage.SizeMode = PictureBoxSizeMode.Normal;
			pbImage.Width = pbImage.Image.Width;
			pbImage.Height = pbImage.Image.Height;
			
			// 自動圖片縮放
			float scale = (float) (Width - sbBody.Width) / pbImage.Width;
			// The scale is applied only to shrink. A 448-pixel image on a 240-wide form with a
			// 16-pixel bar gets scale 0.5 and is drawn 224 wide; narrower images keep their size.
			if (scale < 1)
			{
				pbImage.Width = (int) (pbImage.Width * scale);
				pbImage.Height = (int) (pbImage.Height * scale);
			}

			pbImage.SizeMode = PictureBoxSizeMode.StretchImage;			
			lbText.Top = pbImage.Bottom;

			pnMain.Height += pbImage.Height;
			}
			catch (Exception)
			{
			// If the bitmap cannot be loaded, the text follows the title directly.
			pbImage.Visible = false;
			pbImage.Image = null;
			lbText.Top = lbTitle.Bottom;
			}
			}
			else
			{
			lbText.Top = lbTitle.Bottom;
			}
	
			lbText.Text = Doc.Text;
			ResizeLabel( lbText );
			// The estimate from ResizeLabel is enlarged 2.7 times, so 100 pixels becomes 270.
			lbText.Height = (int) (lbText.Height * 2.7);
		
			pnMain.Height += lbText.Height;
			// 處理 scroll bar
			if ( pnMain.Height < Height )
			{
			// When all content fits on screen, the bar is hidden and the controls take the full
			// width.
			sbBody.Visible = false;
			pnMain.Width = Width;
			lbText.Width = Width;
			pbImage.Width = Math.Min( pbImage.Width, Width );
			lbTitle.Width = Width;
			}
			else
			{
			sbBody.Visible = true;
			pnMain.Width = Width - sbBody.Width;
			lbText.Width = Width - sbBody.Width;
			pbImage.Width = Math.Min( pbImage.Width, Width - sbBody.Width );
			lbTitle.Width = Width - sbBody.Width;
			}

			// With Maximum equal to the panel height, the Down clamp of Maximum - LargeChange + 1
			// stops at the last full page. Resetting Value to 0 returns the panel to the top
			// through ValueChanged.
			sbBody.Maximum = pnMain.Height;
			sbBody.Value = 0;
		}
		
		public void ShowArticle(int index)
		{
			ArticleIndex = index;	
			Compose();		
			ShowDialog();
		}

		/// <summary>
		/// Width becomes the width beside the scroll bar. With 100 characters measuring 600 px on
		/// one line and a 224-pixel width, PixPerByte is 6, BytePerLine is about 37, count is about
		/// 3.7, and the height is that many line heights.
		/// </summary>
		private void ResizeLabel(Label l)
		{
			SizeF s = g.MeasureString( l.Text, l.Font );

			l.Width = Width - sbBody.Width;
	
			// For empty text, BytePerLine becomes infinite and count ends at 0 + 1, so the label
			// gets one line height.
			float PixPerByte = s.Width / Math.Max( l.Text.Length, 1 );

			// 計算一行放幾個字
			float BytePerLine = l.Width / PixPerByte;
			// 計算共有幾行
			float count = l.Text.Length / BytePerLine;
			// 把餘數進位；非餘數進位會會不準確
			count = count + 1;
			
			l.Height = (int) (count * s.Height);
		}

		private void pbClose_Click(object sender, System.EventArgs e)
		{
			if (pbImage.Image != null )
			pbImage.Image.Dispose();
			this.Close();
		}

		private void sbBody_ValueChanged(object sender, System.EventArgs e)
		{
			if ( pbImage.Image != null )
			{
			// 隱藏圖片
			if ( (-sbBody.Value + pbImage.Top + pbImage.Height) < 0 )
			pbImage.Visible = false;
			else
			pbImage.Visible = true;
			}

			pnMain.Top = -sbBody.Value;
		}

		private void NavUp()
		{
			// MainForm returns the new index, and Compose reloads everything for it.
			ArticleIndex = MainForm.NavUp();
			this.Compose();
		}

		private void NavDown()
		{
			ArticleIndex = MainForm.NavDown();
			this.Compose();
		}

		private void fmArticle_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
			case Keys.Up:
				// Up and Down page by LargeChange, clamped to Minimum and to the last full page,
				// Maximum - LargeChange + 1.
				if ( sbBody.Value > 0 )
				sbBody.Value = Math.Max( sbBody.Minimum, sbBody.Value - sbBody.LargeChange );
			break;

			case Keys.Down:
				if ( sbBody.Value < sbBody.Maximum - sbBody.LargeChange + 1 )
				sbBody.Value = Math.Min( sbBody.Maximum - sbBody.LargeChange + 1, sbBody.Value + sbBody.LargeChange );
			break;

			case Keys.Left:
				NavUp();
			break;

			case Keys.Right:
				NavDown();
			break;

			case Keys.Enter:
				// Enter closes the form, which ends the modal ShowDialog in ShowArticle.
				this.Close();
			break;
			}
		}

		//*#* 焦點控管，保證視窗的顯示不會被搶掉
		private void fmArticle_GotFocus(object sender, System.EventArgs e)
		{
			// The same focus handling as the About form, reapplied on every GotFocus.
			Win32.SetForegroundWindow( Win32.GetFocus() );
			Win32.SHFullScreen( Win32.GetFocus(), 0x2A );
		}
	}
} 
