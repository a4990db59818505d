/*
 * Shows the records of one type in a server-paged Radzen grid fed by OData queries. The grid calls
 * LoadDataAsync for every page change, filter change or forced reload. That method builds a
 * $filter from the date range, the well name and the grid's own column filters, then adds ordering
 * and paging. It stores the page and the total count, which the next render hands back to the
 * grid. Each cell is drawn through Format and then StyleOf, and a date filter's change event sends
 * the grid back to its first page with a reload.
 */
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Domain.Filters;
using FensaNor.CentralizedDatabaseSystem.Domain.Grids;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using FensaNor.CentralizedDatabaseSystem.Domain.Views;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.OData.Client;
using Radzen;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Views;

/// <summary>
/// The records of TType page by page (newest first) in the GridColumns of a "Grid" view column,
/// each cell formatted by its column's FormatString and coloured by its ConditionalStylings.
/// Like ChartJsComponent it follows DateFilter, and WellNameFilter narrows WellProductionCalculation.
/// With AllowFiltering its columns offer their filters, which are sent with the query.
/// </summary>
public class DataGridComponent : ComponentBase, IDisposable
{
    /// <summary>
    /// Used to open a new scope for each load, so the service behind each query is resolved and
    /// disposed within that load.
    /// </summary>
    [Inject] private IServiceProvider ServiceProvider { get; set; } = default!;

    [Inject] private IViewService ViewService { get; set; } = default!;

    [Inject] private BrinotroNotificationService BrinotroNotificationService { get; set; } = default!;

    /// <summary>
    /// The assembly-qualified name of the record type, as ViewHelper.GetTypeMapping() gives it.
    /// </summary>
    [Parameter] public string TType { get; set; } = default!;

    [Parameter] public ICollection<GridColumn> GridColumns { get; set; } = [];

    /// <summary>
    /// Applied only when TType resolves to a type named WellProductionCalculation; for any other
    /// type it is ignored.
    /// </summary>
    [Parameter] public string WellNameFilter { get; set; }

    /// <summary>
    /// May be null, in which case no date clause is added and date changes trigger no reload.
    /// </summary>
    [Parameter] public IDateFilterComponent DateFilter { get; set; }

    [Parameter] public bool AllowFiltering { get; set; }

    [Parameter] public int PageSize { get; set; } = 10;

    [Parameter] public int PageNumbersCount { get; set; } = 5;

    [Parameter] public string Style { get; set; }

    /// <summary>
    /// Set by the reference capture in BuildRenderTree, so it is null until the first render;
    /// LoadDataAsync and the date handler both read it.
    /// </summary>
    private RadzenDataGrid<IDaily> grid;
    /// <summary>
    /// Holds the current page only; count holds the total the query reports, which the pager uses
    /// to size its page list.
    /// </summary>
    private IEnumerable<IDaily> items;
    private int count;
    private bool isLoading;

    protected override void OnInitialized()
    {
        // Subscribes here, and Dispose removes the same handler, so a filter that outlives this
        // component no longer calls into it.
        if (DateFilter != null)
        {
            DateFilter.OnDateRangeChanged += OnDateRangeChangedAsync;
        }
    }

    /// <summary>
    /// FirstPage(true) forces a reload from the first page, so a new range never leaves the grid on
    /// a page past the end of a smaller result.
    /// </summary>
    private Task OnDateRangeChangedAsync(DateRange dateRange) => grid.FirstPage(true);

