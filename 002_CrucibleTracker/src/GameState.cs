namespace CrucibleTracker
{
    /// <summary>
    /// Progress of a match as read from the game's log files.
    /// </summary>
    public enum GameState
    {
        Unknown,
        Started,
        Finished
    }
}
