/*
 * Defines the OData client types for a monthly production engineering report and the rows nested
 * in it. PEReport is the keyed root, and its collections and single-valued members are
 * materialized by the OData client from the service response. PEReportSingle is the query type for
 * addressing one report by key. DailyWellProduction backs six collections and
 * WellProductionCalculation backs one collection per well, so the series a row belongs to is set
 * by the collection that holds it, not by any field on the row.
 */
using System.Collections.ObjectModel;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.FieldMY;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Reservoir;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.SalesMY;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellProductionCalculations;

namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.PEReports
{
    /// <summary>
    /// The production engineering report of one month (Date): sales, field, reservoir and well
    /// figures, daily and monthly.
    /// </summary>
    [global::Microsoft.OData.Client.Key("Id")]
    public class PEReport : global::Microsoft.OData.Client.BaseEntityType
    {
        /// <summary>
        /// The class-level Key("Id") attribute names this property as the entity key by string, so
        /// renaming Id also requires changing the attribute.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Unlike the daily entities, this type defines no local-time wrapper, so callers convert
        /// Date themselves when displaying it.
        /// </summary>
        public System.DateTimeOffset Date { get; set; }

        /// <summary>
        /// Collections start as empty instances. Code reading a report whose rows were not returned
        /// therefore iterates an empty list instead of dereferencing null.
        /// </summary>
        public Collection<DailyHIPSale> DailyHIPSales { get; set; } = new();

        public Collection<DailyFPSOSale> DailyFPSOSales { get; set; } = new();

        public Collection<DailyGasMetering> DailyGasMeterings { get; set; } = new();

        public Collection<DailyCondensateCalculated> DailyCondensateCalculateds { get; set; } = new();

        /// <summary>
        /// The monthly single-valued members have no initializer and stay null when the service
        /// returns none, so check them before use.
        /// </summary>
        public MonthlyHIPSale MonthlyHIPSale { get; set; }

        public MonthlyFPSOSale MonthlyFPSOSale { get; set; }

        public Collection<DailyHIPFieldD> DailyHIPFieldDs { get; set; } = new();

        public Collection<DailyFPSOFieldD> DailyFPSOFieldDs { get; set; } = new();

        public MonthlyHIPFieldMY MonthlyHIPFieldMY { get; set; }

        public MonthlyFPSOFieldMY MonthlyFPSOFieldMY { get; set; }

        public Collection<MonthlyReservoir> MonthlyReservoirs { get; set; } = new();

        public Collection<MonthlyReservoirProduction> MonthlyReservoirProductions { get; set; } = new();

        public Collection<MonthlyWellProduction> MonthlyWellProductions { get; set; } = new();

        public Collection<MonthlyWellTest> MonthlyWellTests { get; set; } = new();

        /// <summary>
        /// The six DailyWellProduction collections split estimated and allocated production across
        /// gas, condensate and water. A row carries only Id, Date and WellName, so adding it to the
        /// wrong collection silently changes what it counts.
        /// </summary>
        public Collection<DailyWellProduction> DailyEstimatedWellGasProductions { get; set; } = new();

        public Collection<DailyWellProduction> DailyAllocatedWellGasProductions { get; set; } = new();

        public Collection<DailyWellProduction> DailyEstimatedWellCondensateProductions { get; set; } = new();

        public Collection<DailyWellProduction> DailyAllocatedWellCondensateProductions { get; set; } = new();

        public Collection<DailyWellProduction> DailyEstimatedWellWaterProductions { get; set; } = new();

        public Collection<DailyWellProduction> DailyAllocatedWellWaterProductions { get; set; } = new();

        /// <summary>
        /// Each well has its own collection, 23 in all, from HL1 through BU3. Supporting another
        /// well means adding another property here.
        /// </summary>
        public Collection<WellProductionCalculation> DailyHL1WellProductionCalculations { get; set; } = new();

        public Collection<WellProductionCalculation> DailyHL2WellProductionCalculations { get; set; } = new();

        public Collection<WellProductionCalculation> DailyHL3WellProductionCalculations { get; set; } = new();

        public Collection<WellProductionCalculation> DailyHL4WellProductionCalculations { get; set; } = new();

        public Collection<WellProductionCalculation> DailyHL5WellProductionCalculations { get; set; } = new();

        public Collection<WellProductionCalculation> DailyHL6WellProductionCalculations { get; set; } = new();

        public Collection<WellProductionCalculation> DailyHL7WellProductionCalculations { get; set; } = new();

        public Collection<WellProductionCalculation> DailyHL8WellProductionCalculations { get; set; } = new();

        public Collection<WellProductionCalculation> DailyHL9WellProductionCalculations { get; set; } = new();

        public Collection<WellProductionCalculation> DailyHL10WellProductionCalculations { get; set; } = new();

        public Collection<WellProductionCalculation> DailyHL11WellProductionCalculations { get; set; } = new();

        public Collection<WellProductionCalculation> DailyHL12WellProductionCalculations { get; set; } = new();

        public Collection<WellProductionCalculation> DailyHM1WellProductionCalculations { get; set; } = new();

        public Collection<WellProductionCalculation> DailyHM2WellProductionCalculations { get; set; } = new();

        public Collection<WellProductionCalculation> DailyHM3WellProductionCalculations { get; set; } = new();

        public Collection<WellProductionCalculation> DailyHM4WellProductionCalculations { get; set; } = new();

        public Collection<WellProductionCalculation> DailyHM5WellProductionCalculations { get; set; } = new();

        public Collection<WellProductionCalculation> DailyLA1WellProductionCalculations { get; set; } = new();

        public Collection<WellProductionCalculation> DailyLA2WellProductionCalculations { get; set; } = new();

        public Collection<WellProductionCalculation> DailyLA3WellProductionCalculations { get; set; } = new();

        public Collection<WellProductionCalculation> DailyBU1ST1WellProductionCalculations { get; set; } = new();

        public Collection<WellProductionCalculation> DailyBU2WellProductionCalculations { get; set; } = new();

        public Collection<WellProductionCalculation> DailyBU3WellProductionCalculations { get; set; } = new();
    }

    /// <summary>
    /// One PE report addressed by key (see ExtensionMethods.ByKey).
    /// </summary>
    public class PEReportSingle : global::Microsoft.OData.Client.DataServiceQuerySingle<PEReport>
    {
        /// <summary>
        /// The constructor hands the context and resource path straight to DataServiceQuerySingle,
        /// which builds the request for the single report.
        /// </summary>
        public PEReportSingle(global::Microsoft.OData.Client.DataServiceContext context, string path) : base(context, path)
        {
        }
    }

    /// <summary>
    /// A day's gas metering figures of a PE report.
    /// </summary>
    [global::Microsoft.OData.Client.Key("Id")]
    public class DailyGasMetering : global::Microsoft.OData.Client.BaseEntityType
    {
        public long Id { get; set; }

        public System.DateTimeOffset Date { get; set; }
    }

    /// <summary>
    /// A day's calculated condensate figures of a PE report.
    /// </summary>
    [global::Microsoft.OData.Client.Key("Id")]
    public class DailyCondensateCalculated : global::Microsoft.OData.Client.BaseEntityType
    {
        public long Id { get; set; }

        public System.DateTimeOffset Date { get; set; }
    }

    /// <summary>
    /// A day's estimated or allocated production of one well (gas, condensate or water, by the
    /// report's collection it sits in).
    /// </summary>
    [global::Microsoft.OData.Client.Key("Id")]
    public class DailyWellProduction : global::Microsoft.OData.Client.BaseEntityType
    {
        public long Id { get; set; }

        public System.DateTimeOffset Date { get; set; }

        /// <summary>
        /// Id is the key, so two rows with the same WellName and Date are still separate entities
        /// to the client.
        /// </summary>
        public string WellName { get; set; }
    }
}
