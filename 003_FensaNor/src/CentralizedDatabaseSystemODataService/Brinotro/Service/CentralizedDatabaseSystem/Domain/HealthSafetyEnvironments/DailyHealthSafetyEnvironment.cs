/*
 * Holds one day's health, safety and environment figures, people-on-board counts and weather as an
 * OData client entity. Each stored DateTimeOffset is paired with a DateTime "UI" property that
 * keeps no state of its own: it reads the stored value through ToLocalDateTime and writes back
 * through ToUniversalTime. The UI properties carry IgnoreClientProperty, so only the offset values
 * go over the wire. The nullable pairs pass null through unchanged in both directions.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.OData.Client;

namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.HealthSafetyEnvironments
{
    /// <summary>
    /// A day's health, safety and environment figures, people on board and weather
    /// (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailyHealthSafetyEnvironment : IEntity, IDaily, IExtras
    {
        public long Id { get; set; }

        /// <summary>
        /// The values of the table's custom columns (JSON).
        /// </summary>
        public string Extras { get; set; }

        /// <summary>
        /// Date is the only stored value behind DateUI, so code that sets either one changes both.
        /// </summary>
        public DateTimeOffset Date { get; set; }

        /// <summary>
        /// IgnoreClientProperty keeps DateUI out of the OData payload. On set,
        /// DateTime.ToUniversalTime treats a Local or Unspecified kind as local time, and the UTC
        /// result converts to an offset of zero. For example, 10:00 entered on a UTC+8 machine is
        /// stored as 02:00 +00:00.
        /// </summary>
        [IgnoreClientProperty]
        public DateTime DateUI { get => Date.ToLocalDateTime(); set => Date = value.ToUniversalTime(); }

        public DateTimeOffset? LastLTIDate { get; set; }

        /// <summary>
        /// The ?. in the setter turns a null from the UI into a null LastLTIDate. Without it,
        /// clearing the field would throw instead of clearing the stored date.
        /// </summary>
        [IgnoreClientProperty]
        public DateTime? LastLTIDateUI { get => LastLTIDate.ToLocalDateTime(); set => LastLTIDate = value?.ToUniversalTime(); }

        /// <summary>
        /// The counts are nullable ints, so a record can hold no value at all, which stays distinct
        /// from 0.
        /// </summary>
        public int? SK10DaysLTIFree { get; set; }

        public DateTimeOffset? LastDrillExerciseConductedDate { get; set; }

        [IgnoreClientProperty]
        public DateTime? LastDrillExerciseConductedDateUI { get => LastDrillExerciseConductedDate.ToLocalDateTime(); set => LastDrillExerciseConductedDate = value?.ToUniversalTime(); }

        public DateTimeOffset? LastAnnualESDTestDate { get; set; }

        [IgnoreClientProperty]
        public DateTime? LastAnnualESDTestDateUI { get => LastAnnualESDTestDate.ToLocalDateTime(); set => LastAnnualESDTestDate = value?.ToUniversalTime(); }

        public DateTimeOffset? NextAnnualESDTestDate { get; set; }

        [IgnoreClientProperty]
        public DateTime? NextAnnualESDTestDateUI { get => NextAnnualESDTestDate.ToLocalDateTime(); set => NextAnnualESDTestDate = value?.ToUniversalTime(); }

        public int? Injurious_MTC_FACCount { get; set; }

        public DateTimeOffset? Injurious_MTC_FACDate { get; set; }

        [IgnoreClientProperty]
        public DateTime? Injurious_MTC_FACDateUI { get => Injurious_MTC_FACDate.ToLocalDateTime(); set => Injurious_MTC_FACDate = value?.ToUniversalTime(); }

        public int? NearMissCount { get; set; }

        public DateTimeOffset? NearMissDate { get; set; }

        [IgnoreClientProperty]
        public DateTime? NearMissDateUI { get => NearMissDate.ToLocalDateTime(); set => NearMissDate = value?.ToUniversalTime(); }

        public int? PropertyDamageCount { get; set; }

        public DateTimeOffset? PropertyDamageDate { get; set; }

        [IgnoreClientProperty]
        public DateTime? PropertyDamageDateUI { get => PropertyDamageDate.ToLocalDateTime(); set => PropertyDamageDate = value?.ToUniversalTime(); }

        public int? TotalUCUXToday { get; set; }

        public int? TotalUCUXThisMonth { get; set; }

        /// <summary>
        /// Total_HIP_POB is a separate stored field. Nothing here derives it from HIP_LQ and
        /// HIP_ALQ, so whoever writes this record keeps the three consistent.
        /// </summary>
        public int? HIP_LQ { get; set; }

        public int? HIP_ALQ { get; set; }

        public int? Total_HIP_POB { get; set; }

        public int? AvailableBedding { get; set; }

        public string Operation_Catering_NonEssential { get; set; }

        public string Weather { get; set; }

        public int? WindSpeed { get; set; }

        public string WindDirection { get; set; }

        /// <summary>
        /// SwellWaveHeight is free text, unlike the integer WindSpeed and Visibility, so nothing
        /// here checks its format.
        /// </summary>
        public string SwellWaveHeight { get; set; }

        public int? Visibility { get; set; }
    }
}
