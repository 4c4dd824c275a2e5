/*
 * Describes one process or save step: a Sound Forge preset blob, the name of its owning effect or
 * renderer, and output folder, subfolder and file-suffix settings. For XmlSerializer the blob
 * travels as PresetName, PresetData and PresetOwner, while PresetBlob and Ordinal are skipped;
 * setting PresetOwner resolves the owner through the running app and records a load failure when
 * no effect or renderer matches.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using SoundForge;

namespace BatchConverter
{
	public class Preset
	{

		private int ordinal;

		[XmlIgnore]
		public int Ordinal 
		{
			get{return ordinal;}
			set{ordinal = value;}
		}

		private string ownerNameText;

		public bool LoadFailure
		{
			// True once the PresetOwner setter found no owner; TaskList.CheckForErrors counts
			// these.
			get{return !(null == loadFailure);}
		}

		[XmlIgnore]
		public ISfGenericPreset PresetBlob
		{
			get { return presetBlob;}
			set { presetBlob = value;}
		}

		public string OwnerNameText 
		{
			get{return ownerNameText;}
			set{ownerNameText = value;}
		}

		private string loadFailure = null;
		private bool isVST = false;

		public bool IsVST
		{
			get
			{
				// The getter recomputes from the blob on each read and stores the result, so a
				// value set earlier is overwritten.
				if(presetBlob.Size == 0) return isVST = false;  // not preset present
				if(presetBlob.IsEffectPreset) 
				{
					ISfGenericEffect behindEffect = (ISfGenericEffect)presetBlob.Owner;
					return isVST = behindEffect.IsVST;
				} 
				return isVST = false;
			}
			set{ isVST = value;}
		}

		public string GetDisplayText() 
		{
			if (null != loadFailure)
				return loadFailure;
			return ownerNameText;
		}

		private ISfGenericPreset presetBlob;

		public string PresetName 
		{
			get
			{
				if(presetBlob == null) return "";
				return presetBlob.Name;
			}
			set
			{
				if(presetBlob == null) presetBlob = new SfGenericPreset();
				presetBlob.Name = value;
			}
		}

		public byte[] PresetData 
		{
			get{ return presetBlob.Bytes;}
			set
			{
				if(presetBlob == null) presetBlob = new SfGenericPreset();
				presetBlob.Bytes = value;
			}
		}

		public string PresetOwner 
		{
			get
			{
				// Returns an identifier the host can look up: the owner's Guid, its name when the
				// Guid is null, or the saved owner text when there is no blob or owner.
				if(null == presetBlob || null == presetBlob.Owner) return ownerNameText;  //we saved the name earlier
				if(presetBlob.IsEffectPreset) 
				{
					ISfGenericEffect fx = (ISfGenericEffect)presetBlob.Owner;
					if(null != fx) 
					{
						// not exactly sure why this is not defaulting to "" if there are 
						// no guid's present ...
						if(fx.Guid == null) return fx.Name;
						return fx.Guid;
					}
				}
				// else a rendering preset
				ISfRenderer rnd = (ISfRenderer)presetBlob.Owner;
				if(null != rnd) 
				{
					if(rnd.Guid == null) return rnd.Name;
					return rnd.Guid;
				} 
				else return null;
			}
			set
			{
				// Needs the blob to exist already, as the PresetName and PresetData setters create
				// it; an owner already attached is kept.
				if(presetBlob.Owner != null) return;  // we depend on file setting to discover 

				if(OwnerNameText == Rules.SameAsSource) return; // don't find owner of same file type rules

				// Effects are searched before renderers, so a value matching both resolves to the
				// effect.
				object found =  Engine.ScriptableApp.FindEffect(value);
				
				// not found thinking about it being a renderer
				if(found == null) found = Engine.ScriptableApp.FindRenderer(value, "");
				presetBlob.Owner = found;
				if(null == found) 
				{
					loadFailure = "Not found: " + ownerNameText + ". [" + value + "]";
				}
			}
		}


		private string outFolder;

		public string OutFolder 
		{
			get{return outFolder;}
			set{outFolder = value;}
		}

		private bool outPreserveSubfolders;

		public bool OutPreserveSubfolders 
		{
			get{return outPreserveSubfolders;}
			set{outPreserveSubfolders = value;}
		}


		private string outFileAppend;    // will be likely "" (blank) to facilitate a file 'rename'

		public string OutFileAppend 
		{
			get{return outFileAppend;}
			set{outFileAppend = value;}
		}

		public Preset ClonePreset() 
		{
			Preset prc = (Preset)this.MemberwiseClone();
			
			// MemberwiseClone alone would share the blob object; the clone gets its own
			// SfGenericPreset built from this one.
			if(null != prc.presetBlob) prc.presetBlob = new SfGenericPreset(this.presetBlob);
			
			return prc;
		}
	}
}
