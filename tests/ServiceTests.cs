/*
 * Tests of the options and update dialogs against the WIP service at App.Service; most use a new
 * Guid-based user so accounts from earlier runs do not clash.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using Xunit;

namespace MI.Tests
{
	/// <summary>Options and updates, through the WIP stand-in that tests/run.sh starts.</summary>
	public class ServiceTests
	{
		[Fact]
		public void OptionsRegisterTheAccountAndSaveAppCfgOnceItChecksOut()
		{
			string user = "u" + Guid.NewGuid().ToString("N");
			App.Reset(user);
			List<string> shown = new List<string>();
			using( fmMain f = App.Start() )
			{
				// After each message box closes, the option dialog is on top again and takes the
				// next answer; the last OK succeeds and closes it, so no box follows.
				App.Answer(() => App.Call(f, "pbOption_Click", EventArgs.Empty),
					option => { App.Type(option, "tbPassword", "secret"); App.Click(option, "btRegister"); },
					box => { shown.Add(App.Message(box)); box.Close(); },
					option => { App.Type(option, "tbMaxCount", "abc"); App.Click(option, "btOK"); },
					box => { shown.Add(App.Message(box)); box.Close(); },
					option => { App.Type(option, "tbMaxCount", "7"); App.Type(option, "tbPassword", "wrong"); App.Click(option, "btOK"); },
					box => { shown.Add(App.Message(box)); box.Close(); },
					option => { App.Type(option, "tbPassword", "secret"); App.Click(option, "btOK"); });
			}
			Assert.Equal(new[] { "註冊成功: " + user, "文章數必須是整數!", "帳號或密碼錯誤" }, shown);
			Config saved = new Config();
			Assert.Equal("secret", saved.Password);
			Assert.Equal(7, saved.MaxCount);
			// MinCount stays 5 from App.Reset, since only the maximum was retyped.
			Assert.Equal(5, saved.MinCount);
			Assert.EndsWith("/package/" + user, saved.Script);
		}

		[Fact]
		public void UpdateBringsTheStoreIntoTheListAndThenFindsNothingNew()
		{
			App.NewAccount();
			string shown = null;
			using( fmMain f = App.Start() )
			{
				App.Answer(() => App.Call(f, "pbUpdate_Click", EventArgs.Empty), update => App.Click(update, "btUpdate"));
				// A new account has no fetch time, so Publish packs the store; the zip being gone
				// and entry 2 reachable show it was unpacked into the list.
				Assert.False(File.Exists(Path.Combine(App.Dir, fmUnzip.UpdateFile)));
				Assert.Equal(2, f.NavDown());

				// Expire recorded the store's time and deleted the package, so Publish finds
				// nothing newer, Deliver is false, and the dialog stays open for Cancel.
				App.Answer(() => App.Call(f, "pbUpdate_Click", EventArgs.Empty),
					update => App.Click(update, "btUpdate"),
					box => { shown = App.Message(box); box.Close(); },
					update => App.Click(update, "btCancel"));
			}
			Assert.Equal("目前沒有新資料", shown);
		}

		[Fact]
		public void AFailedUpdateSaysWhyAndKeepsTheList()
		{
			App.Reset("nobody");
			App.News("10", "00", "00");
			List<string> shown = new List<string>();
			using( fmMain f = App.Start() )
			{
				// "nobody" has no account, so Publish faults with the name; port 9 on loopback
				// then refuses the connection. Neither failure touches News, so entry 2 stays
				// reachable.
				App.Answer(() => App.Call(f, "pbUpdate_Click", EventArgs.Empty),
					update => App.Click(update, "btUpdate"),
					box => { shown.Add(App.Message(box)); box.Close(); },
					update => { f.ConfigMain.ServiceURL = "http://127.0.0.1:9/wip.asmx"; App.Click(update, "btUpdate"); },
					box => { shown.Add(App.Message(box)); box.Close(); },
					update => App.Click(update, "btCancel"));
				Assert.Equal(2, f.NavDown());
			}
			Assert.Contains("nobody", shown[0]);
			Assert.Contains("refused", shown[1]);
		}

		[Fact]
		public void APackageLeftInTheAppFolderIsUnpackedAtStart()
		{
			App.Reset();
			App.News("10", "01", "00");
			string news = Path.Combine(App.Dir, "News");
			// The zip holds the News written just above, and the folder is removed, so the list
			// can only come from unpacking at start.
			ZipFile.CreateFromDirectory(news, Path.Combine(App.Dir, fmUnzip.UpdateFile));
			Directory.Delete(news, true);
			using( fmMain f = App.Start() )
			{
				Assert.False(File.Exists(Path.Combine(App.Dir, fmUnzip.UpdateFile)));
				Assert.True(File.Exists(Path.Combine(news, "p1.png")));
				Assert.Equal(2, f.NavDown());
			}
		}
	}
}
