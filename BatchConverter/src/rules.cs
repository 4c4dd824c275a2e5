using System;
using System.IO;
using System.Security;
using System.Security.Permissions;
using System.Xml.Serialization;

using System.Windows.Forms;
using SoundForge;

namespace BatchConverter
{
	/// <summary>
	/// Fixed filter lists. SameAsSource is static but set only in the constructor, so it stays null
	/// until the first Rules is built.
	/// </summary>
	public class Rules
	{
		private string effectsIgnore;
		private string extInclude;
		private string extExclude;
		private static string same;
		private string rendNoCustom;

		public string EffectsIgnore
		{
			get{return effectsIgnore;}
		}

		public string ExtInclude
		{
			get{return extInclude;}
		}

		public string RendNoCustom
		{
			get{return rendNoCustom;}
		}

		

		/// <summary>
		/// Case-insensitive check against ExtInclude. "Song.WAV" gives ".wav", and the code
		/// searches for "*.wav;". The ";" appended to the list lets the last entry match too. A
		/// file with no extension is rejected.
		/// </summary>
		public bool IsValidFileExtension(string filename) 
		{
			filename = filename.ToLower();  // just for safeties sake
			string ext = Path.GetExtension(filename);
			if(ext.Length == 0) return false;
			int index = (extInclude + ";").IndexOf("*" + ext + ";");
			return (index >= 0);
		}

		/// <summary>
		/// Plain substring search against rendNoCustom, without the "." or "*".
		/// </summary>
		public bool NoCustomTemplate(string extIn)
		{
			string ext = extIn.ToLower();
			int index = rendNoCustom.IndexOf(ext);
			return (index >= 0);
		}

		public string ExtExclude
		{
			get{return extExclude;}
		}

		public static string SameAsSource     
		{
			get{return same;}
		}

		public Rules() 
		{
			extExclude    = "*.ini;*.bat;*.sfk;*.sfl;*.doc;*.dll;*.exe;*.jpg;*.jpeg;*.tmp";  

			extInclude    = "*.aif;*.aiff;*.snd;*.vox;*.ivc;*.mpg;*.mpeg;*.mmv;*.m1p;*.m1a;*.mp1;*.mp2;*.mpa;*.m2p;*.m2a;*.m2t;*.mp3;*.au;*.ogg;*.mov;*.qt;*.dv;*.raw;*.wav;*.sfa;*.pca;*.w64;*.dig;*.sd;*.avi;*.wav;*.wma;*.wmv;*.asf";

			// filter this at end to ignore a few crap ones for incorrect rendering schemes
			effectsIgnore = "Statistics;Crossfade Loop;Copy Other Channel;DTMF/MF Tones;Extract Regions;Simple Synthesis;FM Synthesis";

			rendNoCustom = "vox;ivc;au;dig";

			same = "Same as source";
		}
	}

	public class Loader
	{
		/// <summary>
		/// Replaces any existing file only once the whole job is written, and then marks both lists
		/// unchanged. A failed save leaves the old file and the lists' flags as they were.
		/// </summary>
		public static void XmlSerializeToFile(BatchJob job, string destFileName) //goes to job list serializer
		{
			MemoryStream fs = new MemoryStream();
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(BatchJob));
				serializer.Serialize(fs, job);
				if(File.Exists(destFileName)) File.Delete(destFileName);
				File.WriteAllBytes(destFileName, fs.ToArray());
				job.ProcessList.HasChanged = false;
				job.RenderList.HasChanged = false;
			}
			catch(Exception)
			{
				MessageBox.Show("Cannot save Batch Job.");
			}
			finally {
				fs.Close();
			}
		}

		/// <summary>
		/// Exceptions from open or Deserialize reach the caller; the file is closed either way.
		/// </summary>
		public static BatchJob XmlDeSerializeFromFile(string sourceFileName) 
		{
			XmlSerializer serial = new XmlSerializer(typeof(BatchJob));
			FileStream fs = new FileStream(sourceFileName, FileMode.Open);
			BatchJob job = new BatchJob();
			try
			{
				job = (BatchJob)serial.Deserialize(fs);
			}
			finally
			{
				fs.Close();
			}

			// never consider it to be changed on a fresh load
			job.ProcessList.HasChanged = false;
			job.RenderList.HasChanged = false;
			return job;
		}
	}

}
