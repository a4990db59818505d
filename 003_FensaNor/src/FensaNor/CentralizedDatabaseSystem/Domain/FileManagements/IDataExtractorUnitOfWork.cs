/*
 * Unit of work that extends IUnitOfWork with a generic repository for data extractor DataFile
 * entities.
 */
using Brinotro.Core.Domain.UnitOfWorks;
using DataExtractorODataService.Brinotro.Service.DataExtractor.Domain.DataFiles;

namespace FensaNor.CentralizedDatabaseSystem.Domain.FileManagements;

public interface IDataExtractorUnitOfWork : IUnitOfWork
{
    IGenericRepository<DataFile> DataFileRepository { get; }
}
