/*
 * Base barcode error, thrown by the delivery presenter's scan when the first element of the
 * service reply contains an error marker.
 */
using System;
using System.Runtime.Serialization;

namespace ZbiorczeSkanowanieDostaw.Exceptions
{
    [Serializable]
    public class BarCodeException : Exception
    {
        /// <summary>
        /// Message returns this fixed text even when a constructor received another message, which
        /// stays stored only in the base.
        /// </summary>
        public override string Message { get; } = "Błąd związany z kodem kreskowym";

        public BarCodeException()
        {
        }

        public BarCodeException(string message)
            : base(message)
        {
        }

        public BarCodeException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected BarCodeException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
