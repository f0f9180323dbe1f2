/*
 * Builds a document path one segment at a time and creates a document there, retrying on failure.
 * PathEntry holds either a fixed segment or a delegate that is resolved only when the request is
 * made. FirestoreQueryBuilder implements both the collection and document interfaces and returns
 * itself from each step, so a chain of calls adds to one list of segments. CreateDocumentAsync
 * resolves and joins those segments and posts through Firestore.PostAsync.
 */
using Polly;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace FirebaseFirestoreSharp
{
    public class PathEntry
    {
        private readonly string _name;
        private readonly Func<Task<string>> _nameResolver;

        public PathEntry(string name)
        {
            _name = name;
        }

        public PathEntry(Func<Task<string>> nameResolver)
        {
            _nameResolver = nameResolver;
        }

        public async Task<string> GetPathAsync()
        {
            // A fixed name takes precedence. Otherwise the resolver is called on every request.
            if (_name != null)
            {
                return _name;
            }
            return await _nameResolver();
        }
    }

    public class FirestoreQueryBuilder : IFirestoreCollection, IFirestoreDocument
    {
        private readonly Firestore _firestore;
        /// <summary>
        /// Shared by every chained call on this builder, so further Document or Collection calls
        /// keep appending to the same path.
        /// </summary>
        private readonly IList<PathEntry> _paths = new List<PathEntry>();

        public FirestoreQueryBuilder(Firestore firestore) =>
            _firestore = firestore;

        public IFirestoreDocument Document(string name)
        {
            _paths.Add(new PathEntry(name));
            return this;
        }

        public IFirestoreDocument Document(Func<Task<string>> name)
        {
            _paths.Add(new PathEntry(name));
            return this;
        }

        /// <summary>
        /// All delegate segments are started together and awaited, so each sees the state at the
        /// moment of this call.
        /// </summary>
        public async Task<HttpResponseMessage> CreateDocumentAsync(object document)
        {
            // Segments are joined in the order added, such as "users/42/orders".
            var path = string.Join("/", await Task.WhenAll(_paths.Select(entry => entry.GetPathAsync())));

            // Up to 3 retries after the first attempt, waiting 2^1, 2^2 and 2^3 seconds, which is
            // 2, 4 and 8 seconds. HttpClient returns error statuses as responses rather than
            // throwing, so those are not retried.
            var policy = Policy
                .Handle<Exception>()
                .WaitAndRetry(retryCount: 3, retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)));

            // The synchronous policy blocks on .Result, so it runs on a thread-pool thread to keep
            // the caller free.
            return await Task.Run(() => policy.Execute(() => _firestore.PostAsync(path, document).Result));
        }

        public IFirestoreCollection Collection(string name)
        {
            _paths.Add(new PathEntry(name));
            return this;
        }
    }
}
