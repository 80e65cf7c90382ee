using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace MI.Tests
{
	/// <summary>
	/// The folder MI.exe runs from, laid out anew for each test, and ways to drive its forms:
	/// private handlers by name, and modal forms answered as they open.
	/// </summary>
	public static class App
	{
		public static readonly string Dir = Utility.GetAppPath();
		public static readonly string Service = Environment.GetEnvironmentVariable("WIP_URL") ?? "http://127.0.0.1:8732/wip.asmx";

		/// <summary>No News folder or package; app.cfg for the user, pointed at the WIP stand-in.</summary>
		public static void Reset(string user = "guest", string script = "")
		{
			if( Directory.Exists(Path.Combine(Dir, "News")) ) Directory.Delete(Path.Combine(Dir, "News"), true);
			File.Delete(Path.Combine(Dir, fmUnzip.UpdateFile));
			File.WriteAllText(Path.Combine(Dir, "app.cfg"), script + ";http://127.0.0.1/site;" + Service + ";" + user + ";pw;20;5;" + user);
		}

		/// <summary>Registers a new account with the stand-in and makes it the user of app.cfg.</summary>
		public static string NewAccount()
		{
			string user = "u" + Guid.NewGuid().ToString("N");
			WIP.WIP ws = new WIP.WIP();
			ws.Url = Service;
			ws.Register(user, "pw", user);
			Reset(user, ws.GetScript(user));
			return user;
		}

		/// <summary>
		/// Writes News\News.idx and News.dat, one entry for each flags string: entry i has the title
		/// 標題i and the text 內文i, followed by what the string holds after its two flags; flags
		/// "01" give it a 320x200 picture.
		/// </summary>
		public static void News(params string[] flags)
		{
			string news = Directory.CreateDirectory(Path.Combine(Dir, "News")).FullName;
			StringBuilder idx = new StringBuilder();
			StringBuilder dat = new StringBuilder();
			for( int i = 0; i < flags.Length; i++ )
			{
				string image = flags[i][1] == '1' ? "p" + i + ".png" : "";
				if( image != "" ) using( Bitmap b = new Bitmap(320, 200) ) b.Save(Path.Combine(news, image));
				string text = "內文" + i + flags[i].Substring(2);
				idx.Append(flags[i].Substring(0, 2) + ",標題" + i + "," + image + "," + Encoding.UTF8.GetByteCount(dat.ToString()) + "," + text.Length + ";");
				dat.Append(text);
			}
			File.WriteAllText(Path.Combine(news, "News.idx"), idx.ToString());
			File.WriteAllText(Path.Combine(news, "News.dat"), dat.ToString());
		}

		/// <summary>Starts the main form as Main does, shown.</summary>
		public static fmMain Start()
		{
			fmMain f = new fmMain();
			f.Show();
			return f;
		}

		public static T Get<T>(object o, string field)
		{
			return (T) o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		/// <summary>Calls a private event handler with its sender and arguments.</summary>
		public static void Call(object o, string handler, EventArgs e)
		{
			o.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { o, e });
		}

		public static void Click(Form f, string button)
		{
			Get<Button>(f, button).PerformClick();
		}

		public static void Type(Form f, string textBox, string text)
		{
			Get<TextBox>(f, textBox).Text = text;
		}

		/// <summary>The text of an open MessageBox (Mono's form for it).</summary>
		public static string Message(Form box)
		{
			return Get<string>(box, "msgbox_text");
		}

		/// <summary>
		/// Runs open, which shows modal forms, and hands each form that comes to the top to the next
		/// answer. A form that comes up beyond the answers is closed, and fails the test.
		/// </summary>
		public static void Answer(Action open, params Action<Form>[] answers)
		{
			ArrayList before = new ArrayList(Application.OpenForms);
			int next = 0;
			int extra = 0;
			Form last = null;
			System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
			t.Interval = 50;
			t.Tick += delegate
			{
				Form top = null;
				foreach( Form f in Application.OpenForms )
					if( f.Visible && !before.Contains(f) ) top = f;
				if( top == null || top == last ) return;
				last = top;
				if( next < answers.Length )
					top.BeginInvoke(answers[next++], top);
				else
				{
					extra++;
					top.BeginInvoke(new MethodInvoker(top.Close));
				}
			};
			t.Start();
			try
			{
				open();
			}
			finally
			{
				t.Dispose();
			}
			Assert.Equal(0, extra);
			Assert.Equal(answers.Length, next);
		}

		/// <summary>Lets the form's timers run until done says so, for at most five seconds.</summary>
		public static void Pump(Func<bool> done)
		{
			DateTime end = DateTime.Now.AddSeconds(5);
			while( !done() && DateTime.Now < end )
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		[DllImport("libc")] static extern int dup(int fd);
		[DllImport("libc")] static extern int dup2(int fd, int to);
		[DllImport("libc")] static extern int creat(string path, int mode);
		[DllImport("libc")] static extern int close(int fd);

		/// <summary>What native code prints on standard output while action runs.</summary>
		public static string Stdout(Action action)
		{
			string file = Path.GetTempFileName();
			int saved = dup(1);
			int fd = creat(file, 420);
			dup2(fd, 1);
			close(fd);
			try
			{
				action();
			}
			finally
			{
				dup2(saved, 1);
				close(saved);
			}
			return File.ReadAllText(file);
		}
	}
}
