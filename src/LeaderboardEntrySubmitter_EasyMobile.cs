/*
 * A submitter subclass with no members of its own; it inherits everything from
 * LeaderboardEntrySubmitter.
 */
namespace Tallowmere2 {
public class LeaderboardEntrySubmitter_EasyMobile : LeaderboardEntrySubmitter {
}
}
