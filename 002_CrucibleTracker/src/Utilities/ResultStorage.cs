using System.Net.Http;
using System.Threading.Tasks;
using CrucibleTracker.Model;
using Firebase.Auth.UI;
using FirebaseFirestoreSharp;

namespace CrucibleTracker.Utilities
{
    /// <summary>
    /// Stores results in Firestore under the signed-in user, users/{uid}/results, with the user's
    /// ID token.
    /// </summary>
    public class ResultStorage
    {
        private readonly IFirestore _firestore = new Firestore(new FirestoreOptions("YOUR_PROJECT_ID"), () => FirebaseUI.Instance.Client.User.GetIdTokenAsync());

        public Task<HttpResponseMessage> StoreResult(Result result)
        {
            return _firestore.Collection("users")
                             .Document(() => Task.FromResult(FirebaseUI.Instance.Client.User.Uid))
                             .Collection("results")
                             .CreateDocumentAsync(result);
        }
    }
}
