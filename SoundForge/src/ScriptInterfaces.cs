/*
 * Defines the dual COM interfaces through which scripts drive the editor. ISfFileHost represents
 * an open file and covers its audio edits, markers, summary text, undo and saving. Alongside it
 * sit read-only indexed lists of files, presets and renderers, a position formatter, and effect
 * and renderer descriptions that hand out presets. The lists use DispId 0 as the default member
 * and DispId -4 as the enumerator, so late-bound script code can index them and loop over them.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace SoundForge
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    [Guid("00000010-1008-11d9-9669-00C04F68BE44")]
    public interface ISfFileHost
    {
        string Filename { get; }
        ISfDataWnd Window { get; }
        bool IsCurrent { get; set; }
        bool IsModified { get; }
        bool IsUntitled { get; }
        bool IsReadOnly { get; }
        bool IsVideo { get; }
        bool IsBusy { get; }
        bool IsZombie { get; }
        SfStatus WaitForDoneOrCancel();
        /// <summary>
        /// WaitWithProgress passes the delegate to native code as a raw function pointer. The
        /// runtime keeps the delegate alive only during the call, so the caller must hold its own
        /// reference if it may be invoked afterward.
        /// </summary>
        SfStatus WaitWithProgress([MarshalAs(UnmanagedType.FunctionPtr)] SfProgressCallback pfn);
        void CancelProcessing();
        long Length { get; }
        object Tag { get; set; }
        uint SampleRate { get; }
        uint Channels { get; }
        SfSampleType SampleType { get; }
        SfWaveFormat DataFormat { get; }
        ISfRenderer SaveFormat { get; }
        /// <summary>
        /// PositionToSeconds and SecondsToPosition convert in opposite directions. Because a
        /// position is a whole long, a round trip from seconds to position and back can drop
        /// fractions.
        /// </summary>
        double PositionToSeconds(long ccPos);
        long SecondsToPosition(double sec);
        ISfFileSummaryInfo Summary { get; set; }
        int SummaryCount { get; }
        /// <summary>
        /// GetSummaryItem and SetSummaryItem address one summary field by a uint key, the same key
        /// type the ISfFileSummaryInfo indexer uses.
        /// </summary>
        string GetSummaryItem(uint fcc);
        string SetSummaryItem(uint fcc, string strValue);
        SfAudioMarkerList Markers { get; }
        int MarkerCount { get; }
        SfAudioMarker GetMarker(int index);
        /// <summary>
        /// NewMarker and FindMarker return an int index of the kind GetMarker and SetMarker accept,
        /// while DeleteMarkers takes a starting index and a count.
        /// </summary>
        SfAudioMarker SetMarker(int index, SfAudioMarker rgn, SfAudioMarker.SetMarkerFlags flags);
        int FindMarker(SfAudioMarker rgn);
        int NewMarker(SfAudioMarker rgn);
        void DeleteMarkers(int ixStart, int cMarkers);
        ISfPositionFormatter Formatter { get; }

        /// <summary>
        /// Explicit DispIds 10 to 16 pin these members' dispatch ids for late-bound callers.
        /// Members without one get ids from their position, so adding or reordering members can
        /// change those ids but not these.
        /// </summary>
        [DispId(10)]
        ISfGenericPreset DoEffect(string strEffectNameOrGUID, object vPresetNameOrData, SfAudioSelection asel, EffectOptions opt);

        [DispId(11)]
        ISfGenericPreset RenderAs(string strFilename, string strFormatNameorGUID, object vTemplateNameOrData, SfAudioSelection asel, RenderOptions opt);

        [DispId(12)]
        void MuteAudio(SfAudioSelection asel);

        [DispId(13)]
        void OverwriteAudio(long ccDst, uint fuChanMaskDst, ISfFileHost fileSrc, SfAudioSelection aselSrc);

        [DispId(14)]
        void ReplaceAudio(SfAudioSelection aselDst, ISfFileHost fileSrc, SfAudioSelection aselSrc);

        [DispId(15)]
        void MixAudio(SfAudioSelection aselDst, double dGainDst, double dGainSrc, ISfFileHost fileSrc, SfAudioSelection aselSrc);

        /// <summary>
        /// These three take a start and a length as long positions rather than an SfAudioSelection.
        /// </summary>
        void DeleteAudio(long ccStart, long ccLength);
        void InsertSilence(long ccStart, long ccLength);
        void CropAudio(long ccStart, long ccLength);

        [DispId(16)]
        ISfFileHost NewFile(SfAudioSelection asel);

        bool UndosAreEnabled { get; set; }
        /// <summary>
        /// The int returned by BeginUndo identifies the undo step that EndUndo closes, so the two
        /// calls must pass the same id.
        /// </summary>
        int BeginUndo(string strLabel);
        void EndUndo(int idUndo, bool fDiscardChanges);
        void SaveAs(string strFilename, string strFormatNameorGUID, object vTemplateNameOrData, RenderOptions opt);
        void Save(SaveOptions opt);
        void Close(CloseOptions opt);
    }

    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("00000003-1008-11d9-9669-00C04F68BE44")]
    public interface ISfFileHostList : IEnumerable
    {
        /// <summary>
        /// DispId 0 makes the indexer the default member, so scripts can write list(i) without
        /// naming it.
        /// </summary>
        [DispId(0)]
        ISfFileHost this[int index] { get; }

        [DispId(1)]
        int Count { get; }

        /// <summary>
        /// DispId -4 is the standard enumerator id that lets scripting loops walk the list through
        /// IEnumVARIANT.
        /// </summary>
        [DispId(-4)]
        IEnumVARIANT _NewEnum { get; }
    }

    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    [Guid("00000006-1008-11d9-9669-00C04F68BE44")]
    public interface ISfFileSummaryInfo : IEnumerable
    {
        /// <summary>
        /// Unlike the other collections, this indexer has a setter and is keyed by a uint rather
        /// than an int.
        /// </summary>
        [DispId(0)]
        string this[uint fcc] { get; set; }

        [DispId(1)]
        int Count { get; }

        [DispId(-4)]
        IEnumVARIANT _NewEnum { get; }

        string Artist { get; set; }
        string Album { get; set; }
        string TrackNo { get; set; }
        string Title { get; set; }
        string Genre { get; set; }
        string Subject { get; set; }
        string Engineer { get; set; }
        string Copyright { get; set; }
        string CreationDate { get; set; }
        string Comments { get; set; }
        string Keywords { get; set; }
        string Location { get; set; }
        string WebPage { get; set; }
    }

    [ComVisible(true)]
    [Guid("00000014-1008-11d9-9669-00C04F68BE44")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISfGenericEffect
    {
        string Name { get; }
        string Guid { get; }
        object Tag { get; set; }
        bool IsBuiltIn { get; }
        bool IsUpsell { get; }
        bool IsDirectX { get; }
        bool IsVST { get; }
        bool IsAutomatable { get; }
        bool IsChain { get; }
        bool HasSettings { get; }
        bool HasDialog { get; }
        ISfPresetList Presets { get; }
        /// <summary>
        /// Preset lookups take object parameters so late-bound scripts can pass values of different
        /// types. ChoosePreset takes a native window handle as an IntPtr.
        /// </summary>
        ISfGenericPreset GetPreset(object szPresetNameOrIndex);
        ISfGenericPreset ChoosePreset(IntPtr hwnd, object vInitialNameOrData);
    }

    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("00000008-1008-11d9-9669-00C04F68BE44")]
    public interface ISfGenericPreset
    {
        [DispId(0)]
        string Name { get; set; }

        [DispId(1)]
        int Size { get; }

        object Tag { get; set; }
        byte[] Bytes { get; set; }
        object Fields { get; }
        bool IsReadOnly { get; }
        bool IsFixedSize { get; }
        bool IsEffectPreset { get; }
        bool IsRenderTemplate { get; }
        object Owner { get; set; }
    }

    [Guid("00000007-1008-11d9-9669-00C04F68BE44")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISfPositionFormatter
    {
        uint SampleRate { get; set; }
        double FrameRate { get; set; }
        double MusicTempo { get; set; }
        ushort MusicBeatsPerMeasure { get; set; }
        ushort MusicBeatValue { get; set; }
        uint MusicTicksPerBeat { get; set; }
        double PositionToTime(long ccPos);
        long TimeToPosition(double sec);
        PositionFormatType Default { get; set; }
        string Format(long ccPos);
        string Format(PositionFormatType eFormat, long ccPos);
        string Format(PositionFormatType eFormat, long ccPos, bool fTruncate);
        long ParsePosition(string strPos);
        long ParsePosition(string strPos, PositionFormatType eFormat);
        double ParseTime(string strPos);
        double ParseTime(string strTime, PositionFormatType eFormat);
    }

    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("00000013-1008-11d9-9669-00C04F68BE44")]
    public interface ISfPresetList : IEnumerable
    {
        /// <summary>
        /// Unlike the file and renderer lists, this list has no Count member, so its size is found
        /// by enumerating it.
        /// </summary>
        [DispId(0)]
        ISfGenericPreset this[int index] { get; }

        [DispId(-4)]
        IEnumVARIANT _NewEnum { get; }
    }

    [Guid("00000016-1008-11d9-9669-00C04F68BE44")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISfRenderer
    {
        string Name { get; }
        string Extension { get; }
        string Guid { get; }
        object Tag { get; set; }
        bool IsUpsell { get; }
        ISfPresetList Templates { get; }
        ISfGenericPreset GetTemplate(object vPresetNameOrIndex);
        ISfGenericPreset ChooseTemplate(IntPtr hwnd, object vInitialNameOrData);
    }

    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    [Guid("00000015-1008-11d9-9669-00C04F68BE44")]
    public interface ISfRendererList : IEnumerable
    {
        [DispId(0)]
        ISfRenderer this[int index] { get; }

        [DispId(1)]
        int Count { get; }

        [DispId(-4)]
        IEnumVARIANT _NewEnum { get; }
    }

    /// <summary>
    /// Declared as IUnknown-only rather than dual, so it can be called through early-bound COM but
    /// not through IDispatch.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    [Guid("458AB8A2-A1EA-4d7b-8EBE-DEE5D3D9442C")]
    public interface IWin32Window
    {
        IntPtr Handle { get; }
    }

    [ComVisible(true)]
    public delegate int SfProgressCallback(double dPercentComplete, [MarshalAs(UnmanagedType.LPWStr)] string strTask);

    /// <summary>
    /// Nine uint fields with sequential layout marshal to 36 bytes in declaration order, so
    /// reordering them changes the layout that native code reads.
    /// </summary>
    [ComVisible(true)]
    [Guid("11000002-1008-11d9-9669-00C04F68BE44")]
    public struct SfCDDiscTrack
    {
        public uint PrerollStartFrame;
        public uint StartFrame;
        public uint LengthInFrames;
        public uint SessionNumber;
        public uint TrackNumber;
        public uint OptionFlags;
        public uint DataFlags;
        public uint BytesPerFrame;
        public uint IndexCount;
    }
}
