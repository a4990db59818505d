using System.IO;

namespace FensaNor.CentralizedDatabaseSystem.Domain.WorkspaceAPI
{
    /// <summary>
    /// A file to post as the multipart field "file": its content and the name it is stored under.
    /// </summary>
    public class FileParameter
    {
        public FileParameter(Stream data, string fileName)
        {
            Data = data;
            FileName = fileName;
        }

        public Stream Data { get; }

        public string FileName { get; }
    }
}
