using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace SoundForge
{
	//////////////////////////////////////////////////////////////////////////
	// A range of samples; a length of -1 means to the end of the file.
	//
	[ComVisible(true)]
	public class SfAudioSelection
	{
		public long ccStart;
		public long ccLength;

		public SfAudioSelection( long ccStartIn, long ccLengthIn )
		{
			ccStart = ccStartIn;
			ccLength = ccLengthIn;
		}
		public SfAudioSelection( SfAudioSelection asel )
		{
			ccStart = asel.ccStart;
			ccLength = asel.ccLength;
		}
	} // SfAudioSelection

	//////////////////////////////////////////////////////////////////////////
	// A marker at a position, or a region with a length.
	//
	[ComVisible(true)]
	public class SfAudioMarker
	{
		public enum SetMarkerFlags : int
		{
			All = -1,
		}

		private long ccStart = 0;
		private long ccLength = 0;
		private MarkerType type = MarkerType.Marker;
		private String name = null;

		public SfAudioMarker( long ccPos )
		{
			ccStart = ccPos;
		}
		public SfAudioMarker( long ccStartIn, long ccLengthIn )
		{
			ccStart = ccStartIn;
			ccLength = ccLengthIn;
			type = MarkerType.Region;
		}

		public long Start { get{ return ccStart; } set{ ccStart = value; } }
		public long Length { get{ return ccLength; } set{ ccLength = value; } }
		public MarkerType Type { get{ return type; } set{ type = value; } }
		public String Name { get{ return name; } set{ name = value; } }
	} // SfAudioMarker

	//////////////////////////////////////////////////////////////////////////
	// Walks a marker list through its indexer, so it serves array and file lists alike.
	//
	public class SfAudioMarkerEnum : IEnumerator
	{
		private SfAudioMarkerList list;
		private int index = -1;

		public SfAudioMarkerEnum( SfAudioMarkerList listIn )
		{
			list = listIn;
		}

		public Object Current { get{ return list[index]; } }
		public bool MoveNext()
		{
			if( index < list.Count ) index++;
			return index < list.Count;
		}
		public void Reset() { index = -1; }
	} // SfAudioMarkerEnum

	//////////////////////////////////////////////////////////////////////////
	// A window's edges in screen pixels.
	//
	[ComVisible(true)]
	public struct SfRectangle
	{
		public int left;
		public int top;
		public int right;
		public int bottom;
	} // SfRectangle
}
