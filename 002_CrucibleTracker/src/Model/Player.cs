/*
 * Carries one player's match statistics and hero. System.Text.Json writes each property under the
 * short key in its attribute, so property names can change without altering stored JSON.
 */
using System.Text.Json.Serialization;

namespace CrucibleTracker.Model
{
    public class Player
    {
        [JsonPropertyName("h")]
        public Hero Hero { get; set; }

        [JsonPropertyName("k")]
        public int KillCount { get; set; }

        [JsonPropertyName("e")]
        public int Essence { get; set; }

        [JsonPropertyName("d")]
        public int Damage { get; set; }

        [JsonPropertyName("n")]
        public string Name { get; set; }

        [JsonPropertyName("r")]
        public bool IsReporter { get; set; }

        [JsonPropertyName("dc")]
        public int DeathCount { get; set; }
    }
}
