// Stand-in for the Firebase authentication packages, which NuGet does not serve; the sign-in
// service itself is not rebuilt. Signing in with an e-mail address gives a user whose id follows
// from the address and a fresh token; the user repository keeps the user across restarts.
using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Firebase.Auth.Repository;

namespace Firebase.Auth
{
    public class User
    {
        public string Uid { get; set; }
        public string Email { get; set; }
        public string IdToken { get; set; }

        public Task<string> GetIdTokenAsync()
        {
            return Task.FromResult(IdToken);
        }
    }

    public class UserEventArgs : EventArgs
    {
        public UserEventArgs(User user)
        {
            User = user;
        }

        /// <summary>null when signed out.</summary>
        public User User { get; }
    }

    public class FirebaseAuthClient
    {
        private readonly FileUserRepository _userRepository;
        private EventHandler<UserEventArgs> _authStateChanged;

        public FirebaseAuthClient(FileUserRepository userRepository)
        {
            _userRepository = userRepository;
            User = userRepository?.ReadUser();
        }

        public User User { get; private set; }

        /// <summary>A new handler is told the current state at once, then every change.</summary>
        public event EventHandler<UserEventArgs> AuthStateChanged
        {
            add
            {
                _authStateChanged += value;
                value(this, new UserEventArgs(User));
            }
            remove => _authStateChanged -= value;
        }

        public User SignInWithEmail(string email)
        {
            var address = email.Trim().ToLowerInvariant();
            var uid = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(address)))[..28].ToLowerInvariant();
            SetUser(new User { Uid = uid, Email = address, IdToken = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)) });
            return User;
        }

        public void SignOut()
        {
            SetUser(null);
        }

        private void SetUser(User user)
        {
            User = user;
            _userRepository?.SaveUser(user);
            _authStateChanged?.Invoke(this, new UserEventArgs(user));
        }
    }
}
