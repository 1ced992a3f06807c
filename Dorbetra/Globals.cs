using System.Threading;

namespace Dorbetra
{
    /// <summary>
    /// Holds the wait handle shared by all keys; it is static, so every instance sees the same one.
    /// </summary>
    class Globals
    {
        public static EventWaitHandle stopRemoveHighlightEvent;
        public static object stopRemoveHighlightEventSender;

        public Globals()
        {
            if (stopRemoveHighlightEvent == null)
            {
                // Created once, by the first instance; later constructors leave it alone.
                stopRemoveHighlightEvent = new EventWaitHandle(false, EventResetMode.AutoReset);
            }
        }
    }
}
