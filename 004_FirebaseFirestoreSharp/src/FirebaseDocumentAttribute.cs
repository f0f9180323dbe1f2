/*
 * Declares a parameterless attribute that carries no data, usable as a marker.
 */
using System;

namespace FirebaseFirestoreSharp
{
    public class FirebaseDocumentAttribute : Attribute
    {
        public FirebaseDocumentAttribute()
        {
        }
    }
}
