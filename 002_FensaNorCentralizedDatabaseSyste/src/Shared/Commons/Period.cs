/*
 * Holds a date range in which either bound may be left unset as null.
 */
namespace FensaNor.CentralizedDatabaseSystem.Shared.Commons;

public class Period
{
    public DateTime? StartDate { get; set; }
    public DateTime? EndDate { get; set; }
}
