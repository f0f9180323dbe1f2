/*
 * Runs the result and file storage code against the local servers from Services. A result stored
 * for a signed-in user must land under that user's path with short field names. Uploads must reach
 * the results and logs blob containers. Each test first sets environment variables that point the
 * code at those servers.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Azure.Storage.Blobs;
using CrucibleTracker.Model;
using CrucibleTracker.Utilities;
using Firebase.Auth.Repository;
using Firebase.Auth.UI;
using Xunit;

namespace CrucibleTracker.Tests
{
    /// <summary>
    /// Same xUnit collection as the log tracker tests, since both use the shared log folder.
    /// </summary>
    [Collection("LocalAppData")]
    public class StorageTests
    {
        [Fact]
        public async Task StoresTheResultUnderTheSignedInUser()
        {
            // Setting this variable before any Firestore call sends the requests to the local
            // server.
            Environment.SetEnvironmentVariable("FIRESTORE_EMULATOR_HOST", Services.FirestoreHost);
            FirebaseUI.Initialize(new FirebaseUIConfig { UserRepository = new FileUserRepository("CrucibleTracker") });
            var user = FirebaseUI.Instance.Client.SignInWithEmail("ann@example.com");
            var result = new Result
            {
                IsWin = true,
                GameMode = GameMode.HeartOfTheHives,
                TeamBlue = new TeamResult { Score = 3, Players = new[] { new Player { Name = "Ann", Hero = Hero.Rahi, Damage = 1200 } } },
                TeamRed = new TeamResult { Score = 1, Players = new Player[0] }
            };

            var response = await new ResultStorage().StoreResult(result);

            var name = JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement.GetProperty("name").GetString();
            Assert.StartsWith($"projects/YOUR_PROJECT_ID/databases/(default)/documents/users/{user.Uid}/results/", name);
            // The server keeps each document in its data folder as a file named after the last
            // segment of the document name, plus .json. The file also holds the bearer token the
            // server received.
            var kept = JsonDocument.Parse(File.ReadAllText(Path.Combine(Services.FirestoreDataFolder, name.Split('/')[^1] + ".json"))).RootElement;
            Assert.Equal(await user.GetIdTokenAsync(), kept.GetProperty("bearer").GetString());
            var fields = kept.GetProperty("fields");
            // Fields are stored under short keys inside Firestore's typed value wrappers: w for
            // the win, gm for the game mode and tb for the blue team. Within the team, p holds the
            // players, and n and h hold a player's name and hero.
            Assert.True(fields.GetProperty("w").GetProperty("booleanValue").GetBoolean());
            Assert.Equal(1, fields.GetProperty("gm").GetProperty("integerValue").GetInt32());
            var player = fields.GetProperty("tb").GetProperty("mapValue").GetProperty("fields").GetProperty("p").GetProperty("arrayValue").GetProperty("values")[0].GetProperty("mapValue").GetProperty("fields");
            Assert.Equal("Ann", player.GetProperty("n").GetProperty("stringValue").GetString());
            Assert.Equal((int)Hero.Rahi, player.GetProperty("h").GetProperty("integerValue").GetInt32());
        }

        [Fact]
        public async Task UploadsScreenshotsAndLogFilesToBlobStorage()
        {
            Environment.SetEnvironmentVariable("AZURE_STORAGE_CONNECTION_STRING", Services.AzureStorage);
            var service = new BlobServiceClient(Services.AzureStorage);
            var repository = new AzureStorageRepository();
            var imagePath = Path.Combine(Path.GetTempPath(), $"result-{Guid.NewGuid()}.png");
            await File.WriteAllBytesAsync(imagePath, new byte[] { 1, 2, 3 });

            var url = await repository.UploadAndGetUrl(imagePath);

            // The returned URL ends in the results path and a 36-character GUID-style name that
            // keeps the .png extension.
            Assert.Matches("^https://tracker-storage.example/results/[0-9a-f-]{36}\\.png$", url);
            Assert.True(await service.GetBlobContainerClient("results").GetBlobClient(url.Split('/')[^1]).ExistsAsync());

            Directory.CreateDirectory(PathUtilities.CrucibleLogPath);
            var gameLog = $"game-{Guid.NewGuid()}.log";
            await File.WriteAllTextAsync(Path.Combine(PathUtilities.CrucibleLogPath, gameLog), "a line");
            // The archive is expected in the logs container as logs-{user}.zip, holding the log
            // file under its own name.
            await repository.UploadLogFiles("user-7");

            var zip = await service.GetBlobContainerClient("logs").GetBlobClient("logs-user-7.zip").DownloadContentAsync();
            using var archive = new ZipArchive(zip.Value.Content.ToStream());
            Assert.Contains(archive.Entries, entry => entry.Name == gameLog);
        }
    }
}
