/*
 * Holds the project and database identifiers placed in every request URL. The database defaults to
 * "(default)".
 */
namespace FirebaseFirestoreSharp
{
    public class FirestoreOptions
    {
        public FirestoreOptions(string projectId, string databaseName = "(default)")
        {
            ProjectId = projectId;
            DatabaseName = databaseName;            
        }

        public string ProjectId { get; }
        public string DatabaseName { get; }
    }
}
