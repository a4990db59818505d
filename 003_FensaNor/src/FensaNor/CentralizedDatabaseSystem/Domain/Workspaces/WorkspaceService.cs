/*
 * Passes workspace file calls straight through to the injected API client: download by id, id
 * lookup by data file id or by file name, and upload. Every token defaults to none. The
 * FileResponse from DownloadAsync belongs to the caller, who disposes it to close the HTTP
 * response.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.WorkspaceAPI;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Workspaces
{
    /// <summary>
    /// Files kept by the workspace service, through its API client.
    /// </summary>
    public class WorkspaceService : IWorkspaceService
    {
        private readonly IWorkspaceAPIClient workspaceAPIClient;

        public WorkspaceService(IWorkspaceAPIClient workspaceAPIClient)
        {
            this.workspaceAPIClient = workspaceAPIClient;
        }

        public Task<FileResponse> DownloadAsync(Guid id, CancellationToken cancellationToken = default) =>
            workspaceAPIClient.WorkspaceFileGetAsync(id, cancellationToken);

        /// <summary>
        /// The parameter is not nullable here, so the data file id is always put into the query.
        /// </summary>
        public Task<Guid> GetIdAsync(string workspaceName, long dataFileId, CancellationToken cancellationToken = default) =>
            workspaceAPIClient.WorkspaceFileGetDataFileIdAsync(workspaceName, dataFileId, cancellationToken);

        public Task<Guid> GetIdAsync(string workspaceName, string fileName, CancellationToken cancellationToken = default) =>
            workspaceAPIClient.WorkspaceFileGetAsync(workspaceName, fileName, cancellationToken);

        public Task<WorkspaceFile> UploadAsync(string workspace, FileParameter file, CancellationToken cancellationToken = default) =>
            workspaceAPIClient.WorkspaceFilePostAsync(workspace, file, cancellationToken);
    }
}
