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
	// IEnumVARIANT over a collection's own enumerator, for _NewEnum.
	//
	public class SfEnumVARIANT : IEnumVARIANT
	{
		private IEnumerable items;
		private IEnumerator walker;
		private UInt32 cDone = 0;

		public SfEnumVARIANT( IEnumerable itemsIn )
		{
			items = itemsIn;
			walker = items.GetEnumerator();
		}

		// 0 (S_OK) when celt items were left, else 1 (S_FALSE). rgvar holds one value, so for
		// celt above 1 it is an array of the items.
		public UInt32 Next( UInt32 celt, out Object rgvar )
		{
			ArrayList got = new ArrayList();
			while( got.Count < celt && walker.MoveNext() )
			{
				got.Add( walker.Current );
				cDone++;
			}
			if( celt == 1 ) rgvar = ( got.Count > 0 ) ? got[0] : null;
			else rgvar = got.ToArray();
			return (UInt32)( ( got.Count == celt ) ? 0 : 1 );
		}
		public void Skip( UInt32 celt )
		{
			Object skipped;
			Next( celt, out skipped );
		}
		public void Reset()
		{
			walker = items.GetEnumerator();
			cDone = 0;
		}
		public IEnumVARIANT Clone()
		{
			SfEnumVARIANT copy = new SfEnumVARIANT( items );
			copy.Skip( cDone );
			return copy;
		}
	} // SfEnumVARIANT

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
