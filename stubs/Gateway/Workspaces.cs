// Stand-in for the workspace service: keeps uploaded files in memory per workspace and file name, at /workspace/api/WorkspaceFile.
using System.Globalization;
using FensaNor.CentralizedDatabaseSystem.Domain.WorkspaceAPI;

namespace Gateway;

public static class WorkspaceEndpoints
{
    sealed record StoredFile(Guid Id, string Workspace, string FileName, string ContentType, byte[] Content);

    /// <summary>Maps the calls WorkspaceAPIClient makes; each gateway holds its own files, starting with none.
    /// Uploading a name again replaces the content and keeps the id.</summary>
    public static void MapWorkspaces(this WebApplication app)
    {
        var files = new Dictionary<(string Workspace, string FileName), StoredFile>();
        StoredFile Find(Func<StoredFile, bool> match)
        {
            lock (files) return files.Values.FirstOrDefault(match);
        }

        var group = app.MapGroup("/workspace/api/WorkspaceFile").RequireAuthorization();
        group.MapPost("", async (string workspace, HttpRequest request) =>
        {
            var form = await request.ReadFormAsync(request.HttpContext.RequestAborted);
            if (string.IsNullOrEmpty(workspace) || form.Files.GetFile("file") is not { } file) return Results.BadRequest();
            using var content = new MemoryStream();
            await file.CopyToAsync(content, request.HttpContext.RequestAborted);
            StoredFile stored;
            lock (files)
            {
                var id = files.TryGetValue((workspace, file.FileName), out var old) ? old.Id : Guid.NewGuid();
                stored = files[(workspace, file.FileName)] = new StoredFile(id, workspace, file.FileName,
                    file.ContentType ?? "application/octet-stream", content.ToArray());
            }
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
