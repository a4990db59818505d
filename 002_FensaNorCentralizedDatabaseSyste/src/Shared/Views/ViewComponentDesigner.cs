/*
 * Lets a user pick, create, edit, save and delete stored views, then edit the chosen view's rows
 * and columns and preview it. views holds the views loaded from ViewService, view is the one being
 * edited, and version keys the preview so it is rebuilt after each refresh. The row and column
 * grids call RefreshViewAsync when they load, which reloads the views and copies the stored rows
 * into the chosen view.
 */
using Brinotro.Core.Domain.Services;
using FensaNor.CentralizedDatabaseSystem.Domain.Views;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Radzen;
using Radzen.Blazor;
using ViewODataService.Brinotro.Service.View.Domain.Views;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Views;

/// <summary>
/// Designs the stored views: pick a view (or start a new one), set its name, title, the Page that
/// shows it (e.g. "Home", "HomeSider", "Deferment", "WellAllocation", "PEReport") and its place,
/// save it, then add its rows (RowDataGrid) and its chart and grid columns (ColumnDataGrid), with a
/// preview of the result below.
/// </summary>
public class ViewComponentDesigner : ComponentBase
{
    [Inject] private IServiceProvider ServiceProvider { get; set; } = default!;

    [Inject] private IViewService ViewService { get; set; } = default!;

    [Inject] private BrinotroNotificationService BrinotroNotificationService { get; set; } = default!;

    [Inject] private DialogService DialogService { get; set; } = default!;

    private ICollection<View> views = [];

    /// <summary>
    /// An Id of 0 or less marks a view not yet saved, which hides the rows, columns and preview.
    /// </summary>
    private View view = new();

    /// <summary>
    /// Raising this replaces the preview ViewComponent, so its date filters and two-pass setup
    /// start again with the new rows.
    /// </summary>
    private int version;

    protected override Task OnInitializedAsync() => LoadViewsAsync();

    private async Task LoadViewsAsync()
    {
        views = await ViewService.GetViewsAsync(null);
    }

    /// <summary>
    /// Called by the row and column grids before each load: the chosen view takes its stored rows
    /// and columns again, so new rows count and the preview follows.
    /// </summary>
    private async Task RefreshViewAsync()
    {
        await LoadViewsAsync();
        // Only Rows is copied from the reloaded list; the other fields keep what the user has
        // typed but not saved. A view no longer stored gets an empty row list.
        view.Rows = views.FirstOrDefault(x => x.Id == view.Id)?.Rows ?? [];
        version++;
        StateHasChanged();
    }

    private IGenericService<View> GetService(IServiceScope serviceScope)
        => serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<View, IViewUnitOfWork>>();

    private async Task SaveAsync()
    {
        try
        {
            using var serviceScope = ServiceProvider.CreateScope();
            // A positive Id means the view is already stored and is updated; otherwise it is
            // inserted.
            if (view.Id > 0)
            {
                await GetService(serviceScope).UpdateAsync(view, view.Id);
                BrinotroNotificationService.NotifyItemUpdated();
            }
            else
            {
                await GetService(serviceScope).InsertAsync(view);
                BrinotroNotificationService.NotifyItemCreated();
            }

            // Reloads the list so the dropdown, rows and preview reflect what was stored.
            await RefreshViewAsync();
        }
        catch (Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }
    }

    private async Task DeleteAsync()
    {
        // Nothing happens for an unsaved view, or unless the confirmation dialog returns true.
        // After a delete, the form is reset to a new view and the list is reloaded.
        if (view.Id > 0 && await DialogService.OpenAsync<GenericConfirmationDialog>("Delete", new Dictionary<string, object>()) == true)
        {
            using var serviceScope = ServiceProvider.CreateScope();
            await GetService(serviceScope).DeleteAsync(view);
            BrinotroNotificationService.NotifyItemDeleted();
            view = new();
            await LoadViewsAsync();
        }
    }

    /// <summary>
    /// Uses five sequence numbers, from sequence to sequence + 4, so the next button starts 5
    /// higher, as the calls with 6, 11 and 16 do.
    /// </summary>
    private void AddButton(RenderTreeBuilder builder, int sequence, string text, string icon, Func<Task> click)
    {
        builder.OpenComponent<RadzenButton>(sequence);
        builder.AddComponentParameter(sequence + 1, "Text", text);
        builder.AddComponentParameter(sequence + 2, "Icon", icon);
        builder.AddComponentParameter(sequence + 3, "class", "me-2");
        builder.AddComponentParameter(sequence + 4, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, click));
        builder.CloseComponent();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row py-2");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col-md-4");
        // The selected value is looked up by Id in views, so the dropdown matches one of its own
        // items; clearing it starts a new view. In both cases version rises, so the preview is
        // rebuilt.
        DialogFields.Choice(builder, 4, "View", views.FirstOrDefault(x => x.Id == view.Id), value => { view = value ?? new(); version++; StateHasChanged(); }, views, false, nameof(View.Name));
        builder.OpenRegion(5);
        // The name can be set only before the first save.
        DialogFields.Text(builder, 0, "Name", view.Name, value => view.Name = value, view.Id > 0);
        DialogFields.Text(builder, 1, "Title", view.Title, value => view.Title = value, false);
        DialogFields.Text(builder, 2, "Page", view.Page, value => view.Page = value, false);
        DialogFields.Number(builder, 3, "Sequence", view.Sequence, value => view.Sequence = value, false);
        builder.CloseRegion();
        AddButton(builder, 6, "New", "note_add", () => { view = new(); return Task.CompletedTask; });
        AddButton(builder, 11, "Save", "save", SaveAsync);
        AddButton(builder, 16, "Delete", "delete", DeleteAsync);
        builder.CloseElement();

        if (view.Id > 0)
        {
            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "col-md-8");
            builder.AddMarkupContent(23, "<h6>Rows</h6>");
            builder.OpenComponent<RowDataGrid>(24);
            builder.AddComponentParameter(25, "View", view);
            // Both grids report each load to RefreshViewAsync, so rows or columns added there show
            // up in the preview.
            builder.AddComponentParameter(26, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, RefreshViewAsync));
            // Keyed by the view's Id, so choosing another view creates new grids rather than
            // reusing the old ones.
            builder.SetKey($"rows{view.Id}");
            builder.CloseComponent();
            builder.AddMarkupContent(27, "<h6>Columns</h6>");
            builder.OpenComponent<ColumnDataGrid>(28);
            builder.AddComponentParameter(29, "View", view);
            builder.AddComponentParameter(30, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, RefreshViewAsync));
            builder.SetKey($"columns{view.Id}");
            builder.CloseComponent();
            builder.CloseElement();
        }
        builder.CloseElement();

        if (view.Id > 0)
        {
            builder.AddMarkupContent(31, "<h6>Preview</h6>");
            builder.OpenComponent<ViewComponent>(32);
            builder.AddComponentParameter(33, "View", view);
            builder.SetKey(version);
            builder.CloseComponent();
        }
    }
}
