// Stand-in for the central database API's HIP fiscal metering report actions: revert, transfer and zero computed on the report rows the gateway stores.
using System.Globalization;
using System.Reflection;

namespace Gateway;

public static class HIPFiscalMeteringReportEndpoints
{
    /// <summary>
    /// Maps POST /centralizeddatabasesystem/api/DailyHIPFiscalMeteringReport/{action}?reportDate=&amp;section=,
    /// the calls of the central database API client. The action applies to the section (the report's
    /// property of that name, or the HIPLabReport rows) of the latest stored reports of the date, one
    /// copy per row as the OData updates do: ZerorizeValue sets each measured value to 0
    /// (not the OriginalX and CalculatedX it is checked against); RevertDataToOriginalValue
    /// puts each value X back from its OriginalX; TransferCalculatedStationDataToStation copies each
    /// CalculatedStationX into StationX. Answers the state of the finished task.
    /// </summary>
    public static void MapHIPFiscalMeteringReports(this WebApplication app)
    {
        app.MapPost("/centralizeddatabasesystem/api/DailyHIPFiscalMeteringReport/{action}", (string action, string reportDate, string section, ODataStore store) =>
        {
            Action<object> change = action switch
            {
                "ZerorizeValue" => values => Apply(values, p => IsNumber(p.PropertyType) && !p.Name.StartsWith("Original") && !p.Name.StartsWith("Calculated") ? p : null, p => Convert.ChangeType(0, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType)),
                "RevertDataToOriginalValue" => values => Apply(values, p => p.Name.StartsWith("Original") ? null : values.GetType().GetProperty("Original" + p.Name), null),
                "TransferCalculatedStationDataToStation" => values => Apply(values, p => p.Name.StartsWith("Station") ? values.GetType().GetProperty("Calculated" + p.Name) : null, null),
                _ => null,
            };
            if (change is null) return Results.NotFound();

            var date = DateTimeOffset.Parse(reportDate, CultureInfo.InvariantCulture);
            var isLabReport = section == "HIPLabReport";
            foreach (var (service, type) in store.EntitySets.Where(set => set.Type.Name == (isLabReport ? "HIPLabReport" : "DailyHIPFiscalMeteringReport")).ToList())
            {
                var list = store.List(service, type);
                var key = type.GetProperty("Id");
                foreach (var row in list.Snapshot().Where(row => IsOfDate(type.GetProperty("Date")?.GetValue(row), date) && type.GetProperty("IsLatest")?.GetValue(row) is not false))
                {
                    var part = isLabReport ? null : type.GetProperty(section == "DailyGasChromatographyAnalysisData" ? "DailyGasChromatographyAnalysis" : section);
                    list.Update(key.GetValue(row), copy =>
                    {
                        if (part is null) change(copy);
                        else if (part.GetValue(copy) is { } values)
                        {
                            var clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(values, null);
                            change(clone);
                            part.SetValue(copy, clone);
                        }
                    });
                }
            }

            return Results.Ok(new { id = 1, status = TaskStatus.RanToCompletion, isCompletedSuccessfully = true });
        }).RequireAuthorization();
    }

    /// <summary>Sets each writable property for which <paramref name="source"/> names a property: to
    /// <paramref name="value"/> of it when given, else to that property's value.</summary>
    static void Apply(object values, Func<PropertyInfo, PropertyInfo> source, Func<PropertyInfo, object> value)
    {
        foreach (var property in values.GetType().GetProperties().Where(p => p.CanWrite && p.Name != "Id"))
            if (source(property) is { } from)
                property.SetValue(values, value is null ? from.GetValue(values) : value(property));
    }

    /// <summary>A measured value (the rows' counters, revision and sequence, are whole numbers and stay).</summary>
    static bool IsNumber(Type type) => (Nullable.GetUnderlyingType(type) ?? type) is var t
        && (t == typeof(decimal) || t == typeof(double) || t == typeof(float));

    /// <summary>The row's date is a point in time (the report date itself) or a calendar date (that of the report date).</summary>
    static bool IsOfDate(object value, DateTimeOffset date) => value switch
    {
        DateTimeOffset point => point == date,
        DateTime day => day.Date == date.Date,
        Microsoft.OData.Edm.Date day => day == new Microsoft.OData.Edm.Date(date.Year, date.Month, date.Day),
        _ => false,
    };
}
