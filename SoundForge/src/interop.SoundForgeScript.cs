/*
 * Declares the COM-visible contract between a native host and CLR script code, along with the
 * managed value types that cross it. The script host receives an IClrHostApp through
 * IScriptHost.Initialize, and that interface exposes IScriptableApp and IScriptableSoundForge for
 * reaching files, windows, effects, renderers and CD drives. SfAudioMarkerList either forwards
 * every call to an ISfFileHost or works on its own array, depending on which constructor built it.
 * SfWaveFormat stores a sample rate, a channel count and an SfSampleType, and derives bit depth,
 * byte sizes and the format tag through static mapping helpers. SfGenericPreset classifies its
 * owner by trying casts, and SfSummaryInfo keeps text fields in a Hashtable keyed by
 * four-character codes.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms ;
using System.Drawing ;
using System.Collections ;

namespace SoundForge
{
		//////////////////////////////////////////////////////////////////////////
        //
        // "SOCKET" FOR CLR HOST CALLBACK SURFACE.
        //
        [ComVisible(true)]
        [Guid("08000000-1008-11d9-9669-00C04F68BE44")]
        [InterfaceType( ComInterfaceType.InterfaceIsIUnknown ) ]
		public interface IClrHostApp
		{
			////////////////////////////////////////////////////
			// LIFETIME
			void Initialize();
			void Terminate();

			////////////////////////////////////////////////////
			// COMPILER CALLBACKS
			void AddErrDetails( [MarshalAs( UnmanagedType.Error )] UInt32 hr, String szErrDetails );
			String GetErrorString( [MarshalAs( UnmanagedType.Error )] UInt32 hr );
			bool CompilerError(
				bool fIsWarning,
				String strErrorNumber,
				String strFile,
				int iLine,
				int iColumn,
				String strErrorText );
		
			////////////////////////////////////////////////////
			// UTILITY INTERFACES
			IScriptableApp ScriptableApp { get; }
			/// <summary>
			/// These two properties are how code holding only the IClrHostApp reaches the
			/// scriptable application and the SoundForge helper surface.
			/// </summary>
			IScriptableSoundForge ScriptableForge { get; }
		}

		//////////////////////////////////////////////////////////////////////////
        //
        // COM "SOCKET" FOR SCRIPT HOST SERVER
        //
        [Guid("8C39D07E-B358-46ae-9A9B-B6AD11127B10")]
        [ComVisible(true)]
        [InterfaceType( ComInterfaceType.InterfaceIsIUnknown ) ]
		public interface IScriptHost
		{
			/////////////////////////////////////////////////////
			// lifetime
			void Initialize( IClrHostApp pApp );
			void Terminate();

			/////////////////////////////////////////////////////
			// batch control
			void RunScriptFile(
				[MarshalAs( UnmanagedType.LPWStr )] String szScriptFile,
				[MarshalAs( UnmanagedType.LPWStr )] String szArgs,
				bool fDebug);
		
			/// <summary>
			/// Unlike RunScriptFile, whose strings are marshalled as null-terminated UTF-16
			/// pointers, these strings use the default COM interface marshalling (BSTR). The
			/// EngineType value is passed alongside the source text.
			/// </summary>
			void RunScriptText(
				String szSourceText,
				EngineType eType,
				bool fCompileOnly,
				String szArgs,
				bool fDebug);

			/////////////////////////////////////////////////////
			// utility script methods
			SfAudioMarkerList CreateMarkerList( ISfFileHost host );
			SfAudioMarkerList CreateMarkerListFromAry(
				SfAudioMarker [] ary );
			SfAudioMarkerList CreateMarkerListFromTOC(
				int idFirstTrack,
				int cTracks,
				int [] aTracks );
			SfAudioMarkerList AllocMarkerList( int cItems );
		
			SfWaveFormat CreateSfWaveFormat(
				System.UInt32 cSampleRate,
				System.UInt16 uTag,
				System.UInt32 cBits,
				System.UInt32 cChannels );

			Object DispatchableAudioSelection( SfAudioSelection asel );
		} // interface IScriptHost

		//////////////////////////////////////////////////////////////////////////
        // COLLECTION OF SoundForge.AudioMarker OBJ (2008-11-16)
        //
        [Guid("00000005-1008-11d9-9669-00C04F68BE44")]
        [ComVisible(true)]
        public class SfAudioMarkerList: ICollection
		{
			/////////////////////////////////////////////////////
			// lifetime
			private ISfFileHost host = null ;
			/// <summary>
			/// In host mode this is a cached copy of host.MarkerCount that is refreshed only after
			/// Add, Clear, Remove and RemoveAt. In array mode it counts the used slots at the front
			/// of list, which can be fewer than list.Length.
			/// </summary>
			private int cMarkers = 0 ;
			/// <summary>
			/// Null in host mode. In array mode it is the backing store, and slots at index
			/// cMarkers and above hold null or stale entries.
			/// </summary>
			private SfAudioMarker [] list = null;

			/// <summary>
			/// Host mode: every member reads and writes through hostIn and list stays null. A null
			/// hostIn throws at the MarkerCount read.
			/// </summary>
			public SfAudioMarkerList( ISfFileHost hostIn )
			{
				host = hostIn;
				// The count is read once here, so markers added to the host by other means leave
				// Count stale until one of this list's mutating calls refreshes it.
				cMarkers = host.MarkerCount;
			}
			public SfAudioMarkerList( SfAudioMarker [] listIn )
			{
				// A null host is what selects array mode in every member below.
				host = null;
				list = listIn ;
				// A null array throws here. The list then wraps the caller's array, so writes
				// through the indexer show up in that array until Add needs a longer one.
				cMarkers = list.Length;
			}

			/////////////////////////////////////////////////////
			// ICollection
			public IEnumerator GetEnumerator()
			{
				return new SfAudioMarkerEnum( this );
			}
			public int Count { get { return cMarkers; } }
			/// <summary>
			/// No locking is done here; callers sharing the list across threads must lock SyncRoot
			/// themselves.
			/// </summary>
			public bool IsSynchronized { get { return false; } }
			public Object SyncRoot
			{
				get
				{
					// Returns the underlying store so callers lock on it. In array mode, once Add
					// has grown the array, this returns a different object than before.
					if( host != null ) return host; else return list;
				}
			}

			/// <summary>
			/// The checks run in this order: null array, negative index, rank, start index, then
			/// room. Example: with 3 markers and a 5-slot array, index 2 passes (3 &lt;= 5-2),
			/// index 3 fails with "array too small", and index 5 fails with "start index too
			/// large". An empty list copied into a zero-length array at index 0 also fails the
			/// start-index check.
			/// </summary>
			public void CopyTo( Array array, int index )
			{
				if( array == null ) throw new ArgumentNullException();
				if( 0 > index ) throw new ArgumentOutOfRangeException();
				if( 1 != array.Rank ) throw new ArgumentException(
					"cannot copy collection to a multi-dimensional array" );

				int iTo = array.Length;
				if( iTo <= index ) throw new ArgumentException(
					"start index too large" );
				if( cMarkers > (iTo-index) ) throw new ArgumentException(
					"array too small" );
				// Copying through the enumerator gives both modes one path. The bound check below
				// stops at the array's end whatever the enumerator yields.
				foreach( SfAudioMarker marker in this )
				{
					if( index >= iTo ) break;
					// SetValue throws InvalidCastException if the target array's element type
					// cannot hold an SfAudioMarker.
					array.SetValue( marker, index );
					index++;
				}
			} // Copy To
			
			/////////////////////////////////////////////////////
			// IList-style members
			public SfAudioMarker this[int index]
			{
				get
				{
					// In array mode the bound checked is list.Length, not Count, so an index
					// between Count and the array length reads an empty slot instead of throwing.
					return( ( host != null ) ? ( host.GetMarker(index) ) : ( list[index] ) );
				}
				set
				{
					// A host-mode write replaces the marker at index with SetMarkerFlags.All.
					if( host != null )
						host.SetMarker( index, value, SfAudioMarker.SetMarkerFlags.All );
					else
						list[index] = value;
				}
			}

			/// <summary>
			/// Returns the new marker's index: the host's NewMarker result in host mode, or the
			/// slot just filled in array mode.
			/// </summary>
			public int Add( SfAudioMarker rgn )
			{
				if( host != null)
				{
					int iResult = host.NewMarker( rgn );
					cMarkers = host.MarkerCount;
					return iResult;
				}
				else
				{
					// An array cannot grow: a full one is copied into one a slot longer. Slots
					// left by Clear or RemoveAt are used first.
					if( cMarkers == list.Length )
					{
						// Example: a full 3-slot list gets a 4-slot copy, the marker goes to index
						// 3, and Add returns 3 with Count 4. Because each growth adds one slot, n
						// growing Adds copy the whole array n times.
						SfAudioMarker [] grown = new SfAudioMarker[ cMarkers + 1 ];
						list.CopyTo( grown, 0 );
						list = grown;
					}
					list[ cMarkers ] = rgn;
					// Post-increment returns the old count, which is the index just written.
					return cMarkers++;
				}
			}

			// aux use of Add()
			public int AddMarker( long ccPos, String strName )
			{
				// Builds a marker at ccPos, names it, and routes it through Add so the host and
				// array modes behave alike.
				SfAudioMarker marker = new SfAudioMarker( ccPos );
				marker.Name = strName;
				return Add( marker );
			}
			public int AddRegion( long ccStart, long ccLength, String strName )
			{
				// Same as AddMarker but for a region that spans ccStart for ccLength.
				SfAudioMarker marker = new SfAudioMarker( ccStart, ccLength );
				marker.Name = strName;
				return Add( marker );
			}

			public void Clear()
			{					
				if( host != null )
				{
					// The count is re-read from the host afterwards rather than set to zero.
					host.DeleteMarkers( 0, -1 );
					cMarkers = host.MarkerCount;
				}
				else
				{
					(( IList )list).Clear();
					cMarkers = 0;
				}
			}

			public int IndexOf( SfAudioMarker rgn )
			{
				// Array mode uses the array's IList.IndexOf, which compares elements with Equals
				// and returns -1 when none matches.
				return( ( host != null ) ? ( host.FindMarker( rgn ) ) : ( ( (IList)list ).IndexOf( rgn ) ) );
			}

			public void Remove( SfAudioMarker rgn )
			{
				if( host != null )
				{
					// A marker the host cannot find deletes nothing, but the count is still
					// refreshed from the host.
					int index = host.FindMarker( rgn );
					if( index >= 0 ) host.DeleteMarkers( index, 1 );
					cMarkers = host.MarkerCount;
				}
				else
				{
					// No match leaves the list as it is.
					int index = IndexOf( rgn );
					if( index >= 0 ) RemoveAt( index );
				}
			}

			public void RemoveAt( int index )
			{
				if( host != null )
				{
					// In host mode the index goes to the host unchecked; the count is then
					// re-read.
					host.DeleteMarkers( index, 1 );
					cMarkers = host.MarkerCount;
				}
				else
				{
					// An array cannot shrink: the later markers move down one, the freed slot is
					// cleared and the count drops, as Clear keeps the array's length.
					Array.Copy( list, index + 1, list, index, cMarkers - index - 1 );
					list[ --cMarkers ] = null;
				}
			}
		} // SfAudioMarkerList

		//////////////////////////////////////////////////////////////////////////
        // (2008-11-16)
        //
        [Guid("00000009-1008-11d9-9669-00C04F68BE44")]
        [ComVisible(true)]
        public class SfWaveFormat
		{

			/// <summary>
			/// Stores the sample type as given, with no checking. Unlike SetFormat, this
			/// constructor does not clamp the channel count.
			/// </summary>
			public SfWaveFormat( SfSampleType estIn, UInt32 cSampleRateIn, UInt32 cChannelsIn )
			{
				est = estIn ;
				cSampleRate = cSampleRateIn ;
				cChannels = cChannelsIn ;
			}
			public SfWaveFormat( UInt32 cSampleRateIn, UInt32 cBitsIn, UInt32 cChannelsIn, bool bFloat )
			{
				// Example: (48000, 24, 2, true) picks IEEE_FLOAT, which has no 24-bit entry, so
				// the sample type becomes Unknown and BitDepth then reads 0.
				SfWfxTag uTag = bFloat ? ( SfWfxTag.IEEE_FLOAT ) : ( SfWfxTag.PCM );
				est = SampleTypeFromWfxTagAndBits( uTag, cBitsIn );
				cSampleRate = cSampleRateIn;
				cChannels = cChannelsIn ;
			}

			public uint SampleRate
			{
				get{ return cSampleRate ; }
				set{ cSampleRate = value ; }
			}
			public SfSampleType SampleType
			{
				get{ return est ; }
				set{ est = value ; }
			}
			public uint Channels
			{
				get{ return cChannels ; }
				set{ cChannels = value ; }
			}
			/// <summary>
			/// The getter derives the depth from the sample type. The setter keeps the current tag
			/// and rebuilds through SetFormat, so it also clamps the channels.
			/// </summary>
			public uint BitDepth
			{
				get{ return BitsFromSampleType( est ); }
				set
				{
					// Examples: Wav16 set to 24 gives PCM/24, which is Wav24. WavFloat set to 16
					// gives IEEE_FLOAT/16, which is Unknown. Aif16 set to 8 gives Wav8, whose tag
					// is PCM. Setting the current depth again keeps every listed type unchanged.
					SfWfxTag uTag = WfxTagFromSampleType( est );
					SetFormat( cSampleRate, uTag, value, cChannels );
				}
			} // BitDepth

			/// <summary>
			/// Bytes per sample times channels. Example: Wav24 stereo is 3*2 = 6. Unpacked24 counts
			/// 4 bytes per sample, and Unknown gives 0.
			/// </summary>
			public uint BytesPerCell { get{ return BytesFromSampleType( est ) * cChannels; } }
			public uint BytesPerSample { get{ return BytesFromSampleType( est ); } }
			public SfWfxTag WfxTag{ get{ return WfxTagFromSampleType( est ); } }

			public void SetFormat( uint cSampleRateIn, SfWfxTag uTag, uint cBitDepth, uint cChannelsIn )
			{
				cSampleRate = cSampleRateIn ;
				// Channels are capped at 32 (40 becomes 32), while 0 stays 0. The sample rate is
				// stored unchecked.
				cChannels = Math.Min( Math.Max( cChannelsIn, (uint)0 ), (uint)32 );
				est = SampleTypeFromWfxTagAndBits( uTag, cBitDepth );
			} // SetFormat

			public override String ToString()
			{
				// Doubled braces are literal braces, so the defaults format as "{44100,16,2}".
				return String.Format( "{{{0},{1},{2}}}", SampleRate, BitDepth, Channels );
			}

			private SfSampleType est = SfSampleType.Wav16;
			private uint cSampleRate = 44100;
			private uint cChannels = 2;

			//////////////////////////////////////////////////////////////////////////
            // HELPER FUNCTIONS (2008-11-16)
            //
            public static uint BitsFromSampleType( SfSampleType est )
			{
				// Unpacked24 reports 32 bits, its container size, so BytesPerSample is 4 for it.
				// Any type not listed, Unknown included, gives 0.
				switch( est )
				{
				case SfSampleType.Wav8: case SfSampleType.Signed8:
					return 8 ;
				case SfSampleType.Wav16: case SfSampleType.Aif16: case SfSampleType.RightAligned16:
					return 16 ;
				case SfSampleType.Wav24: case SfSampleType.Aif24: case SfSampleType.RightAligned24:
					return 24 ;
				case SfSampleType.Wav32: case SfSampleType.Aif32: case SfSampleType.WavFloat: case SfSampleType.Unpacked24:
					return 32 ;
				case SfSampleType.WavDouble:
					return 64 ;
				default :
					return 0 ;
				}
			} // BitsFromSampleType

			/// <summary>
			/// Integer division by 8. Every depth in the table is a multiple of 8, so nothing is
			/// truncated.
			/// </summary>
			public static uint BytesFromSampleType( SfSampleType est ) { return( BitsFromSampleType( est ) / 8 ); }

			public static SfWfxTag WfxTagFromSampleType( SfSampleType est )
			{
				// Maps each listed sample type to its format tag. Types not listed return the zero
				// value of SfWfxTag.
				switch( est )
				{
				case SfSampleType.Wav8: case SfSampleType.Wav16: case SfSampleType.Wav24: case SfSampleType.Wav32 :
					return SfWfxTag.PCM ;
				case SfSampleType.Aif16: case SfSampleType.Aif24: case SfSampleType.Aif32 :
					return SfWfxTag.PCM_BIGENDIAN ;
				case SfSampleType.WavFloat: case SfSampleType.WavDouble: 
					return SfWfxTag.IEEE_FLOAT ;
				case SfSampleType.Unpacked24:
					return SfWfxTag.PCM24_UNPACKED ;
				case SfSampleType.Signed8:
					return SfWfxTag.PCM_SIGNED ;
				case SfSampleType.RightAligned16: case SfSampleType.RightAligned24:
					return SfWfxTag.PCM_RIGHT_ALIGNED ;
				default :
					return (SfWfxTag)0 ;
				}
			} // WfxTagFromSampleType

			/// <summary>
			/// PCM and IEEE_FLOAT are tested first; the other tags go through a second, separate
			/// chain. Any tag and depth pair without an entry falls through to Unknown, for example
			/// PCM with 12 bits.
			/// </summary>
			public static SfSampleType SampleTypeFromWfxTagAndBits( SfWfxTag uTag, uint cBitDepth )
			{
				if( uTag == SfWfxTag.PCM )
				{
					switch( cBitDepth )
					{
					case 8:  return SfSampleType.Wav8 ;
					case 16: return SfSampleType.Wav16 ;
					case 24: return SfSampleType.Wav24 ;
					case 32: return SfSampleType.Wav32 ;
					}
				}
				else if( uTag == SfWfxTag.IEEE_FLOAT )
				{
					switch( cBitDepth )
					{
					case 32: return SfSampleType.WavFloat ;
					case 64: return SfSampleType.WavDouble ;
					}
				}

				if( uTag == SfWfxTag.PCM_BIGENDIAN )
				{
					switch( cBitDepth )
					{
					// An 8-bit big-endian request returns Wav8, whose tag reads back as PCM rather
					// than PCM_BIGENDIAN.
					case 8: return SfSampleType.Wav8 ;
					case 16: return SfSampleType.Aif16 ;
					case 24: return SfSampleType.Aif24 ;
					case 32: return SfSampleType.Aif32 ;
					}
				}
				else if( uTag == SfWfxTag.PCM24_UNPACKED )
				{
					// 32 is accepted here because BitsFromSampleType reports 32 for Unpacked24, so
					// reapplying BitDepth keeps the type.
					if( cBitDepth == 24 || cBitDepth == 32 ) return SfSampleType.Unpacked24 ;
				}
				else if( uTag == SfWfxTag.PCM_SIGNED )
				{ 
					if( cBitDepth == 8 ) return SfSampleType.Signed8 ;
				}
				else if( uTag == SfWfxTag.PCM_RIGHT_ALIGNED )
				{ 
					if( cBitDepth == 16 ) return SfSampleType.RightAligned16 ;
					if( cBitDepth == 24 ) return SfSampleType.RightAligned24 ;
				}

				return SfSampleType.Unknown ;
			} // SampleTypeFromWfxTagAndBits

		} // class SfWaveFormat

		//////////////////////////////////////////////////////////////////////////
        // (2008-11-16)
        //
        [Guid("00000028-1008-11d9-9669-00C04F68BE44")]
        [ComVisible(true)]
        public class SfGenericPreset: ISfGenericPreset
		{
			/// <summary>
			/// Leaves every field null or false, so Size is 0 and both type flags are false.
			/// </summary>
			public SfGenericPreset() {}
			public SfGenericPreset( String name, Object owner ) { Name = name; Owner = owner; }
			public SfGenericPreset( String name, Object owner, byte [] bytes )
			{ Name = name ; Bytes = bytes; Owner = owner; }

			/// <summary>
			/// Name, Bytes and Owner are read from the source. The effect and renderer flags are
			/// recomputed by the Owner setter, not copied.
			/// </summary>
			public SfGenericPreset( ISfGenericPreset preset )
			{ Name = preset.Name ; Bytes = preset.Bytes; Owner = preset.Owner; }

			public String Name { get{ return szName; } set{ szName = value; } }
			public Object Tag { get{ return tag; } set{ tag = value; } }
			public Object Owner
			{
				get{ return owner; }
				set
				{
					// Every path through this setter assigns both flags. Null clears them both, an
					// effect sets only isEffect, and anything else sets isRender according to
					// whether the renderer cast succeeds.
					if( null == value )
					{
						isEffect = isRender = false;
					}
					else
					{
						try
						{
							// On a COM object this cast asks the object for the interface, and a
							// failure surfaces as InvalidCastException. The assignment only tests
							// the cast, because owner is overwritten below.
							owner = ( ISfGenericEffect )value;
							isEffect = true;
							isRender = false;
						}
						catch( InvalidCastException )
						{
							isEffect = false;
						}
					
						if( !isEffect )
						{
							try
							{
								// Tried only when the effect cast failed, so an object that
								// implements both interfaces counts as an effect only.
								owner = ( ISfRenderer )value;
								isRender = true;
							}
							catch( InvalidCastException )
							{
								isRender = false;
							}
						}
					}

					// Whichever cast succeeded, the stored owner is always the value exactly as
					// passed in.
					owner = value;
				}
			}
			public byte [] Bytes { get{ return abBlob; } set{ abBlob = value; } }
			/// <summary>
			/// Reports 0 when no blob is set, rather than throwing.
			/// </summary>
			public int Size { get{ return (( null != abBlob ) ? (abBlob.Length) : (0)); } }
			public Object Fields { get{ return null; } }
			public bool IsReadOnly { get{ return false; } }
			public bool IsFixedSize { get{ return false; } }
			/// <summary>
			/// Reflects the most recent Owner assignment; changing Owner reclassifies the preset.
			/// </summary>
			public bool IsEffectPreset { get{ return isEffect; } }
			public bool IsRenderTemplate { get{ return isRender; } }

			private String szName = null;
			private byte [] abBlob = null;
			private Object owner = null;
			private Object tag = null;
			private bool isEffect = false;
			private bool isRender = false;
		}

		//////////////////////////////////////////////////////////////////////////
        // (2008-11-16)
        //
        [ComVisible(true)]
        [Guid("10000010-1008-11d9-9669-00C04F68BE44")]
        public enum CloseOptions
		{
			/// <summary>
			/// The implicit values run from FailIfChanged = 0 to SaveChanges = 3.
			/// </summary>
			FailIfChanged,
			DiscardChanges,
			QuerySaveIfChanged,
			SaveChanges
		}

		//////////////////////////////////////////////////////////////////////////
        //
        // SfScrollToFlags (2008-11-16)
        //
        [ComVisible(true)]
        [Guid("10000015-1008-11d9-9669-00C04F68BE44")]
        [Flags]
        public enum DataWndScrollTo: int
		{
			// Go to the nearest spot.
			NoMove = 0,
			NearestEdge = 1,
			Nearest = 2,
			NearestQuarter = 3,

			// Center views at given pos
			LeftEdge   =  8, // 0~0% -- the old 'true'
			Leftish    =  9, // 33~ %
			LeftQuarter= 10, // 25~ %
			Center     = 11, // 50~ %
			RightQuarter=12, // 75~ %
			Rightish   = 13, // 66~ %
			RightEdge  = 14, // 100~%
		};

		//////////////////////////////////////////////////////////////////////////
        // (2008-11-16)
        //
        [Guid("10000009-1008-11d9-9669-00C04F68BE44")]
        [ComVisible(true)]
        [Flags]
        public enum DiscType: int
		{
			None = 0,
			/// <summary>
			/// Distinct bits that can be combined. Example: Audio|Data is 3, and a recordable disc
			/// with audio is 5.
			/// </summary>
			Audio = 1<<0,
			Data = 1<<1,
			Recordable = 1<<2,
			Eraseable = 1<<3,
		}

		//////////////////////////////////////////////////////////////////////////
        // (2008-11-16)
        //
        [Guid("10000012-1008-11d9-9669-00C04F68BE44")]
        [ComVisible(true)]
        public enum EffectOptions : int
		{
			/// <summary>
			/// The values 0 to 3 form one choice. ReturnPreset (bit 12) and WaitForDoneOrCancel
			/// (bit 15) do not overlap them, so OR-ing gives, for example, EffectOnly|ReturnPreset
			/// = 4097, and both parts can be recovered.
			/// </summary>
			DialogFirst = 0 ,
			EffectOnly = 1 ,
			DialogOnly = 2,
			PresetOnly = 3,
			ReturnPreset = 4096,
			WaitForDoneOrCancel = 32768
		}

		//////////////////////////////////////////////////////////////////////////
        // (2008-11-16)
        [Guid("B0398BC1-7BDD-47ad-A62A-02BD2A84417A")]
        public enum EngineType: int
		{
			/// <summary>
			/// The implicit values run from None = 0 to Assembly = 4.
			/// </summary>
			None,
			CSharp,
			JScript,
			VBScript,
			Assembly
		}

		//////////////////////////////////////////////////////////////////////////
        //
        // IScriptableSoundForge
        //
        [ComVisible(true)]
        [Guid("00008889-1008-11d9-9669-00C04F68BE44")]
        [InterfaceType( ComInterfaceType.InterfaceIsDual ) ]
		public interface IScriptableSoundForge
		{
			/// <summary>
			/// A dual interface can be called through its vtable or late-bound through IDispatch,
			/// which is the path script engines use.
			/// </summary>
			IScriptableApp Application { get; }

			String GetErrorString( [MarshalAs( UnmanagedType.Error )] UInt32 hr );

			ISfDropList DropList{ get; }

			SfWaveFormat SfWaveFormat(
				UInt32   cSampleRate,
				SfWfxTag uTag,
				UInt32   cBits,
				UInt32   cChannels);
		}

		//////////////////////////////////////////////////////////////////////////
        //
        // IScriptableApp
        //
        [ComVisible(true)]
        [Guid("00008888-1008-11d9-9669-00C04F68BE44")]
        [InterfaceType( ComInterfaceType.InterfaceIsDual ) ]
		public interface IScriptableApp
		{
			/////////////////////////////////////////////////////////
			// Application Level Methods
			void OutputText( String psz );
			void ShowPane( int idPane );
			void SetStatusText( String psz );
			void SetStatusField( int iField, String psz );
			SfRectangle WindowRect { get; }
			void RedrawWindows( bool fInvalidate );
			/// <summary>
			/// An IWin32Window can be passed as the owner of a Windows Forms dialog, so the dialog
			/// is parented to the application window.
			/// </summary>
			System.Windows.Forms.IWin32Window Win32Window { get; }
		
			/////////////////////////////////////////////////////////
			// Document Level Methods
			ISfFileHost NewFile( SfWaveFormat wfx, bool fNoWindow );
			SfWaveFormat NewFileDefault { get; set; }
			ISfFileHost OpenFile( String pszFileName, bool fReadOnly, bool fNoWindow );
			ISfFileHost FindFile( String pszFileName );
			ISfFileHostList Files{ get; }
			ISfFileHost CurrentFile{ get; }

			ISfDataWndList DataWindows{ get; }
			ISfDataWnd	ActiveWindow{ get; }
			ISfDataWnd NewWindow( String pszTitle );
			ISfDataWnd OpenWindow( String pszFileName, bool fReadOnly );
			ISfDataWnd FindWindowOfFilename( String pszFileName );

			/////////////////////////////////////////////////////////
			// Menu Level Methods for Jscript 
			SfStatus DoMenuAndWait(
				String pszCmdName,
				bool fUseDefaultArguments );
			SfStatus DoMenu(
				String pszCmdName,
				bool fUseDefaultArguments );
		
			/////////////////////////////////////////////////////////
			// Processing Plugin Support
			ISfEffectList Effects{ get; }
			ISfGenericEffect FindEffect( String strNameOrGuid );

			ISfGenericPreset DoEffect(
				String strNameOrGuid,
				Object pPresetNameOrData,
				EffectOptions opt );
			SfStatus WaitForDoneOrCancel();
			/// <summary>
			/// The delegate is marshalled as a native function pointer. The caller must keep the
			/// delegate referenced for as long as native code may call it, or the garbage collector
			/// can free it.
			/// </summary>
			SfStatus WaitWithProgress(
				[MarshalAs( UnmanagedType.FunctionPtr )] SfProgressCallback pfn );
			UInt32 ModalPump( IntPtr hwnd, bool fAllowFrameResize );
			void Wait( uint msToWait, bool fModal );

			/////////////////////////////////////////////////////////
			// Rendering
			ISfRendererList Renderers{ get; }
			ISfRenderer FindRenderer( String strNameOrGuid, String strExtension );

			ISfGenericPreset Render(
				String strRenderFilename,
				String strNameGuidOrExtension,
				Object vTemplate,
				RenderOptions opt );

			/////////////////////////////////////////////////////////
			// CD Stuff
			ISfCDDriveList CDDrives{ get; }
			ISfCDDrive FindCDDrive( String strDriveLetter );

			/////////////////////////////////////////////////////////
			// Multi-file actions
			void SaveAll( SaveOptions opt );
			void CloseAll( CloseOptions opt );
			void Exit( CloseOptions opt );
		}

		//////////////////////////////////////////////////////////////////////////
        //
        // ISfCDDriveList
        //
        [Guid("00000018-1008-11d9-9669-00C04F68BE44")]
        [ComVisible(true)]
        [InterfaceType( ComInterfaceType.InterfaceIsDual ) ]
		public interface ISfCDDriveList : System.Collections.IEnumerable
		{
			/// <summary>
			/// DISPID 0 is DISPID_VALUE, so late-bound callers reach this indexer as the default
			/// member, as in list(i). The same layout is used by the other list interfaces below.
			/// </summary>
			[DispId( 0 )]
			ISfCDDrive this[int index] { get; }
			[DispId( 1 )]
			int Count{ get; }

			/// <summary>
			/// DISPID -4 is DISPID_NEWENUM, the member that script for-each constructs ask for to
			/// get an enumerator.
			/// </summary>
			[DispId( -4 )]
			IEnumVARIANT _NewEnum{ get; }
		}

		//////////////////////////////////////////////////////////////////////////
        //
        // ISfCDDrive
        //
        [Guid("00000019-1008-11d9-9669-00C04F68BE44")]
        [ComVisible(true)]
        [InterfaceType( ComInterfaceType.InterfaceIsDual ) ]
		public interface ISfCDDrive
		{
			String Letter { get; }
			DiscType DiscType { get; }
			ISfCDDiscTOC DiscTOC { get; }
			SfAudioMarkerList Tracks { get; }
		
			// actions
			ISfFileHost ExtractAudio(
				String pszTitle,
				long ccStart, long ccLength,
				UInt32 uSpeed );
			void Eject( bool fOpenTray );
			UInt32 DiscID { get; }
		} // ISfCDDrive
	
		//////////////////////////////////////////////////////////////////////////
        //
        // ISfCDDiscTOC
        //
        [Guid("00000017-1008-11d9-9669-00C04F68BE44")]
        [ComVisible(true)]
        [InterfaceType( ComInterfaceType.InterfaceIsDual ) ]
		public interface ISfCDDiscTOC
		{
			SfCDDiscTrack this[int index] { get; }

			UInt32 TrackCount { get; }
			long Length { get; }
			UInt32 DiscID { get; }
			bool HasData { get; }
			bool HasAudio { get; }

			UInt32 FirstTrackIndex { get; }
			UInt32 LastTrackIndex { get; }
			UInt32 LeadOut { get; }

			String UPCCode { get; }

			SfAudioMarkerList MarkerList();
		} // ISfCDDiscTOC

		//////////////////////////////////////////////////////////////////////////
        //
        // ISfDataWndList
        //
        [Guid("00000002-1008-11d9-9669-00C04F68BE44")]
        [ComVisible(true)]
        [InterfaceType( ComInterfaceType.InterfaceIsDual ) ]
		public interface ISfDataWndList : System.Collections.IEnumerable
		{
			/// <summary>
			/// The DISPID layout matches ISfCDDriveList: 0 is the default indexer, 1 is Count and
			/// -4 is the enumerator.
			/// </summary>
			[DispId( 0 )]
			ISfDataWnd this[int index] { get; }
			[DispId( 1 )]
			int Count{ get; }

			[DispId( -4 )]
			IEnumVARIANT _NewEnum{ get; }
		}

		//////////////////////////////////////////////////////////////////////////
        // ISfDataWnd
        //
        [Guid("00000011-1008-11d9-9669-00C04F68BE44")]
        [ComVisible(true)]
        [InterfaceType( ComInterfaceType.InterfaceIsDual ) ]
		public interface ISfDataWnd
		{
			String Title { get; set; }
			
			ISfFileHost File { get; }

			bool Active { get; set; }

			/// <summary>
			/// EditRegion and Selection have their DISPIDs pinned to 10 and 11; the other members
			/// get IDs assigned by the interop layer.
			/// </summary>
			[DispId( 10 )]
			SfAudioSelection EditRegion { get; }

			[DispId( 11 )]
			SfAudioSelection Selection{ get; set; }
			long Cursor{ get; set; }
			long SelectionLength{ get; set;}
			
			Object Tag{ get; set; }

			long ViewStart { get; }
			long ViewLength { get; }
			int ViewPixels { get; }

			SfRectangle WindowRect { get; }
			System.Windows.Forms.IWin32Window Win32Window { get; }

			void ForwardKey( System.Windows.Forms.Keys eKey);
			void ScrollViewTo(
				long ccPos, DataWndScrollTo eTo );
			void SetCursorAndScroll(
				long ccPos, DataWndScrollTo eTo );
			void SetSelectionAndScroll(
				long ccCursor, long ccLength,
				DataWndScrollTo eTo );

			double Zoom{ get; set; }
			void ZoomToShow( long ccStart, long ccLength );

			void RedrawWindow( bool fInvalidate );

			ISfPositionFormatter Formatter { get; }
		} // ISfDataWnd

		//////////////////////////////////////////////////////////////////////////
		// ISfDropList
		//
		[Guid("00000001-1008-11d9-9669-00C04F68BE44")]
		[ComVisible(true)]
		[InterfaceType( ComInterfaceType.InterfaceIsDual ) ]
		public interface ISfDropList : System.Collections.IEnumerable
		{
			/// <summary>
			/// Items come back as plain Object, unlike the other list interfaces, which return
			/// typed elements.
			/// </summary>
			[DispId( 0 )]
			Object this[int index] { get; }
			[DispId( 1 )]
			int Count{ get; }

			[DispId( -4 )]
			IEnumVARIANT _NewEnum{ get; }
		}

		//////////////////////////////////////////////////////////////////////////
        //
        // ISfEffectList
        //
        [Guid("00000012-1008-11d9-9669-00C04F68BE44")]
        [ComVisible(true)]
        [InterfaceType( ComInterfaceType.InterfaceIsDual ) ]
		public interface ISfEffectList : System.Collections.IEnumerable
		{
			/// <summary>
			/// The DISPID layout matches the other list interfaces.
			/// </summary>
			[DispId( 0 )]
			ISfGenericEffect this[int index] { get; }
			[DispId( 1 )]
			int Count{ get; }

			[DispId( -4 )]
			IEnumVARIANT _NewEnum{ get; }
		}

		//////////////////////////////////////////////////////////////////////////
        //
        // IEnumVARIANT
        //
        [Guid("00020404-0000-0000-C000-000000000046")]
        [ComVisible(true)]
        [InterfaceType( ComInterfaceType.InterfaceIsIUnknown ) ]
		public interface IEnumVARIANT
		{
			/// <summary>
			/// The interface ID above is the system IEnumVARIANT one. Under default signature
			/// mapping, the UInt32 return becomes a trailing [out, retval] pointer, so the native
			/// shape is Next(celt, VARIANT*, ULONG*) and one Object comes back through rgvar.
			/// </summary>
			UInt32 Next( UInt32 celt, out Object rgvar);
			void Skip( UInt32 celt );
			void Reset();
			IEnumVARIANT Clone();
		}

		//////////////////////////////////////////////////////////////////////////
        //
        // Summary Info (2005-09-09)
        //
        [ComVisible(true)]
		public class SfSummaryInfo: ISfFileSummaryInfo, System.Collections.IEnumerable
		{
			//////////////////////////////////////////////////////////////////////////
            //
            // FourCCs of the summary info fields
            //
            public enum FourCC: uint
			{
				/// <summary>
				/// Each code packs four ASCII bytes with the first character in the low byte.
				/// Example: IART is 0x49 | 0x41&lt;&lt;8 | 0x52&lt;&lt;16 | 0x54&lt;&lt;24 =
				/// 0x54524149.
				/// </summary>
				IARL = ((uint)(byte)('I') << 0) | ((uint)(byte)('A') << 8) | ((uint)(byte)('R') << 16) | ((uint)(byte)('L') << 24),
				IART = ((uint)(byte)('I') << 0) | ((uint)(byte)('A') << 8) | ((uint)(byte)('R') << 16) | ((uint)(byte)('T') << 24),
				ISRC = ((uint)(byte)('I') << 0) | ((uint)(byte)('S') << 8) | ((uint)(byte)('R') << 16) | ((uint)(byte)('C') << 24),
				ICMS = ((uint)(byte)('I') << 0) | ((uint)(byte)('C') << 8) | ((uint)(byte)('M') << 16) | ((uint)(byte)('S') << 24),
				ICMT = ((uint)(byte)('I') << 0) | ((uint)(byte)('C') << 8) | ((uint)(byte)('M') << 16) | ((uint)(byte)('T') << 24),
				ICOP = ((uint)(byte)('I') << 0) | ((uint)(byte)('C') << 8) | ((uint)(byte)('O') << 16) | ((uint)(byte)('P') << 24),
				ICRD = ((uint)(byte)('I') << 0) | ((uint)(byte)('C') << 8) | ((uint)(byte)('R') << 16) | ((uint)(byte)('D') << 24),
				ICRP = ((uint)(byte)('I') << 0) | ((uint)(byte)('C') << 8) | ((uint)(byte)('R') << 16) | ((uint)(byte)('P') << 24),
				IDIM = ((uint)(byte)('I') << 0) | ((uint)(byte)('D') << 8) | ((uint)(byte)('I') << 16) | ((uint)(byte)('M') << 24),
				IDPI = ((uint)(byte)('I') << 0) | ((uint)(byte)('D') << 8) | ((uint)(byte)('P') << 16) | ((uint)(byte)('I') << 24),
				IENG = ((uint)(byte)('I') << 0) | ((uint)(byte)('E') << 8) | ((uint)(byte)('N') << 16) | ((uint)(byte)('G') << 24),
				IGNR = ((uint)(byte)('I') << 0) | ((uint)(byte)('G') << 8) | ((uint)(byte)('N') << 16) | ((uint)(byte)('R') << 24),
				IKEY = ((uint)(byte)('I') << 0) | ((uint)(byte)('K') << 8) | ((uint)(byte)('E') << 16) | ((uint)(byte)('Y') << 24),
				ILGT = ((uint)(byte)('I') << 0) | ((uint)(byte)('L') << 8) | ((uint)(byte)('G') << 16) | ((uint)(byte)('T') << 24),
				LOCA = ((uint)(byte)('L') << 0) | ((uint)(byte)('O') << 8) | ((uint)(byte)('C') << 16) | ((uint)(byte)('A') << 24),
				IMED = ((uint)(byte)('I') << 0) | ((uint)(byte)('M') << 8) | ((uint)(byte)('E') << 16) | ((uint)(byte)('D') << 24),
				TORG = ((uint)(byte)('T') << 0) | ((uint)(byte)('O') << 8) | ((uint)(byte)('R') << 16) | ((uint)(byte)('G') << 24),
				IPLT = ((uint)(byte)('I') << 0) | ((uint)(byte)('P') << 8) | ((uint)(byte)('L') << 16) | ((uint)(byte)('T') << 24),
				IPRD = ((uint)(byte)('I') << 0) | ((uint)(byte)('P') << 8) | ((uint)(byte)('R') << 16) | ((uint)(byte)('D') << 24),
				ISBJ = ((uint)(byte)('I') << 0) | ((uint)(byte)('S') << 8) | ((uint)(byte)('B') << 16) | ((uint)(byte)('J') << 24),
				ISFT = ((uint)(byte)('I') << 0) | ((uint)(byte)('S') << 8) | ((uint)(byte)('F') << 16) | ((uint)(byte)('T') << 24),
				ISHP = ((uint)(byte)('I') << 0) | ((uint)(byte)('S') << 8) | ((uint)(byte)('H') << 16) | ((uint)(byte)('P') << 24),
				ISRF = ((uint)(byte)('I') << 0) | ((uint)(byte)('S') << 8) | ((uint)(byte)('R') << 16) | ((uint)(byte)('F') << 24),
				ITCH = ((uint)(byte)('I') << 0) | ((uint)(byte)('T') << 8) | ((uint)(byte)('C') << 16) | ((uint)(byte)('H') << 24),
				DISP = ((uint)(byte)('D') << 0) | ((uint)(byte)('I') << 8) | ((uint)(byte)('S') << 16) | ((uint)(byte)('P') << 24),
				TLEN = ((uint)(byte)('T') << 0) | ((uint)(byte)('L') << 8) | ((uint)(byte)('E') << 16) | ((uint)(byte)('N') << 24),
				INAM = ((uint)(byte)('I') << 0) | ((uint)(byte)('N') << 8) | ((uint)(byte)('A') << 16) | ((uint)(byte)('M') << 24),
				TRCK = ((uint)(byte)('T') << 0) | ((uint)(byte)('R') << 8) | ((uint)(byte)('C') << 16) | ((uint)(byte)('K') << 24),
				TURL = ((uint)(byte)('T') << 0) | ((uint)(byte)('U') << 8) | ((uint)(byte)('R') << 16) | ((uint)(byte)('L') << 24),
				TVER = ((uint)(byte)('T') << 0) | ((uint)(byte)('V') << 8) | ((uint)(byte)('E') << 16) | ((uint)(byte)('R') << 24),
			} // fours!!

			/// <summary>
			/// The indexer's uint parameter means every key is a boxed uint. Looking a value up
			/// with a boxed FourCC enum value instead would not match, because Hashtable compares
			/// keys with Equals.
			/// </summary>
			private System.Collections.Hashtable list = new System.Collections.Hashtable();		

			// has-a collection of FourCCs
			public String this[uint fcc]
			{
				get
				{
					// A missing code returns null rather than throwing.
					return ( String ) list[ fcc ];
				}
				set
				{
					// Assigning null removes the entry, so an absent field and a null field read
					// the same, and Count includes only the fields that are set.
					if( null==value )
						list.Remove( fcc );
					else
						list[ fcc ]=value;
				}
			} // indexed Item getter

			public int Count
			{
				get
				{
					return list.Count;
				}
			} // Count getter

			////////////////////////////////////////////////////
			// IEnumerable implementation
			//
			public IEnumerator GetEnumerator()
			{
				// Enumerates the uint codes, not the text, in the Hashtable's unspecified order.
				return list.Keys.GetEnumerator();
			} // GetEnumerator
			public IEnumVARIANT _NewEnum
			{
				get
				{
					// The Hashtable keys' enumerator is no IEnumVARIANT, so it is wrapped in one.
					return new SfEnumVARIANT( this );
				}
			} // _NewEnum getter

			////////////////////////////////////////////////////
			// add in interface impl.
			public void SetFrom( ISfFileSummaryInfo pFrom )
			{
				// clear old stuff
				list.Clear();

				// read all fields into this list
				foreach( uint fcc in pFrom )
				{
					// The write goes straight to the table rather than through the indexer, so a
					// null value from pFrom is kept as an entry instead of removing one.
					list[ fcc ] = pFrom[ fcc ];
				} // foreach
			} // SetFrom

			public void Clear() { list.Clear(); }

			/////////////////////////////////////////////////////
			// these udl things are all standard fieldnames
			/////////////////////////////////////////////////////
			public String Artist
			{
				// Each named property reads and writes one code through the uint indexer, so it
				// returns null when the field is absent and removes the field when set to null.
				get{ return this[ (uint)FourCC.IART ]; }
				set{ this[ (uint)FourCC.IART ]=value; }
			}
			public String Album
			{
				get{ return this[ (uint)FourCC.ISRC ]; }
				set{ this[ (uint)FourCC.ISRC ]=value; }
			}
			public String TrackNo
			{
				get{ return this[ (uint)FourCC.TRCK ]; }
				set{ this[ (uint)FourCC.TRCK ]=value; }
			}
			public String Title
			{
				get{ return this[ (uint)FourCC.INAM ]; }
				set{ this[ (uint)FourCC.INAM ]=value; }
			}
			public String Genre
			{
				get{ return this[ (uint)FourCC.IGNR ]; }
				set{ this[ (uint)FourCC.IGNR ]=value; }
			}
			public String Subject
			{
				get{ return this[ (uint)FourCC.ISBJ ]; }
				set{ this[ (uint)FourCC.ISBJ ]=value; }
			}
			public String Engineer
			{
				get{ return this[ (uint)FourCC.IENG ]; }
				set{ this[ (uint)FourCC.IENG ]=value; }
			}
			public String Copyright
			{
				get{ return this[ (uint)FourCC.ICOP ]; }
				set{ this[ (uint)FourCC.ICOP ]=value; }
			}
			public String CreationDate
			{
				get{ return this[ (uint)FourCC.ICRD ]; }
				set{ this[ (uint)FourCC.ICRD ]=value; }
			}
			public String Comments
			{
				get{ return this[ (uint)FourCC.ICMT ]; }
				set{ this[ (uint)FourCC.ICMT ]=value; }
			}
			public String Keywords
			{
				get{ return this[ (uint)FourCC.IKEY ]; }
				set{ this[ (uint)FourCC.IKEY ]=value; }
			}
			public String Location
			{
				get{ return this[ (uint)FourCC.LOCA ]; }
				set{ this[ (uint)FourCC.LOCA ]=value; }
			}
			public String WebPage
			{
				// Codes with no named property, such as IARL or ICMS, remain reachable only
				// through the uint indexer with a cast FourCC value.
				get{ return this[ (uint)FourCC.TURL ]; }
				set{ this[ (uint)FourCC.TURL ]=value; }
			}
		} // SfSummaryInfo

} // SoundForge
