using System;

namespace AlraTo.UMXClient
{
    /// <summary>
    /// Defines the exception thrown when there is no device with a specific serial number.
    /// </summary>
    public class InvalidSerialNumberException : Exception
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="serialNumber">Specified serial number.</param>
        public InvalidSerialNumberException(string serialNumber)
            : base("Invalid serial number " + serialNumber)
        { }
    }
}
