/*
 * Keeps list-page filter values in the browser query string. The constructor reads each value from
 * the current URL, and any value that is absent or fails to parse stays null. AppendQuery writes
 * the non-null values back by navigating to the same path with a rebuilt query, so a page can read
 * the filter, change it, and push the new state to the URL.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Filters;
using FensaNor.CentralizedDatabaseSystem.Extensions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.WebUtilities;

namespace FensaNor.CentralizedDatabaseSystem.Models;

public class CommonFilter
{
    public string? Search { get; set; }
    public string? Role { get; set; }
    public string? Status { get; set; }
    public string? Department { get; set; }
    public DateTime? Date { get; set; }
    public string? Mode { get; set; }
    public DateRange DateRange { get; set; } = new();

    public CommonFilter(NavigationManager navigationManager)
    {
        Search = navigationManager.GetQueryString<string>(nameof(Search));
        Date = navigationManager.GetQueryString<DateTime?>(nameof(Date));
        Status = navigationManager.GetQueryString<string>(nameof(Status));
        Role = navigationManager.GetQueryString<string>(nameof(Role));
        Department = navigationManager.GetQueryString<string>(nameof(Department));
        Mode = navigationManager.GetQueryString<string>(nameof(Mode));
        // nameof yields only the last member name, so the query keys are Start and End rather than
        // DateRange.Start and DateRange.End.
        DateRange.Start = navigationManager.GetQueryString<DateTime?>(nameof(DateRange.Start));
        DateRange.End = navigationManager.GetQueryString<DateTime?>(nameof(DateRange.End));
    }

    public void AppendQuery(NavigationManager navigationManager)
    {
        var queryValues = new Dictionary<string, string>();


        // Only null is skipped, so an empty Search string is still written as an empty parameter.
        if (Search is not null)
        {
            queryValues.Add(nameof(Search), Search);
        }

        if (Status is not null)
        {
            queryValues.Add(nameof(Status), Status);
        }

        if (Role is not null)
        {
            queryValues.Add(nameof(Role), Role);
        }

        if (Department is not null)
        {
            queryValues.Add(nameof(Department), Department);
        }

        if (Date.HasValue)
        {
            // Dates are written as yyyy-MM-dd without a time part, which the constructor's
            // DateTime parsing reads back.
            queryValues.Add(nameof(Date), Date.Value.ToString("yyyy-MM-dd"));
        }

        if (Mode is not null)
        {
            queryValues.Add(nameof(Mode), Mode);
        }

        if (DateRange?.Start.HasValue == true)
        {
            queryValues.Add(nameof(DateRange.Start), DateRange.Start.Value.ToString("yyyy-MM-dd"));
        }

        if (DateRange?.End.HasValue == true)
        {
            queryValues.Add(nameof(DateRange.End), DateRange.End.Value.ToString("yyyy-MM-dd"));
        }

        var currentUri = new UriBuilder(navigationManager.Uri);
        // Only the absolute path of the current URI is kept, so query parameters this class does
        // not know are dropped; replace: false adds a browser history entry.
        navigationManager.NavigateTo(QueryHelpers.AddQueryString(currentUri.Uri.AbsolutePath, queryValues),
            replace: false, forceLoad: false);
    }
}
