using System;
using System.Xml.Serialization;
using System.Collections;
using System.Windows.Forms;
using SoundForge;
using SoundForge.Script;

namespace BatchConverter
{
	/// <summary>
	/// Tag values keyed by RIFF INFO FourCC codes. A key absent from the table means the field is
	/// left alone.
	/// </summary>
	public class Metadata
	{
		public int ChangeCount 
		{
			get{return changeCount;}
		}

		public int Count 
		{
			get{return list.Count;}
		}

		/// <summary>
		/// Reading a missing key returns null. Assigning null removes the key.
		/// </summary>
		private MetaItem this [uint fcc] 
		{
			get
			{
				return (MetaItem)list[fcc];
			}
		
			set
			{
				if(value == null)
				{
					list.Remove(fcc);
				}
				else
				{
					list[fcc] = value;
				}
			}
		}

		// each one of these properties provides direct access to specific metadata fields

		public MetaItem Artist 
		{
			get {return this[(uint)SfSummaryInfo.FourCC.IART]; }
			set {this[(uint)SfSummaryInfo.FourCC.IART] = value; }
		}

		public MetaItem Album 
		{
			get {return this[(uint)SfSummaryInfo.FourCC.ISRC]; }
			set {this[(uint)SfSummaryInfo.FourCC.ISRC] = value; }
		}

		public MetaItem TrackNo 
		{
			get {return this[(uint)SfSummaryInfo.FourCC.TRCK]; }
			set {this[(uint)SfSummaryInfo.FourCC.TRCK] = value; }
		}

		public MetaItem Title 
		{
			get {return this[(uint)SfSummaryInfo.FourCC.INAM]; }
			set {this[(uint)SfSummaryInfo.FourCC.INAM] = value; }
		}

		public MetaItem Genre 
		{
			get {return this[(uint)SfSummaryInfo.FourCC.IGNR]; }
			set {this[(uint)SfSummaryInfo.FourCC.IGNR] = value; }
		}

		public MetaItem Subject 
		{
			get {return this[(uint)SfSummaryInfo.FourCC.ISBJ]; }
			set {this[(uint)SfSummaryInfo.FourCC.ISBJ] = value; }
		}

		public MetaItem Engineer 
		{
			get {return this[(uint)SfSummaryInfo.FourCC.IENG]; }
			set {this[(uint)SfSummaryInfo.FourCC.IENG] = value; }
		}

		public MetaItem Copyright 
		{
			get {return this[(uint)SfSummaryInfo.FourCC.ICOP]; }
			set {this[(uint)SfSummaryInfo.FourCC.ICOP] = value; }
		}

		public MetaItem CreationDate 
		{
			get {return this[(uint)SfSummaryInfo.FourCC.ICRD]; }
			set {this[(uint)SfSummaryInfo.FourCC.ICRD] = value; }
		}

		public MetaItem Comments 
		{
			get {return this[(uint)SfSummaryInfo.FourCC.ICMT]; }
			set {this[(uint)SfSummaryInfo.FourCC.ICMT] = value; }
		}

		public MetaItem Location 
		{
			get {return this[(uint)SfSummaryInfo.FourCC.LOCA]; }
			set {this[(uint)SfSummaryInfo.FourCC.LOCA] = value; }
		}

		public MetaItem WebPage 
		{
			get {return this[(uint)SfSummaryInfo.FourCC.TURL]; }
			set {this[(uint)SfSummaryInfo.FourCC.TURL] = value; }
		}

		public MetaItem Keywords 
		{
			get {return this[(uint)SfSummaryInfo.FourCC.IKEY]; }
			set {this[(uint)SfSummaryInfo.FourCC.IKEY] = value; }
		}


		public class MetaItem 
		{
			public bool Force 
			{
				get{return force;}
				set{force = value;}
			}

			public string Text 
			{
				get{return text;}
				set{	text = value;}
			}

			private bool force = false;
			private string text = null;

			public MetaItem() 
			{}
            
