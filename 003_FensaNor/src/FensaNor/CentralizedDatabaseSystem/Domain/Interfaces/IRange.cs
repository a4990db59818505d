/*
 * Keeps a start and an end as DateTimeOffset values, each with a local DateTime view for the UI.
 * The UI views are hidden from the OData client.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Interfaces
{
    public interface IRange
    {
        DateTimeOffset StartDate
        {
            get;
            set;
        }

        DateTimeOffset EndDate
        {
            get;
            set;
        }

        /// <summary>
        /// The setter converts to UTC; a DateTime of Unspecified kind is treated as local time.
        /// EndDateUI below follows the same rule.
        /// </summary>
        [Microsoft.OData.Client.IgnoreClientProperty]
        public DateTime StartDateUI
        {
            get => StartDate.ToLocalDateTime();
            set => StartDate = value.ToUniversalTime();
        }

        [Microsoft.OData.Client.IgnoreClientProperty]
        public DateTime EndDateUI
        {
            get => EndDate.ToLocalDateTime();
            set => EndDate = value.ToUniversalTime();
        }
    }
}
