/*
 * Ties a file or folder path to an audio selection copied from an SfAudioSelection, as one input
 * to the batch engine. The engine expands entries flagged IsFolder into their files, and it leaves
 * files built with DoNotClose open after saving.
 */
using SoundForge;

namespace BatchConverter
{
	public class FileRegion : SfAudioSelection    
	{
		
		public bool DoNotClose 
		{
			get{return doNotClose;}
		}

		public string Filename
		{
			get{return filename;}
			set{filename = value;}
		}

		private int WalkDepth
		{
			get{return walkDepth;}
			set{walkDepth = value;}
		}

		public bool IsFolder
		{
			get{return isFolder;}
			set{isFolder = value;}
		}

		public string FileExt
		{
			get{return fileExt;}
			set{fileExt = value;}
		}

		private string filename;

		private string fileExt = "";

		private bool isFolder;

		private int walkDepth = 0;

		private bool doNotClose = false;

		public FileRegion(string fname, SfAudioSelection asel) : base (asel)
		{
			filename = fname;
			walkDepth = 0;
		}

		/// <summary>
		/// Only this constructor can set DoNotClose.
		/// </summary>
		public FileRegion(string fname, SfAudioSelection asel, bool doNotCloseIn) : base (asel)
		{
			doNotClose = doNotCloseIn;
			filename = fname;
			walkDepth = 0;
		}
		
	}

	
}
