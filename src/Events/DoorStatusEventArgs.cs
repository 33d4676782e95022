/*
 * Public holder for the door sensor, RTE, relay and tamper readings as plain integers, each
 * settable by any caller.
 */
using System.Diagnostics.CodeAnalysis;

namespace AlraTo.UMXClient.Events
{
    [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
    public class DoorStatusEventArgs
    {
        public int DoorSensor { get; set; }

        public int RTE { get; set; }

        public int Relay { get; set; }

        public int Tamper { get; set; }
    }
}
