/*
 * Sends authenticated POST requests to the Firestore REST documents endpoint and is the entry
 * point for path building. Collection gives a new FirestoreQueryBuilder this instance. The builder
 * later calls PostAsync with the joined path. PostAsync serializes the body through
 * DocumentResourceConverter, awaits a bearer token and posts. One HttpClient serves every call on
 * an instance.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Text.Json;

namespace FirebaseFirestoreSharp
{
    public class Firestore : IFirestore
    {
        private readonly FirestoreOptions _options;
        private readonly HttpClient _httpClient = new HttpClient();
        private readonly JsonSerializerOptions _jsonSerializerOptions = new JsonSerializerOptions() 
        { 
            Converters = { new DocumentResourceConverter()} 
        };
        /// <summary>
        /// Awaited before every request, so the caller can hand out a renewed token each time.
        /// </summary>
        private readonly Func<Task<string>> _tokenProvider;

        public Firestore(FirestoreOptions options, Func<Task<string>> tokenProvider)
        {
            _options = options;
            _tokenProvider = tokenProvider;
        }

        public async Task<HttpResponseMessage> PostAsync(string relativePath, object body)
        {
            // FIRESTORE_EMULATOR_HOST (host:port) points the client at a local Firestore instead.
            var emulatorHost = Environment.GetEnvironmentVariable("FIRESTORE_EMULATOR_HOST");
            var baseUrl = string.IsNullOrEmpty(emulatorHost) ? "https://firestore.googleapis.com" : $"http://{emulatorHost}";
            // With ProjectId "demo", the default database and path "users/42", this gives
            // …/v1/projects/demo/databases/(default)/documents/users/42.
            var url = $"{baseUrl}/v1/projects/{_options.ProjectId}/databases/{_options.DatabaseName}/documents/{relativePath}";
            var bodyToSend = JsonSerializer.Serialize(body, _jsonSerializerOptions);
            var content = new StringContent(bodyToSend, System.Text.Encoding.UTF8, "application/json");

            var token = await _tokenProvider();
            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
            return await _httpClient.PostAsync(url, content);
        }

        public IFirestoreCollection Collection(string name)
        {
            return new FirestoreQueryBuilder(this).Collection(name);
        }
    }
}
