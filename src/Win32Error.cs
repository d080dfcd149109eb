using System.ComponentModel;

namespace Intel.Tools.DeviceManager
{
    /// <summary>
    ///  Win32 error codes that the setup classes check, and their text.
    /// </summary>
    internal static class Win32Error
    {
        public const int ERROR_SUCCESS = 0;
        public const int ERROR_MOD_NOT_FOUND = 126;
        public const int ERROR_NO_MORE_ITEMS = 259;
        public const int ERROR_IO_PENDING = 997;
        public const int ERROR_DRIVER_PACKAGE_NOT_IN_STORE = unchecked((int)0xE0000302);

        /// <summary>
        ///  The code in hex with the system's text for it, e.g. "0x00000002 (The system cannot find the file specified)".
        /// </summary>
        public static string GetFormattedMessage(int errorCode)
        {
            return string.Format("0x{0:X8} ({1})", errorCode, new Win32Exception(errorCode).Message);
        }
    }
}
