/*
 * Contract for exporting chosen columns of a queryable to a named Excel sheet and file.
 */
namespace FensaNor.CentralizedDatabaseSystem.Shared.Excels;

public interface IExportToExcelService
{
    Task ExportToExcelAsync<TItem>(
        IQueryable<TItem> queryable,
        ICollection<string> columns,
        string fileName,
        string sheetName)
        where TItem : class;
}
