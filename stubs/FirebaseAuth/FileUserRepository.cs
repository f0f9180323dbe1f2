// Stand-in for the Firebase user repository (see FirebaseAuthClient.cs): keeps the signed-in user
// in a JSON file in the local application data folder, under the name given.
using System;
using System.IO;
using System.Text.Json;

namespace Firebase.Auth.Repository
{
    public class FileUserRepository
    {
        private readonly string _filePath;

        public FileUserRepository(string name)
        {
            _filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), name, "firebase.json");
        }

        public User ReadUser()
        {
            return File.Exists(_filePath) ? JsonSerializer.Deserialize<User>(File.ReadAllText(_filePath)) : null;
        }

        public void SaveUser(User user)
        {
            if (user == null)
            {
                File.Delete(_filePath);
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(_filePath));
            File.WriteAllText(_filePath, JsonSerializer.Serialize(user));
        }
    }
}
