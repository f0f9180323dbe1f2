// Stand-in for the Firestore REST server (these machines cannot reach Google): it only creates
// documents, as the project does. Start: dotnet run -- --urls http://127.0.0.1:8080 <data folder>
// Each created document is kept as one JSON file in the data folder, with the token it came with.
using System.Text.Json;
using System.Text.Json.Nodes;

var dataFolder = args.FirstOrDefault(a => !a.StartsWith("--") && !a.Contains("://")) ?? "firestore-data";
Directory.CreateDirectory(dataFolder);

var app = WebApplication.CreateBuilder(args).Build();

app.MapPost("/v1/projects/{project}/databases/{database}/documents/{**path}", async (HttpRequest request, string project, string database, string path) =>
{
    var authorization = request.Headers.Authorization.ToString();
    if (!authorization.StartsWith("Bearer ") || authorization.Length == "Bearer ".Length)
    {
        return Results.Json(new { error = new { code = 401, message = "missing bearer token" } }, statusCode: 401);
    }

    JsonNode body;
    try
    {
        body = await JsonNode.ParseAsync(request.Body);
    }
    catch (JsonException)
    {
        body = null;
    }
    if (body is not JsonObject document || document["fields"] is not JsonObject fields)
    {
        return Results.Json(new { error = new { code = 400, message = "body must be an object with fields" } }, statusCode: 400);
    }

    var id = Guid.NewGuid().ToString("N")[..20];
    var answer = new JsonObject
    {
        ["name"] = $"projects/{project}/databases/{database}/documents/{path}/{id}",
        ["fields"] = fields.DeepClone()
    };
    var kept = (JsonObject)answer.DeepClone();
    kept["bearer"] = authorization["Bearer ".Length..];
    await File.WriteAllTextAsync(Path.Combine(dataFolder, id + ".json"), kept.ToJsonString());
    return Results.Text(answer.ToJsonString(), "application/json");
});

app.Run();
