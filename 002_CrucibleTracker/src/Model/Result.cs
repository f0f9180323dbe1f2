/*
 * Records one finished match: outcome, mode, creation time, duration, screenshot link and a
 * TeamResult for each of blue and red, each property serialized under the short JSON key its
 * attribute names.
 */
using System.Text.Json.Serialization;

namespace CrucibleTracker.Model
{
    public class Result
    {
        [JsonPropertyName("w")]
        public bool IsWin { get; set; }

        [JsonPropertyName("ct")]
        public long CreatedAt { get; set; }

        [JsonPropertyName("gm")]
        public GameMode GameMode { get; set; }

        [JsonPropertyName("tb")]
        public TeamResult TeamBlue { get; set; }

        [JsonPropertyName("tr")]
        public TeamResult TeamRed { get; set; }

        [JsonPropertyName("mt")]
        public int MatchTimeInSeconds { get; set; }

        [JsonPropertyName("img")]
        public string ResultScreenshotUrl { get; set; }
    }
}
