using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using FirebaseFirestoreSharp;

// Needs FIRESTORE_EMULATOR_HOST, e.g. 127.0.0.1:8080 with stubs/FirestoreServer running there.
var firestore = new Firestore(new FirestoreOptions("example-project"), () => Task.FromResult("example-token"));
// The document id comes from a function, here built from the user's name.
var response = await firestore.Collection("users")
    .Document(() => Task.FromResult("user-" + Environment.UserName))
    .Collection("results")
    .CreateDocumentAsync(new Match
    {
        Map = "Harvester",
        Kills = 7,
        Accuracy = 0.42,
        IsWin = true,
        Mode = Mode.Team,
        Players = new List<string> { "Ann", "Bob" },
        Team = new Team { Name = "Blue", Score = 3 }
    });

// Printed as a number, e.g. 200.
Console.WriteLine((int)response.StatusCode);
// Name is the full path:
// projects/example-project/databases/(default)/documents/users/user-<name>/results/ then the new
// id.
var document = JsonSerializer.Deserialize<DocumentResource>(await response.Content.ReadAsStringAsync());
Console.WriteLine(document.Name);

/// <summary>
/// Converted to its integer value, so Team is sent as integerValue 1.
/// </summary>
enum Mode { Solo, Team }

class Team
{
    public string Name { get; set; }
    public int Score { get; set; }
}

class Match
{
    public string Map { get; set; }
    public int Kills { get; set; }
    public double Accuracy { get; set; }
    public bool IsWin { get; set; }
    public Mode Mode { get; set; }
    public List<string> Players { get; set; }
    public Team Team { get; set; }
}
