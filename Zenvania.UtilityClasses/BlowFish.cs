/*
 * Holds a pointer to a native CBlowFish object, releases it through NativeMethods.delete on
 * Dispose, and parses two hex characters into a byte.
 */
namespace Zenvania.UtilityClasses
{
    using System;

    public class BlowFish : IDisposable
    {
        private unsafe CBlowFish* bfish;

        /// <summary>
        /// Nulls the pointer after deleting, so a repeated call does nothing.
        /// </summary>
        private unsafe void _ensureFreeOfNativeResources()
        {
            if (bfish != null)
            {
                NativeMethods.delete(bfish);
                bfish = null;
            }
        }

        /// <summary>
        /// Reads at most two characters, accepting only '0'-'9' and uppercase 'A'-'F'; any other
        /// character stops early and keeps the value built so far.
        /// </summary>
        public unsafe void Hex2Char(sbyte* szHex, byte* rch)
        {
            sbyte value;
            *rch = 0;
            int num = 0;
            do
            {
                value = szHex[num];
                // The -3 folds the digit offset of 48 into the multiply: "1F" gives (0-3)*16+49 =
                // 1, then 70+16-55 = 31.
                if (value >= 48 && value <= 57)
                {
                    *rch = (byte)((*rch - 3) * 16 + value);
                }
                else if (value >= 65 && value <= 70)
                {
                    *rch = (byte)(value + *rch * 16 - 55);
                }
                else
                {
                    break;
                }
                num++;
            }
            while (num < 2);
        }

        /// <summary>
        /// Frees the native object only when disposing is true.
        /// </summary>
        protected virtual unsafe void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (bfish != null)
                {
                    NativeMethods.delete(bfish);
                    bfish = null;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
