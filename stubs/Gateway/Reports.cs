// Stand-in for the report API's rendering: no template is filled; the "report" is a small text file made from the posted data, kept in the workspace store under "Reports"; its receipt is recorded in the Report OData service.
using System.Text;
using ReportODataService.Brinotro.Service.Report.Domain.Reports;

namespace Gateway;

public static class ReportApiEndpoints
{
    /// <summary>Maps the generate and export calls ReportAPIClient makes. Each answers the id of a file,
    /// readable at /workspace/api/WorkspaceFile/{id}, that names the report and template and holds the posted JSON; a ReportReceipt with that id is stored.</summary>
    public static void MapReportApi(this WebApplication app)
    {
        app.MapPost("/reportapi/api/{report}/{action}", async (string report, string action, HttpRequest request, WorkspaceFiles files, ODataStore store) =>
        {
            using var reader = new StreamReader(request.Body);
            var posted = await reader.ReadToEndAsync(request.HttpContext.RequestAborted);
            var query = request.Query;
            var fileName = (string)query["fileName"] ?? (string)query["filename"] ?? $"{report}-{DateTime.UtcNow:yyyyMMddHHmmssfff}.txt";
            var content = $"{report} {action}\ntemplate: {query["templateFile"]}\n{posted}\n";
            var id = files.Store("Reports", fileName, "text/plain", Encoding.UTF8.GetBytes(content)).Id;
            store.Add("Report", new ReportReceipt { Id = id });
            return Results.Ok(id);
        }).RequireAuthorization();
    }
}
