/*
 * Contract for workspace files: upload into a named workspace, find a file's Guid by workspace and
 * file name or by data-file id, then download by that Guid. Cancellation is optional on each call.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.WorkspaceAPI;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Workspaces
{
    public interface IWorkspaceService
    {
        Task<FileResponse> DownloadAsync(Guid id, CancellationToken cancellationToken = default);
        Task<Guid> GetIdAsync(string workspaceName, long dataFileId, CancellationToken cancellationToken = default);
        Task<Guid> GetIdAsync(string workspaceName, string fileName, CancellationToken cancellationToken = default);
        Task<WorkspaceFile> UploadAsync(string workspace, FileParameter file, CancellationToken cancellationToken = default);
    }
}
