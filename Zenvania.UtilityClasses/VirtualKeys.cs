namespace Zenvania.UtilityClasses
{
    /// <summary>
    /// Windows virtual-key codes.
    /// </summary>
    public enum VirtualKeys : byte
    {
        VK_SHIFT = 0x10,
        VK_CONTROL = 0x11,
        VK_MENU = 0x12,
        VK_CAPITAL = 0x14,
        /// <summary>
        /// The sided codes tell left from right; VK_SHIFT, VK_CONTROL and VK_MENU match either
        /// side.
        /// </summary>
        VK_LSHIFT = 0xA0,
        VK_RSHIFT = 0xA1,
        VK_LCONTROL = 0xA2,
        VK_RCONTROL = 0xA3,
        VK_LMENU = 0xA4,
        VK_RMENU = 0xA5
    }
}
