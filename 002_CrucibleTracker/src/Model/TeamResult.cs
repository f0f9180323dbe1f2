/*
 * Pairs one team's score with its players, and Result holds one per side under short JSON keys.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace CrucibleTracker.Model
{
    public class TeamResult
    {
        [JsonPropertyName("s")]
        public int Score { get; set; }

        [JsonPropertyName("p")]
        public IList<Player> Players { get; set; }
    }
}
