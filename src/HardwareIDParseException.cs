/*
 * Exception that reports a hardware ID that could not be parsed, either with a fixed message or
 * with the offending text placed in quotes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Intel.Tools.DeviceManager
{
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification="We can use default values, only care about inner exceptions.")]
    public class HardwareIDParseException : Exception
    {
        private const string DefaultMessage = "An error occurred while parsing the Hardware ID.";
        private const string MessageFormat = "An error occurred while parsing the Hardware ID: '{0}'";

        public HardwareIDParseException() : base(DefaultMessage) { }
        /// <summary>
        /// The given text is inserted into the quoted slot of the message format, so a value of X
        /// produces "... Hardware ID: 'X'".
        /// </summary>
        public HardwareIDParseException(string hardwareID) : base(string.Format(MessageFormat, hardwareID)) { }
        public HardwareIDParseException(Exception innerException) : base(DefaultMessage, innerException) { }
        /// <summary>
        /// Combines the quoted text with the error that caused the failure, kept as the inner
        /// exception.
        /// </summary>
        public HardwareIDParseException(string hardwareID, Exception innerException) : base(string.Format(MessageFormat, hardwareID), innerException) { }

        /// <summary>
        /// Restores an instance from serialized data, as the [Serializable] attribute requires.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        protected HardwareIDParseException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
