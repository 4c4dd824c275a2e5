/*
 * Declares the integer codes that scripts and the host exchange for marker kinds, position display
 * formats, render and save options, sample layouts, operation status and wave format tags. Each
 * enum carries a fixed Guid so COM clients see one stable type identity, and the numeric values
 * themselves are the contract, so they must not be renumbered.
 */
using System;
using System.Runtime.InteropServices;

namespace SoundForge
{
    [Guid("10000002-1008-11d9-9669-00C04F68BE44")]
    public enum MarkerType : int
    {
        Marker = 0,
        Region = 1,
        CDIndex = 2,
        CDTrack = 3,
        CommandMarker = 4,
        CommandRegion = 5,
    }

    [Guid("10000007-1008-11d9-9669-00C04F68BE44")]
    public enum PositionFormatType : int
    {
        UseDefault = -1,
        Samples = 0,
        Time = 1,
        Seconds = 2,
        TimeAndFrames = 3,
        AbsoluteFrames = 4,
        MeasuresAndBeats = 5,
        SmpteNonDrop = 6,
        Smpte30 = 7,
        SmpteDrop = 8,
        SmpteEBU = 9,
        SmpteFilmSync = 10,
        Nanotime = 11,
        Microseconds = 12,
        FeetAndFrames16mm = 15,
        FeetAndFrames35mm = 16,
        AudioCDTime = 17,
        SmpteFilmSyncIVTC = 18,
        /// <summary>
        /// HMS through HMSF75 reuse values from the names above, so HMSF25 and SmpteEBU are both 9.
        /// ToString on such a value may print either name, and a switch cannot list both as
        /// separate cases.
        /// </summary>
        HMS = 1,
        HMSF = 3,
        Frames = 4,
        Music = 5,
        HMSF29 = 6,
        HMSF30 = 7,
        HMSF25 = 9,
        HMSF24 = 10,
        HMSF23 = 18,
        HMSF75 = 17,
    }

    [ComVisible(true)]
    [Guid("10000013-1008-11d9-9669-00C04F68BE44")]
    public enum RenderOptions : int
    {
        /// <summary>
        /// Values 0 to 3 pick a single mode and are not bits. The higher values are single bits
        /// meant to be ORed onto that mode, so RenderOnly | AndClose is 257.
        /// </summary>
        DialogFirst = 0,
        RenderOnly = 1,
        DialogOnly = 2,
        PresetOnly = 3,
        AndClose = 256,
        Reopen = 512,
        OverwriteExisting = 1024,
        FailIfExisting = 2048,
        ReturnTemplate = 4096,
        AllowUnlockDialog = 8192,
        WaitForDoneOrCancel = 32768,
    }

    [ComVisible(true)]
    [Guid("10000011-1008-11d9-9669-00C04F68BE44")]
    [Flags]
    public enum SaveOptions : int
    {
        FailIfNoFilename = 4096,
        PromptIfNoFilename = 8192,
        /// <summary>
        /// AlwaysPromptForFilename is 12288, which is both lower bits set, so a HasFlag test for
        /// FailIfNoFilename or PromptIfNoFilename is also true for it. Likewise PromptIfBusy is
        /// FailIfBusy plus WaitForDoneOrCancel.
        /// </summary>
        AlwaysPromptForFilename = 12288,
        FailIfBusy = 16384,
        WaitForDoneOrCancel = 32768,
        PromptIfBusy = 49152,
    }

    [ComVisible(true)]
    [Guid("10000003-1008-11d9-9669-00C04F68BE44")]
    public enum SfSampleType : uint
    {
        Unknown = 0u,
        Wav8 = 16u,
        Wav16 = 17u,
        Wav24 = 18u,
        Wav32 = 19u,
        WavFloat = 32u,
        WavDouble = 33u,
        Unpacked24 = 48u,
        Signed8 = 49u,
        Aif16 = 64u,
        Aif24 = 65u,
        Aif32 = 66u,
        RightAligned16 = 128u,
        RightAligned24 = 129u,
    }

    [Guid("10000014-1008-11d9-9669-00C04F68BE44")]
    [ComVisible(true)]
    public enum SfStatus : int
    {
        /// <summary>
        /// Both failure codes are negative and Cancel is positive, so only Success is zero.
        /// </summary>
        Fail = -2,
        NotAvailable = -1,
        Success = 0,
        Cancel = 1,
    }

    [Guid("10000004-1008-11d9-9669-00C04F68BE44")]
    [ComVisible(true)]
    public enum SfWfxTag : ushort
    {
        /// <summary>
        /// PCM and IEEE_FLOAT match the standard WAVEFORMATEX tag numbers, and all values fit the
        /// ushort base type.
        /// </summary>
        PCM = 1,
        IEEE_FLOAT = 3,
        PCM24_UNPACKED = 65024,
        PCM_SIGNED = 65025,
        PCM_BIGENDIAN = 65026,
        PCM_RIGHT_ALIGNED = 65027,
    }
}
