/*
 * Exercises the Firestore client against the stub REST server and DocumentResourceConverter. Each
 * test builds a Firestore for "project-1" with a token callback, then checks the created
 * document's name and stored file, the exact JSON the converter writes, that a document id
 * callback resuming on a single-thread context does not block that thread, that unsupported values
 * are refused, and that an error response comes back after one token call.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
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
            /// <summary>
            /// The converter honours this attribute, so the field is written and stored as "n", as
            /// the first two tests expect.
            /// </summary>
            [JsonPropertyName("n")]
            public string Name { get; set; }
            public int Count { get; set; }
            public Mode Mode { get; set; }
            public List<int> Values { get; set; }
            public Inner Inner { get; set; }
            /// <summary>
            /// Left unset in every test, it shows that a null property is written as
            /// {"nullValue":null} instead of being dropped.
            /// </summary>
            public string Missing { get; set; }
        }

        /// <summary>
        /// Covers the value kinds Document lacks: a nullable int, a dictionary written as a
        /// mapValue and a DateTime written as a timestampValue.
        /// </summary>
        public class MoreFields
        {
            public int? Score { get; set; }
            public Dictionary<string, int> Counts { get; set; }
            public DateTime At { get; set; }
        }

        /// <summary>Runs what is posted to it on one thread, one at a time, as a UI thread does.</summary>
        private class OneThreadContext : SynchronizationContext
        {
            private readonly BlockingCollection<(SendOrPostCallback, object)> _queue = new BlockingCollection<(SendOrPostCallback, object)>();

            public OneThreadContext()
            {
                // The thread makes this context its own current one, so an await inside a posted
                // callback posts its continuation back here; GetConsumingEnumerable waits for new
                // items, and as CompleteAdding is never called the loop lasts for the process,
                // which IsBackground keeps from holding the process open.
                new Thread(() =>
                {
                    SetSynchronizationContext(this);
                    foreach (var (callback, state) in _queue.GetConsumingEnumerable())
                    {
                        callback(state);
                    }
                }) { IsBackground = true }.Start();
            }

            /// <summary>
            /// Only queues the callback and returns at once; callbacks then run one by one in the
            /// order posted.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state) => _queue.Add((d, state));
        }

        public class FloatDocument
        {
            public float Ratio { get; set; }
        }

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets the emulator host set
        /// before it runs.
        /// </summary>
        public FirestoreTests()
        {
            Environment.SetEnvironmentVariable("FIRESTORE_EMULATOR_HOST", Services.FirestoreHost);
        }

        private static string Serialize(object value) =>
            JsonSerializer.Serialize(value, new JsonSerializerOptions { Converters = { new DocumentResourceConverter() } });

        [Fact]
        public async Task CreatesDocumentAtNestedPathWithTokenAndTypedFields()
        {
            // The token returned here is sent as the bearer token, which the stub server stores
            // next to the fields.
            var firestore = new Firestore(new FirestoreOptions("project-1"), () => Task.FromResult("token-1"));

            var response = await firestore.Collection("users").Document(() => Task.FromResult("u1")).Collection("results")
                .CreateDocumentAsync(new Document { Name = "Ann", Count = 3 });

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // The server appends its own id to the path, so the last segment of the name, for
            // example the id in ".../users/u1/results/<id>", is also the name of the stored file.
            var name = JsonSerializer.Deserialize<DocumentResource>(await response.Content.ReadAsStringAsync()).Name;
            Assert.StartsWith("projects/project-1/databases/(default)/documents/users/u1/results/", name);
            var kept = JsonDocument.Parse(File.ReadAllText(Path.Combine(Services.FirestoreDataFolder, name.Split('/')[^1] + ".json"))).RootElement;
            Assert.Equal("token-1", kept.GetProperty("bearer").GetString());
            Assert.Equal("Ann", kept.GetProperty("fields").GetProperty("n").GetProperty("stringValue").GetString());
            // Count has no JsonPropertyName, so it keeps its C# name, and an int is written as an
            // integerValue.
            Assert.Equal(3, kept.GetProperty("fields").GetProperty("Count").GetProperty("integerValue").GetInt32());
        }

        [Fact]
        public void ConverterWritesTypedFields()
        {
            var json = Serialize(new Document { Name = "a", Count = 1, Mode = Mode.Team, Values = new List<int> { 4, 5 }, Inner = new Inner { Name = "b" } });

            // Fields follow declaration order; the enum is written by its number (Team is 1), the
            // list as an arrayValue of values and the nested object as a mapValue with its own
            // fields.
            Assert.Equal("{\"fields\":{\"n\":{\"stringValue\":\"a\"},\"Count\":{\"integerValue\":1},\"Mode\":{\"integerValue\":1},"
                + "\"Values\":{\"arrayValue\":{\"values\":[{\"integerValue\":4},{\"integerValue\":5}]}},"
                + "\"Inner\":{\"mapValue\":{\"fields\":{\"Name\":{\"stringValue\":\"b\"}}}},\"Missing\":{\"nullValue\":null}}}", json);

            // A UTC DateTime is written as an ISO 8601 timestampValue ending in Z.
            Assert.Equal("{\"fields\":{\"Score\":{\"integerValue\":7},\"Counts\":{\"mapValue\":{\"fields\":{\"a\":{\"integerValue\":2}}}},"
                + "\"At\":{\"timestampValue\":\"2026-12-14T06:30:00Z\"}}}",
                Serialize(new MoreFields { Score = 7, Counts = new Dictionary<string, int> { ["a"] = 2 }, At = new DateTime(2026, 12, 14, 6, 30, 0, DateTimeKind.Utc) }));
        }

        [Fact]
        public async Task ResolverThatResumesOnTheCallersThreadDoesNotBlockIt()
        {
            var firestore = new Firestore(new FirestoreOptions("project-1"), () => Task.FromResult("token-1"));
            var created = new TaskCompletionSource<Task<HttpResponseMessage>>();

            // The callback only starts the creation and stores its task; the id callback's
            // Task.Yield posts its continuation to this same thread, so if CreateDocumentAsync
            // blocked the thread while waiting for the id, that continuation could never run,
            // SetResult would never be reached and the wait below would time out.
            new OneThreadContext().Post(_ => created.SetResult(firestore.Collection("users")
                .Document(async () => { await Task.Yield(); return "u2"; }).Collection("results")
                .CreateDocumentAsync(new Inner { Name = "x" })), null);

            Assert.True(created.Task.Wait(TimeSpan.FromSeconds(30)), "the caller's thread is blocked");
            // The first await gives the inner task from the completion source, the second gives
            // the HTTP response.
            Assert.Equal(HttpStatusCode.OK, (await await created.Task).StatusCode);
        }

        [Fact]
        public void ConverterRefusesPrimitivesAndOtherPrimitiveFields()
        {
            // A bare number has no properties to make fields of, and a float property is refused
            // although an int property, as Count above, is accepted.
            Assert.Throws<ArgumentException>(() => Serialize(5));
            Assert.Throws<ArgumentException>(() => Serialize(new FloatDocument { Ratio = 1.5f }));
        }

        [Fact]
        public async Task ErrorStatusComesBackWithoutRetry()
        {
            var calls = 0;
            // calls counts how often a token is asked for; a null token leads to a 401, since the
            // stub server refuses any request without a non-empty bearer token.
            var firestore = new Firestore(new FirestoreOptions("project-1"), () =>
            {
                calls++;
                return Task.FromResult<string>(null);
            });

            var response = await firestore.Collection("users").CreateDocumentAsync(new Inner { Name = "x" });

            Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
            // One call shows the client neither asked for a new token nor sent the request again
            // after the 401.
            Assert.Equal(1, calls);
        }
    }
}
