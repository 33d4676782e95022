/*
 * Base for operation classes that holds the connection a subclass constructor assigns and forwards
 * connection checks to it.
 */
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;

namespace AlraTo.UMXClient.Operations
{
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
    internal abstract class OperationsBase
    {
        protected UMXLockingConnection _emaLockingConnection = null;

        protected void CheckConnection()
        {
            _emaLockingConnection.CheckConnection();
        }
    }
}
