/*
 * Exception thrown when a DriverVer value cannot be parsed, with constructors that build its
 * message from the raw text and optionally keep the underlying error as the inner exception.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Intel.Tools.DeviceManager
{
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "We can use default values, only care about inner exceptions.")]
    [SuppressMessage("DocumentationComments", "SA1649:File name must match first type name", Justification = "Not actually the same type.")]
    public class DriverVerParseException : Exception
    {
        private const string DefaultMessage = "An error occurred while parsing the DriverVer.";
        private const string MessageFormat = "An error occurred while parsing the DriverVer: '{0}'";

        /// <summary>
        /// Used when no fields are available to show in the message.
        /// </summary>
        public DriverVerParseException() : base(DefaultMessage) { }
        public DriverVerParseException(string driverVer) : base(string.Format(MessageFormat, driverVer)) { }
        public DriverVerParseException(Exception innerException) : base(DefaultMessage, innerException) { }
        /// <summary>
        /// The DriverVer constructor passes its fields joined with commas here, together with the
        /// date or version parse error.
        /// </summary>
        public DriverVerParseException(string driverVer, Exception innerException) : base(string.Format(MessageFormat, driverVer), innerException) { }

        /// <summary>
        /// Needed for [Serializable] so an instance can be rebuilt from serialized data by the base
        /// Exception.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        protected DriverVerParseException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
