/*
 * Holds one folder name as a settable string that starts as null.
 */
namespace FensaNor.CentralizedDatabaseSystem.Shared.FileManagement
{
    public class SectionFolder
    {
        public string FolderName { get; set; } = default!;
    }
}
