/*
 * Uploads files to Azure Blob Storage through blob clients built from a connection string that is
 * read from the environment on each use. One path sends a PNG screenshot to the results container
 * under a new GUID name and returns a URL for it. The other copies every file in
 * PathUtilities.LogPath and three from PathUtilities.CrucibleLogPath into a temporary folder, zips
 * that folder, deletes it and uploads the zip to the logs container under a per-user name. Both
 * paths log any failure and rethrow it.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using Azure;
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Models;

namespace CrucibleTracker.Utilities
{
    public class AzureStorageRepository
    {
        /// <summary>
        /// AZURE_STORAGE_CONNECTION_STRING points the uploads at a storage account, e.g. Azurite.
        /// </summary>
        private static string ConnectionString => Environment.GetEnvironmentVariable("AZURE_STORAGE_CONNECTION_STRING") ?? "<azure-storage-connection-string>";

        public async Task<string> UploadAndGetUrl(string imageFilePath)
        {
            // A fresh GUID gives each screenshot its own blob name, and the returned URL reuses
            // this same name.
            var blobName = $"{Guid.NewGuid()}.png";
            const string container = "results";
            try
            {
                Serilog.Log.Logger.Debug($"Uploading {imageFilePath} to blob {blobName}");
                await using FileStream imageFileStream = new FileStream(imageFilePath, FileMode.Open);
                var blobClient = new BlobClient(ConnectionString, container, blobName);
                await blobClient.UploadAsync(imageFileStream, new BlobHttpHeaders { ContentType = "image/png" });
            }
            catch (Exception e)
            {
                Serilog.Log.Logger.Error(e, "Could not upload screenshot to azure");
                throw;
            }

            // The URL is put together from a fixed host plus the container and blob name; it is
            // not read back from the client.
            return $"https://tracker-storage.example/{container}/{blobName}";
        }

        public async Task UploadLogFiles(string userId)
        {
            try
            {
                // The GUID keeps each run's copy folder separate, so the zip holds only the files
                // copied in this call.
                var logCopyDirectory = Path.GetFullPath($"tmp-crucibletracker-log-{Guid.NewGuid()}", Path.GetTempPath());
                Directory.CreateDirectory(logCopyDirectory);
                foreach (var logPath in Directory.GetFiles(PathUtilities.LogPath))
                {
                    File.Copy(logPath, Path.GetFullPath(Path.GetFileName(logPath), logCopyDirectory));
                }

                // Paths are sorted in descending order and the first three are taken, so this
                // picks the three that sort last; if the folder has fewer files, all of them are
                // taken.
                foreach (var logFilePath in Directory.GetFiles(PathUtilities.CrucibleLogPath)
                    .OrderByDescending(x => x).Take(3).ToList())
                {
                    File.Copy(logFilePath, Path.GetFullPath(Path.GetFileName(logFilePath), logCopyDirectory));
                }

                var zipPath = Path.GetFullPath($"temp-{Guid.NewGuid()}.zip", Path.GetTempPath());
                // Passing true for includeBaseDirectory places the entries under the copy folder's
                // name inside the zip.
                ZipFile.CreateFromDirectory(logCopyDirectory, zipPath, CompressionLevel.Optimal, true);
                Directory.Delete(logCopyDirectory, true);

                var blobName = $"logs-{userId}.zip";
                // The zip is deleted once the upload closes it.
                await using FileStream stream = new FileStream(zipPath, FileMode.Open, FileAccess.Read, FileShare.None, 4096, FileOptions.DeleteOnClose);
                var blobClient = new BlobClient(ConnectionString, "logs", blobName);
                await blobClient.UploadAsync(stream, new BlobHttpHeaders { ContentType = "application/zip" });
                Serilog.Log.Information($"Successfully uploaded logs to blob {blobName}");
            }
            catch (Exception e)
            {
                Serilog.Log.Logger.Error(e, "Could not upload logs");
                throw;
            }
        }
    }
}
