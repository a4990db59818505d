using System;
using System.IO;

namespace FensaNor.CentralizedDatabaseSystem.Domain.WorkspaceAPI
{
    /// <summary>
    /// A downloaded file. The HTTP response stays open while Stream is read; disposing this closes
    /// both.
    /// </summary>
    public class FileResponse : IDisposable
    {
        private readonly IDisposable response;

        public FileResponse(int statusCode, Stream stream, IDisposable response)
        {
            StatusCode = statusCode;
            Stream = stream;
            this.response = response;
        }

        public int StatusCode { get; }

        public Stream Stream { get; }

        public void Dispose()
        {
            Stream.Dispose();
            response?.Dispose();
        }
    }
}
