namespace CrucibleTracker
{
    /// <summary>
    /// Progress of a match as tracked from screens.
    /// </summary>
    public enum GameState
    {
        Unknown,
        Started,
        Finished
    }
}
