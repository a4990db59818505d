// Stand-in for the workspace service: keeps uploaded files in memory per workspace and file name, at /workspace/api/WorkspaceFile.
using System.Globalization;
using FensaNor.CentralizedDatabaseSystem.Domain.WorkspaceAPI;

namespace Gateway;

/// <summary>The files each gateway holds, starting with none. Storing a name again replaces the content and keeps the id.</summary>
public sealed class WorkspaceFiles
{
    public sealed record StoredFile(Guid Id, string Workspace, string FileName, string ContentType, byte[] Content);

    readonly Dictionary<(string Workspace, string FileName), StoredFile> files = new();

    public StoredFile Store(string workspace, string fileName, string contentType, byte[] content)
    {
        lock (files)
        {
            var id = files.TryGetValue((workspace, fileName), out var old) ? old.Id : Guid.NewGuid();
            return files[(workspace, fileName)] = new StoredFile(id, workspace, fileName, contentType, content);
        }
    }

    public StoredFile Find(Func<StoredFile, bool> match)
    {
        lock (files) return files.Values.FirstOrDefault(match);
    }
}

public static class WorkspaceEndpoints
{
    /// <summary>Maps the calls WorkspaceAPIClient makes.</summary>
    public static void MapWorkspaces(this WebApplication app)
    {
        var files = app.Services.GetRequiredService<WorkspaceFiles>();
        var Find = files.Find;

        var group = app.MapGroup("/workspace/api/WorkspaceFile").RequireAuthorization();
        group.MapPost("", async (string workspace, HttpRequest request) =>
        {
            var form = await request.ReadFormAsync(request.HttpContext.RequestAborted);
            if (string.IsNullOrEmpty(workspace) || form.Files.GetFile("file") is not { } file) return Results.BadRequest();
            using var content = new MemoryStream();
            await file.CopyToAsync(content, request.HttpContext.RequestAborted);
            var stored = files.Store(workspace, file.FileName, file.ContentType ?? "application/octet-stream", content.ToArray());
            return Results.Ok(new WorkspaceFile { Id = stored.Id, Workspace = stored.Workspace, FileName = stored.FileName });
        });
        group.MapGet("Id", (string workspaceName, string fileName) =>
            Find(f => f.Workspace == workspaceName && f.FileName == fileName) is { } found ? Results.Ok(found.Id) : Results.NotFound());
        group.MapGet("DataFileId", (string workspaceName, long? dataFileId) =>
            dataFileId is { } dataFile && Find(f => f.Workspace == workspaceName && f.FileName == dataFile.ToString(CultureInfo.InvariantCulture)) is { } found
                ? Results.Ok(found.Id) : Results.NotFound());
        group.MapGet("{id:guid}", (Guid id) =>
            Find(f => f.Id == id) is { } found ? Results.File(found.Content, found.ContentType, found.FileName) : Results.NotFound());
    }
}
