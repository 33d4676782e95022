using System;

namespace AlraTo.UMXClient
{
    /// <summary>
    /// Defines the exception thrown when there is no device using a specific IP address.
    /// </summary>
    public class DeviceNotFoundException : Exception
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="address">Specified IP address.</param>
        public DeviceNotFoundException(string address)
            : base("Unable to find device at " + address)
        { }
    }
}
