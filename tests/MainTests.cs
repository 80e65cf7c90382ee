/*
 * Tests of the main list and article forms, driven through App: each test writes app.cfg and News
 * afresh, starts fmMain, calls private handlers by reflection and answers modal forms as they
 * appear. They cover startup, navigation, articles, paging, the saved place, About and the
 * browser.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MI.Tests
{
	public class MainTests
	{
		// a category, then articles 1 to 10 (pictures on 1, 5, 9), a category, articles 12 to 21
		static readonly string[] List = { "10", "01", "00", "00", "00", "01", "00", "00", "00", "01", "00",
			"10", "00", "00", "00", "00", "00", "00", "00", "00", "00", "00" };

		[Fact]
		public void StartReadsConfigAndSkinAndHighlightsTheFirstArticle()
		{
			App.Reset();
			App.News(List);
			using( fmMain f = App.Start() )
			{
				Assert.Equal(App.Service, f.ConfigMain.ServiceURL);
				Assert.Equal(Color.FromArgb(255, 0, 0), f.ConfigMain.HighlightColor);
				Assert.Equal(75, App.Get<PictureBox>(f, "pbTitle").Image.Height);
				// Entry 0 has flags "10", a category, so the expected highlight at start is entry
				// 1, as NavUp reports.
				Assert.Equal(1, f.NavUp());
			}
		}

		[Theory]
		[InlineData("app.cfg", "設定檔不存在!")]
		[InlineData("Skin/Skin.ini", "SKIN檔不存在!")]
		public void StartWithoutItsSettingsSaysSoAndEnds(string file, string message)
		{
			App.Reset();
			App.News(List);
			File.WriteAllText(Path.Combine(App.Dir, "News", "Index.ini"), "3;1;");
			string path = Path.Combine(App.Dir, file);
			// The file's text is kept and restored in finally, so later tests find it even if this
			// one fails.
			string keep = File.ReadAllText(path);
			File.Delete(path);
			string shown = null;
			try
			{
				// Constructing fmMain alone must raise the message box; the answer reads its text
				// and closes it.
				App.Answer(() => new fmMain().Dispose(), box => { shown = App.Message(box); box.Close(); });
				// takes the quit that Application.Exit posted
				Application.DoEvents();
			}
			finally
			{
				File.WriteAllText(path, keep);
			}
			Assert.StartsWith(message, shown);
		}

		[Fact]
		public void UpAndDownSkipCategoriesAcrossPagesAndAHeldKeyRepeats()
		{
			App.Reset();
			App.News(List);
			using( fmMain f = App.Start() )
			{
				List<int> down = new List<int>();
				for( int i = 0; i < 19; i++ ) down.Add(f.NavDown());
				// From entry 1, nineteen presses reach 21, passing over the category at 11;
				// nineteen upward presses return to 1.
				Assert.Equal(new[] { 2, 3, 4, 5, 6, 7, 8, 9, 10, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21 }, down);
				List<int> up = new List<int>();
				for( int i = 0; i < 19; i++ ) up.Add(f.NavUp());
				Assert.Equal(new[] { 20, 19, 18, 17, 16, 15, 14, 13, 12, 10, 9, 8, 7, 6, 5, 4, 3, 2, 1 }, up);

				App.Call(f, "fmMain_KeyDown", new KeyEventArgs(Keys.Down));
				System.Windows.Forms.Timer repeat = App.Get<System.Windows.Forms.Timer>(f, "keyRepeat");
				int ticks = 0;
				repeat.Tick += delegate { ticks++; };
				// KeyDown moves once and each repeat tick once more: 1 to 2, then 3 and 4 after
				// two ticks; after KeyUp, NavUp from 4 gives 3.
				App.Pump(() => ticks == 2);
				App.Call(f, "fmMain_KeyUp", new KeyEventArgs(Keys.Down));
				Assert.Equal(3, f.NavUp());
			}
		}

		[Fact]
		public void EnterOrATapOpensTheArticleAndLeftRightMove()
		{
			App.Reset();
			App.News(List);
			using( fmMain f = App.Start() )
			{
				List<string> seen = new List<string>();
				App.Answer(() => App.Call(f, "fmMain_KeyDown", new KeyEventArgs(Keys.Enter)), form =>
				{
					fmArticle a = (fmArticle) form;
					PictureBox picture = App.Get<PictureBox>(a, "pbImage");
					seen.Add(a.lbTitle.Text + " " + a.lbText.Text.TrimEnd('\0') + " " + picture.Visible + " " + (picture.Width <= a.Width));
					App.Call(a, "fmArticle_KeyDown", new KeyEventArgs(Keys.Right));
					seen.Add(a.lbTitle.Text + " " + a.lbText.Text.TrimEnd('\0') + " " + picture.Visible);
					// Enter inside the article ends it, which lets the outer Enter call, and so
					// Answer, return.
					App.Call(a, "fmArticle_KeyDown", new KeyEventArgs(Keys.Enter));
				});
				Assert.Equal(new[] { "標題1 內文1 True True", "標題2 內文2 False" }, seen);

				// a tap lands on the title's label, which hands it on
				App.Answer(() => Tap(App.Get<Label>(f, "l3"), 5, 5), a => { seen.Add(((fmArticle) a).lbTitle.Text); a.Close(); });
				Assert.Equal("標題3", seen[2]);
				// The first page starts at entry 0, so l3 above showed entry 3 and l0 holds the
				// category; with no answers, any form that opens fails the test.
				App.Answer(() => Tap(App.Get<Label>(f, "l0"), 5, 5));

				// on the last page, the blank below its titles, where a label of a longer page lay
				VScrollBar pages = App.Get<VScrollBar>(f, "sbBody");
				pages.Value = pages.Maximum;
				Label hidden = App.Get<Label>(f, "l4");
				Assert.False(hidden.Visible);
				App.Answer(() => Tap(App.Get<Panel>(f, "pnBody"), hidden.Left + 5, hidden.Top + 5));
			}
		}

		/// <summary>
		/// Invokes the protected OnMouseDown with a single left-button press at x, y in the
		/// control's own coordinates, running its MouseDown handlers without a pointer.
		/// </summary>
		static void Tap(Control control, int x, int y)
		{
			typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
		}

		[Fact]
		public void AnArticleShowsAllItsTextAndItsPictureUnstretchedAndScrollsWithinIt()
		{
			App.Reset();
			App.News("01", "01" + new string('長', 400));
			// Replaces entry 0's picture with a 100x80 one, so an expected size of 100x80 shows it
			// was not stretched.
			using( Bitmap b = new Bitmap(100, 80) ) b.Save(Path.Combine(App.Dir, "News", "p0.png"));
			using( fmMain f = App.Start() )
			{
				List<object> seen = new List<object>();
				App.Answer(() => App.Call(f, "fmMain_KeyDown", new KeyEventArgs(Keys.Enter)), form =>
				{
					fmArticle a = (fmArticle) form;
					PictureBox picture = App.Get<PictureBox>(a, "pbImage");
					VScrollBar bar = App.Get<VScrollBar>(a, "sbBody");
					seen.Add(picture.Size);
					App.Call(a, "fmArticle_KeyDown", new KeyEventArgs(Keys.Down));
					seen.Add(a.pnMain.Bottom > 0);

					App.Call(a, "fmArticle_KeyDown", new KeyEventArgs(Keys.Right));
					// Entry 1's picture is 320x200; cross-multiplying checks it kept that ratio in
					// whole numbers, without division.
					seen.Add(picture.Width * 200 == picture.Height * 320);
					using( Graphics g = a.CreateGraphics() )
						seen.Add(a.lbText.Height >= g.MeasureString(a.lbText.Text, a.lbText.Font, a.lbText.Width).Height);
					// a key while the scroll bar has the focus still pages
					Message down = Message.Create(bar.Handle, 0x100, (IntPtr) Keys.Down, IntPtr.Zero);
					// 0x100 is WM_KEYDOWN, handed to the bar's PreProcessMessage as a real key
					// press would be.
					bar.PreProcessMessage(ref down);
					seen.Add(a.pnMain.Top < 0);
					for( int i = 0; i < 6; i++ ) App.Call(a, "fmArticle_KeyDown", new KeyEventArgs(Keys.Down));
					seen.Add(a.pnMain.Bottom > 0);
					a.Close();
				});
				Assert.Equal(new object[] { new Size(100, 80), true, true, true, true, true }, seen);
			}
		}

		[Fact]
		public void HidingTheTitleOnTheLastPageKeepsThePageInRange()
		{
			App.Reset();
			App.News(List);
			using( fmMain f = App.Start() )
			{
				VScrollBar pages = App.Get<VScrollBar>(f, "sbBody");
				pages.Value = pages.Maximum;
				int shown = pages.Maximum;
				App.Answer(() =>
				{
					App.Call(f, "pbTitle_Click", EventArgs.Empty);
					// No answers, so any form opening fails the test; Pump lets the form's timers
					// run until the title is hidden.
					App.Pump(() => !App.Get<bool>(f, "ShowTitle"));
				});
				Assert.False(App.Get<bool>(f, "ShowTitle"));
				Assert.True(pages.Maximum < shown);
				// Fewer pages result, and the selected page must be clamped to the new last one
				// rather than left beyond it.
				Assert.Equal(pages.Maximum, pages.Value);
				Assert.Equal(13, f.NavDown());
			}
		}

		[Fact]
		public void ExitSavesThePlaceAndTheNextStartRestoresIt()
		{
			App.Reset();
			App.News(List);
			int at;
			using( fmMain f = App.Start() )
			{
				for( int i = 0; i < 12; i++ ) f.NavDown();
				at = f.NavDown();
				App.Call(f, "pbExit_Click", EventArgs.Empty);
			}
			using( fmMain f = App.Start() )
			{
				// Twelve presses from 1 reach 14 and the thirteenth gives at = 15; the restart
				// restores 15, so NavDown gives 16.
				Assert.Equal(at + 1, f.NavDown());
			}

			// a place beyond the pages that the news now has: the last title of the last page
			File.WriteAllText(Path.Combine(App.Dir, "News", "Index.ini"), "19;9;");
			using( fmMain f = App.Start() )
			{
				Assert.Equal(List.Length - 1, f.NavDown());
			}
		}

		[Fact]
		public void AboutOpensWithItsPicture()
		{
			App.Reset();
			using( fmMain f = App.Start() )
			{
				Size picture = Size.Empty;
				App.Answer(() => App.Call(f, "pbAbout_Click", EventArgs.Empty), about =>
				{
					picture = App.Get<PictureBox>(about, "pictureBox1").Image.Size;
					App.Click(about, "button1");
				});
				Assert.Equal(new Size(240, 80), picture);
			}
		}

		[Fact]
		public void TheWebSitePictureStartsTheBrowserOnTheConfiguredUrl()
		{
			App.Reset();
			using( fmMain f = App.Start() )
			{
				// The expected text is the image name and app.cfg's second field, as App.Reset
				// writes it.
				Assert.Equal("iexplore.exe http://127.0.0.1/site\n", App.Stdout(() => App.Call(f, "pbIE_Click", EventArgs.Empty)));
			}
		}
	}
}
