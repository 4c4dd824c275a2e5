// Stand-in for the host audio editor, not the editor: it opens the files it is given, loads a
// script assembly and calls its EntryPoint.FromSoundForge, as the editor does for a user.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace SoundForge.Script
{
	public class Forge
	{
		// the HRESULTs that the stand-in throws
		public const uint E_FILENOTFOUND = 0x80070002;
		public const uint E_NOEFFECT = 0x80040201;
		public const uint E_NORENDERER = 0x80040202;

		private static Hashtable errors = new Hashtable();

		static Forge()
		{
			errors[E_FILENOTFOUND] = "The file could not be found.";
			errors[E_NOEFFECT] = "The effect or its preset could not be found.";
			errors[E_NORENDERER] = "The file format or its template could not be found.";
		}

		/// <summary>
		/// The text for an HRESULT that the stand-in throws; null for any other code.
		/// </summary>
		public static string GetErrorString(uint hr)
		{
			return (string)errors[hr];
		}

		public static COMException Error(uint hr, string what)
		{
			return new COMException(GetErrorString(hr) + " " + what, unchecked((int)hr));
		}

		[STAThread]
		public static int Main(string[] args)
		{
			if (args.Length < 1)
			{
				Console.WriteLine("usage: mono ForgeHost.exe <script.dll> [file ...]");
				return 2;
			}
			ScriptableApp app = new ScriptableApp();
			for (int i = 1; i < args.Length; i++)
			{
				try
				{
					app.OpenFile(args[i], false, false);
				}
				catch (COMException ex)
				{
					app.OutputText(ex.Message);
				}
			}
			if (!File.Exists(args[0]))
			{
				app.OutputText(Error(E_FILENOTFOUND, args[0]).Message);
				return 1;
			}
			Type entry = Assembly.LoadFrom(args[0]).GetType("EntryPoint");
			if (entry == null)
			{
				app.OutputText("No EntryPoint class in " + args[0]);
				return 1;
			}
			entry.GetMethod("FromSoundForge").Invoke(Activator.CreateInstance(entry), new object[] { app });
			return 0;
		}
	}
}
