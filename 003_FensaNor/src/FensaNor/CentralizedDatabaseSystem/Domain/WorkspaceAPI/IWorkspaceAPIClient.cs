using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace FensaNor.CentralizedDatabaseSystem.Domain.WorkspaceAPI
{
#pragma warning disable // Disable all warnings

    /// <summary>
    /// Version: v1
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NSwag", "13.18.0.0 (NJsonSchema v10.8.0.0 (Newtonsoft.Json v13.0.1.0))")]
    public partial interface IWorkspaceAPIClient
    {
        /// <summary>
        /// Posts a new file.
        /// </summary>
        /// <returns>Success</returns>
        /// <exception cref="WorkspaceAPIException">Throws when the operation failed.</exception>
        System.Threading.Tasks.Task<WorkspaceFile> WorkspaceFilePostAsync(string workspace, FileParameter file);

        /// <summary>
        /// Posts a new file.
        /// </summary>
        /// <returns>Success</returns>
        /// <exception cref="WorkspaceAPIException">Throws when the operation failed.</exception>
        System.Threading.Tasks.Task<WorkspaceFile> WorkspaceFilePostAsync(string workspace, FileParameter file, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Get workspace id by name and , will return a new guid if not occupied.
        /// </summary>
        /// <returns>Success</returns>
        /// <exception cref="WorkspaceAPIException">Throws when the operation failed.</exception>
        System.Threading.Tasks.Task<System.Guid> WorkspaceFileGetAsync(string workspaceName, string fileName);

        /// <summary>
        /// Get workspace id by name and , will return a new guid if not occupied.
        /// </summary>
        /// <returns>Success</returns>
        /// <exception cref="WorkspaceAPIException">Throws when the operation failed.</exception>
        System.Threading.Tasks.Task<System.Guid> WorkspaceFileGetAsync(string workspaceName, string fileName, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Downloads a raw file.
        /// </summary>
        /// <returns>Success</returns>
        /// <exception cref="WorkspaceAPIException">Throws when the operation failed.</exception>
        System.Threading.Tasks.Task<FileResponse> WorkspaceFileGetAsync(System.Guid id);

        /// <summary>
        /// Downloads a raw file.
        /// </summary>
        /// <returns>Success</returns>
        /// <exception cref="WorkspaceAPIException">Throws when the operation failed.</exception>
        System.Threading.Tasks.Task<FileResponse> WorkspaceFileGetAsync(System.Guid id, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Gets the associated file info.
        /// </summary>
        /// <returns>Success</returns>
        /// <exception cref="WorkspaceAPIException">Throws when the operation failed.</exception>
        System.Threading.Tasks.Task<System.Guid> WorkspaceFileGetDataFileIdAsync(string workspaceName, long? dataFileId);

        /// <summary>
        /// Gets the associated file info.
        /// </summary>
        /// <returns>Success</returns>
        /// <exception cref="WorkspaceAPIException">Throws when the operation failed.</exception>
        System.Threading.Tasks.Task<System.Guid> WorkspaceFileGetDataFileIdAsync(string workspaceName, long? dataFileId, System.Threading.CancellationToken cancellationToken);
    }

#pragma warning restore  // Enable all warnings
}
