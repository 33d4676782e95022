/*
 * Carries one polled door reading, copied field by field from a door status response, to
 * CurDoorStatus handlers.
 */
using System.Diagnostics.CodeAnalysis;

namespace AlraTo.UMXClient.Events
{
   [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
   internal class CurDoorStatusEventArgs
   {
       public int DoorSensor { get; set; }
       
       public int Relay { get; set; }
       
       public int RTE { get; set; }

       public int Tamper { get; set; }
   }
}
