/*
 * Pairs a FileProcessStatus value with a string form of it; the two properties are set
 * independently and never kept in step.
 */
using DataExtractorODataService.Brinotro.Service.DataExtractor.Domain.DataFiles;

namespace FensaNor.CentralizedDatabaseSystem.Shared.FileManagement
{
    public class FileProcessStatusHolder
    {
        public FileProcessStatus FileProcessStatus { get; set; }

        public string FileProcessStatusString { get; set; } = default!;
    }
}
