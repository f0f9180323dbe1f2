// Stand-in for the Firebase UI package (see FirebaseAuthClient.cs): its configuration and the one
// client instance; the sign-in control is in stubs/FirebaseAuth.Wpf.
using Firebase.Auth.Providers;
using Firebase.Auth.Repository;

namespace Firebase.Auth.Providers
{
    public abstract class FirebaseAuthProvider
    {
    }

    public class GoogleProvider : FirebaseAuthProvider
    {
        public string[] Scopes { get; private set; } = new string[0];

        public GoogleProvider AddScopes(params string[] scopes)
        {
            Scopes = scopes;
            return this;
        }
    }

    public class EmailProvider : FirebaseAuthProvider
    {
    }
}

namespace Firebase.Auth.UI
{
    public class FirebaseUIConfig
    {
        public string ApiKey { get; set; }
        public string AuthDomain { get; set; }
        public FirebaseAuthProvider[] Providers { get; set; }
        public string PrivacyPolicyUrl { get; set; }
        public string TermsOfServiceUrl { get; set; }
        public bool IsAnonymousAllowed { get; set; }
        public FileUserRepository UserRepository { get; set; }
    }

    public class FirebaseUI
    {
        private FirebaseUI(FirebaseUIConfig config)
        {
            // Only the user repository is used here; the real FirebaseUI also builds its client
            // from ApiKey, AuthDomain and Providers.
            Client = new FirebaseAuthClient(config.UserRepository);
        }

        public static FirebaseUI Instance { get; private set; }

        public FirebaseAuthClient Client { get; }

        public static void Initialize(FirebaseUIConfig config)
        {
            Instance = new FirebaseUI(config);
        }
    }
}
