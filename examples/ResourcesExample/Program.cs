using System;
using Firebase.Auth.UI.Resources;

var resources = AppResources.Instance;
Console.WriteLine(resources.FuiSignInWithGoogle);
Console.WriteLine(resources.FuiEmailHint);
foreach (var count in new[] { 1, 3, 6 })
{
    // Printed once for each of several counts.
    Console.WriteLine(resources.FuiErrorWeakPasswordWithCount(count));
}
