/*
 * A date range in which the start and the end may each be null.
 */
namespace FensaNor.CentralizedDatabaseSystem.Domain.Filters
{
    public class DateRange
    {
        public DateTime? Start
        {
            get;
            set;
        }

        public DateTime? End
        {
            get;
            set;
        }
    }
}
