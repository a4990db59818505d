/*
 * Calls the workspace service's file endpoints through the injected HttpClient. It can upload a
 * file, look up a file id by workspace and file name or by data file id, and download a file by
 * id. Each overload without a token passes CancellationToken.None to the overload that takes one.
 * Every workspace or file name is percent-encoded by Escape before it goes into a query string.
 */
using System;
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Threading;
using System.Threading.Tasks;

namespace FensaNor.CentralizedDatabaseSystem.Domain.WorkspaceAPI
{
    /// <summary>
    /// The workspace service's file calls, relative to the typed HttpClient's BaseAddress. A
    /// non-success status throws HttpRequestException.
    /// </summary>
    public class WorkspaceAPIClient : IWorkspaceAPIClient
    {
        private readonly HttpClient httpClient;

        public WorkspaceAPIClient(HttpClient httpClient)
        {
            this.httpClient = httpClient;
        }

        public Task<WorkspaceFile> WorkspaceFilePostAsync(string workspace, FileParameter file) =>
            WorkspaceFilePostAsync(workspace, file, CancellationToken.None);

        /// <summary>
        /// POST api/WorkspaceFile?workspace= with the file as the multipart field "file". The
        /// request disposes file.Data once it is sent.
        /// </summary>
        public async Task<WorkspaceFile> WorkspaceFilePostAsync(string workspace, FileParameter file, CancellationToken cancellationToken)
        {
            using var content = new MultipartFormDataContent();
            // fileContent has no using of its own: once it is added, content disposes it along
            // with the stream it wraps.
            var fileContent = new StreamContent(file.Data);
            fileContent.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
            content.Add(fileContent, "file", file.FileName);
            // Escape keeps a name that contains characters such as & or spaces as one query value.
            using var response = await httpClient.PostAsync($"api/WorkspaceFile?workspace={Escape(workspace)}", content, cancellationToken);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadFromJsonAsync<WorkspaceFile>(cancellationToken);
        }

        public Task<Guid> WorkspaceFileGetAsync(string workspaceName, string fileName) =>
            WorkspaceFileGetAsync(workspaceName, fileName, CancellationToken.None);

        public Task<Guid> WorkspaceFileGetAsync(string workspaceName, string fileName, CancellationToken cancellationToken) =>
            httpClient.GetFromJsonAsync<Guid>($"api/WorkspaceFile/Id?workspaceName={Escape(workspaceName)}&fileName={Escape(fileName)}", cancellationToken);

        public Task<FileResponse> WorkspaceFileGetAsync(Guid id) =>
            WorkspaceFileGetAsync(id, CancellationToken.None);

        /// <summary>
        /// GET api/WorkspaceFile/{id}. Only the headers are awaited; the body is read through the
        /// returned stream.
        /// </summary>
        public async Task<FileResponse> WorkspaceFileGetAsync(Guid id, CancellationToken cancellationToken)
        {
            // With ResponseHeadersRead the body is still unread, so the response cannot be
            // disposed here. FileResponse takes it over and closes it together with the stream.
            var response = await httpClient.GetAsync($"api/WorkspaceFile/{id}", HttpCompletionOption.ResponseHeadersRead, cancellationToken);
            try
            {
                response.EnsureSuccessStatusCode();
                var stream = await response.Content.ReadAsStreamAsync(cancellationToken);
                return new FileResponse((int)response.StatusCode, stream, response);
            }
            catch
            {
                // If the status check or the stream read fails, no FileResponse will own the
                // response, so it is disposed before rethrowing.
                response.Dispose();
                throw;
            }
        }

        public Task<Guid> WorkspaceFileGetDataFileIdAsync(string workspaceName, long? dataFileId) =>
            WorkspaceFileGetDataFileIdAsync(workspaceName, dataFileId, CancellationToken.None);

        /// <summary>
        /// GET api/WorkspaceFile/DataFileId?workspaceName=&amp;dataFileId=; a null dataFileId is
        /// left out of the query.
        /// </summary>
        public Task<Guid> WorkspaceFileGetDataFileIdAsync(string workspaceName, long? dataFileId, CancellationToken cancellationToken)
        {
            var query = $"api/WorkspaceFile/DataFileId?workspaceName={Escape(workspaceName)}";
            // For example, a dataFileId of 42 appends "&dataFileId=42". InvariantCulture keeps the
            // digits free of culture-specific formatting.
            if (dataFileId is { } value)
            {
                query += "&dataFileId=" + value.ToString(CultureInfo.InvariantCulture);
            }

            return httpClient.GetFromJsonAsync<Guid>(query, cancellationToken);
        }

        /// <summary>
        /// A null value becomes an empty parameter, because Uri.EscapeDataString throws on null.
        /// </summary>
        private static string Escape(string value) => Uri.EscapeDataString(value ?? string.Empty);
    }
}
