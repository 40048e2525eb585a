/*
 * Barcode error thrown by the delivery scan when either of the first two service reply elements is
 * "-2"; handlers for BarCodeException also catch it.
 */
using System;
using System.Runtime.Serialization;

namespace ZbiorczeSkanowanieDostaw.Exceptions
{
    [Serializable]
    public class WrongBarCodeException : BarCodeException
    {
        /// <summary>
        /// Replaces the base's fixed text; constructor messages still don't show through Message.
        /// </summary>
        public override string Message { get; } = "Podany kod kreskowy jest błędny";

        public WrongBarCodeException()
        {
        }

        public WrongBarCodeException(string message)
            : base(message)
        {
        }

        public WrongBarCodeException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected WrongBarCodeException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
