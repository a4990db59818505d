/*
 * Layout settings for a column: an optional grid width and a simple-card flag that defaults to
 * false.
 */
namespace FensaNor.CentralizedDatabaseSystem.Domain.Views
{
    public class ColumnComponent
    {
        public int? WidthGridSize { get; set; }
        public bool IsSimpleCard { get; set; } = false;
    }
}
