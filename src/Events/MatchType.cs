/*
 * Classifies a match outcome as Allowed, Denied or Unknown.
 */
namespace AlraTo.UMXClient.Events{
    public enum MatchType {
        Allowed,
        Denied,
        Unknown
    }
}
