/*
 * Lists the downtime type codes for deferment details; each member carries a Display description
 * that prefixes its code to readable text, and values follow declaration order from zero.
 */
using System.ComponentModel.DataAnnotations;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Connected_Services.CentralizedDatabaseSystemODataService
{
    public enum DefermentDetailDowntimeTypeUI
    {

        [Display(Description = "PD1: Turnaround (Maintenance Shutdown with Accommodation Workbarge)")]
        PD1,

        [Display(Description = "PD2: Maintenance Shutdown without Accommodation Workbarge")]
        PD2,

        [Display(Description = "PD3: Operational")]
        PD3,

        [Display(Description = "UPD1: ESD")]
        UPD1,

        [Display(Description= "UPD2: USD / PSD")]
        UPD2,

    }
}
