/*
 * Lists secondary cause codes for deferment details, grouped by letter prefix W, O, R, P and E,
 * each with a Display description holding the code and its readable label.
 */
using System.ComponentModel.DataAnnotations;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Connected_Services.CentralizedDatabaseSystemODataService
{
    public enum DefermentDetailSecondaryCauseUI
    {

        /// <summary>
        /// Values are implicit, so W1 is 0 and the 25 members run up to E4 at 24; inserting a
        /// member changes the numeric value of every member after it.
        /// </summary>
        [Display(Description = "W1: Reservoir Conditions")]
        W1,

        [Display(Description = "W2: Well Conditions")]
        W2,

        [Display(Description = "W3: Artificial Lift")]
        W3,

        /// <summary>
        /// The O group follows the three W codes, so O1 is 3.
        /// </summary>
        [Display(Description = "O1: Production Enhancement")]
        O1,

        [Display(Description = "O2: Wireline")]
        O2,

        [Display(Description = "O3: Offloading operations")]
        O3,

        [Display(Description = "O4: Production operations")]
        O4,

        [Display(Description = "O5: Inspection & Maintenance")]
        O5,

        [Display(Description = "O6: Construction")]
        O6,

        /// <summary>
        /// R1 is 9, after the six O codes.
        /// </summary>
        [Display(Description = "R1: Export compression")]
        R1,

        [Display(Description = "R2: Gas lift compression")]
        R2,

        [Display(Description = "R3: Power generation")]
        R3,

        [Display(Description = "R4: Export pumps")]
        R4,

        /// <summary>
        /// P1 is 13, after the four R codes.
        /// </summary>
        [Display(Description = "P1: Separation")]
        P1,

        [Display(Description = "P2: Gas dehydration")]
        P2,

        [Display(Description = "P3: Safeguarding & control system")]
        P3,

        [Display(Description = "P4: Metering")]
        P4,

        [Display(Description = "P5: Produced water")]
        P5,

        [Display(Description = "P6: Pipeline")]
        P6,

        [Display(Description = "P7: Storage & Offloading")]
        P7,

        [Display(Description = "P8: Utilities")]
        P8,

        /// <summary>
        /// The E group closes the list: E1 is 21 and E4 is 24.
        /// </summary>
        [Display(Description = "E1: PETRONAS")]
        E1,

        [Display(Description = "E2: Customer")]
        E2,

        [Display(Description = "E3: Cascaded Shutdown")]
        E3,

        [Display(Description = "E4: Others")]
        E4,

    }
}
