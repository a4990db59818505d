/*
 * Holds a day's combined report as the OData client sees it: scalar fields for date, status,
 * revision and approvals, one navigation property per section of that day, and a note list per
 * section. A query fills only the navigation properties named in $expand, leaving the rest at
 * their initial values, and since queries run without tracking each read gives new objects. The
 * status enum and the numbered note row used by the report sit beside it. Properties are matched
 * by name to the service's model, so renaming one breaks reading and writing it.
 */
using System.Collections.ObjectModel;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Approvals;
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using Microsoft.OData.Client;

namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CombinedDailyReports
{
    /// <summary>
    /// A combined daily report (CentralizedDatabaseSystem OData service entity): the backend makes one a
    /// day from that day's records (its sections, navigation properties read with $expand), and the
    /// program approves, rejects and e-mails it; every section has its notes.
    /// </summary>
    public class CombinedDailyReport
    {
        /// <summary>
        /// The key of the report; a lookup by Id becomes a $filter, so an unknown Id yields no
        /// report rather than an error.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// The day the report covers, kept with its offset; DateUI below reads and writes this same
        /// value.
        /// </summary>
        public DateTimeOffset Date { get; set; }

        /// <summary>
        /// Not sent to the service because of IgnoreClientProperty; the setter calls
        /// ToUniversalTime, so an Unspecified value counts as local time, e.g. 08:00 on a machine
        /// at UTC+8 is stored as 00:00 with a zero offset.
        /// </summary>
        [IgnoreClientProperty]
        public DateTime DateUI { get => Date.ToLocalDateTime(); set => Date = value.ToUniversalTime(); }

        /// <summary>
        /// A new report starts as Pending, since that member has the value 0, the default of the
        /// enum.
        /// </summary>
        public CombinedDailyReportStatus Status { get; set; }

        public string Remark { get; set; }

        public string User { get; set; }

        /// <summary>
        /// Approval.Revision records which revision was approved, so a report at Revision 3 whose
        /// LastApproval has Revision 2 shows that its last approval was of an earlier revision.
        /// </summary>
        public int Revision { get; set; }

        /// <summary>
        /// Separate from Date: Date names the day covered, while this holds a moment with its
        /// offset; nothing in this class sets it.
        /// </summary>
        public DateTimeOffset LastUpdatedDateTime { get; set; }

        /// <summary>
        /// A property of its own, not derived here from Approvals; nothing in this class keeps it
        /// equal to the last entry of that list.
        /// </summary>
        public Approval LastApproval { get; set; }

        /// <summary>
        /// The only collection with an initializer, so on a new object it is empty while every
        /// other collection and navigation property starts as null; code reading the others must
        /// allow for null.
        /// </summary>
        public Collection<Approval> Approvals { get; set; } = new Collection<Approval>();

        /// <summary>
        /// Single-valued sections hold at most one row of each kind for the report; each is filled
        /// only when named in $expand, e.g. Expand(r =&gt; r.DailyDiesel), and is otherwise null.
        /// </summary>
        public CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.HealthSafetyEnvironments.DailyHealthSafetyEnvironment DailyHealthSafetyEnvironment { get; set; }

        public CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.HealthSafetyEnvironments.DailyLossOfPrimaryContainmentIncident DailyLossOfPrimaryContainmentIncident { get; set; }

        public CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyProductions.DailySK10Production DailySK10Production { get; set; }

        public CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyProductions.DailyHIPProduction DailyHIPProduction { get; set; }

        public CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyProductions.DailyFPSOHelangProduction DailyFPSOHelangProduction { get; set; }

        public CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Diesels.DailyDiesel DailyDiesel { get; set; }

        public CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.ChemicalInjections.DailyCiNalco DailyCiNalco { get; set; }

        public CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.ChemicalInjections.DailyInowacInjection DailyInowacInjection { get; set; }

        public CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellHeadAndSeparationSystems.DailyWellHeadAndSeparationSystem DailyWellHeadAndSeparationSystem { get; set; }

        public CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.GlycolRegenerationSystems.DailyGlycolStock DailyGlycolStock { get; set; }

        public CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.GasCondensateExportSamplerAndExportLines.DailyGasCondensateExportSamplerAndExportLine DailyGasCondensateExportSamplerAndExportLine { get; set; }

        public CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CoolingMediumSystems.DailyAnalysisResult DailyAnalysisResult { get; set; }

        public CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Utilities.DailyWaterTank DailyWaterTank { get; set; }

        public CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Utilities.DailyNitrogenGenerator DailyNitrogenGenerator { get; set; }

        public CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.SandDisposalDesanders.DailySandDisposalDesander DailySandDisposalDesander { get; set; }

        public CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.ProducedWaterTreatmentSystems.DailyDeOilerInjection DailyDeOilerInjection { get; set; }

        /// <summary>
        /// Collection-valued sections, for tables with several rows per day; like the single ones
        /// they stay null unless expanded.
        /// </summary>
        public Collection<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.OIMSummaries.DailyHIPAndLWPSummary> DailyHIPAndLWPSummarys { get; set; }

        public Collection<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.OIMSummaries.DailyFPSOHelangSummary> DailyFPSOHelangSummarys { get; set; }

        public Collection<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellHeads.DailyHIPWellHeadParameter> DailyHIPWellHeadParameters { get; set; }

        public Collection<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellHeads.DailyLWPWellHeadParameter> DailyLWPWellHeadParameters { get; set; }

        public Collection<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.RollsRoyceGasEngineAndKawasakiCompressionSystems.DailyKawasakiExportCompressor> DailyKawasakiExportCompressors { get; set; }

        public Collection<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.RollsRoyceGasEngineAndKawasakiCompressionSystems.DailyRollsRoyceRB211Engine> DailyRollsRoyceRB211Engines { get; set; }

        public Collection<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.RollsRoyceGasEngineAndKawasakiCompressionSystems.DailyRollsRoyceRB211EngineAdditionalParamMonitoring> DailyRollsRoyceRB211EngineAdditionalParamMonitorings { get; set; }

        public Collection<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.PowerGenerationAndDistributions.DailyPowerGenerationAndDistribution> DailyPowerGenerationAndDistributions { get; set; }

        public Collection<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.ProducedWaterTreatmentSystems.DailyProducedWaterTreatmentSystem> DailyProducedWaterTreatmentSystems { get; set; }

        public Collection<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CommunicationSystems.DailyCommunicationSystem> DailyCommunicationSystems { get; set; }

        /// <summary>
        /// Names are used as they stand in $expand and in the payload, so spellings such as
        /// DailyLWPActivitys must stay as the service has them.
        /// </summary>
        public Collection<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.LWPActivities.DailyLWPActivity> DailyLWPActivitys { get; set; }

        public Collection<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Vendors.DailyVendorActivity> DailyVendorActivitys { get; set; }

        public Collection<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Logistics.DailyLogistic> DailyLogistics { get; set; }

        public Collection<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.MaximoWorkOrders.DailyMaximoWorkOrder> DailyMaximoWorkOrders { get; set; }

        public Collection<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.HealthSafetyEnvironments.DailyLongTermOverridesInhibitsOnAlarmTrip> DailyLongTermOverridesInhibitsOnAlarmTrips { get; set; }

        public Collection<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Utilities.DailyUtility> DailyUtilitys { get; set; }

        public Collection<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CoolingMediumSystems.DailyCoolingMediumSystem> DailyCoolingMediumSystems { get; set; }

        public Collection<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.GlycolRegenerationSystems.DailyGlycolPump> DailyGlycolPumps { get; set; }

        public Collection<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.GlycolRegenerationSystems.DailyGlycolTrain> DailyGlycolTrains { get; set; }

        public Collection<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellHeadAndSeparationSystems.DailyWellStreamCooler> DailyWellStreamCoolers { get; set; }

        public Collection<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.MajorEquipmentStatuses.DailyMajorEquipmentStatus> DailyMajorEquipmentStatuses { get; set; }

        public Collection<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.HealthSafetyEnvironments.DailyLifeBoat> DailyLifeBoats { get; set; }

        public Collection<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.HealthSafetyEnvironments.DailyOperatingChange> DailyOperatingChanges { get; set; }

        /// <summary>
        /// One note list per section, named after the section with a Notes suffix; SectionNote has
        /// no key, so these hold complex values that come with the report rather than through
        /// $expand. Like the section collections they have no initializer, so a new report needs a
        /// list assigned before notes can be added.
        /// </summary>
        public Collection<SectionNote> HIPAndLWPSummaryNotes { get; set; }

        public Collection<SectionNote> FPSOHelangSummaryNotes { get; set; }

        public Collection<SectionNote> HealthSafetyEnvironmentNotes { get; set; }

        public Collection<SectionNote> LifeBoatNotes { get; set; }

        public Collection<SectionNote> LongTermOverridesInhibitsOnAlarmTripNotes { get; set; }

        public Collection<SectionNote> OperatingChangeNotes { get; set; }

        public Collection<SectionNote> LossOfPrimaryContainmentIncidentNotes { get; set; }

        public Collection<SectionNote> SandDisposalDesanderNotes { get; set; }

        public Collection<SectionNote> CiNalcoNotes { get; set; }

        public Collection<SectionNote> InowacInjectionNotes { get; set; }

        public Collection<SectionNote> CommunicationSystemNotes { get; set; }

        public Collection<SectionNote> LWPActivityNotes { get; set; }

        public Collection<SectionNote> VendorActivityNotes { get; set; }

        public Collection<SectionNote> UtilityNotes { get; set; }

        public Collection<SectionNote> WaterTankNotes { get; set; }

        public Collection<SectionNote> NitrogenGeneratorNotes { get; set; }

        public Collection<SectionNote> MaximoWorkOrderNotes { get; set; }

        public Collection<SectionNote> AnalysisResultNotes { get; set; }

        public Collection<SectionNote> CoolingMediumSystemNotes { get; set; }

        public Collection<SectionNote> LogisticNotes { get; set; }

        public Collection<SectionNote> GlycolPumpNotes { get; set; }

        public Collection<SectionNote> GlycolTrainNotes { get; set; }

        public Collection<SectionNote> GlycolStockNotes { get; set; }

        public Collection<SectionNote> KawasakiExportCompressorNotes { get; set; }

        public Collection<SectionNote> RollsRoyceRB211EngineNotes { get; set; }

        public Collection<SectionNote> HIPWellHeadParameterNotes { get; set; }

        public Collection<SectionNote> LWPWellHeadParameterNotes { get; set; }

        public Collection<SectionNote> GasCondensateExportSamplerAndExportLineNotes { get; set; }

        public Collection<SectionNote> WellHeadAndSeparationSystemNotes { get; set; }

        public Collection<SectionNote> WellStreamCoolerNotes { get; set; }

        public Collection<SectionNote> SK10ProductionNotes { get; set; }

        public Collection<SectionNote> HIPProductionNotes { get; set; }

        public Collection<SectionNote> FPSOHelangProductionNotes { get; set; }

        public Collection<SectionNote> MajorEquipmentStatusNotes { get; set; }

        public Collection<SectionNote> DieselNotes { get; set; }

        public Collection<SectionNote> ProducedWaterTreatmentSystemNotes { get; set; }

        public Collection<SectionNote> DeOilerInjectionNotes { get; set; }

        public Collection<SectionNote> PowerGenerationAndDistributionNotes { get; set; }
    }

    /// <summary>
    /// Each member has a fixed number, so inserting or reordering members leaves the values
    /// unchanged; the OData payload carries member names, so renaming a member breaks matching with
    /// the service.
    /// </summary>
    public enum CombinedDailyReportStatus
    {
        Pending = 0,
        Rejected = 1,
        Approved = 2,
        Closed = 3,
    }

    /// <summary>
    /// One numbered note row of a report section.
    /// </summary>
    public class SectionNote
    {
        /// <summary>
        /// The note's position within its section; nothing here orders the list by it or keeps the
        /// numbers unique, so callers that show notes in order have to sort by Row themselves.
        /// </summary>
        public int Row { get; set; }

        public string Note { get; set; }
    }
}
