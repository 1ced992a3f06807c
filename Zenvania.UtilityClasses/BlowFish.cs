namespace Zenvania.UtilityClasses
{
    using global::System;
    using global::System.Runtime.CompilerServices;
    using global::System.Runtime.InteropServices;

    public class BlowFish : IDisposable
    {
        private unsafe CBlowFish* bfish;

        private unsafe void _ensureFreeOfNativeResources()
        {
            CBlowFish* blowFish5 = bfish;
            if (blowFish5 != null)
            {
                Module1.delete((void*)blowFish5);
                bfish = null;
            }
        }

        public unsafe void Hex2Char(sbyte* szHex, byte* rch)
        {
            sbyte value;
            *(sbyte*)rch = 0;
            int num = 0;
            do
            {
                value = *(sbyte*)(num + (nint)szHex);
                // Subtracting 3 before the multiply folds in the '0' offset, since (r-3)*16+c
                // equals r*16+(c-'0'). Letters use c-55, so 'A' gives 10. For "1F": 1, then
                // 1*16+15 = 31.
                if (value >= 48 && value <= 57)
                {
                    *(sbyte*)rch = (sbyte)((*rch - 3) * 16 + value);
                }
                else if (value >= 65 && value <= 70)
                {
                    *(sbyte*)rch = (sbyte)(value + *rch * 16 - 55);
                }
                else
                {
                    // Any other character, lowercase hex included, stops parsing and leaves the
                    // value built so far.
                    break;
                }
                num++;
            }
            while (num < 2);
        }

        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                CBlowFish* blowFish5 = bfish;
                if (blowFish5 != null)
                {
                    Module1.delete((void*)blowFish5);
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
