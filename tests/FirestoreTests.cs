using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using FirebaseFirestoreSharp;
using Xunit;

namespace CrucibleTracker.Tests
{
    public class FirestoreTests
    {
        public enum Mode { Solo, Team }

        public class Inner
        {
            public string Name { get; set; }
        }

        public class Document
        {
            [JsonPropertyName("n")]
            public string Name { get; set; }
            public int Count { get; set; }
            public Mode Mode { get; set; }
            public List<int> Values { get; set; }
            public Inner Inner { get; set; }
            public string Missing { get; set; }
        }

        public class FloatDocument
        {
            public float Ratio { get; set; }
        }

        public FirestoreTests()
        {
            Environment.SetEnvironmentVariable("FIRESTORE_EMULATOR_HOST", Services.FirestoreHost);
        }

        private static string Serialize(object value) =>
            JsonSerializer.Serialize(value, new JsonSerializerOptions { Converters = { new DocumentResourceConverter() } });

        [Fact]
        public async Task CreatesDocumentAtNestedPathWithTokenAndTypedFields()
        {
            var firestore = new Firestore(new FirestoreOptions("project-1"), () => Task.FromResult("token-1"));

            var response = await firestore.Collection("users").Document(() => Task.FromResult("u1")).Collection("results")
                .CreateDocumentAsync(new Document { Name = "Ann", Count = 3 });

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            var name = JsonSerializer.Deserialize<DocumentResource>(await response.Content.ReadAsStringAsync()).Name;
            Assert.StartsWith("projects/project-1/databases/(default)/documents/users/u1/results/", name);
            var kept = JsonDocument.Parse(File.ReadAllText(Path.Combine(Services.FirestoreDataFolder, name.Split('/')[^1] + ".json"))).RootElement;
            Assert.Equal("token-1", kept.GetProperty("bearer").GetString());
            Assert.Equal("Ann", kept.GetProperty("fields").GetProperty("n").GetProperty("stringValue").GetString());
            Assert.Equal(3, kept.GetProperty("fields").GetProperty("Count").GetProperty("integerValue").GetInt32());
        }

        [Fact]
        public void ConverterWritesTypedFields()
        {
            var json = Serialize(new Document { Name = "a", Count = 1, Mode = Mode.Team, Values = new List<int> { 4, 5 }, Inner = new Inner { Name = "b" } });

            Assert.Equal("{\"fields\":{\"n\":{\"stringValue\":\"a\"},\"Count\":{\"integerValue\":1},\"Mode\":{\"integerValue\":1},"
                + "\"Values\":{\"arrayValue\":{\"values\":[{\"integerValue\":4},{\"integerValue\":5}]}},"
                + "\"Inner\":{\"mapValue\":{\"fields\":{\"Name\":{\"stringValue\":\"b\"}}}},\"Missing\":{\"nullValue\":null}}}", json);
        }

        [Fact]
        public void ConverterRefusesPrimitivesAndOtherPrimitiveFields()
        {
            Assert.Throws<ArgumentException>(() => Serialize(5));
            Assert.Throws<ArgumentException>(() => Serialize(new FloatDocument { Ratio = 1.5f }));
        }

        [Fact]
        public async Task ErrorStatusComesBackWithoutRetry()
        {
            var calls = 0;
            var firestore = new Firestore(new FirestoreOptions("project-1"), () =>
            {
                calls++;
                return Task.FromResult<string>(null);
            });

            var response = await firestore.Collection("users").CreateDocumentAsync(new Inner { Name = "x" });

            Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
            Assert.Equal(1, calls);
        }
    }
}
