// Stand-in for the host audio editor's application object, not the editor: a small catalogue
// of effects and file formats, and the files open in it. It neither encodes nor processes audio.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SoundForge.Script
{
	public class ScriptableApp : IScriptableApp
	{
		private StandInList files = new StandInList();
		private StandInList effects = new StandInList();
		private StandInList renderers = new StandInList();

		public ScriptableApp()
		{
			effects.Add(new Effect("Normalize", "{5A3B0E01-0001-4C6B-9E2F-00A0C9000001}", false, new string[] { "Default", "Peak -1 dB", "RMS -16 dB" }));
			effects.Add(new Effect("Room Reverb", "{5A3B0E01-0002-4C6B-9E2F-00A0C9000002}", true, new string[] { "Small Room", "Large Hall" }));
			effects.Add(new Effect("Statistics", "{5A3B0E01-0003-4C6B-9E2F-00A0C9000003}", false, new string[] { "Default", "Full Scan" }));
			renderers.Add(new Renderer("Wave PCM", "wav", "{5A3B0E02-0001-4C6B-9E2F-00A0C9000001}", false, new string[] { "Default Template", "48 kHz, 24 Bit, Stereo" }));
			renderers.Add(new Renderer("MP3 Audio", "mp3", "{5A3B0E02-0002-4C6B-9E2F-00A0C9000002}", false, new string[] { "Default Template", "320 Kbps, CD Quality", "128 Kbps" }));
			renderers.Add(new Renderer("VOX ADPCM", "vox", "{5A3B0E02-0003-4C6B-9E2F-00A0C9000003}", false, new string[] { "Default Template", "8 kHz" }));
			renderers.Add(new Renderer("Ogg Vorbis", "ogg", "{5A3B0E02-0004-4C6B-9E2F-00A0C9000004}", true, new string[] { "Default Template", "Quality 6" }));
		}

		// the editor's output window
		public void OutputText(String psz) { Console.WriteLine(psz); }

		public SfRectangle WindowRect
		{
			get
			{
				Rectangle area = Screen.PrimaryScreen.WorkingArea;
				SfRectangle rect;
				rect.left = area.Left;
				rect.top = area.Top;
				rect.right = area.Right;
				rect.bottom = area.Bottom;
				return rect;
			}
		}

		public ISfFileHost OpenFile(String pszFileName, bool fReadOnly, bool fNoWindow)
		{
			if (!File.Exists(pszFileName)) throw Forge.Error(Forge.E_FILENOTFOUND, pszFileName);
			FileHost host = new FileHost(this, pszFileName);
			files.Add(host);
			return host;
		}

		public ISfFileHost FindFile(String pszFileName)
		{
			string full = Path.GetFullPath(pszFileName);
			foreach (FileHost host in files)
				if (Path.GetFullPath(host.Filename) == full) return host;
			return null;
		}

		public void CloseFile(FileHost host) { files.Remove(host); }

		public ISfFileHostList Files { get { return files; } }
		public ISfEffectList Effects { get { return effects; } }
		public ISfRendererList Renderers { get { return renderers; } }

		public ISfGenericEffect FindEffect(String strNameOrGuid)
		{
			foreach (Effect fx in effects)
				if (IsNamed(fx.Name, fx.Guid, strNameOrGuid)) return fx;
			return null;
		}

		/// <summary>
		/// By name or GUID; with neither, by extension.
		/// </summary>
		public ISfRenderer FindRenderer(String strNameOrGuid, String strExtension)
		{
			string ext = (strExtension == null) ? "" : strExtension.TrimStart('.');
			foreach (Renderer rend in renderers)
			{
				if (IsNamed(rend.Name, rend.Guid, strNameOrGuid)) return rend;
				if (ext.Length > 0 && String.Compare(rend.Extension, ext, true) == 0) return rend;
			}
			return null;
		}

		private static bool IsNamed(string name, string guid, string nameOrGuid)
		{
			return String.Compare(name, nameOrGuid, true) == 0 || String.Compare(guid, nameOrGuid, true) == 0;
		}

		// what no script of this project calls
		public void ShowPane(int idPane) { throw new NotImplementedException(); }
		public void SetStatusText(String psz) { throw new NotImplementedException(); }
		public void SetStatusField(int iField, String psz) { throw new NotImplementedException(); }
		public void RedrawWindows(bool fInvalidate) { throw new NotImplementedException(); }
		public System.Windows.Forms.IWin32Window Win32Window { get { throw new NotImplementedException(); } }
		public ISfFileHost NewFile(SfWaveFormat wfx, bool fNoWindow) { throw new NotImplementedException(); }
		public SfWaveFormat NewFileDefault { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public ISfFileHost CurrentFile { get { throw new NotImplementedException(); } }
		public ISfDataWndList DataWindows { get { throw new NotImplementedException(); } }
		public ISfDataWnd ActiveWindow { get { throw new NotImplementedException(); } }
		public ISfDataWnd NewWindow(String pszTitle) { throw new NotImplementedException(); }
		public ISfDataWnd OpenWindow(String pszFileName, bool fReadOnly) { throw new NotImplementedException(); }
		public ISfDataWnd FindWindowOfFilename(String pszFileName) { throw new NotImplementedException(); }
		public SfStatus DoMenuAndWait(String pszCmdName, bool fUseDefaultArguments) { throw new NotImplementedException(); }
		public SfStatus DoMenu(String pszCmdName, bool fUseDefaultArguments) { throw new NotImplementedException(); }
		public ISfGenericPreset DoEffect(String strNameOrGuid, Object pPresetNameOrData, EffectOptions opt) { throw new NotImplementedException(); }
		public SfStatus WaitForDoneOrCancel() { throw new NotImplementedException(); }
		public SfStatus WaitWithProgress(SfProgressCallback pfn) { throw new NotImplementedException(); }
		public UInt32 ModalPump(IntPtr hwnd, bool fAllowFrameResize) { throw new NotImplementedException(); }
		public void Wait(uint msToWait, bool fModal) { throw new NotImplementedException(); }
		public ISfGenericPreset Render(String strRenderFilename, String strNameGuidOrExtension, Object vTemplate, RenderOptions opt) { throw new NotImplementedException(); }
		public ISfCDDriveList CDDrives { get { throw new NotImplementedException(); } }
		public ISfCDDrive FindCDDrive(String strDriveLetter) { throw new NotImplementedException(); }
		public void SaveAll(SaveOptions opt) { throw new NotImplementedException(); }
		public void CloseAll(CloseOptions opt) { throw new NotImplementedException(); }
		public void Exit(CloseOptions opt) { throw new NotImplementedException(); }
	}
}
