namespace Zenvania.UtilityClasses
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The native cipher state that BlowFish points at. The wrapper only holds and frees it.
    /// </summary>
    internal struct CBlowFish
    {
    }

    internal static class NativeMethods
    {
        /// <summary>
        /// Frees native memory of the kind that Marshal.AllocHGlobal gives.
        /// </summary>
        public static unsafe void delete(void* p)
        {
            Marshal.FreeHGlobal((IntPtr)p);
        }
    }
}
