/*
 * Holds one well production calculation record as an OData client entity, keyed by Id, with its
 * well name, production zone text, nullable readings, per-phase coefficient pairs, production
 * totals and uptime values. Beside these wire properties it carries a nested WellProductionZones
 * complex value and a PEReport reference. DateUI gives a local-time view of Date and writes back
 * in UTC. A long set of flat per-zone accessors reads and writes single fields of the zone objects
 * inside WellProductionZones. Those accessors need WellProductionZones, and for writes the zone
 * object itself, to be assigned first: the factory leaves WellProductionZones null, and none of
 * the accessors create it.
 */
namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellProductionCalculations
{
    /// <summary>
    /// KeyAttribute names Id as the entity key, so the OData client builds the resource address
    /// from that value alone. BaseEntityType lets a client context attach and track the instance.
    /// </summary>
    [global::Microsoft.OData.Client.KeyAttribute("Id")]
    public class WellProductionCalculation : global::Microsoft.OData.Client.BaseEntityType, global::FensaNor.CentralizedDatabaseSystem.Domain.Interfaces.IDaily
    {
        #region Factory Method
        /// <summary>
        /// Create a new resource.
        /// </summary>
        /// <param name="ID">Initial value of Id.</param>
        /// <param name="date">Initial value of Date.</param>
        /// <param name="xmin">Initial value of xmin.</param>
        /// <param name="month">Initial value of Month.</param>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public static global::CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellProductionCalculations.WellProductionCalculation CreateWellProductionCalculation(long ID, global::System.DateTimeOffset date, long xmin, global::System.DateTimeOffset month)
        {
            // Starts from a blank instance, so every property not passed in keeps its default:
            // strings, nullable readings, WellProductionZones and PEReport are all null and must
            // be assigned separately.
            global::CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellProductionCalculations.WellProductionCalculation wellProductionCalculation = new global::CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellProductionCalculations.WellProductionCalculation();
            // Id feeds the declared key; the factory takes it as given and does not check it for
            // uniqueness or sign.
            wellProductionCalculation.Id = ID;
            // Date is stored with the caller's offset unchanged; only assignments through DateUI
            // normalise the offset to zero.
            wellProductionCalculation.Date = date;
            // xmin is copied in unchanged; apart from its own property, nothing in this class
            // reads it.
            wellProductionCalculation.xmin = xmin;
            // Month is taken as a separate value; nothing here derives it from Date or checks that
            // the two agree.
            wellProductionCalculation.Month = month;
            // The new object is not attached to any client context; the caller still has to add it
            // before it can be sent.
            return wellProductionCalculation;
        }
        #endregion
        #region Primitive Properties
        /// <summary>
        /// There are no comments for Property Id in the schema.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public long Id
        {
            // Id is read and written through a plain backing field, with no validation or change
            // notification in either accessor.
            get
            {
                return this._Id;
            }
            // Any long is accepted here, including 0 and negative values; uniqueness is not
            // checked.
            set
            {
                this._Id = value;
            }
        }
        /// <summary>
        /// Holds the key value; as a long it defaults to 0 on an instance built without the
        /// factory.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private long _Id;
        
        /// <summary>
        /// There are no comments for Property Extras in the schema.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public string Extras
        {
            // Returns the last string assigned, or null if none; this class never parses or
            // inspects the text.
            get
            {
                return this._Extras;
            }
            // Empty strings and null are stored as given; nothing trims or validates the text.
            set
            {
                this._Extras = value;
            }
        }
        /// <summary>
        /// Null until set, including after CreateWellProductionCalculation, which takes no Extras
        /// value.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private string _Extras;
        
        /// <summary>
        /// There are no comments for Property Date in the schema.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public global::System.DateTimeOffset Date
        {
            // Returns the stored DateTimeOffset with whatever offset it was given; DateUI is the
            // local-time view of the same instant.
            get
            {
                return this._Date;
            }
            // Assigning here keeps the caller's offset, whereas assigning through DateUI always
            // stores a zero offset.
            set
            {
                this._Date = value;
            }
        }
        /// <summary>
        /// Holds default(DateTimeOffset), the minimum value with zero offset, until the factory or
        /// a setter assigns it.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private global::System.DateTimeOffset _Date;

        /// <summary>
        /// There are no comments for Property xmin in the schema.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public long xmin
        {
            // Passed through untouched; nothing in this class reads, compares or increments xmin.
            get
            {
                return this._xmin;
            }
            set
            {
                this._xmin = value;
            }
        }
        /// <summary>
        /// Defaults to 0 unless set; the factory is the only method here that requires a value for
        /// it.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private long _xmin;
        
        /// <summary>
        /// There are no comments for Property WellName in the schema.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public string WellName
        {
            // Null until assigned, since the factory does not take a well name.
            get
            {
                return this._WellName;
            }
            // No trimming, case folding or other normalisation is applied to the name.
            set
            {
                this._WellName = value;
            }
        }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private string _WellName;
        
        /// <summary>
        /// There are no comments for Property ProductionZone in the schema.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public string ProductionZone
        {
            // A free string; nothing links it to which zone objects inside WellProductionZones are
            // populated.
            get
            {
                return this._ProductionZone;
            }
            // Any text is accepted, so it can name a zone that has no matching per-zone accessor
            // on this class.
            set
            {
                this._ProductionZone = value;
            }
        }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private string _ProductionZone;
        
        /// <summary>
        /// There are no comments for Property FTHP in the schema.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public global::System.Nullable<decimal> FTHP
        {
            // Nullable: null means no value was supplied and stays distinct from an explicit 0.
            get
            {
                return this._FTHP;
            }
            // No range or unit check is made on assignment.
            set
            {
                this._FTHP = value;
            }
        }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private global::System.Nullable<decimal> _FTHP;
        
        /// <summary>
        /// There are no comments for Property THT in the schema.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public global::System.Nullable<decimal> THT
        {
            // Returns null when no value was set; nothing substitutes a default.
            get
            {
                return this._THT;
            }
            // Negative values and null are stored without complaint.
            set
            {
                this._THT = value;
            }
        }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private global::System.Nullable<decimal> _THT;
        
        /// <summary>
        /// There are no comments for Property ChokePercentage in the schema.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public global::System.Nullable<decimal> ChokePercentage
        {
            // Stored as a raw decimal; nothing converts it to a fraction between 0 and 1.
            get
            {
                return this._ChokePercentage;
            }
            // No clamp to 0 to 100 is applied: 150 or -5 would be stored exactly as given.
            set
            {
                this._ChokePercentage = value;
            }
        }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private global::System.Nullable<decimal> _ChokePercentage;
        
        /// <summary>
        /// There are no comments for Property CoefficientGasA in the schema.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public global::System.Nullable<decimal> CoefficientGasA
        {
            // CoefficientGasA and CoefficientGasB are held side by side; this class applies
            // neither of them to any reading.
            get
            {
                return this._CoefficientGasA;
            }
            // Assigning one coefficient of a pair leaves the other unchanged.
            set
            {
                this._CoefficientGasA = value;
            }
        }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private global::System.Nullable<decimal> _CoefficientGasA;
        
        /// <summary>
        /// There are no comments for Property CoefficientGasB in the schema.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public global::System.Nullable<decimal> CoefficientGasB
        {
            get
            {
                return this._CoefficientGasB;
            }
            // Null clears only this coefficient; CoefficientGasA is unaffected.
            set
            {
                this._CoefficientGasB = value;
            }
        }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private global::System.Nullable<decimal> _CoefficientGasB;
        
        /// <summary>
        /// There are no comments for Property CoefficientCondA in the schema.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public global::System.Nullable<decimal> CoefficientCondA
        {
            // The condensate pair is stored like the gas pair, independently and without use
            // anywhere in this class.
            get
            {
                return this._CoefficientCondA;
            }
            set
            {
                this._CoefficientCondA = value;
            }
        }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private global::System.Nullable<decimal> _CoefficientCondA;
        
        /// <summary>
        /// There are no comments for Property CoefficientCondB in the schema.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public global::System.Nullable<decimal> CoefficientCondB
        {
            get
            {
                return this._CoefficientCondB;
            }
            set
            {
                this._CoefficientCondB = value;
            }
        }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private global::System.Nullable<decimal> _CoefficientCondB;
        
        /// <summary>
        /// There are no comments for Property CoefficientWaterA in the schema.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public global::System.Nullable<decimal> CoefficientWaterA
        {
            // The water pair follows the same rule: stored as given, never evaluated here.
            get
            {
                return this._CoefficientWaterA;
            }
            set
            {
                this._CoefficientWaterA = value;
            }
        }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private global::System.Nullable<decimal> _CoefficientWaterA;
        
        /// <summary>
        /// There are no comments for Property CoefficientWaterB in the schema.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public global::System.Nullable<decimal> CoefficientWaterB
        {
            get
            {
                return this._CoefficientWaterB;
            }
            set
            {
                this._CoefficientWaterB = value;
            }
        }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private global::System.Nullable<decimal> _CoefficientWaterB;
        
        /// <summary>
        /// There are no comments for Property Qg in the schema.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public global::System.Nullable<decimal> Qg
        {
            // Qg is stored as supplied; nothing here derives it from the coefficients, FTHP, THT
            // or ChokePercentage.
            get
            {
                return this._Qg;
            }
            // No cross-check against WellProductionGas takes place on assignment.
            set
            {
                this._Qg = value;
            }
        }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private global::System.Nullable<decimal> _Qg;
        
        /// <summary>
        /// There are no comments for Property FlowingHours in the schema.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public global::System.Nullable<decimal> FlowingHours
        {
            // FlowingHours accepts any decimal; nothing caps it or rejects negatives.
            get
            {
                return this._FlowingHours;
            }
            set
            {
                this._FlowingHours = value;
            }
        }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private global::System.Nullable<decimal> _FlowingHours;
        
        /// <summary>
        /// There are no comments for Property WellProductionGas in the schema.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public global::System.Nullable<decimal> WellProductionGas
        {
            // Not computed from Qg, FlowingHours or the per-zone Gas values; it holds only what
            // was assigned.
            get
            {
                return this._WellProductionGas;
            }
            set
            {
                this._WellProductionGas = value;
            }
        }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private global::System.Nullable<decimal> _WellProductionGas;
        
        /// <summary>
        /// There are no comments for Property WellProductionCondensate in the schema.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public global::System.Nullable<decimal> WellProductionCondensate
        {
            // Separate from every per-zone Condensate value; writing through a zone accessor
            // leaves this total unchanged.
            get
            {
                return this._WellProductionCondensate;
            }
            set
            {
                this._WellProductionCondensate = value;
            }
        }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private global::System.Nullable<decimal> _WellProductionCondensate;
        
        /// <summary>
        /// There are no comments for Property WellProductionWater in the schema.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public global::System.Nullable<decimal> WellProductionWater
        {
            // Like the other totals, not derived from the per-zone Water values.
            get
            {
                return this._WellProductionWater;
            }
            set
            {
                this._WellProductionWater = value;
            }
        }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private global::System.Nullable<decimal> _WellProductionWater;
        
        /// <summary>
        /// There are no comments for Property TotalUpTime in the schema.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public global::System.Nullable<decimal> TotalUpTime
        {
            // A stored value, not computed from FlowingHours or FPSOUpTime.
            get
            {
                return this._TotalUpTime;
            }
            set
            {
                this._TotalUpTime = value;
            }
        }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private global::System.Nullable<decimal> _TotalUpTime;
        
        /// <summary>
        /// There are no comments for Property FPSOUpTime in the schema.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public global::System.Nullable<decimal> FPSOUpTime
        {
            // No relation to TotalUpTime is enforced, so either may be larger than the other.
            get
            {
                return this._FPSOUpTime;
            }
            set
            {
                this._FPSOUpTime = value;
            }
        }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private global::System.Nullable<decimal> _FPSOUpTime;
        
        /// <summary>
        /// There are no comments for Property Month in the schema.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public global::System.DateTimeOffset Month
        {
            // Returned exactly as stored; nothing rounds it to the start of a month or aligns it
            // with Date.
            get
            {
                return this._Month;
            }
            // Any DateTimeOffset is accepted, so a Month that disagrees with Date is not rejected.
            set
            {
                this._Month = value;
            }
        }
        /// <summary>
        /// Required by the factory; otherwise holds default(DateTimeOffset).
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private global::System.DateTimeOffset _Month;
        
        #endregion
        #region Complex Properties
        /// <summary>
        /// There are no comments for Property WellProductionZones in the schema.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public global::CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellProductionCalculations.WellProductionZones WellProductionZones
        {
            // Returns the nested zones object that every per-zone UI accessor reads through; while
            // it is null, those getters and setters throw NullReferenceException.
            get
            {
                return this._WellProductionZones;
            }
            // Replacing the object changes what all per-zone accessors see; values written through
            // them earlier stay on the previous object.
            set
            {
                this._WellProductionZones = value;
            }
        }
        /// <summary>
        /// Null until assigned; the factory does not create it.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private global::CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellProductionCalculations.WellProductionZones _WellProductionZones;
        
        #endregion
        
        #region Navigation Properties
        /// <summary>
        /// There are no comments for PEReport in the schema.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public global::CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.PEReports.PEReport PEReport
        {
            // Related report reference; null until assigned, and no member of this class reads it.
            get
            {
                return this._PEReport;
            }
            // Setting this only stores the reference; no link call on a client context is made
            // here.
            set
            {
                this._PEReport = value;
            }
        }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private global::CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.PEReports.PEReport _PEReport;

        #endregion

        #region IDaily
        /// <summary>
        /// Gets or sets the Date as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        public System.DateTime DateUI
        {
            // IgnoreClientProperty keeps DateUI out of what the OData client sends and reads, so
            // Date remains the only stored form. LocalDateTime converts the stored instant into
            // the machine's local time zone and returns a DateTime of Kind Local, so the same Date
            // can show different clock times on machines in different zones.
            get
            {
                return this.Date.LocalDateTime;
            }
            // ToUniversalTime treats a Local or Unspecified value as local time and converts it,
            // while a value already of Kind Utc passes through; the UTC result converts implicitly
            // into a DateTimeOffset with zero offset.
            set
            {
                // Example: on a machine at UTC+2, setting 10:00 stores 08:00 +00:00, and reading
                // DateUI back converts it to 10:00 again.
                this.Date = value.ToUniversalTime();
            }
        }
        #endregion


        #region ZoneB
        #region ZoneB
        /// <summary>
        /// Gets or sets the ZoneB.SplitRatio as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneB.SplitRatio")]
        public System.Nullable<decimal> ZoneB_SplitRatioUI
        {
            // IgnoreClientProperty leaves this out of the OData payload, so the value travels only
            // inside WellProductionZones.ZoneB; the MapsToNestedProperty string names that same
            // path and must change along with the expression below.
            get
            {
                // The ?. guards only ZoneB: a missing ZoneB yields null, but a null
                // WellProductionZones throws NullReferenceException before it is reached.
                return this.WellProductionZones.ZoneB?.SplitRatio;
            }
            set
            {
                // Writes straight into the existing ZoneB, so both WellProductionZones and ZoneB
                // must be non-null; the setter never creates a zone, and passing null clears the
                // field rather than the zone.
                this.WellProductionZones.ZoneB.SplitRatio = value;
            }
        }
        #endregion

        #region ZoneB
        /// <summary>
        /// Gets or sets the ZoneB.Gas as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneB.Gas")]
        public System.Nullable<decimal> ZoneB_GasUI
        {
            get
            {
                // With ZoneB.Gas at 120.5 this returns 120.5; with ZoneB absent it returns null,
                // not 0.
                return this.WellProductionZones.ZoneB?.Gas;
            }
            set
            {
                // The write lands on the ZoneB object itself, so it is visible at once through
                // WellProductionZones.ZoneB.Gas, with no copy-back step.
                this.WellProductionZones.ZoneB.Gas = value;
            }
        }
        #endregion

        #region ZoneB
        /// <summary>
        /// Gets or sets the ZoneB.CGR as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneB.CGR")]
        public System.Nullable<decimal> ZoneB_CGRUI
        {
            get
            {
                // CGR is returned as stored; nothing here derives it from ZoneB.Gas or
                // ZoneB.Condensate.
                return this.WellProductionZones.ZoneB?.CGR;
            }
            set
            {
                // Setting CGR leaves ZoneB.Condensate and ZoneB.Gas untouched; none of the ZoneB
                // accessors recompute one another.
                this.WellProductionZones.ZoneB.CGR = value;
            }
        }
        #endregion

        #region ZoneB
        /// <summary>
        /// Gets or sets the ZoneB.Condensate as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneB.Condensate")]
        public System.Nullable<decimal> ZoneB_CondensateUI
        {
            get
            {
                // Zero and null stay distinct: an explicit 0 in ZoneB.Condensate returns 0, an
                // unset one returns null.
                return this.WellProductionZones.ZoneB?.Condensate;
            }
            set
            {
                // Only ZoneB.Condensate changes; the entity's WellProductionCondensate total is
                // not updated from it.
                this.WellProductionZones.ZoneB.Condensate = value;
            }
        }
        #endregion

        #region ZoneB
        /// <summary>
        /// Gets or sets the ZoneB.Water as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneB.Water")]
        public System.Nullable<decimal> ZoneB_WaterUI
        {
            get
            {
                // Returns null both when ZoneB is missing and when ZoneB.Water is unset; telling
                // these apart needs a direct look at WellProductionZones.ZoneB.
                return this.WellProductionZones.ZoneB?.Water;
            }
            set
            {
                // The value stays on the ZoneB instance; if WellProductionZones is replaced later,
                // it remains with the old object.
                this.WellProductionZones.ZoneB.Water = value;
            }
        }
        #endregion
        #endregion

        #region ZoneCD
        #region ZoneCD
        /// <summary>
        /// Gets or sets the ZoneCD.SplitRatio as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneCD.SplitRatio")]
        public System.Nullable<decimal> ZoneCD_SplitRatioUI
        {
            // Follows the ZoneB pattern against WellProductionZones.ZoneCD; the
            // MapsToNestedProperty path and the member read below name the same field and must
            // change together.
            get
            {
                // Returns the stored ratio, for example 0.4 when ZoneCD.SplitRatio holds 0.4;
                // nothing checks that ratios across the zones add up to 1.
                return this.WellProductionZones.ZoneCD?.SplitRatio;
            }
            set
            {
                // No range check: 1.5 or -0.2 is stored as given, and null clears the ratio while
                // ZoneCD itself remains.
                this.WellProductionZones.ZoneCD.SplitRatio = value;
            }
        }
        #endregion

        #region ZoneCD
        /// <summary>
        /// Gets or sets the ZoneCD.Gas as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneCD.Gas")]
        public System.Nullable<decimal> ZoneCD_GasUI
        {
            get
            {
                // On an entity built by CreateWellProductionCalculation this throws, because the
                // factory leaves WellProductionZones null.
                return this.WellProductionZones.ZoneCD?.Gas;
            }
            set
            {
                // Assigns into the existing ZoneCD and never allocates one, so a row without
                // ZoneCD throws here.
                this.WellProductionZones.ZoneCD.Gas = value;
            }
        }
        #endregion

        #region ZoneCD
        /// <summary>
        /// Gets or sets the ZoneCD.CGR as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneCD.CGR")]
        public System.Nullable<decimal> ZoneCD_CGRUI
        {
            get
            {
                // Each read goes back to ZoneCD, so a change made directly on
                // WellProductionZones.ZoneCD.CGR is seen on the next call.
                return this.WellProductionZones.ZoneCD?.CGR;
            }
            set
            {
                // Only CGR changes; ZoneCD.Gas and ZoneCD.Condensate keep their previous values.
                this.WellProductionZones.ZoneCD.CGR = value;
            }
        }
        #endregion

        #region ZoneCD
        /// <summary>
        /// Gets or sets the ZoneCD.Condensate as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneCD.Condensate")]
        public System.Nullable<decimal> ZoneCD_CondensateUI
        {
            get
            {
                return this.WellProductionZones.ZoneCD?.Condensate;
            }
            set
            {
                // Updates ZoneCD.Condensate alone; WellProductionCondensate on the entity is not
                // adjusted.
                this.WellProductionZones.ZoneCD.Condensate = value;
            }
        }
        #endregion

        #region ZoneCD
        /// <summary>
        /// Gets or sets the ZoneCD.Water as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneCD.Water")]
        public System.Nullable<decimal> ZoneCD_WaterUI
        {
            get
            {
                // Null is returned both for a missing ZoneCD and for an unset ZoneCD.Water.
                return this.WellProductionZones.ZoneCD?.Water;
            }
            set
            {
                // Writes through to the shared ZoneCD instance, so the new value is visible via
                // WellProductionZones at once.
                this.WellProductionZones.ZoneCD.Water = value;
            }
        }
        #endregion
        #endregion

        #region ZoneEL
        #region ZoneEL
        /// <summary>
        /// Gets or sets the ZoneEL.SplitRatio as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneEL.SplitRatio")]
        public System.Nullable<decimal> ZoneEL_SplitRatioUI
        {
            get
            {
                // Reads through WellProductionZones.ZoneEL; a missing ZoneEL gives null, but a
                // missing WellProductionZones throws before the ?. is reached.
                return this.WellProductionZones.ZoneEL?.SplitRatio;
            }
            set
            {
                // Requires an existing ZoneEL; the setter assigns into it and never allocates one,
                // so a row without ZoneEL throws NullReferenceException here.
                this.WellProductionZones.ZoneEL.SplitRatio = value;
            }
        }
        #endregion

        #region ZoneEL
        /// <summary>
        /// Gets or sets the ZoneEL.Gas as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneEL.Gas")]
        public System.Nullable<decimal> ZoneEL_GasUI
        {
            get
            {
                // Example: ZoneEL.Gas of 80 returns 80; an unset Gas and a null ZoneEL both return
                // null.
                return this.WellProductionZones.ZoneEL?.Gas;
            }
            set
            {
                this.WellProductionZones.ZoneEL.Gas = value;
            }
        }
        #endregion

        #region ZoneEL
        /// <summary>
        /// Gets or sets the ZoneEL.CGR as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneEL.CGR")]
        public System.Nullable<decimal> ZoneEL_CGRUI
        {
            get
            {
                // Returns ZoneEL.CGR as stored; the value is not computed from ZoneEL.Gas or
                // ZoneEL.Condensate.
                return this.WellProductionZones.ZoneEL?.CGR;
            }
            set
            {
                this.WellProductionZones.ZoneEL.CGR = value;
            }
        }
        #endregion

        #region ZoneEL
        /// <summary>
        /// Gets or sets the ZoneEL.Condensate as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneEL.Condensate")]
        public System.Nullable<decimal> ZoneEL_CondensateUI
        {
            get
            {
                return this.WellProductionZones.ZoneEL?.Condensate;
            }
            set
            {
                // Changing Condensate here leaves ZoneEL.CGR unchanged, so the pair can disagree
                // until both are set.
                this.WellProductionZones.ZoneEL.Condensate = value;
            }
        }
        #endregion

        #region ZoneEL
        /// <summary>
        /// Gets or sets the ZoneEL.Water as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneEL.Water")]
        public System.Nullable<decimal> ZoneEL_WaterUI
        {
            get
            {
                return this.WellProductionZones.ZoneEL?.Water;
            }
            set
            {
                // Writing null clears only ZoneEL.Water; the ZoneEL object and its other fields
                // remain.
                this.WellProductionZones.ZoneEL.Water = value;
            }
        }
        #endregion
        #endregion

        #region ZoneP2c
        #region ZoneP2c
        /// <summary>
        /// Gets or sets the ZoneP2c.SplitRatio as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneP2c.SplitRatio")]
        public System.Nullable<decimal> ZoneP2c_SplitRatioUI
        {
            // Excluded from the OData payload; the service gets this value only as the SplitRatio
            // inside the WellProductionZones complex value.
            get
            {
                return this.WellProductionZones.ZoneP2c?.SplitRatio;
            }
            set
            {
                // Zero and null are stored distinctly: 0 keeps an explicit zero ratio, null
                // removes it.
                this.WellProductionZones.ZoneP2c.SplitRatio = value;
            }
        }
        #endregion

        #region ZoneP2c
        /// <summary>
        /// Gets or sets the ZoneP2c.Gas as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneP2c.Gas")]
        public System.Nullable<decimal> ZoneP2c_GasUI
        {
            get
            {
                // Read-through with no caching: a later change to WellProductionZones.ZoneP2c.Gas
                // shows up here immediately.
                return this.WellProductionZones.ZoneP2c?.Gas;
            }
            set
            {
                this.WellProductionZones.ZoneP2c.Gas = value;
            }
        }
        #endregion

        #region ZoneP2c
        /// <summary>
        /// Gets or sets the ZoneP2c.CGR as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneP2c.CGR")]
        public System.Nullable<decimal> ZoneP2c_CGRUI
        {
            get
            {
                return this.WellProductionZones.ZoneP2c?.CGR;
            }
            set
            {
                // Targets the same ZoneP2c object that ZoneP2c_GasUI writes to, so both edits end
                // up on one instance.
                this.WellProductionZones.ZoneP2c.CGR = value;
            }
        }
        #endregion

        #region ZoneP2c
        /// <summary>
        /// Gets or sets the ZoneP2c.Condensate as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneP2c.Condensate")]
        public System.Nullable<decimal> ZoneP2c_CondensateUI
        {
            get
            {
                return this.WellProductionZones.ZoneP2c?.Condensate;
            }
            set
            {
                // Setting ZoneP2c.Condensate does not update WellProductionCondensate on this
                // entity; totals and per-zone values are stored separately.
                this.WellProductionZones.ZoneP2c.Condensate = value;
            }
        }
        #endregion

        #region ZoneP2c
        /// <summary>
        /// Gets or sets the ZoneP2c.Water as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneP2c.Water")]
        public System.Nullable<decimal> ZoneP2c_WaterUI
        {
            get
            {
                return this.WellProductionZones.ZoneP2c?.Water;
            }
            set
            {
                // Throws NullReferenceException when ZoneP2c is null, even though the matching
                // getter returns null in that state.
                this.WellProductionZones.ZoneP2c.Water = value;
            }
        }
        #endregion
        #endregion

        #region ZoneF
        #region ZoneF
        /// <summary>
        /// Gets or sets the ZoneF.SplitRatio as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneF.SplitRatio")]
        public System.Nullable<decimal> ZoneF_SplitRatioUI
        {
            get
            {
                // The MapsToNestedProperty path ZoneF.SplitRatio matches the member read here;
                // renaming the zone or field means changing both the attribute string and this
                // expression.
                return this.WellProductionZones.ZoneF?.SplitRatio;
            }
            set
            {
                // Mutates the ZoneF object in place; this setter does not mark the entity as
                // changed.
                this.WellProductionZones.ZoneF.SplitRatio = value;
            }
        }
        #endregion

        #region ZoneF
        /// <summary>
        /// Gets or sets the ZoneF.Gas as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneF.Gas")]
        public System.Nullable<decimal> ZoneF_GasUI
        {
            get
            {
                // Worked case: ZoneF present with Gas null returns null; ZoneF present with Gas 0
                // returns 0.
                return this.WellProductionZones.ZoneF?.Gas;
            }
            set
            {
                this.WellProductionZones.ZoneF.Gas = value;
            }
        }
        #endregion

        #region ZoneF
        /// <summary>
        /// Gets or sets the ZoneF.CGR as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneF.CGR")]
        public System.Nullable<decimal> ZoneF_CGRUI
        {
            get
            {
                return this.WellProductionZones.ZoneF?.CGR;
            }
            set
            {
                // Overwrites ZoneF.CGR only; ZoneF.Gas and ZoneF.Condensate keep their previous
                // values.
                this.WellProductionZones.ZoneF.CGR = value;
            }
        }
        #endregion

        #region ZoneF
        /// <summary>
        /// Gets or sets the ZoneF.Condensate as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneF.Condensate")]
        public System.Nullable<decimal> ZoneF_CondensateUI
        {
            get
            {
                return this.WellProductionZones.ZoneF?.Condensate;
            }
            set
            {
                // ZoneF must already exist on WellProductionZones; this line dereferences it
                // without a null check.
                this.WellProductionZones.ZoneF.Condensate = value;
            }
        }
        #endregion

        #region ZoneF
        /// <summary>
        /// Gets or sets the ZoneF.Water as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneF.Water")]
        public System.Nullable<decimal> ZoneF_WaterUI
        {
            get
            {
                // Null here may mean no ZoneF or no ZoneF.Water; the getter does not distinguish
                // them.
                return this.WellProductionZones.ZoneF?.Water;
            }
            set
            {
                this.WellProductionZones.ZoneF.Water = value;
            }
        }
        #endregion
        #endregion

        #region ZoneG
        #region ZoneG
        /// <summary>
        /// Gets or sets the ZoneG.SplitRatio as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneG.SplitRatio")]
        public System.Nullable<decimal> ZoneG_SplitRatioUI
        {
            get
            {
                // The ratio is read from the current ZoneG object on each call, not copied when
                // the entity is loaded.
                return this.WellProductionZones.ZoneG?.SplitRatio;
            }
            set
            {
                // Nothing compares ZoneG.SplitRatio with the ratios of other zones, so a set that
                // sums above 1 is accepted.
                this.WellProductionZones.ZoneG.SplitRatio = value;
            }
        }
        #endregion

        #region ZoneG
        /// <summary>
        /// Gets or sets the ZoneG.Gas as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneG.Gas")]
        public System.Nullable<decimal> ZoneG_GasUI
        {
            get
            {
                // Throws if WellProductionZones is null, which is the state right after
                // CreateWellProductionCalculation.
                return this.WellProductionZones.ZoneG?.Gas;
            }
            set
            {
                this.WellProductionZones.ZoneG.Gas = value;
            }
        }
        #endregion

        #region ZoneG
        /// <summary>
        /// Gets or sets the ZoneG.CGR as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneG.CGR")]
        public System.Nullable<decimal> ZoneG_CGRUI
        {
            get
            {
                return this.WellProductionZones.ZoneG?.CGR;
            }
            set
            {
                // No derivation ties CGR to Gas or Condensate here; each ZoneG field is written
                // independently.
                this.WellProductionZones.ZoneG.CGR = value;
            }
        }
        #endregion

        #region ZoneG
        /// <summary>
        /// Gets or sets the ZoneG.Condensate as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneG.Condensate")]
        public System.Nullable<decimal> ZoneG_CondensateUI
        {
            get
            {
                return this.WellProductionZones.ZoneG?.Condensate;
            }
            set
            {
                // The write is visible straight away through WellProductionZones.ZoneG.Condensate,
                // because the setter targets that object.
                this.WellProductionZones.ZoneG.Condensate = value;
            }
        }
        #endregion

        #region ZoneG
        /// <summary>
        /// Gets or sets the ZoneG.Water as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneG.Water")]
        public System.Nullable<decimal> ZoneG_WaterUI
        {
            get
            {
                return this.WellProductionZones.ZoneG?.Water;
            }
            set
            {
                // Passing null clears ZoneG.Water but keeps ZoneG, so the other ZoneG accessors
                // still read their values.
                this.WellProductionZones.ZoneG.Water = value;
            }
        }
        #endregion
        #endregion

        #region ZoneP1
        #region ZoneP1
        /// <summary>
        /// Gets or sets the ZoneP1.SplitRatio as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneP1.SplitRatio")]
        public System.Nullable<decimal> ZoneP1_SplitRatioUI
        {
            get
            {
                // Ratio read straight from ZoneP1; if ZoneP1 is null the ?. yields null rather
                // than throwing.
                return this.WellProductionZones.ZoneP1?.SplitRatio;
            }
            set
            {
                // Both WellProductionZones and ZoneP1 must be set before this runs; neither is
                // created on demand.
                this.WellProductionZones.ZoneP1.SplitRatio = value;
            }
        }
        #endregion

        #region ZoneP1
        /// <summary>
        /// Gets or sets the ZoneP1.Gas as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneP1.Gas")]
        public System.Nullable<decimal> ZoneP1_GasUI
        {
            get
            {
                // Example: ZoneP1.Gas 45.25 returns 45.25 unchanged; decimal keeps the exact
                // digits with no rounding.
                return this.WellProductionZones.ZoneP1?.Gas;
            }
            set
            {
                this.WellProductionZones.ZoneP1.Gas = value;
            }
        }
        #endregion

        #region ZoneP1
        /// <summary>
        /// Gets or sets the ZoneP1.CGR as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneP1.CGR")]
        public System.Nullable<decimal> ZoneP1_CGRUI
        {
            get
            {
                return this.WellProductionZones.ZoneP1?.CGR;
            }
            set
            {
                // Only ZoneP1.CGR is replaced; the ZoneP1 accessors never recompute one another's
                // values.
                this.WellProductionZones.ZoneP1.CGR = value;
            }
        }
        #endregion

        #region ZoneP1
        /// <summary>
        /// Gets or sets the ZoneP1.Condensate as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneP1.Condensate")]
        public System.Nullable<decimal> ZoneP1_CondensateUI
        {
            get
            {
                return this.WellProductionZones.ZoneP1?.Condensate;
            }
            set
            {
                // Per-zone condensate stays separate from WellProductionCondensate; changing one
                // does not adjust the other.
                this.WellProductionZones.ZoneP1.Condensate = value;
            }
        }
        #endregion

        #region ZoneP1
        /// <summary>
        /// Gets or sets the ZoneP1.Water as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneP1.Water")]
        public System.Nullable<decimal> ZoneP1_WaterUI
        {
            get
            {
                return this.WellProductionZones.ZoneP1?.Water;
            }
            set
            {
                // Throws NullReferenceException when ZoneP1 is missing, whereas the getter above
                // returns null in that case.
                this.WellProductionZones.ZoneP1.Water = value;
            }
        }
        #endregion
        #endregion

        #region ZoneP1a
        #region ZoneP1a
        /// <summary>
        /// Gets or sets the ZoneP1a.SplitRatio as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneP1a.SplitRatio")]
        public System.Nullable<decimal> ZoneP1a_SplitRatioUI
        {
            get
            {
                // ZoneP1a is a separate member of WellProductionZones from ZoneP1; the two groups
                // never read each other's values.
                return this.WellProductionZones.ZoneP1a?.SplitRatio;
            }
            set
            {
                // Stored as given, with no range check; setting 0.75 here does not change any
                // other zone's ratio.
                this.WellProductionZones.ZoneP1a.SplitRatio = value;
            }
        }
        #endregion

        #region ZoneP1a
        /// <summary>
        /// Gets or sets the ZoneP1a.Gas as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneP1a.Gas")]
        public System.Nullable<decimal> ZoneP1a_GasUI
        {
            get
            {
                // Left out of the OData payload by IgnoreClientProperty; the service sees this
                // value only inside WellProductionZones.
                return this.WellProductionZones.ZoneP1a?.Gas;
            }
            set
            {
                this.WellProductionZones.ZoneP1a.Gas = value;
            }
        }
        #endregion

        #region ZoneP1a
        /// <summary>
        /// Gets or sets the ZoneP1a.CGR as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneP1a.CGR")]
        public System.Nullable<decimal> ZoneP1a_CGRUI
        {
            get
            {
                return this.WellProductionZones.ZoneP1a?.CGR;
            }
            set
            {
                // Writes to the ZoneP1a instance in place; if WellProductionZones is replaced
                // later, this value stays on the old object.
                this.WellProductionZones.ZoneP1a.CGR = value;
            }
        }
        #endregion

        #region ZoneP1a
        /// <summary>
        /// Gets or sets the ZoneP1a.Condensate as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneP1a.Condensate")]
        public System.Nullable<decimal> ZoneP1a_CondensateUI
        {
            get
            {
                return this.WellProductionZones.ZoneP1a?.Condensate;
            }
            set
            {
                // Requires ZoneP1a to exist; null passed in clears the field, not the zone.
                this.WellProductionZones.ZoneP1a.Condensate = value;
            }
        }
        #endregion

        #region ZoneP1a
        /// <summary>
        /// Gets or sets the ZoneP1a.Water as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneP1a.Water")]
        public System.Nullable<decimal> ZoneP1a_WaterUI
        {
            get
            {
                // Null here covers both a missing ZoneP1a and an unset Water value.
                return this.WellProductionZones.ZoneP1a?.Water;
            }
            set
            {
                this.WellProductionZones.ZoneP1a.Water = value;
            }
        }
        #endregion
        #endregion

        #region ZoneH
        #region ZoneH
        /// <summary>
        /// Gets or sets the ZoneH.SplitRatio as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneH.SplitRatio")]
        public System.Nullable<decimal> ZoneH_SplitRatioUI
        {
            get
            {
                // Re-evaluated on each read; the accessor keeps no state of its own, so two reads
                // can differ if ZoneH changes between them.
                return this.WellProductionZones.ZoneH?.SplitRatio;
            }
            set
            {
                // No clamp or validation: whatever decimal arrives, including null, becomes
                // ZoneH.SplitRatio.
                this.WellProductionZones.ZoneH.SplitRatio = value;
            }
        }
        #endregion

        #region ZoneH
        /// <summary>
        /// Gets or sets the ZoneH.Gas as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneH.Gas")]
        public System.Nullable<decimal> ZoneH_GasUI
        {
            get
            {
                // Throws rather than returning null when WellProductionZones itself is unset,
                // since only ZoneH is null-checked.
                return this.WellProductionZones.ZoneH?.Gas;
            }
            set
            {
                this.WellProductionZones.ZoneH.Gas = value;
            }
        }
        #endregion

        #region ZoneH
        /// <summary>
        /// Gets or sets the ZoneH.CGR as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneH.CGR")]
        public System.Nullable<decimal> ZoneH_CGRUI
        {
            get
            {
                return this.WellProductionZones.ZoneH?.CGR;
            }
            set
            {
                // Updating CGR leaves ZoneH.Gas and ZoneH.Condensate as they were; no
                // recalculation follows.
                this.WellProductionZones.ZoneH.CGR = value;
            }
        }
        #endregion

        #region ZoneH
        /// <summary>
        /// Gets or sets the ZoneH.Condensate as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneH.Condensate")]
        public System.Nullable<decimal> ZoneH_CondensateUI
        {
            get
            {
                return this.WellProductionZones.ZoneH?.Condensate;
            }
            set
            {
                // Condensate for ZoneH is independent of WellProductionCondensate on the entity;
                // the setter touches only the nested field.
                this.WellProductionZones.ZoneH.Condensate = value;
            }
        }
        #endregion

        #region ZoneH
        /// <summary>
        /// Gets or sets the ZoneH.Water as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneH.Water")]
        public System.Nullable<decimal> ZoneH_WaterUI
        {
            get
            {
                return this.WellProductionZones.ZoneH?.Water;
            }
            set
            {
                // Both WellProductionZones and ZoneH must be non-null; the setter has no fallback
                // when either is missing.
                this.WellProductionZones.ZoneH.Water = value;
            }
        }
        #endregion
        #endregion

        #region ZoneI
        #region ZoneI
        /// <summary>
        /// Gets or sets the ZoneI.SplitRatio as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneI.SplitRatio")]
        public System.Nullable<decimal> ZoneI_SplitRatioUI
        {
            get
            {
                // Example: ZoneI with SplitRatio 0.1 returns 0.1; ZoneI null returns null;
                // WellProductionZones null throws.
                return this.WellProductionZones.ZoneI?.SplitRatio;
            }
            set
            {
                // Writes into the existing ZoneI and creates nothing, so ZoneI has to be assigned
                // on WellProductionZones before this setter is used.
                this.WellProductionZones.ZoneI.SplitRatio = value;
            }
        }
        #endregion

        #region ZoneI
        /// <summary>
        /// Gets or sets the ZoneI.Gas as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneI.Gas")]
        public System.Nullable<decimal> ZoneI_GasUI
        {
            get
            {
                // Reads ZoneI.Gas from the nested object; the entity's WellProductionGas is a
                // separate value and is not consulted.
                return this.WellProductionZones.ZoneI?.Gas;
            }
            set
            {
                this.WellProductionZones.ZoneI.Gas = value;
            }
        }
        #endregion

        #region ZoneI
        /// <summary>
        /// Gets or sets the ZoneI.CGR as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneI.CGR")]
        public System.Nullable<decimal> ZoneI_CGRUI
        {
            get
            {
                return this.WellProductionZones.ZoneI?.CGR;
            }
            set
            {
                // Sets CGR only; Gas and Condensate on ZoneI are not derived from it.
                this.WellProductionZones.ZoneI.CGR = value;
            }
        }
        #endregion

        #region ZoneI
        /// <summary>
        /// Gets or sets the ZoneI.Condensate as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneI.Condensate")]
        public System.Nullable<decimal> ZoneI_CondensateUI
        {
            get
            {
                return this.WellProductionZones.ZoneI?.Condensate;
            }
            set
            {
                // The change is made on the ZoneI object held by WellProductionZones, so it is
                // seen there without any copy-back step.
                this.WellProductionZones.ZoneI.Condensate = value;
            }
        }
        #endregion

        #region ZoneI
        /// <summary>
        /// Gets or sets the ZoneI.Water as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneI.Water")]
        public System.Nullable<decimal> ZoneI_WaterUI
        {
            get
            {
                return this.WellProductionZones.ZoneI?.Water;
            }
            set
            {
                // Null clears ZoneI.Water while ZoneI stays in place for the other ZoneI
                // accessors.
                this.WellProductionZones.ZoneI.Water = value;
            }
        }
        #endregion
        #endregion

        #region ZoneEu
        #region ZoneEu
        /// <summary>
        /// Gets or sets the ZoneEu.SplitRatio as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneEu.SplitRatio")]
        public System.Nullable<decimal> ZoneEu_SplitRatioUI
        {
            get
            {
                // The ?. covers a null ZoneEu only; a null WellProductionZones raises
                // NullReferenceException here.
                return this.WellProductionZones.ZoneEu?.SplitRatio;
            }
            set
            {
                // The ratio is stored without checks against the other zones' ratios or against a
                // 0 to 1 range.
                this.WellProductionZones.ZoneEu.SplitRatio = value;
            }
        }
        #endregion

        #region ZoneEu
        /// <summary>
        /// Gets or sets the ZoneEu.Gas as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneEu.Gas")]
        public System.Nullable<decimal> ZoneEu_GasUI
        {
            get
            {
                // Returns 0 only when ZoneEu.Gas is an explicit 0; an unset Gas or a missing
                // ZoneEu both return null.
                return this.WellProductionZones.ZoneEu?.Gas;
            }
            set
            {
                this.WellProductionZones.ZoneEu.Gas = value;
            }
        }
        #endregion

        #region ZoneEu
        /// <summary>
        /// Gets or sets the ZoneEu.CGR as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneEu.CGR")]
        public System.Nullable<decimal> ZoneEu_CGRUI
        {
            get
            {
                return this.WellProductionZones.ZoneEu?.CGR;
            }
            set
            {
                // Writes ZoneEu.CGR in place; the entity is not marked as modified by this setter.
                this.WellProductionZones.ZoneEu.CGR = value;
            }
        }
        #endregion

        #region ZoneEu
        /// <summary>
        /// Gets or sets the ZoneEu.Condensate as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneEu.Condensate")]
        public System.Nullable<decimal> ZoneEu_CondensateUI
        {
            get
            {
                return this.WellProductionZones.ZoneEu?.Condensate;
            }
            set
            {
                // Needs an existing ZoneEu; nothing here allocates one before the assignment.
                this.WellProductionZones.ZoneEu.Condensate = value;
            }
        }
        #endregion

        #region ZoneEu
        /// <summary>
        /// Gets or sets the ZoneEu.Water as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneEu.Water")]
        public System.Nullable<decimal> ZoneEu_WaterUI
        {
            get
            {
                // No value is cached on this entity, so replacing ZoneEu changes what this
                // returns.
                return this.WellProductionZones.ZoneEu?.Water;
            }
            set
            {
                this.WellProductionZones.ZoneEu.Water = value;
            }
        }
        #endregion
        #endregion

        #region ZoneZ1
        #region ZoneZ1
        /// <summary>
        /// Gets or sets the ZoneZ1.SplitRatio as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneZ1.SplitRatio")]
        public System.Nullable<decimal> ZoneZ1_SplitRatioUI
        {
            get
            {
                // Each ZoneZ group reads its own zone object, and none shares values with the
                // others.
                return this.WellProductionZones.ZoneZ1?.SplitRatio;
            }
            set
            {
                // Accepts any decimal or null; null clears the ratio but keeps ZoneZ1 for the
                // other accessors.
                this.WellProductionZones.ZoneZ1.SplitRatio = value;
            }
        }
        #endregion

        #region ZoneZ1
        /// <summary>
        /// Gets or sets the ZoneZ1.Gas as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneZ1.Gas")]
        public System.Nullable<decimal> ZoneZ1_GasUI
        {
            get
            {
                // Example: ZoneZ1.Gas 3.5 returns 3.5; ZoneZ1 missing returns null rather than 0.
                return this.WellProductionZones.ZoneZ1?.Gas;
            }
            set
            {
                this.WellProductionZones.ZoneZ1.Gas = value;
            }
        }
        #endregion

        #region ZoneZ1
        /// <summary>
        /// Gets or sets the ZoneZ1.CGR as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneZ1.CGR")]
        public System.Nullable<decimal> ZoneZ1_CGRUI
        {
            get
            {
                return this.WellProductionZones.ZoneZ1?.CGR;
            }
            set
            {
                // Changing CGR does not recompute ZoneZ1.Condensate or ZoneZ1.Gas; each is set
                // separately.
                this.WellProductionZones.ZoneZ1.CGR = value;
            }
        }
        #endregion

        #region ZoneZ1
        /// <summary>
        /// Gets or sets the ZoneZ1.Condensate as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneZ1.Condensate")]
        public System.Nullable<decimal> ZoneZ1_CondensateUI
        {
            get
            {
                return this.WellProductionZones.ZoneZ1?.Condensate;
            }
            set
            {
                // Throws if ZoneZ1 is null, while the matching getter would return null for the
                // same state.
                this.WellProductionZones.ZoneZ1.Condensate = value;
            }
        }
        #endregion

        #region ZoneZ1
        /// <summary>
        /// Gets or sets the ZoneZ1.Water as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneZ1.Water")]
        public System.Nullable<decimal> ZoneZ1_WaterUI
        {
            get
            {
                // Excluded from the OData payload; the value travels only as Water inside the
                // ZoneZ1 part of WellProductionZones.
                return this.WellProductionZones.ZoneZ1?.Water;
            }
            set
            {
                this.WellProductionZones.ZoneZ1.Water = value;
            }
        }
        #endregion
        #endregion

        #region ZoneZ2
        #region ZoneZ2
        /// <summary>
        /// Gets or sets the ZoneZ2.SplitRatio as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneZ2.SplitRatio")]
        public System.Nullable<decimal> ZoneZ2_SplitRatioUI
        {
            get
            {
                // Reads the current ZoneZ2 object; with no copy kept, a later change to
                // WellProductionZones.ZoneZ2 shows up here.
                return this.WellProductionZones.ZoneZ2?.SplitRatio;
            }
            set
            {
                // Needs WellProductionZones and ZoneZ2 both set; assigning on a freshly created
                // entity throws.
                this.WellProductionZones.ZoneZ2.SplitRatio = value;
            }
        }
        #endregion

        #region ZoneZ2
        /// <summary>
        /// Gets or sets the ZoneZ2.Gas as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneZ2.Gas")]
        public System.Nullable<decimal> ZoneZ2_GasUI
        {
            get
            {
                // Gas for ZoneZ2 alone; nothing sums it into WellProductionGas or compares it with
                // Qg.
                return this.WellProductionZones.ZoneZ2?.Gas;
            }
            set
            {
                this.WellProductionZones.ZoneZ2.Gas = value;
            }
        }
        #endregion

        #region ZoneZ2
        /// <summary>
        /// Gets or sets the ZoneZ2.CGR as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneZ2.CGR")]
        public System.Nullable<decimal> ZoneZ2_CGRUI
        {
            get
            {
                return this.WellProductionZones.ZoneZ2?.CGR;
            }
            set
            {
                // Only ZoneZ2.CGR changes; the other ZoneZ2 fields keep their earlier values.
                this.WellProductionZones.ZoneZ2.CGR = value;
            }
        }
        #endregion

        #region ZoneZ2
        /// <summary>
        /// Gets or sets the ZoneZ2.Condensate as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneZ2.Condensate")]
        public System.Nullable<decimal> ZoneZ2_CondensateUI
        {
            get
            {
                return this.WellProductionZones.ZoneZ2?.Condensate;
            }
            set
            {
                // Writes in place on ZoneZ2; if WellProductionZones is swapped later, this value
                // stays on the old object.
                this.WellProductionZones.ZoneZ2.Condensate = value;
            }
        }
        #endregion

        #region ZoneZ2
        /// <summary>
        /// Gets or sets the ZoneZ2.Water as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneZ2.Water")]
        public System.Nullable<decimal> ZoneZ2_WaterUI
        {
            get
            {
                // Null can mean a missing ZoneZ2 or an unset Water field; the getter cannot tell
                // them apart.
                return this.WellProductionZones.ZoneZ2?.Water;
            }
            set
            {
                this.WellProductionZones.ZoneZ2.Water = value;
            }
        }
        #endregion
        #endregion

        #region ZoneZ3
        #region ZoneZ3
        /// <summary>
        /// Gets or sets the ZoneZ3.SplitRatio as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneZ3.SplitRatio")]
        public System.Nullable<decimal> ZoneZ3_SplitRatioUI
        {
            get
            {
                // Example: ZoneZ3.SplitRatio 0.05 returns 0.05; the value is passed through
                // unchanged, with no scaling to a percentage.
                return this.WellProductionZones.ZoneZ3?.SplitRatio;
            }
            set
            {
                // Stored without range or sum checks; null removes the ratio but not ZoneZ3.
                this.WellProductionZones.ZoneZ3.SplitRatio = value;
            }
        }
        #endregion

        #region ZoneZ3
        /// <summary>
        /// Gets or sets the ZoneZ3.Gas as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneZ3.Gas")]
        public System.Nullable<decimal> ZoneZ3_GasUI
        {
            get
            {
                // The null-conditional protects against a missing ZoneZ3 only, not against a
                // missing WellProductionZones.
                return this.WellProductionZones.ZoneZ3?.Gas;
            }
            set
            {
                this.WellProductionZones.ZoneZ3.Gas = value;
            }
        }
        #endregion

        #region ZoneZ3
        /// <summary>
        /// Gets or sets the ZoneZ3.CGR as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneZ3.CGR")]
        public System.Nullable<decimal> ZoneZ3_CGRUI
        {
            get
            {
                return this.WellProductionZones.ZoneZ3?.CGR;
            }
            set
            {
                // CGR is stored on its own; ZoneZ3.Gas and ZoneZ3.Condensate are left unchanged by
                // this setter.
                this.WellProductionZones.ZoneZ3.CGR = value;
            }
        }
        #endregion

        #region ZoneZ3
        /// <summary>
        /// Gets or sets the ZoneZ3.Condensate as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneZ3.Condensate")]
        public System.Nullable<decimal> ZoneZ3_CondensateUI
        {
            get
            {
                return this.WellProductionZones.ZoneZ3?.Condensate;
            }
            set
            {
                // ZoneZ3 must exist before this runs; the setter dereferences it with no null
                // check.
                this.WellProductionZones.ZoneZ3.Condensate = value;
            }
        }
        #endregion

        #region ZoneZ3
        /// <summary>
        /// Gets or sets the ZoneZ3.Water as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneZ3.Water")]
        public System.Nullable<decimal> ZoneZ3_WaterUI
        {
            get
            {
                // No caching, so it reflects the current ZoneZ3.Water at every call.
                return this.WellProductionZones.ZoneZ3?.Water;
            }
            set
            {
                this.WellProductionZones.ZoneZ3.Water = value;
            }
        }
        #endregion
        #endregion

        #region ZoneZ4
        #region ZoneZ4
        /// <summary>
        /// Gets or sets the ZoneZ4.SplitRatio as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneZ4.SplitRatio")]
        public System.Nullable<decimal> ZoneZ4_SplitRatioUI
        {
            get
            {
                // Like the other zone groups, this reads through WellProductionZones and returns
                // null only when ZoneZ4 is missing or the field is unset.
                return this.WellProductionZones.ZoneZ4?.SplitRatio;
            }
            set
            {
                // No range check; the value, or null, goes straight into ZoneZ4.SplitRatio.
                this.WellProductionZones.ZoneZ4.SplitRatio = value;
            }
        }
        #endregion

        #region ZoneZ4
        /// <summary>
        /// Gets or sets the ZoneZ4.Gas as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneZ4.Gas")]
        public System.Nullable<decimal> ZoneZ4_GasUI
        {
            get
            {
                // Throws NullReferenceException when WellProductionZones is null, as it is after
                // CreateWellProductionCalculation.
                return this.WellProductionZones.ZoneZ4?.Gas;
            }
            set
            {
                this.WellProductionZones.ZoneZ4.Gas = value;
            }
        }
        #endregion

        #region ZoneZ4
        /// <summary>
        /// Gets or sets the ZoneZ4.CGR as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneZ4.CGR")]
        public System.Nullable<decimal> ZoneZ4_CGRUI
        {
            get
            {
                return this.WellProductionZones.ZoneZ4?.CGR;
            }
            set
            {
                // Replaces ZoneZ4.CGR only; no other field on ZoneZ4 or on the entity is
                // recalculated.
                this.WellProductionZones.ZoneZ4.CGR = value;
            }
        }
        #endregion

        #region ZoneZ4
        /// <summary>
        /// Gets or sets the ZoneZ4.Condensate as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneZ4.Condensate")]
        public System.Nullable<decimal> ZoneZ4_CondensateUI
        {
            get
            {
                return this.WellProductionZones.ZoneZ4?.Condensate;
            }
            set
            {
                // Per-zone condensate is kept apart from WellProductionCondensate; setting this
                // does not update the total.
                this.WellProductionZones.ZoneZ4.Condensate = value;
            }
        }
        #endregion

        #region ZoneZ4
        /// <summary>
        /// Gets or sets the ZoneZ4.Water as UI format.
        /// </summary>	
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        [FensaNor.CentralizedDatabaseSystem.Domain.Attributes.MapsToNestedProperty("ZoneZ4.Water")]
        public System.Nullable<decimal> ZoneZ4_WaterUI
        {
            get
            {
                return this.WellProductionZones.ZoneZ4?.Water;
            }
            set
            {
                // Requires both WellProductionZones and ZoneZ4 to be non-null; the write lands on
                // the shared ZoneZ4 object and is visible through it immediately.
                this.WellProductionZones.ZoneZ4.Water = value;
            }
        }
        #endregion
        #endregion
    }
}
