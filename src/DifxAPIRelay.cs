using System;

namespace Intel.Tools.DeviceManager
{
    /// <summary>
    ///  While it lives, each DIFxAPI log message goes to <see cref="Log"/> with its type and code.
    /// </summary>
    internal sealed class DifxAPIRelay : IDisposable
    {
        /// <summary>
        ///  Held here so that the delegate lives as long as native code holds it.
        /// </summary>
        private readonly Win32Interop.DifxAPICallback callback = Relay;

        public DifxAPIRelay()
        {
            Win32Interop.DIFXAPISetLogCallback(callback, IntPtr.Zero);
        }

        public void Dispose()
        {
            Win32Interop.DIFXAPISetLogCallback(null, IntPtr.Zero);
            GC.KeepAlive(callback);
        }

        private static void Relay(DifxApiLog eventType, Int32 errorCode, string eventDescription, IntPtr callbackContext)
        {
            Log.WriteLine("DIFxAPI {0} (0x{1:X8}): {2}", eventType, errorCode, eventDescription);
        }
    }
}
