// Stand-in for Windows' Microsoft.Deployment.Compression (the common types of the cabinet.dll
// wrapper) on this Linux/Mono host; the cabinets themselves are written by gcab (see CabInfo.cs).
using System;

namespace Microsoft.Deployment.Compression
{
    /// <summary>
    /// How hard a cabinet is compressed. None stores the files as they are; every other level
    /// uses MSZIP, the only compression gcab writes.
    /// </summary>
    public enum CompressionLevel
    {
        None,
        Min,
        Normal,
        Max
    }

    /// <summary>
    /// The kinds of progress that PackFiles reports.
    /// </summary>
    public enum ArchiveProgressType
    {
        /// <summary>A file is about to go into the cabinet.</summary>
        StartFile
    }

    /// <summary>
    /// Progress of a PackFiles call.
    /// </summary>
    public class ArchiveProgressEventArgs : EventArgs
    {
        public ArchiveProgressEventArgs(ArchiveProgressType progressType)
        {
            ProgressType = progressType;
        }

        /// <summary>
        /// What happened.
        /// </summary>
        public ArchiveProgressType ProgressType { get; private set; }
    }
}
