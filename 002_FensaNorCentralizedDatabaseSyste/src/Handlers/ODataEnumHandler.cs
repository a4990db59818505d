/*
 * Strips every literal /System.ToString() segment from outgoing request URIs before sending them
 * on.
 */
namespace FensaNor.CentralizedDatabaseSystem.Handlers;

public class ODataEnumHandler : DelegatingHandler
{
    private readonly ILogger<ODataEnumHandler> _logger;
    public ODataEnumHandler(ILogger<ODataEnumHandler> logger)
    {
        _logger = logger;
    }


    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request,
        CancellationToken cancellationToken)
    {
        // For example, a filter of Status/System.ToString() eq 'A' in the URI becomes Status eq
        // 'A'.
        request.RequestUri = new Uri(request.RequestUri.ToString().Replace("/System.ToString()", ""));
        return await base.SendAsync(request, cancellationToken);
    }
}
