// Stand-in for a file open in the host audio editor, not the editor: it keeps the file's bytes,
// its RIFF LIST/INFO summary and a plain list of markers. Effects are recorded, never applied.
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace SoundForge.Script
{
	public class FileHost : ISfFileHost
	{
		private ScriptableApp app;
		private string filename;
		private byte[] data;
		private bool isWave;
		private bool modified = false;
		private SfSummaryInfo summary = new SfSummaryInfo();
		private ArrayList markers = new ArrayList();
		private ArrayList applied = new ArrayList();
		private MethodInvoker pending = null;
		private string pendingTask = "";

		public FileHost(ScriptableApp appIn, string filenameIn)
		{
			app = appIn;
			filename = filenameIn;
			data = File.ReadAllBytes(filename);
			isWave = data.Length >= 12 && Encoding.ASCII.GetString(data, 0, 4) == "RIFF" && Encoding.ASCII.GetString(data, 8, 4) == "WAVE";
			// a WAVE file's summary comes from its LIST/INFO chunk
			for (int pos = 12; isWave && pos + 8 <= data.Length; pos = NextChunk(pos))
			{
				if (!IsInfoChunk(pos)) continue;
				int end = NextChunk(pos);
				for (int at = pos + 12; at + 8 <= end; at += 8 + Pad(BitConverter.ToInt32(data, at + 4)))
					summary[BitConverter.ToUInt32(data, at)] = Encoding.UTF8.GetString(data, at + 8, BitConverter.ToInt32(data, at + 4)).TrimEnd('\0');
			}
		}

		private static int Pad(int size) { return size + (size & 1); }
		private int NextChunk(int pos) { return Math.Min(data.Length, pos + 8 + Pad(BitConverter.ToInt32(data, pos + 4))); }
		private bool IsInfoChunk(int pos)
		{
			return pos + 12 <= data.Length && Encoding.ASCII.GetString(data, pos, 4) == "LIST" && Encoding.ASCII.GetString(data, pos + 8, 4) == "INFO";
		}

		/// <summary>
		/// The file as it would be written: for a WAVE file, its chunks with Summary as LIST/INFO.
		/// </summary>
		private byte[] GetBytes()
		{
			if (!isWave) return data;
			MemoryStream ms = new MemoryStream();
			BinaryWriter w = new BinaryWriter(ms);
			w.Write(data, 0, 12);
			for (int pos = 12; pos + 8 <= data.Length; pos = NextChunk(pos))
				if (!IsInfoChunk(pos)) w.Write(data, pos, NextChunk(pos) - pos);
			if (summary.Count > 0)
			{
				MemoryStream info = new MemoryStream();
				BinaryWriter wi = new BinaryWriter(info);
				wi.Write(Encoding.ASCII.GetBytes("INFO"));
				foreach (uint fcc in summary)
				{
					byte[] text = Encoding.UTF8.GetBytes(summary[fcc] + "\0");
					wi.Write(fcc);
					wi.Write(text.Length);
					wi.Write(text);
					if ((text.Length & 1) == 1) wi.Write((byte)0);
				}
				w.Write(Encoding.ASCII.GetBytes("LIST"));
				w.Write((int)info.Length);
				w.Write(info.ToArray());
			}
			w.Flush();
			byte[] result = ms.ToArray();
			BitConverter.GetBytes(result.Length - 8).CopyTo(result, 4);
			return result;
		}

		private void WriteTo(string path)
		{
			File.WriteAllBytes(path, GetBytes());
			app.OutputText("Wrote " + path);
		}

		public string Filename { get { return filename; } }
		public bool IsModified { get { return modified; } }
		public ArrayList Applied { get { return applied; } }
		public ISfRenderer SaveFormat { get { return app.FindRenderer("", Path.GetExtension(filename)); } }

		public ISfFileSummaryInfo Summary
		{
			get { return summary; }
			set
			{
				summary.SetFrom(value);
				modified = true;
			}
		}

		public SfStatus WaitForDoneOrCancel()
		{
			if (pending != null) pending();
			pending = null;
			return SfStatus.Success;
		}

		/// <summary>
		/// Reports rising progress; a non-zero answer cancels, leaving the pending step undone.
		/// </summary>
		public SfStatus WaitWithProgress(SfProgressCallback pfn)
		{
			for (int percent = 0; percent <= 100; percent += 25)
			{
				if (pfn(percent, pendingTask) != 0)
				{
					pending = null;
					return SfStatus.Cancel;
				}
				Application.DoEvents();
				Thread.Sleep(10);
			}
			return WaitForDoneOrCancel();
		}

		public ISfGenericPreset DoEffect(string strEffectNameOrGUID, object vPresetNameOrData, SfAudioSelection asel, EffectOptions opt)
		{
			ISfGenericEffect fx = app.FindEffect(strEffectNameOrGUID);
			ISfGenericPreset preset = vPresetNameOrData as ISfGenericPreset;
			if (fx != null && preset == null) preset = fx.GetPreset(vPresetNameOrData);
			if (fx == null || preset == null) throw Forge.Error(Forge.E_NOEFFECT, strEffectNameOrGUID);
			string step = String.Format("{0}: {1} ({2}) from {3}, length {4}", Path.GetFileName(filename), fx.Name, preset.Name, asel.ccStart, asel.ccLength);
			pendingTask = fx.Name;
			pending = delegate
			{
				applied.Add(step);
				modified = true;
				app.OutputText("Applied " + step);
			};
			return preset;
		}

		public ISfGenericPreset RenderAs(string strFilename, string strFormatNameorGUID, object vTemplateNameOrData, SfAudioSelection asel, RenderOptions opt)
		{
			ISfRenderer rend = app.FindRenderer(strFormatNameorGUID, "");
			ISfGenericPreset template = vTemplateNameOrData as ISfGenericPreset;
			if (rend != null && template == null) template = rend.GetTemplate(vTemplateNameOrData);
			if (rend == null || template == null) throw Forge.Error(Forge.E_NORENDERER, strFormatNameorGUID);
			pendingTask = "Saving " + Path.GetFileName(strFilename);
			// This stub writes the file's own bytes, with the current summary, under any name and
			// for any format, so an ".mp3" output here holds WAVE data. The editor itself encodes
			// to the chosen format.
			pending = delegate { WriteTo(strFilename); };
			return template;
		}

		public void Save(SaveOptions opt)
		{
			pendingTask = "Saving " + Path.GetFileName(filename);
			pending = delegate
			{
				WriteTo(filename);
				modified = false;
			};
		}

		public void Close(CloseOptions opt)
		{
			if (opt == CloseOptions.SaveChanges && modified) WriteTo(filename);
			app.CloseFile(this);
		}

		// markers on a plain list
		public int MarkerCount { get { return markers.Count; } }
		public SfAudioMarker GetMarker(int index) { return (SfAudioMarker)markers[index]; }
		public SfAudioMarker SetMarker(int index, SfAudioMarker rgn, SfAudioMarker.SetMarkerFlags flags)
		{
			markers[index] = rgn;
			return rgn;
		}
		public int FindMarker(SfAudioMarker rgn) { return markers.IndexOf(rgn); }
		public int NewMarker(SfAudioMarker rgn) { return markers.Add(rgn); }
		// a count of -1 deletes to the end
		public void DeleteMarkers(int ixStart, int cMarkers)
		{
			markers.RemoveRange(ixStart, (cMarkers < 0) ? markers.Count - ixStart : cMarkers);
		}

		// what no script of this project calls
		public ISfDataWnd Window { get { throw new NotImplementedException(); } }
		public bool IsCurrent { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public bool IsUntitled { get { throw new NotImplementedException(); } }
		public bool IsReadOnly { get { throw new NotImplementedException(); } }
		public bool IsVideo { get { throw new NotImplementedException(); } }
		public bool IsBusy { get { throw new NotImplementedException(); } }
		public bool IsZombie { get { throw new NotImplementedException(); } }
		public void CancelProcessing() { throw new NotImplementedException(); }
		public long Length { get { throw new NotImplementedException(); } }
		public object Tag { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public uint SampleRate { get { throw new NotImplementedException(); } }
		public uint Channels { get { throw new NotImplementedException(); } }
		public SfSampleType SampleType { get { throw new NotImplementedException(); } }
		public SfWaveFormat DataFormat { get { throw new NotImplementedException(); } }
		public double PositionToSeconds(long ccPos) { throw new NotImplementedException(); }
		public long SecondsToPosition(double sec) { throw new NotImplementedException(); }
		public int SummaryCount { get { throw new NotImplementedException(); } }
		public string GetSummaryItem(uint fcc) { throw new NotImplementedException(); }
		public string SetSummaryItem(uint fcc, string strValue) { throw new NotImplementedException(); }
		public SfAudioMarkerList Markers { get { throw new NotImplementedException(); } }
		public ISfPositionFormatter Formatter { get { throw new NotImplementedException(); } }
		public void MuteAudio(SfAudioSelection asel) { throw new NotImplementedException(); }
		public void OverwriteAudio(long ccDst, uint fuChanMaskDst, ISfFileHost fileSrc, SfAudioSelection aselSrc) { throw new NotImplementedException(); }
		public void ReplaceAudio(SfAudioSelection aselDst, ISfFileHost fileSrc, SfAudioSelection aselSrc) { throw new NotImplementedException(); }
		public void MixAudio(SfAudioSelection aselDst, double dGainDst, double dGainSrc, ISfFileHost fileSrc, SfAudioSelection aselSrc) { throw new NotImplementedException(); }
		public void DeleteAudio(long ccStart, long ccLength) { throw new NotImplementedException(); }
		public void InsertSilence(long ccStart, long ccLength) { throw new NotImplementedException(); }
		public void CropAudio(long ccStart, long ccLength) { throw new NotImplementedException(); }
		public ISfFileHost NewFile(SfAudioSelection asel) { throw new NotImplementedException(); }
		public bool UndosAreEnabled { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public int BeginUndo(string strLabel) { throw new NotImplementedException(); }
		public void EndUndo(int idUndo, bool fDiscardChanges) { throw new NotImplementedException(); }
		public void SaveAs(string strFilename, string strFormatNameorGUID, object vTemplateNameOrData, RenderOptions opt) { throw new NotImplementedException(); }
	}
}
