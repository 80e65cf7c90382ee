using System;
using System.Collections;

namespace MI
{
	/// <summary>
	/// Splits the articles of a DocManager into pages that fit the list body. Each page is an
	/// int[] of its first article, the article after its last, and its head position in pixels:
	/// the part of the previous page's last picture that ran past the bottom.
	/// </summary>
	public class ViewManager
	{
		private DocManager Doc;
		public ArrayList Pages = new ArrayList();

		public ViewManager(DocManager doc)
		{
			Doc = doc;
		}

		/// <summary>
		/// A page holds at most 20 entries, one for each label of fmMain. The page that was
		/// current stays current, within the new range; false when there are no articles.
		/// </summary>
		public bool CalcPaperLength(int bodyHeight, int lineHeight, int imageHeight)
		{
			Pages = new ArrayList();
			int head = 0;
			int pos = 0;
			int y = 0;

			for(int i = 0; i < Doc.Count; i++)
			{
				// 標題放不下，由下一頁開始
				if( i > head && ( i - head == 20 || y + lineHeight > bodyHeight ) )
				{
					Pages.Add(new int[] {head, i, pos});
					head = i;
					pos = 0;
					y = 0;
				}
				y += lineHeight;
				if( Doc.IsImage(i) )
				{
					y += imageHeight;
					// 圖片超出底部，超出的部分成為下一頁的起點
					if( y > bodyHeight )
					{
						Pages.Add(new int[] {head, i + 1, pos});
						head = i + 1;
						pos = y - bodyHeight;
						y = pos;
					}
				}
			}
			if( head < Doc.Count || Pages.Count == 0 )
			{
				Pages.Add(new int[] {head, Doc.Count, pos});
			}
			PageChange(Math.Min(Doc.LastIndex, Pages.Count - 1));
			return Doc.Count > 0;
		}

		public void PageChange(int page)
		{
			int[] p = (int[]) Pages[page];
			Doc.LastIndex = page;
			Doc.CurrentPageHead = p[0];
			Doc.CurrentPageEnd = p[1];
		}

		public int PageCount()
		{
			return Doc.CurrentPageEnd - Doc.CurrentPageHead;
		}

		public int PageDocIndex(int index)
		{
			return Doc.CurrentPageHead + index;
		}

		public int PageHeadPos()
		{
			return ((int[]) Pages[Doc.LastIndex])[2];
		}

		public bool LoadPrevPageLastArticle()
		{
			if( Doc.CurrentPageHead == 0 ) return false;
			Doc.Load(Doc.CurrentPageHead - 1);
			return true;
		}

		public bool LoadArticle(int index)
		{
			if( index >= PageCount() ) return false;
			Doc.Load(PageDocIndex(index));
			return true;
		}
	}
}
