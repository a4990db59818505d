/*
 * Wraps a sequence of DataFolder objects in one settable Folders property, which starts as null.
 */
using DataExtractorODataService.Brinotro.Service.DataExtractor.Domain.DataFolders;
using System.Collections.Generic;

namespace FensaNor.CentralizedDatabaseSystem.Shared.FileManagement
{
    public class RootFolder
    {
        public IEnumerable<DataFolder> Folders { get; set; } = default!;
    }
}
