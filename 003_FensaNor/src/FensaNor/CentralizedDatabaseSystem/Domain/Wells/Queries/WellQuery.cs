using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Reservoir;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Wells.Queries
{
    /// <summary>
    /// One page of wells whose name contains the search text.
    /// </summary>
    public class WellQuery : IRequest<Result<ICollection<Well>>>
    {
        public string Search { get; set; }

        public int? Skip { get; set; }

        public int? Take { get; set; }
    }
}
