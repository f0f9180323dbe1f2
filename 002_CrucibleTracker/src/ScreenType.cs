/*
 * Game screen kinds a detector reports; Unknown is the enum's default value.
 */
namespace CrucibleTracker
{
    public enum ScreenType
    {
        Unknown,
        HarvesterCommandStart,
        HarvesterCommandResult,
        FinalScreen,
        HeartOfTheHivesResult,
        HeartOfHivesStart
    }
}
