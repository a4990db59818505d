/*
 * Approves one combined daily report and produces its spreadsheet. Handle first reloads the
 * report's sections from ICombinedDailyReportService for the report's date. It then requires every
 * checked section to have no unfilled properties, and returns an error result with nothing saved
 * if any does. After that it sets status, revision, user and a new approval entry, and replaces
 * empty note sections with a shared "NTR" row. Finally it asks IReportService to build the file,
 * stores the returned reference on the approval and saves the report through the generic service.
 * The caller's report object is mutated in place throughout and returned on success.
 */
using Brinotro.Core.Domain.Services;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Approvals;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CombinedDailyReports;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.OIMSummaries;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.CombinedDailyReports.Commands;
using FensaNor.CentralizedDatabaseSystem.Domain.DataSources;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Domain.Reports;
using MediatR;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FensaNor.CentralizedDatabaseSystem.Domain.CombinedDailyReports.Handlers
{
    /// <summary>
    /// MediatR handler for CombinedDailyReportApproveCommand; success wraps the same report
    /// instance the command carried, after its updated state has been saved.
    /// </summary>
    public class CombinedDailyReportApproveCommandHandler : IRequestHandler<CombinedDailyReportApproveCommand, Result<CombinedDailyReport>>
    {
        /// <summary>
        /// Receives the injected unit-of-work generic service; used only at the end of Handle to
        /// save the approved report by its Id.
        /// </summary>
        private readonly IGenericService<CombinedDailyReport> combinedDailyReportGenericService;
        private readonly IGlobalDataSource globalDataSource;
        /// <summary>
        /// Builds the approved report file and returns the reference id that is stored on the new
        /// approval.
        /// </summary>
        private readonly IReportService reportService;
        /// <summary>
        /// Supplies the reload queries, the per-section unfilled-property lookup and the
        /// summary-appending step used by this handler.
        /// </summary>
        private readonly ICombinedDailyReportService combinedDailyReportService;
        /// <summary>
        /// One static instance is assigned to every empty note section of every report this handler
        /// approves, so a change made to it through any report would show in all of them.
        /// </summary>
        private static readonly Collection<SectionNote> NTR = new Collection<SectionNote>() { new SectionNote() { Row = 1, Note = "NTR" } };

        public CombinedDailyReportApproveCommandHandler(
            IUnitGenericService<CombinedDailyReport, ICentralizedDatabaseSystemUnitOfWork> genericService,
            IGlobalDataSource globalDataSource,
            IReportService reportService,
            ICombinedDailyReportService combinedDailyReportService)
        {
            this.combinedDailyReportGenericService = genericService;
            this.globalDataSource = globalDataSource;
            this.reportService = reportService;
            this.combinedDailyReportService = combinedDailyReportService;
        }

        /// <summary>
        /// Error results are returned before any approval fields are touched, although the reload
        /// has already replaced sections on the passed-in object by then.
        /// </summary>
        public async Task<Result<CombinedDailyReport>> Handle(CombinedDailyReportApproveCommand request, CancellationToken cancellationToken)
        {
            // The type pattern fails for null, so a missing report is rejected here and the rest
            // of the method can use combinedDailyReport without null checks.
            if (request.CombinedDailyReport is not CombinedDailyReport combinedDailyReport)
            {
                return new ResultError<CombinedDailyReport>($"{nameof(CombinedDailyReport)} is null.");
            }

            // Must run before the completeness check so the check sees the freshly loaded sections
            // and summaries, not only what the caller sent.
            await this.ReloadCombinedDailyReportAsync(combinedDailyReport);

            // Returns one generic message; the name of the first incomplete section is written
            // only to the console by CheckIsDataComplete.
            if (!this.CheckIsDataComplete(combinedDailyReport))
            {
                return new ResultError<CombinedDailyReport>($"There are incomplete data in the report.");
            }

            // Approval fields are set before note defaults and report generation, so the generator
            // receives a report that already carries its final status and approval.
            combinedDailyReport.Status = CombinedDailyReportStatus.Approved;
            
            // The revision only grows on re-approval: a first approval keeps the stored revision
            // (typically 0), and approving the same report again turns 0 into 1, then 2, and so
            // on.
            if (combinedDailyReport.LastApproval != null)
            {
                combinedDailyReport.Revision = combinedDailyReport.Revision + 1;
            }

            // User receives the approver's email while ApprovedBy below receives the display name,
            // both read from the global data source.
            combinedDailyReport.User = this.globalDataSource.User.Email;
            // Revision 0 gives no suffix, so the name is "COMBINED DAILY REPORT " plus the
            // six-digit ddMMyy form of DateUI plus ".xlsx"; revision 2 puts " Rev 2" before
            // ".xlsx".
            var revisionSuffix = combinedDailyReport.Revision == 0 ? string.Empty : $" Rev {combinedDailyReport.Revision}";
            combinedDailyReport.LastApproval = new Approval()
            {
                ApprovedDateTime = DateTimeOffset.UtcNow,
                Revision = combinedDailyReport.Revision,
                ApprovedBy = this.globalDataSource.User.Name,
                FileName = $"COMBINED DAILY REPORT {combinedDailyReport.DateUI:ddMMyy}{revisionSuffix}.xlsx"
            };
            // LastApproval and the newest Approvals entry are the same object, so setting
            // ReportReferenceId on LastApproval later also updates the history entry.
            combinedDailyReport.Approvals.Add(combinedDailyReport.LastApproval);

            // Runs before generation so the generated file shows an "NTR" row for every empty note
            // section; the defaults are also saved with the report.
            this.SetNTRNotes(combinedDailyReport);

            // Generation happens before UpdateAsync, so if it throws, the approval is never saved
            // even though the in-memory report has already been changed.
            var reportReferenceId = await this.reportService.GenerateCombinedDailyReportAsync(combinedDailyReport);
            combinedDailyReport.LastApproval.ReportReferenceId = reportReferenceId;

            await this.combinedDailyReportGenericService.UpdateAsync(combinedDailyReport, combinedDailyReport.Id);

            return new ResultSuccess<CombinedDailyReport>(combinedDailyReport);
        }

        /// <summary>
        /// Checks single sections first and then collection sections in a fixed order, and stops at
        /// the first one whose unfilled count is above zero after logging its property name. Note
        /// sections and some reloaded sections such as the cooling-medium and life-boat lists are
        /// not checked.
        /// </summary>
        private bool CheckIsDataComplete(CombinedDailyReport combinedDailyReport)
        {
            if (this.GetTotalUnfillProperty(combinedDailyReport.DailyHealthSafetyEnvironment) > 0)
            {
                Console.WriteLine($"Unfilled: {nameof(combinedDailyReport.DailyHealthSafetyEnvironment)}");
                return false;
            }

            if (this.GetTotalUnfillProperty(combinedDailyReport.DailyLossOfPrimaryContainmentIncident) > 0)
            {
                Console.WriteLine($"Unfilled: {nameof(combinedDailyReport.DailyLossOfPrimaryContainmentIncident)}");
                return false;
            }

            // The SK10 production check passes SK10CumulativeGasExportPerformanceStatus as an
            // extra exemption, so that property may stay unfilled without blocking approval.
            if (this.GetTotalUnfillProperty(combinedDailyReport.DailySK10Production, nameof(combinedDailyReport.DailySK10Production.SK10CumulativeGasExportPerformanceStatus)) > 0)
            {
                Console.WriteLine($"Unfilled: {nameof(combinedDailyReport.DailySK10Production)}");
                return false;
            }


            if (this.GetTotalUnfillProperty(combinedDailyReport.DailyHIPProduction) > 0)
            {
                Console.WriteLine($"Unfilled: {nameof(combinedDailyReport.DailyHIPProduction)}");
                return false;
            }

            if (this.GetTotalUnfillProperty(combinedDailyReport.DailyFPSOHelangProduction) > 0)
            {
                Console.WriteLine($"Unfilled: {nameof(combinedDailyReport.DailyFPSOHelangProduction)}");
                return false;
            }

            if (this.GetTotalUnfillProperty(combinedDailyReport.DailyDiesel) > 0)
            {
                Console.WriteLine($"Unfilled: {nameof(combinedDailyReport.DailyDiesel)}");
                return false;
            }

            if (this.GetTotalUnfillProperty(combinedDailyReport.DailyCiNalco) > 0)
            {
                Console.WriteLine($"Unfilled: {nameof(combinedDailyReport.DailyCiNalco)}");
                return false;
            }

            if (this.GetTotalUnfillProperty(combinedDailyReport.DailyWellHeadAndSeparationSystem) > 0)
            {
                Console.WriteLine($"Unfilled: {nameof(combinedDailyReport.DailyWellHeadAndSeparationSystem)}");
                return false;
            }

            if (this.GetTotalUnfillProperty(combinedDailyReport.DailyGlycolStock) > 0)
            {
                Console.WriteLine($"Unfilled: {nameof(combinedDailyReport.DailyGlycolStock)}");
                return false;
            }

            if (this.GetTotalUnfillProperty(combinedDailyReport.DailyGasCondensateExportSamplerAndExportLine) > 0)
            {
                Console.WriteLine($"Unfilled: {nameof(combinedDailyReport.DailyGasCondensateExportSamplerAndExportLine)}");
                return false;
            }

            if (this.GetTotalUnfillProperty(combinedDailyReport.DailyAnalysisResult) > 0)
            {
                Console.WriteLine($"Unfilled: {nameof(combinedDailyReport.DailyAnalysisResult)}");
                return false;
            }

            if (this.GetTotalUnfillProperty(combinedDailyReport.DailyWaterTank) > 0)
            {
                Console.WriteLine($"Unfilled: {nameof(combinedDailyReport.DailyWaterTank)}");
                return false;
            }

            if (this.GetTotalUnfillProperty(combinedDailyReport.DailyNitrogenGenerator) > 0)
            {
                Console.WriteLine($"Unfilled: {nameof(combinedDailyReport.DailyNitrogenGenerator)}");
                return false;
            }

            if (this.GetTotalUnfillProperty(combinedDailyReport.DailySandDisposalDesander) > 0)
            {
                Console.WriteLine($"Unfilled: {nameof(combinedDailyReport.DailySandDisposalDesander)}");
                return false;
            }


            // Collection sections go through GetCollectionTotalUnfillProperty, which also fails a
            // section that is null or has no rows.
            if (this.GetCollectionTotalUnfillProperty(combinedDailyReport.DailyHIPAndLWPSummarys) > 0)
            {
                Console.WriteLine($"Unfilled: {nameof(combinedDailyReport.DailyHIPAndLWPSummarys)}");
                return false;
            }

            if (this.GetCollectionTotalUnfillProperty(combinedDailyReport.DailyFPSOHelangSummarys) > 0)
            {
                Console.WriteLine($"Unfilled: {nameof(combinedDailyReport.DailyFPSOHelangSummarys)}");
                return false;
            }

            if (this.GetCollectionTotalUnfillProperty(combinedDailyReport.DailyHIPWellHeadParameters) > 0)
            {
                Console.WriteLine($"Unfilled: {nameof(combinedDailyReport.DailyHIPWellHeadParameters)}");
                return false;
            }

            if (this.GetCollectionTotalUnfillProperty(combinedDailyReport.DailyLWPWellHeadParameters) > 0)
            {
                Console.WriteLine($"Unfilled: {nameof(combinedDailyReport.DailyLWPWellHeadParameters)}");
                return false;
            }

            if (this.GetCollectionTotalUnfillProperty(combinedDailyReport.DailyKawasakiExportCompressors) > 0)
            {
                Console.WriteLine($"Unfilled: {nameof(combinedDailyReport.DailyKawasakiExportCompressors)}");
                return false;
            }

            if (this.GetCollectionTotalUnfillProperty(combinedDailyReport.DailyRollsRoyceRB211Engines) > 0)
            {
                Console.WriteLine($"Unfilled: {nameof(combinedDailyReport.DailyRollsRoyceRB211Engines)}");
                return false;
            }

            if (this.GetCollectionTotalUnfillProperty(combinedDailyReport.DailyRollsRoyceRB211EngineAdditionalParamMonitorings) > 0)
            {
                Console.WriteLine($"Unfilled: {nameof(combinedDailyReport.DailyRollsRoyceRB211EngineAdditionalParamMonitorings)}");
                return false;
            }

            if (this.GetCollectionTotalUnfillProperty(combinedDailyReport.DailyPowerGenerationAndDistributions) > 0)
            {
                Console.WriteLine($"Unfilled: {nameof(combinedDailyReport.DailyPowerGenerationAndDistributions)}");
                return false;
            }

            if (this.GetCollectionTotalUnfillProperty(combinedDailyReport.DailyProducedWaterTreatmentSystems) > 0)
            {
                Console.WriteLine($"Unfilled: {nameof(combinedDailyReport.DailyProducedWaterTreatmentSystems)}");
                return false;
            }

            if (this.GetCollectionTotalUnfillProperty(combinedDailyReport.DailyCommunicationSystems) > 0)
            {
                Console.WriteLine($"Unfilled: {nameof(combinedDailyReport.DailyCommunicationSystems)}");
                return false;
            }

            if (this.GetCollectionTotalUnfillProperty(combinedDailyReport.DailyLWPActivitys) > 0)
            {
                Console.WriteLine($"Unfilled: {nameof(combinedDailyReport.DailyLWPActivitys)}");
                return false;
            }

            if (this.GetCollectionTotalUnfillProperty(combinedDailyReport.DailyVendorActivitys) > 0)
            {
                Console.WriteLine($"Unfilled: {nameof(combinedDailyReport.DailyVendorActivitys)}");
                return false;
            }

            if (this.GetCollectionTotalUnfillProperty(combinedDailyReport.DailyLogistics) > 0)
            {
                Console.WriteLine($"Unfilled: {nameof(combinedDailyReport.DailyLogistics)}");
                return false;
            }

            if (this.GetCollectionTotalUnfillProperty(combinedDailyReport.DailyMaximoWorkOrders) > 0)
            {
                Console.WriteLine($"Unfilled: {nameof(combinedDailyReport.DailyMaximoWorkOrders)}");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns 99 for a null or empty collection so that a section with no rows blocks
        /// approval; otherwise returns the sum of each item's unfilled count, e.g. three rows with
        /// 0, 2 and 0 unfilled give 2, which fails the check.
        /// </summary>
        private int GetCollectionTotalUnfillProperty<T>(Collection<T>? collection)
        {
            if (collection is null || collection.Count == 0)
            {
                return 99;
            }

            var sum = collection.Sum(x => this.GetTotalUnfillProperty(x));
            return sum;
        }

        /// <summary>
        /// Delegates to the service and uses the Length of what it returns, so only a non-null
        /// result of length 0 counts as filled. A null result becomes 99 and is treated as
        /// incomplete. extraExemption defaults to an empty string for sections with no extra
        /// exemption.
        /// </summary>
        private int GetTotalUnfillProperty(object property, string extraExemption = "")
        {
            var unfillProperty = this.combinedDailyReportService.GetTotalUnfillPropertyName(property, extraExemption);

            if (unfillProperty != null)
            {
                return unfillProperty.Length;
            }

            return 99;
        }

        /// <summary>
        /// Keeps an existing collection that has at least one note; a null or empty one is replaced
        /// by the shared NTR collection rather than a new copy.
        /// </summary>
        private Collection<SectionNote> GetDefaultOrSectionsNotes(Collection<SectionNote> sectionNotes)
        {
            if (sectionNotes == null || !sectionNotes.Any())
            {
                return NTR;
            }

            return sectionNotes;
        }

        /// <summary>
        /// Each note property is reassigned from its own current value, so sections that already
        /// have notes are left unchanged and only empty or null ones receive the default row.
        /// </summary>
        private void SetNTRNotes(CombinedDailyReport combinedDailyReport)
        {
            combinedDailyReport.HIPAndLWPSummaryNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.HIPAndLWPSummaryNotes);
            combinedDailyReport.FPSOHelangSummaryNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.FPSOHelangSummaryNotes);
            combinedDailyReport.HealthSafetyEnvironmentNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.HealthSafetyEnvironmentNotes);
            combinedDailyReport.LifeBoatNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.LifeBoatNotes);
            combinedDailyReport.LongTermOverridesInhibitsOnAlarmTripNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.LongTermOverridesInhibitsOnAlarmTripNotes);
            combinedDailyReport.OperatingChangeNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.OperatingChangeNotes);
            combinedDailyReport.LossOfPrimaryContainmentIncidentNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.LossOfPrimaryContainmentIncidentNotes);
            combinedDailyReport.SandDisposalDesanderNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.SandDisposalDesanderNotes);
            combinedDailyReport.CiNalcoNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.CiNalcoNotes);
            combinedDailyReport.InowacInjectionNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.InowacInjectionNotes);
            combinedDailyReport.CommunicationSystemNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.CommunicationSystemNotes);
            combinedDailyReport.LWPActivityNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.LWPActivityNotes);
            combinedDailyReport.VendorActivityNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.VendorActivityNotes);
            combinedDailyReport.UtilityNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.UtilityNotes);
            combinedDailyReport.WaterTankNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.WaterTankNotes);
            combinedDailyReport.NitrogenGeneratorNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.NitrogenGeneratorNotes);
            combinedDailyReport.MaximoWorkOrderNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.MaximoWorkOrderNotes);
            combinedDailyReport.AnalysisResultNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.AnalysisResultNotes);
            combinedDailyReport.CoolingMediumSystemNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.CoolingMediumSystemNotes);
            combinedDailyReport.LogisticNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.LogisticNotes);
            combinedDailyReport.GlycolPumpNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.GlycolPumpNotes);
            combinedDailyReport.GlycolTrainNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.GlycolTrainNotes);
            combinedDailyReport.GlycolStockNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.GlycolStockNotes);
            combinedDailyReport.KawasakiExportCompressorNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.KawasakiExportCompressorNotes);
            combinedDailyReport.RollsRoyceRB211EngineNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.RollsRoyceRB211EngineNotes);
            combinedDailyReport.HIPWellHeadParameterNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.HIPWellHeadParameterNotes);
            combinedDailyReport.LWPWellHeadParameterNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.LWPWellHeadParameterNotes);
            combinedDailyReport.GasCondensateExportSamplerAndExportLineNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.GasCondensateExportSamplerAndExportLineNotes);
            combinedDailyReport.WellHeadAndSeparationSystemNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.WellHeadAndSeparationSystemNotes);
            combinedDailyReport.WellStreamCoolerNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.WellStreamCoolerNotes);
            combinedDailyReport.SK10ProductionNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.SK10ProductionNotes);
            combinedDailyReport.HIPProductionNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.HIPProductionNotes);
            combinedDailyReport.FPSOHelangProductionNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.FPSOHelangProductionNotes);
            combinedDailyReport.MajorEquipmentStatusNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.MajorEquipmentStatusNotes);
            combinedDailyReport.DieselNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.DieselNotes);
            combinedDailyReport.ProducedWaterTreatmentSystemNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.ProducedWaterTreatmentSystemNotes);
            combinedDailyReport.DeOilerInjectionNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.DeOilerInjectionNotes);
            combinedDailyReport.PowerGenerationAndDistributionNotes = this.GetDefaultOrSectionsNotes(combinedDailyReport.PowerGenerationAndDistributionNotes);
        }

        /// <summary>
        /// Refreshes the caller's report from the service by the report's Date. A non-empty
        /// DailyLWPWellHeadParameters is taken to mean the collection sections were loaded before.
        /// In that case the lighter approval query is used and the caller's collection sections are
        /// kept. Otherwise the full query is used and those collections are copied across as well.
        /// </summary>
        private async Task ReloadCombinedDailyReportAsync(CombinedDailyReport combinedDailyReport)
        {
            var isCDRLoadedBefore = combinedDailyReport.DailyLWPWellHeadParameters?.Any() == true;
            // The branch chosen here must match the copy block below: only the full load's
            // collection sections are copied, and the approval query's result is used just for the
            // single sections and summaries.
            CombinedDailyReport? newCombinedDailyReport = 
                isCDRLoadedBefore 
                ? await this.combinedDailyReportService.GetCombinedDailyReportForApprovalAsync(combinedDailyReport.Date) 
                : await this.combinedDailyReportService.GetFullCombinedDailyReportAsync(combinedDailyReport.Date);

            // Runs only after a full load, filling the collection sections the caller did not
            // have; when they were already loaded, the caller's own collections stay in place.
            if (!isCDRLoadedBefore)
            {
                combinedDailyReport.DailyLongTermOverridesInhibitsOnAlarmTrips = newCombinedDailyReport.DailyLongTermOverridesInhibitsOnAlarmTrips;
                combinedDailyReport.DailyCommunicationSystems = newCombinedDailyReport.DailyCommunicationSystems;
                combinedDailyReport.DailyLWPActivitys = newCombinedDailyReport.DailyLWPActivitys;
                combinedDailyReport.DailyVendorActivitys = newCombinedDailyReport.DailyVendorActivitys;
                combinedDailyReport.DailyUtilitys = newCombinedDailyReport.DailyUtilitys;
                combinedDailyReport.DailyCoolingMediumSystems = newCombinedDailyReport.DailyCoolingMediumSystems;
                combinedDailyReport.DailyLogistics = newCombinedDailyReport.DailyLogistics;
                combinedDailyReport.DailyGlycolPumps = newCombinedDailyReport.DailyGlycolPumps;
                combinedDailyReport.DailyGlycolTrains = newCombinedDailyReport.DailyGlycolTrains;
                combinedDailyReport.DailyKawasakiExportCompressors = newCombinedDailyReport.DailyKawasakiExportCompressors;
                combinedDailyReport.DailyRollsRoyceRB211Engines = newCombinedDailyReport.DailyRollsRoyceRB211Engines;
                combinedDailyReport.DailyRollsRoyceRB211EngineAdditionalParamMonitorings = newCombinedDailyReport.DailyRollsRoyceRB211EngineAdditionalParamMonitorings;
                combinedDailyReport.DailyHIPWellHeadParameters = newCombinedDailyReport.DailyHIPWellHeadParameters;
                combinedDailyReport.DailyLWPWellHeadParameters = newCombinedDailyReport.DailyLWPWellHeadParameters;
                combinedDailyReport.DailyWellStreamCoolers = newCombinedDailyReport.DailyWellStreamCoolers;
                combinedDailyReport.DailyMajorEquipmentStatuses = newCombinedDailyReport.DailyMajorEquipmentStatuses;
                combinedDailyReport.DailyProducedWaterTreatmentSystems = newCombinedDailyReport.DailyProducedWaterTreatmentSystems;
                combinedDailyReport.DailyLifeBoats = newCombinedDailyReport.DailyLifeBoats;
                combinedDailyReport.DailyMaximoWorkOrders = newCombinedDailyReport.DailyMaximoWorkOrders;
                combinedDailyReport.DailyPowerGenerationAndDistributions = newCombinedDailyReport.DailyPowerGenerationAndDistributions;
                combinedDailyReport.DailyOperatingChanges = newCombinedDailyReport.DailyOperatingChanges;
            }
            // The single sections and both summaries are replaced on every call, whichever query
            // ran, so the completeness check always reads their reloaded values.
            combinedDailyReport.DailyHealthSafetyEnvironment = newCombinedDailyReport.DailyHealthSafetyEnvironment;
            combinedDailyReport.DailyLossOfPrimaryContainmentIncident = newCombinedDailyReport.DailyLossOfPrimaryContainmentIncident;
            combinedDailyReport.DailySandDisposalDesander = newCombinedDailyReport.DailySandDisposalDesander;
            combinedDailyReport.DailyCiNalco = newCombinedDailyReport.DailyCiNalco;
            combinedDailyReport.DailyInowacInjection = newCombinedDailyReport.DailyInowacInjection;
            combinedDailyReport.DailyWaterTank = newCombinedDailyReport.DailyWaterTank;
            combinedDailyReport.DailyNitrogenGenerator = newCombinedDailyReport.DailyNitrogenGenerator;
            combinedDailyReport.DailyAnalysisResult = newCombinedDailyReport.DailyAnalysisResult;
            combinedDailyReport.DailyGlycolStock = newCombinedDailyReport.DailyGlycolStock;
            combinedDailyReport.DailyGasCondensateExportSamplerAndExportLine = newCombinedDailyReport.DailyGasCondensateExportSamplerAndExportLine;
            combinedDailyReport.DailyWellHeadAndSeparationSystem = newCombinedDailyReport.DailyWellHeadAndSeparationSystem;
            combinedDailyReport.DailySK10Production = newCombinedDailyReport.DailySK10Production;
            combinedDailyReport.DailyHIPProduction = newCombinedDailyReport.DailyHIPProduction;
            combinedDailyReport.DailyFPSOHelangProduction = newCombinedDailyReport.DailyFPSOHelangProduction;
            combinedDailyReport.DailyDiesel = newCombinedDailyReport.DailyDiesel;
            combinedDailyReport.DailyDeOilerInjection = newCombinedDailyReport.DailyDeOilerInjection;
            // Collection<T> wraps the reloaded list without copying its items, so the report's
            // summary collections share their backing lists with the loaded report.
            combinedDailyReport.DailyHIPAndLWPSummarys = new Collection<DailyHIPAndLWPSummary>(newCombinedDailyReport.DailyHIPAndLWPSummarys);
            combinedDailyReport.DailyFPSOHelangSummarys = new Collection<DailyFPSOHelangSummary>(newCombinedDailyReport.DailyFPSOHelangSummarys);

            // Runs after all sections above are assigned because AppendSummary receives the whole
            // report; its return value replaces each summary collection rather than the call
            // changing it in place.
            combinedDailyReport.DailyHIPAndLWPSummarys = this.combinedDailyReportService.AppendSummary(combinedDailyReport.DailyHIPAndLWPSummarys, combinedDailyReport);
            combinedDailyReport.DailyFPSOHelangSummarys = this.combinedDailyReportService.AppendSummary(combinedDailyReport.DailyFPSOHelangSummarys, combinedDailyReport);
        }
    }
}
