/*
 * Numbers the fiscal metering report sections explicitly from 1 to 5, so the default value 0
 * matches no member.
 */
using System.ComponentModel.DataAnnotations;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Connected_Services.CentralizedDatabaseSystemODataService
{
    public enum HIPFiscalMeteringReportSection
    {
        DailyGasMetering = 1,
        DailyMassComponentData = 2,
        DailyOilMetering = 3,
        DailyGasChromatographyAnalysis = 4,
        HIPLabReport = 5
    }
}
