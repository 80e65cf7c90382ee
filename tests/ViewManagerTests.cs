/*
 * Checks how ViewManager splits a news index into pages and moves between them. Each test resets
 * App, seeds entries, loads the index through DocManager, paginates with CalcPaperLength, then
 * reads Pages or navigates, and finally closes the document.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace MI.Tests
{
	public class ViewManagerTests
	{
		/// <summary>Pages as first-end@head position, for rows of 16 and pictures of 144 pixels.</summary>
		[Theory]
		[InlineData("00 01 00", 100, "0-2@0 2-3@76")]
		[InlineData("00 00 00", 40, "0-2@0 2-3@0")]
		[InlineData("00*25", 1000, "0-20@0 20-25@0")]
		[InlineData("", 100, "0-0@0")]
		public void PagesBreakWhereATitleDoesNotFitAPictureRunsOverOrTwentyEntriesAreFull(string flags, int body, string pages)
		{
			App.Reset();
			// Flags containing "*" become 25 "00" entries, and empty flags give none, so
			// CalcPaperLength returns false and Pages holds one empty page.
			App.News(flags == "" ? new string[0] : flags.Contains("*") ? Enumerable.Repeat("00", 25).ToArray() : flags.Split(' '));
			DocManager doc = new DocManager();
			doc.LoadIndex();
			ViewManager view = new ViewManager(doc);
			Assert.Equal(flags != "", view.CalcPaperLength(body, 16, 144));
			List<string> made = new List<string>();
			foreach( int[] p in view.Pages ) made.Add(p[0] + "-" + p[1] + "@" + p[2]);
			Assert.Equal(pages, string.Join(" ", made));
			doc.Close();
		}

		[Fact]
		public void APageShowsThePictureThatRanOverFromThePageBefore()
		{
			App.Reset();
			App.News("00", "01", "00");
			DocManager doc = new DocManager();
			doc.LoadIndex();
			ViewManager view = new ViewManager(doc);
			view.CalcPaperLength(100, 16, 144);
			// The first page has no page before it, so nothing loads.
			Assert.False(view.LoadPrevPageLastArticle());
			view.PageChange(1);
			Assert.Equal(76, view.PageHeadPos());
			Assert.True(view.LoadPrevPageLastArticle());
			Assert.Equal("標題1", doc.Title);
			Assert.True(view.LoadArticle(0));
			Assert.Equal("標題2", doc.Title);
			// The second page covers only entry 2, so index 1 is past its end.
			Assert.False(view.LoadArticle(1));
			doc.Close();
		}
	}
}
