/*
 * Pairs a comparison operator and a string value with a background colour, font colour and style
 * text. The operator is also exposed as a string.
 */
using Microsoft.OData.Client;
using System.Text.Json.Serialization;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Grids
{
    public class ConditionalStyling
    {
        public ConditionalStylingOperator Operator
        {
            get;
            set;
        }
        public string Value
        {
            get;
            set;
        }
        public string BackgroundColor
        {
            get;
            set;
        }
        public string FontColor
        {
            get;
            set;
        }
        public string Style
        {
            get;
            set;
        }

        /// <summary>
        /// Skipped by the OData client and by System.Text.Json. The setter parses the name
        /// case-insensitively, so names that differ only in case map to the same member; an unknown
        /// name throws.
        /// </summary>
        [IgnoreClientProperty]
        [JsonIgnore]
        public string OperatorString
        {
            get => Operator.ToString();
            set => Operator = (ConditionalStylingOperator)Enum.Parse(typeof(ConditionalStylingOperator), value, true);
        }
    }
}
