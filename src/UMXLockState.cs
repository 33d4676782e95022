/*
 * Lock states: Broken, Unlocked, Locking, Locked, LockHeldByAnother.
 */
namespace AlraTo.UMXClient {
    internal enum UMXLockState {
    
        Broken,
        Unlocked,
        Locking,
        Locked,
        LockHeldByAnother
    }
}
