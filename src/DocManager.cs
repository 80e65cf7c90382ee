/*
 * DocManager reads News.idx as ';'-separated records, each split on ','. It keeps News.dat open,
 * reading each article's text from a stored offset and length. LoadIndex must succeed before Load,
 * and Load(index) must run before Title, IsCategory, Image or Text, which all read the record it
 * selected. Close releases the reader and stream, and the finalizer also calls it.
 */
using System;
using System.Text;
using System.IO;

namespace MI
{
	public class DocManager
	{
		private string[] Idx = null;
		private string[] Rec = null;
		private string ImgPath;

		public int LastIndex = 0;
		public int CurrentPageHead = 0;
		public int CurrentPageEnd = 0;

		public bool IsEmpty = true;

		private FileStream fs = null;
		private StreamReader sr = null;

		public DocManager()
		{
		}

		~DocManager()
		{
			Close();
		}

		public void Close()
		{		
			if (sr != null)
			sr.Close();
			
			if (fs != null)
			fs.Close();
		}

		public bool LoadIndex()
		{
			IsEmpty = true;
			
			ImgPath = Utility.GetAppPath() + Path.DirectorySeparatorChar + "News" + Path.DirectorySeparatorChar;

			string IdxFile = ImgPath + "\\News.idx";
			string DatFile = ImgPath + "\\News.dat";

			if ( File.Exists(IdxFile) )
			{
				try
				{
				Idx = Utility.GetText(IdxFile).Split(';');
					
				fs = new FileStream(DatFile, FileMode.Open, FileAccess.Read);
				sr = new StreamReader(fs, Encoding.UTF8);
						
				IsEmpty = false;
				return true;
				}
				catch (Exception)
				{
				return false;
				}				
			}
			else
			{
			return false;
			}
		}

		public void Load(int index)
		{
			// Valid indexes run from 0 to Idx.Length - 2, matching Count, so the last split
			// element is never loaded. For "a;b;", Length is 3 and only 0 and 1 pass.
			if ( index >= (Idx.Length - 1) || index < 0 )
				throw new ArgumentOutOfRangeException();
			
			Rec = Idx[index].Split(',');
		}
	
		public bool IsCategory
		{
			get
			{
				// A record is a category when the first character of field 0 is '1'.
				if (Rec[0][0] == '1')
				return true;
				else
				return false;
			}
		}

		public int Count
		{
			get
			{
				return Idx.Length - 1;
			}
		}

		public string Title
		{
			get
			{
				return Rec[1];
			}
		}

		public bool IsImage(int index)
		{
			// This reads the second character of the raw index entry, not the loaded record, so it
			// needs no prior Load.
			if (Idx[index][1] == '1')
			return true;
			else
			return false;
		}

		public string Image
		{
			get
			{
				// A full path is returned only when field 2 names a file that exists under
				// ImgPath; otherwise the result is an empty string.
				if ( Rec[2] == "" )
				{
				return "";
				}
				else
				{
				if ( File.Exists(ImgPath + Rec[2]) )
				return ImgPath + Rec[2];
				else
				return "";
				}
			}
		}

		public string Text
		{
			get
			{
			try
			{
				// Field 3 is the position passed to Seek, and field 4 is the number of characters
				// to read. Any failure returns the exception message as the text.
				long s = Convert.ToInt64(Rec[3]);
				int l = Convert.ToInt32(Rec[4]);
			
				fs.Seek( s, SeekOrigin.Begin );
				// Without discarding, the reader could return characters buffered from the
				// previous position instead of those at the new offset.
				sr.DiscardBufferedData();
	
				char[] t = new char[l];
				sr.Read( t, 0, l );

      				return new string(t);				
			}
			catch(Exception ex)
			{
				return ex.Message;
			}
			}
		}
	}
}
