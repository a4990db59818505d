using Microsoft.OData.Edm;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Extensions
{
    public static class DateExtensions
    {
        /// <summary>The start of the day, at offset zero.</summary>
        public static DateTimeOffset ToDateTimeOffset(this Date date) => new(date.Year, date.Month, date.Day, 0, 0, 0, TimeSpan.Zero);
    }
}
