namespace Zenvania.UtilityClasses
{
    using global::System;
    using global::System.Runtime.InteropServices;

    /// <summary>
    /// The native cipher state that BlowFish points at. The wrapper only holds and frees it.
    /// </summary>
    internal struct CBlowFish
    {
    }

    internal static class Module1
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