    /// <summary>
    /// Gets one page: for args.Skip 20 and Top 10 the query asks for records 21 to 30 of the
    /// filtered set, newest first. On failure the exception is notified, and items and count keep
    /// their previous values.
    /// </summary>
    private async Task LoadDataAsync(LoadDataArgs args)
    {
        // Shown by the grid while the query runs; the finally block clears it whether or not the
        // load succeeds.
        isLoading = true;
        try
        {
            using var serviceScope = ServiceProvider.CreateScope();
            var query = (DataServiceQuery<IDaily>)ViewService.GetGenericService(serviceScope, TType).Get();
            var filters = new List<string>();
            // Both ends are needed; with only one end set, no date clause is added. The times are
            // sent as UTC in OData literal form, so a local midnight at UTC+1 becomes 23:00:00Z of
            // the day before.
            if (DateFilter?.Start != null && DateFilter?.End != null)
            {
                filters.Add($"Date ge {DateFilter.Start.Value.ToUniversalTime():yyyy-MM-ddTHH:mm:ssZ} and Date le {DateFilter.End.Value.ToUniversalTime():yyyy-MM-ddTHH:mm:ssZ}");
            }

            // Type.GetType resolves the assembly-qualified name; if it fails, the ?. yields null
            // and the well clause is skipped.
            if (!string.IsNullOrWhiteSpace(WellNameFilter) && Type.GetType(TType)?.Name == "WellProductionCalculation")
            {
                // Single quotes are doubled, as OData string literals require, so a name like A'1
                // is sent as 'A''1'.
                filters.Add($"WellName eq '{WellNameFilter.Replace("'", "''")}'");
            }

            var columnFilter = grid.ColumnsCollection.ToODataFilterString();
            if (!string.IsNullOrEmpty(columnFilter))
            {
                filters.Add(columnFilter);
            }

            // All clauses must hold. With a date range and a well name the filter reads Date ge …
            // and Date le … and WellName eq '…'. With no clause at all, no $filter option is sent.
            if (filters.Count > 0)
            {
                query = query.AddQueryOption("$filter", string.Join(" and ", filters));
            }

            // Skip and Top default to 0 and PageSize when the grid leaves them null.
            query = query.AddQueryOption("$orderby", "Date desc").AddQueryOption("$skip", args.Skip ?? 0).AddQueryOption("$top", args.Top ?? PageSize);
            // The cast relies on the result carrying the total count of the filtered set, not just
            // the page; a missing count becomes 0.
            var result = (CountedCollection<IDaily>)await query.ToCollectionAsync(true);
            items = result;
            count = (int)result.TotalCount.GetValueOrDefault();
        }
        catch (Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }
        finally
        {
            isLoading = false;
        }
    }

    /// <summary>
    /// Null shows as empty text, and an empty FormatString falls back to ToString. Otherwise
    /// FormatString is a composite format: {0:N1} turns 3.14159 into 3.1 in a culture with a dot
    /// decimal separator.
    /// </summary>
    private string Format(GridColumn column, object value)
        => value == null ? string.Empty : string.IsNullOrEmpty(column.FormatString) ? value.ToString() : string.Format(column.FormatString, value);

    private static string StyleOf(GridColumn column, string text)
    {
        // The first styling whose test passes wins, so list order sets precedence. Tests run on
        // the formatted text: Equal and NotEqual compare it exactly, and Contains treats a null
        // Value as empty, so it always matches. IsNull means empty text, and any other operator
        // means non-empty text. With no match or no stylings it returns null, and the span gets no
        // style attribute.
        var styling = column.ConditionalStylings?.FirstOrDefault(x => x.Operator switch
        {
            ConditionalStylingOperator.Equal => text == x.Value,
            ConditionalStylingOperator.NotEqual => text != x.Value,
            ConditionalStylingOperator.Contains => text.Contains(x.Value ?? string.Empty),
            ConditionalStylingOperator.NotContains => !text.Contains(x.Value ?? string.Empty),
            ConditionalStylingOperator.IsNull => text.Length == 0,
            _ => text.Length > 0,
        });
        // For example, background red, font white and Style font-weight:bold give
        // background-color:red;color:white;font-weight:bold.
        return styling == null ? null : $"background-color:{styling.BackgroundColor};color:{styling.FontColor};{styling.Style}";
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<RadzenDataGrid<IDaily>>(0);
        builder.AddComponentParameter(1, "Data", items);
        builder.AddComponentParameter(2, "Count", count);
        builder.AddComponentParameter(3, "IsLoading", isLoading);
        builder.AddComponentParameter(4, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, LoadDataAsync));
        builder.AddComponentParameter(5, "AllowPaging", true);
        builder.AddComponentParameter(6, "PageSize", PageSize);
        builder.AddComponentParameter(7, "PageNumbersCount", PageNumbersCount);
        builder.AddComponentParameter(8, "AllowColumnResize", true);
        builder.AddComponentParameter(9, "Style", Style);
        builder.AddComponentParameter(10, "AllowFiltering", AllowFiltering);
        builder.AddAttribute(11, "Columns", (RenderFragment)(columns =>
        {
            // A null GridColumns draws no columns instead of throwing.
            foreach (var column in GridColumns ?? [])
            {
                columns.OpenComponent<RadzenDataGridColumn<IDaily>>(12);
                columns.AddComponentParameter(13, "Title", column.Title);
                columns.AddComponentParameter(14, "Width", column.Width);
                columns.AddComponentParameter(15, "Frozen", column.Frozen);
                // Sorting stays off because LoadDataAsync always orders by Date descending and
                // never reads a sort from the grid's arguments.
                columns.AddComponentParameter(16, "Sortable", false);
                columns.AddComponentParameter(17, "Filterable", AllowFiltering);
                columns.AddComponentParameter(18, "Property", column.Property);
                // Property and Type let the grid build its column filter and the matching OData
                // expression; the type comes from reflecting the property on the record type.
                columns.AddComponentParameter(19, "Type", PropertyAccess.GetPropertyType(Type.GetType(TType), column.Property));
                // Reads the value through ViewService.GetPropValue, so each cell shows the
                // formatted and styled text instead of the raw property.
                columns.AddComponentParameter(20, "Template", (RenderFragment<IDaily>)(item => cell =>
                {
                    var text = Format(column, ViewService.GetPropValue(item, column.Property));
                    cell.OpenElement(0, "span");
                    cell.AddAttribute(1, "style", StyleOf(column, text));
                    cell.AddContent(2, text);
                    cell.CloseElement();
                }));
                columns.CloseComponent();
            }
        }));
        builder.AddComponentReferenceCapture(21, value => grid = (RadzenDataGrid<IDaily>)value);
        builder.CloseComponent();
    }

    public void Dispose()
    {
        if (DateFilter != null)
        {
            DateFilter.OnDateRangeChanged -= OnDateRangeChangedAsync;
        }
    }
}
