/*
 * Carries a document name, mapped to the JSON property "name".
 */
using System.Text.Json.Serialization;

namespace FirebaseFirestoreSharp
{
    public class DocumentResource
    {
        [JsonPropertyName("name")]
        public string Name { get; set; }
    }
}
