// Uses the scripting library as a script would, and prints what it gets.
using System;
using SoundForge;

public class Program
{
	/// <summary>
	/// Each block builds a library object, changes it and prints it again.
	/// </summary>
	public static void Main()
	{
		// wave format from rate, bits, channels and float
		SfWaveFormat wfx = new SfWaveFormat(48000, 16, 2, false);
		Console.WriteLine("Format {0}: {1}, {2} bytes a cell", wfx, wfx.SampleType, wfx.BytesPerCell);
		// Printing again shows whether SampleType and BytesPerCell follow the new depth.
		wfx.BitDepth = 24;
		Console.WriteLine("BitDepth 24 {0}: {1}, {2} bytes a cell", wfx, wfx.SampleType, wfx.BytesPerCell);

		// marker list over an array
		SfAudioMarker[] ary = new SfAudioMarker[] { new SfAudioMarker(100), new SfAudioMarker(200, 50) };
		// The one-argument constructor makes a Marker of length 0, and the two-argument one makes
		// a Region.
		ary[0].Name = "Intro";
		ary[1].Name = "Chorus";
		SfAudioMarkerList markers = new SfAudioMarkerList(ary);
		Console.WriteLine("Markers: {0}, first {1}", markers.Count, markers[0].Name);
		SfAudioMarker outro = new SfAudioMarker(900);
		outro.Name = "Outro";
		markers[0] = outro;
		// Reading ary[0], not markers[0], shows whether the indexer writes through to the array.
		Console.WriteLine("Replaced first: {0}, IndexOf Outro {1}", ary[0].Name, markers.IndexOf(outro));
		foreach (SfAudioMarker m in markers)
			Console.WriteLine("  {0} {1} at {2} length {3}", m.Type, m.Name, m.Start, m.Length);
		SfAudioMarker[] copy = new SfAudioMarker[3];
		markers.CopyTo(copy, 1);
		// A new array starts all null, and copy[1] and copy[2] are read unchecked, so CopyTo must
		// fill both.
		Console.WriteLine("CopyTo at 1: {0}, {1}, {2}", copy[0] == null ? "(empty)" : copy[0].Name, copy[1].Name, copy[2].Name);
		markers.Clear();
		// ary.Length stays 2 whatever Clear does, since an array's length is fixed.
		Console.WriteLine("Cleared: Count {0}, array length {1}", markers.Count, ary.Length);

		// summary info by name and by FourCC
		SfSummaryInfo info = new SfSummaryInfo();
		info.Artist = "The Example Band";
		info[(uint)SfSummaryInfo.FourCC.INAM] = "First Song";
		SfSummaryInfo copyInfo = new SfSummaryInfo();
		copyInfo.SetFrom(info);
		// Title is set by FourCC and Artist by name, then each is read the other way.
		Console.WriteLine("Summary: {0} fields, Title {1}, Artist {2}", copyInfo.Count, copyInfo.Title, copyInfo[(uint)SfSummaryInfo.FourCC.IART]);

		// a preset given an owner
		SfGenericPreset preset = new SfGenericPreset("Loud", "not an effect", new byte[] { 1, 2, 3 });
		Console.WriteLine("Preset {0}: {1} bytes, owner {2}, effect {3}, template {4}", preset.Name, preset.Size, preset.Owner, preset.IsEffectPreset, preset.IsRenderTemplate);
	}
}
