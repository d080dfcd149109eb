using System;
using System.Runtime.Serialization;

namespace Intel.Tools.DeviceManager
{
    [Serializable]
    public class DriverInstallationException : Exception
    {
        /// <summary>
        /// Used by the error-only constructor. The code is still appended to it, so both parts
        /// appear in the message.
        /// </summary>
        private const string DefaultMessage = "An error occured during driver installation.";

        /// <summary>
        /// Initializes a new instance of the DriverInstallationException class.
        /// </summary>
        public DriverInstallationException(int error)
            : base(GetFormattedMessage(DefaultMessage, error))
        {
            ErrorCode = error;
        }

        /// <summary>
        /// Initializes a new instance of the DriverInstallationException class.
        /// </summary>
        public DriverInstallationException(int error, string message)
            : base(GetFormattedMessage(message, error))
        {
            ErrorCode = error;
        }

        /// <summary>
        /// Initializes a new instance of the DriverInstallationException class
        /// with a specified error and message and a reference to the inner
        /// exception thet is the cause of this exception.
        /// </summary>
        public DriverInstallationException(int error, string message, Exception inner)
            : base(GetFormattedMessage(message, error), inner)
        {
            ErrorCode = error;
        }

        /// <summary>
        /// Creates a new DriverInstallationException.
        /// </summary>
        protected DriverInstallationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            ErrorCode = info.GetInt32("ErrorCode");
        }

        /// <summary>
        /// Stores the error code with the exception's data.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ErrorCode", ErrorCode);
        }

        /// <summary>
        /// Gets/Sets an error code.
        /// </summary>
        public int ErrorCode { get; set; }


        private static string GetFormattedMessage(string message, int errorCode)
        {
            // Example: message "X" with error 5 gives "X (0x00000005)". A negative code such as -1
            // prints as its 32-bit form, "X (0xFFFFFFFF)".
            return string.Format("{0} (0x{1:X8})", message, errorCode);
        }
    }
}
