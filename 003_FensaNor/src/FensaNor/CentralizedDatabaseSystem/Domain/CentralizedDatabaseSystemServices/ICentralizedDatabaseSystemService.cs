/*
 * Declares the asynchronous operations on the central database: delta property updates, well-test
 * averaging, validation and renaming, Prosper match and update runs split by gas and oil,
 * fiscal-metering section actions, distinct well names and Uniformance tag reads.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemAPI;
using FensaNor.CentralizedDatabaseSystem.Domain.Wells;
using FensaNor.CentralizedDatabaseSystem.Domain.Wells.Commands;
using FensaNor.CentralizedDatabaseSystem.Domain.Wells.Queries;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices
{
    public interface ICentralizedDatabaseSystemService
    {

        /// <summary>
        /// Takes the same id, type name and delta dictionary as the OData client's PatchAsync and
        /// likewise returns a bool.
        /// </summary>
        Task<bool> UpdatePropertyAsync(object id, string typeName, IDictionary<string, object> deltas);

        Task<DailyRawWellTest> RawWellTestCalculateAverageDataAsync(RawWellTestCalculateAverageDataQuery request);

        /// <summary>
        /// The result type is qualified because both System.Threading.Tasks and the API namespace
        /// are imported and each supplies a Task type.
        /// </summary>
        Task<CentralizedDatabaseSystemAPI.Task> ProsperMatchGasDataAsync(ProsperMatchDataCommand request);

        Task<CentralizedDatabaseSystemAPI.Task> ProsperMatchOilDataAsync(ProsperMatchDataCommand request);

        Task<CentralizedDatabaseSystemAPI.Task> ProsperUpdateGasDataAsync(ProsperUpdateDataCommand request);

        Task<CentralizedDatabaseSystemAPI.Task> ProsperUpdateOilDataAsync(ProsperUpdateDataCommand request);

        Task<bool> UpdateWellTestValdationDataActionAsync(WellTestValidationUpdateCommand request);

        Task<CentralizedDatabaseSystemAPI.Task> UpdateWellTestNameAsync(UpdateWellTestName updateWellTestName);

        Task<CentralizedDatabaseSystemAPI.Task> ProsperMatchBUGasDataAsync(ProsperMatchDataCommand request);

        Task<ICollection<string>> GetDistinctWellNameAsync();

        /// <summary>
        /// These three section actions share one signature: a report date plus the report section
        /// to act on.
        /// </summary>
        Task<CentralizedDatabaseSystemAPI.Task> RevertDataToOriginalValueAsync(DateTimeOffset reportDate, DailyHIPFiscalMeteringReportSection section);

        Task<CentralizedDatabaseSystemAPI.Task> TransferCalculatedStationDataToStationAsync(DateTimeOffset reportDate, DailyHIPFiscalMeteringReportSection section);

        Task<CentralizedDatabaseSystemAPI.Task> ZerorizeValueAsync(DateTimeOffset reportDate, DailyHIPFiscalMeteringReportSection section);

        /// <summary>
        /// startDate and endDate are nullable but have no default, so callers must pass them,
        /// possibly as null; the later filters and the request headers default to null.
        /// </summary>
        Task<ICollection<UniformanceResponse>> GetUniformanceDataAsync(string tagName, DateTimeOffset? startDate, DateTimeOffset? endDate, ReductionData? reductionData = null, bool? isRawdata = null, long? sampleInterval = null, IEnumerable<KeyValuePairOfStringAndString> requestHeaders = null);

    }
}
