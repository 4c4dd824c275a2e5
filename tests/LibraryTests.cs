/*
 * Unit tests for the sound library's data types, each checked through its public members. They
 * cover wave formats whose sample type and cell size are derived from rate, bit depth, channel
 * count and encoding tag, and marker lists that either wrap a caller's array or edit an open
 * file's markers. They also cover summary fields addressed by property or four-character code, and
 * presets classed by the kind of owner they hold.
 */
using System;
using SoundForge;
using SoundForge.Script;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LibraryTests
{
	[Fact]
	public void WaveFormatFromRateBitsChannels()
	{
		// 16 bits in 2 channels gives 2 bytes × 2 = 4 bytes per cell; at 24 bits it becomes 3 × 2
		// = 6.
		SfWaveFormat wfx = new SfWaveFormat(44100, 16, 2, false);
		Assert.Equal(SfSampleType.Wav16, wfx.SampleType);
		Assert.Equal(4u, wfx.BytesPerCell);
		Assert.Equal("{44100,16,2}", wfx.ToString());
		wfx.BitDepth = 24;
		Assert.Equal(SfSampleType.Wav24, wfx.SampleType);
		Assert.Equal(6u, wfx.BytesPerCell);
		// The float flag with 32 bits selects the float type rather than 32-bit PCM.
		Assert.Equal(SfSampleType.WavFloat, new SfWaveFormat(48000, 32, 1, true).SampleType);
	}

	[Fact]
	public void SampleTypeFromEachTagAndBits()
	{
		Assert.Equal(SfSampleType.Wav8, SfWaveFormat.SampleTypeFromWfxTagAndBits(SfWfxTag.PCM, 8));
		Assert.Equal(SfSampleType.Wav32, SfWaveFormat.SampleTypeFromWfxTagAndBits(SfWfxTag.PCM, 32));
		Assert.Equal(SfSampleType.WavDouble, SfWaveFormat.SampleTypeFromWfxTagAndBits(SfWfxTag.IEEE_FLOAT, 64));
		// Big-endian PCM at 8 bits maps to the plain Wav8 type, but at 24 bits it maps to an AIFF
		// type.
		Assert.Equal(SfSampleType.Wav8, SfWaveFormat.SampleTypeFromWfxTagAndBits(SfWfxTag.PCM_BIGENDIAN, 8));
		Assert.Equal(SfSampleType.Aif24, SfWaveFormat.SampleTypeFromWfxTagAndBits(SfWfxTag.PCM_BIGENDIAN, 24));
		Assert.Equal(SfSampleType.Unpacked24, SfWaveFormat.SampleTypeFromWfxTagAndBits(SfWfxTag.PCM24_UNPACKED, 24));
		Assert.Equal(SfSampleType.Signed8, SfWaveFormat.SampleTypeFromWfxTagAndBits(SfWfxTag.PCM_SIGNED, 8));
		Assert.Equal(SfSampleType.RightAligned16, SfWaveFormat.SampleTypeFromWfxTagAndBits(SfWfxTag.PCM_RIGHT_ALIGNED, 16));
		// an unmatched depth, for a tag of either chain
		Assert.Equal(SfSampleType.Unknown, SfWaveFormat.SampleTypeFromWfxTagAndBits(SfWfxTag.PCM, 20));
		Assert.Equal(SfSampleType.Unknown, SfWaveFormat.SampleTypeFromWfxTagAndBits(SfWfxTag.IEEE_FLOAT, 16));
		Assert.Equal(SfSampleType.Unknown, SfWaveFormat.SampleTypeFromWfxTagAndBits(SfWfxTag.PCM_RIGHT_ALIGNED, 32));
	}

	[Fact]
	public void BitDepthKeepsTheEncodingFamily()
	{
		// Changing the depth stays within the current encoding, so AIFF 16 becomes AIFF 24 and
		// float becomes double. PCM has no 64-bit type, so it becomes Unknown, with zero bytes per
		// cell.
		SfWaveFormat wfx = new SfWaveFormat(SfSampleType.Aif16, 44100, 2);
		wfx.BitDepth = 24;
		Assert.Equal(SfSampleType.Aif24, wfx.SampleType);
		wfx = new SfWaveFormat(SfSampleType.WavFloat, 44100, 2);
		wfx.BitDepth = 64;
		Assert.Equal(SfSampleType.WavDouble, wfx.SampleType);
		wfx = new SfWaveFormat(SfSampleType.Wav16, 44100, 2);
		wfx.BitDepth = 64;
		Assert.Equal(SfSampleType.Unknown, wfx.SampleType);
		Assert.Equal(0u, wfx.BytesPerCell);
	}

	[Fact]
	public void MarkerListOverAnArray()
	{
		// The list works on this array itself, so a write through list[0] shows up in ary[0].
		SfAudioMarker[] ary = { new SfAudioMarker(100), new SfAudioMarker(200, 50) };
		SfAudioMarkerList list = new SfAudioMarkerList(ary);
		Assert.Equal(2, list.Count);
		Assert.Same(ary[1], list[1]);
		SfAudioMarker replaced = new SfAudioMarker(300);
		list[0] = replaced;
		Assert.Same(replaced, ary[0]);
		Assert.Equal(1, list.IndexOf(ary[1]));
		int walked = 0;
		foreach (SfAudioMarker marker in list)
			Assert.Same(ary[walked++], marker);
		Assert.Equal(2, walked);
		SfAudioMarker[] copy = new SfAudioMarker[3];
		// Copying at offset 1 fills slots 1 and 2 and leaves slot 0 null.
		list.CopyTo(copy, 1);
		Assert.Null(copy[0]);
		Assert.Same(replaced, copy[1]);
		Assert.Same(ary[1], copy[2]);

		// an array grows on Add; Remove and RemoveAt close the gap
		Assert.Equal(2, list.AddMarker(400, "added"));
		Assert.Equal(3, list.AddRegion(500, 10, "region"));
		list.Remove(ary[1]);
		list.RemoveAt(0);
		list.Remove(new SfAudioMarker(1));
		Assert.Equal(2, list.Count);
		Assert.Equal("added", list[0].Name);
		Assert.Equal("region", list[1].Name);
	}

	[Fact]
	public void CopyToRejectsBadArguments()
	{
		// CopyTo rejects a null target, a negative index, a multidimensional array, and a start
		// with too little room left. A 3-slot array from index 2 has 1 slot for 2 markers, and
		// slot 2 stays null, so nothing is partly copied.
		SfAudioMarkerList list = new SfAudioMarkerList(new SfAudioMarker[] { new SfAudioMarker(1), new SfAudioMarker(2) });
		Assert.Throws<ArgumentNullException>(() => list.CopyTo(null, 0));
		Assert.Throws<ArgumentOutOfRangeException>(() => list.CopyTo(new SfAudioMarker[2], -1));
		Assert.Throws<ArgumentException>(() => list.CopyTo(new SfAudioMarker[2, 2], 0));
		Assert.Throws<ArgumentException>(() => list.CopyTo(new SfAudioMarker[2], 2));
		SfAudioMarker[] small = new SfAudioMarker[3];
		Assert.Throws<ArgumentException>(() => list.CopyTo(small, 2));
		Assert.Null(small[2]);
	}

	[Fact]
	public void ClearOnAnArrayListKeepsTheArrayLength()
	{
		// Clear nulls the slots rather than shrinking the caller's array, yet the list then
		// reports no elements.
		SfAudioMarker[] ary = { new SfAudioMarker(1), new SfAudioMarker(2) };
		SfAudioMarkerList list = new SfAudioMarkerList(ary);
		list.Clear();
		Assert.Equal(2, ary.Length);
		Assert.Null(ary[0]);
		Assert.Empty(list);
	}

	[Fact]
	public void SummaryInfoByNameAndFourCC()
	{
		// The named property and the INAM/IART code indexer reach the same stored field.
		SfSummaryInfo info = new SfSummaryInfo();
		info.Artist = "Band";
		info[(uint)SfSummaryInfo.FourCC.INAM] = "Song";
		Assert.Equal("Band", info[(uint)SfSummaryInfo.FourCC.IART]);
		Assert.Equal("Song", info.Title);
		SfSummaryInfo copy = new SfSummaryInfo();
		copy.Keywords = "old";
		// SetFrom replaces every field, so Keywords, which info does not hold, is dropped, leaving
		// 2.
		copy.SetFrom(info);
		Assert.Equal(2, copy.Count);
		Assert.Null(copy.Keywords);
		Assert.Equal("Song", copy.Title);
		// a null value removes the field
		copy.Title = null;
		Assert.Equal(1, copy.Count);
		Assert.Null(copy[(uint)SfSummaryInfo.FourCC.INAM]);
		// a script's For Each walks the field codes through _NewEnum
		IEnumVARIANT fields = copy._NewEnum;
		object code;
		// Next returns 0 when it fetched the one element asked for and 1 when none remain. Only
		// Artist is left, so the second call ends the walk.
		Assert.Equal(0u, fields.Next(1, out code));
		Assert.Equal("Band", copy[(uint)code]);
		Assert.Equal(1u, fields.Next(1, out code));
	}

	[Fact]
	public void PresetOwnerSortedIntoEffectOrTemplate()
	{
		ScriptableApp app = new ScriptableApp();
		// The preset is classed by its owner's type: an effect makes it an effect preset, and a
		// renderer makes it a render template. Any other object is still kept as the owner.
		SfGenericPreset preset = new SfGenericPreset("p", app.FindEffect("Normalize"));
		Assert.True(preset.IsEffectPreset);
		Assert.False(preset.IsRenderTemplate);
		preset.Owner = app.FindRenderer("", "wav");
		Assert.False(preset.IsEffectPreset);
		Assert.True(preset.IsRenderTemplate);
		preset.Owner = "neither";
		Assert.False(preset.IsEffectPreset || preset.IsRenderTemplate);
		Assert.Equal("neither", preset.Owner);
	}

	[Fact]
	public void MarkerListOverAFile()
	{
		string path = BatchTests.MakeWave(BatchTests.NewFolder(), "m.wav");
		ISfFileHost host = new ScriptableApp().OpenFile(path, false, false);
		SfAudioMarkerList list = new SfAudioMarkerList(host);
		// On a file with no markers, the first add returns index 0. Edits go to the file host,
		// which Clear leaves with a marker count of 0.
		Assert.Equal(0, list.AddMarker(10, "one"));
		Assert.Equal(1, list.AddRegion(20, 5, "two"));
		list.AddMarker(30, "three");
		Assert.Equal(3, list.Count);
		list.Remove(list[0]);
		Assert.Equal(2, list.Count);
		list.Remove(new SfAudioMarker(99));
		Assert.Equal(2, list.Count);
		string names = "";
		foreach (SfAudioMarker marker in list) names += marker.Name;
		Assert.Equal("twothree", names);
		list.RemoveAt(1);
		Assert.Single(list);
		Assert.Equal("two", list[0].Name);
		list.Clear();
		Assert.Equal(0, host.MarkerCount);
		Assert.Empty(list);
	}
}
