/*
 * Bit flags named like the Win32 PlaySound SND_ options, meant to be combined with OR.
 */
using System;

namespace Daltalor.Client
{
    [Flags]
    public enum SoundFlags
    {
        /// <summary>
        /// Because it is zero, SND_SYNC can't be detected by masking; it is just the absence of
        /// SND_ASYNC.
        /// </summary>
        SND_SYNC = 0x0000,  /* play synchronously (default) */
        SND_ASYNC = 0x0001,
        SND_NODEFAULT = 0x0002,
        SND_MEMORY = 0x0004,
        SND_LOOP = 0x0008,
        SND_NOSTOP = 0x0010,
        SND_NOWAIT = 0x00002000,
        SND_ALIAS = 0x00010000,
        SND_ALIAS_ID = 0x00110000,
        SND_FILENAME = 0x00020000,
    }
}