			public MetaItem(string val, bool forceUpdate) 
			{
				force = forceUpdate;
				text = val;
			}
		}


		// hash table of the metadata
		private Hashtable list = new System.Collections.Hashtable();

		private int changeCount = 0;

		// Merge the keywords (semi-colon delmited) that may be either empty, duplicates, or a unique string
		// both keywords fields must be in 'sfs' format (eg....; ...; ...)

		public static string MergeKeywords(string szKeys1, string szKeys2) //these are from merge keywords in MT and or sfs
		{
			//first break up both tokens
			if(szKeys2 == null || szKeys2 == "") return (szKeys1=="") ? null : szKeys1;
			if(szKeys1 == null || szKeys1 == "") return szKeys2;

			string[] cpyKeys1 = szKeys1.Split(new char[]{';'});
			string[] cpyKeys2 = szKeys2.Split(new char[]{';'});
			
			// copy to one string array with trimmed string pieces and blanks
			string[] arKeys = new string[cpyKeys1.Length + cpyKeys2.Length];
			for (int i = 0; i < cpyKeys1.Length; i++)
				arKeys[i] = cpyKeys1[i].Trim();
			for(int j = 0; j < cpyKeys2.Length; j++)
				arKeys[j+cpyKeys1.Length] = cpyKeys2[j].Trim();
			// sort it
			Array.Sort(arKeys);
			// find the first non-blank key
			int startKey=0;
			for(; startKey < arKeys.Length; startKey++) 
			{
				if(arKeys[startKey] != null && arKeys[startKey].Length > 0) 
				{
					break;
				}
			}

			// check if we hit the end of the array here
			if (startKey >= arKeys.Length) return null;
			
			// build out the string then
			System.Text.StringBuilder sbmerged = new System.Text.StringBuilder((arKeys.Length-startKey)*16);
			sbmerged.Append(arKeys[startKey]);
			for(int k = startKey+1; k < arKeys.Length; k++)
				if(String.Compare(arKeys[k-1], arKeys[k], false) != 0)
				{
					if(arKeys[k].Length > 0)
						sbmerged.AppendFormat("; {0}", arKeys[k]);
				}
		
			return sbmerged.ToString();
		}

		/// <summary>
		/// Adds every field as empty and not forced, which GetSummaryInfo treats as leaving that
		/// field untouched.
		/// </summary>
		public void SetToEmpty() 
		{
			Artist     = new MetaItem("", false);
			Album      = new MetaItem("", false);
			TrackNo    = new MetaItem("", false);
			Title      = new MetaItem("", false);
			Genre      = new MetaItem("", false);
			Subject    = new MetaItem("", false);
			Engineer   = new MetaItem("", false);
			Copyright  = new MetaItem("", false);
			CreationDate  = new MetaItem("", false);
			Comments   = new MetaItem("", false);
			Location   = new MetaItem("", false);
			Keywords      = new MetaItem("", false);
			WebPage = new MetaItem("", false);
		}

		// extract ID3, but all other metadata comes along
		public SfSummaryInfo GetSummaryInfo(ISfFileSummaryInfo summaryIn) 
		{
			// Reset on every call, so the count reflects only this file.
			changeCount = 0;
			SfSummaryInfo summinfo = new SfSummaryInfo();
			summinfo.SetFrom(summaryIn);
			foreach(uint fcc in list.Keys) 
			{
				MetaItem item = (MetaItem)list[fcc];
				if(item.Text == "" && item.Force == false) 
				{
					// chosen the set to empty list here, do not touch anyone's metadata
				} 
				else 
				{
					if(fcc == (uint)SfSummaryInfo.FourCC.IKEY && item.Force == false)
					{
						// merged keywords goes here
						changeCount++;
						summinfo[fcc] = Metadata.MergeKeywords(summinfo[fcc], item.Text);
					}
					else if(item.Force == true || summinfo[fcc] == null) 
					{
						changeCount++;
						summinfo[fcc] = (item.Text != "") ? item.Text : null;
					}
				}
			}
			return summinfo;
		}
	}
}
