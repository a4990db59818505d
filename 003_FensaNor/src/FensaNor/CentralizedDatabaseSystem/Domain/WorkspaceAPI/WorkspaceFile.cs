using System;

namespace FensaNor.CentralizedDatabaseSystem.Domain.WorkspaceAPI
{
    /// <summary>
    /// A stored file as the workspace service describes it after an upload.
    /// </summary>
    public class WorkspaceFile
    {
        public Guid Id { get; set; }

        public string Workspace { get; set; }

        public string FileName { get; set; }
    }
}
