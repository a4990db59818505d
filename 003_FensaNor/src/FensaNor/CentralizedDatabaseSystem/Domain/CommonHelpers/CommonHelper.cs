/*
 * Creates instances of a type parameter by reflection and turns time-like values into hour:minute
 * text. A null value, or any type other than TimeOfDay, TimeSpan or DateTime, gives an empty
 * string.
 */
using Microsoft.OData.Edm;

namespace FensaNor.CentralizedDatabaseSystem.Domain.CommonHelpers
{
    public class CommonHelper : ICommonHelper
    {
        public T Construct<T>()
        {
            // Activator.CreateInstance needs a public parameterless constructor on reference
            // types; a value type gives its default instance.
            return (T)Activator.CreateInstance(typeof(T));
        }

        public string FormatTimeOfString(object value)
        {
            if (value == null) return string.Empty;

            if (value is TimeOfDay time)
            {
                return time.Hours.ToString().PadLeft(2, '0') + ":" + time.Minutes.ToString().PadLeft(2, '0');
            }
            else if (value is TimeSpan timeSpan)
            {
                // Hours come from TotalHours, so whole days fold into the hour part: 1 day 2:30
                // gives "26:30".
                return $"{((int)timeSpan.TotalHours).ToString().PadLeft(2, '0')}:{timeSpan:mm}";
            }
            else if (value is DateTime dateTime)
            {
                return $"{dateTime:HH:mm}";
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
