using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellTestValidation;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using MediatR;
using Radzen;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Wells.Queries
{
    /// <summary>
    /// Well test validations of one well within a date range and of one status, with the grid's filters, sorting and paging.
    /// </summary>
    public class WellTestValidationQuery : IRequest<Result<ICollection<WellTestValidation>>>
    {
        public string WellName { get; set; }

        public StatusEnum? Status { get; set; }

        public DateTime? FromDate { get; set; }

        public DateTime? ToDate { get; set; }

        public IEnumerable<FilterDescriptor> FilterDescriptors { get; set; }

        public int? Skip { get; set; }

        public int? Top { get; set; }

        public IEnumerable<SortDescriptor> SortDescriptors { get; set; }
    }
}
