namespace CrucibleTracker.Model
{
    /// <summary>
    /// HarvesterCommand has value 0, so default(GameMode) is HarvesterCommand.
    /// </summary>
    public enum GameMode
    {
        HarvesterCommand,
        HeartOfTheHives,
        AlphaHunter
    }
}
