/*
 * Declares the fluent chain that starts at IFirestore and alternates collection and document
 * steps. Only the collection step can create a document.
 */
using System;
using System.Threading.Tasks;

namespace FirebaseFirestoreSharp
{
   public interface IFirestore
    {
        IFirestoreCollection Collection(string name);
    }

    public interface IFirestoreCollection 
    {
        IFirestoreDocument Document(string name);
        IFirestoreDocument Document(Func<Task<string>> name);
        Task<System.Net.Http.HttpResponseMessage> CreateDocumentAsync(object document);
    }

    public interface IFirestoreDocument
    {
        IFirestoreCollection Collection(string name);
    }
}
