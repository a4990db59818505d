/*
 * Keeps a date as a DateTimeOffset and offers a local DateTime view for the UI.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using Microsoft.OData.Client;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Interfaces
{
    public interface IDaily
    {
        DateTimeOffset Date
        {
            get;
            set;
        }

        /// <summary>
        /// Not sent by the OData client; the setter converts the value to UTC before storing it.
        /// </summary>
        [IgnoreClientProperty]
        DateTime DateUI
        {
            get => Date.ToLocalDateTime();
            set => Date = value.ToUniversalTime();
        }
    }
}
