using System;

namespace CrucibleTracker.Utilities
{
    public delegate void GameStateChangedEvent(GameState newGameState, DateTime logTime);

    public delegate void GameEnded(MatchData match);

    /// <summary>
    /// Reports the match state and the end of each match as read from the game's log files.
    /// </summary>
    public interface ICrucibleLogFileTracker
    {
        event GameStateChangedEvent GameStateChanged;
        event GameEnded GameEnded;
    }
}
