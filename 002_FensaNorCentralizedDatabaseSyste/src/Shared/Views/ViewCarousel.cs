/*
 * Loads a page's views once, then shows one at a time and steps forward every Interval through a
 * timer. The timer, UpdateViewAsync and SwitchPlayPause share index and isPaused. The timer skips
 * its step while paused, and other callers can move by any amount.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Views;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ViewODataService.Brinotro.Service.View.Domain.Views;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Views;

/// <summary>
/// A page's views (those whose Page is Page) one at a time, moving on to the next every
/// Interval while playing. With no views it draws nothing.
/// </summary>
public class ViewCarousel : ComponentBase, IDisposable
{
    [Inject] private IViewService ViewService { get; set; } = default!;

    [Inject] private BrinotroNotificationService BrinotroNotificationService { get; set; } = default!;

    [Parameter] public string Page { get; set; } = default!;

    [Parameter] public bool ShowColumnFilter { get; set; } = true;

    [Parameter] public TimeSpan Interval { get; set; } = TimeSpan.FromSeconds(30);

    private IList<View> views = [];

    private int index;

    private bool isPaused;

    private Timer timer;

    protected override async Task OnInitializedAsync()
    {
        try
        {
            views = (await ViewService.GetViewsAsync(Page)).ToList();
        }
        catch (Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }

        // The timer fires on a thread-pool thread, so InvokeAsync moves the step onto the
        // component's dispatcher; Interval is both the first delay and the period. The timer
        // starts even after a failed load, since a step does nothing with no views.
        timer = new Timer(_ => InvokeAsync(() => isPaused ? Task.CompletedTask : UpdateViewAsync(1)), null, Interval, Interval);
    }

    /// <summary>
    /// Moves by movement views, wrapping round at both ends.
    /// </summary>
    public Task UpdateViewAsync(int movement)
    {
        if (views.Count > 0)
        {
            // Adding views.Count before the second modulo wraps negative values. With 3 views,
            // index 0 and movement -1 give (-1 + 3) % 3 = 2, and index 2 with movement 1 gives 0.
            index = ((index + movement) % views.Count + views.Count) % views.Count;
            StateHasChanged();
        }

        return Task.CompletedTask;
    }

    public void SwitchPlayPause(bool isPaused) => this.isPaused = isPaused;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (views.Count == 0)
        {
            return;
        }

        var view = views[index];
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "view-carousel");
        // The title is HTML-encoded because markup content is inserted unescaped.
        builder.AddMarkupContent(2, $"<h5 class=\"px-2 pt-2\">{System.Net.WebUtility.HtmlEncode(view.Title ?? view.Name)}</h5>");
        builder.OpenComponent<ViewComponent>(3);
        // Keying by Id replaces the ViewComponent when the view changes, instead of reusing it
        // with another view's state.
        builder.SetKey(view.Id);
        builder.AddComponentParameter(4, "View", view);
        builder.AddComponentParameter(5, "ShowColumnFilter", ShowColumnFilter);
        builder.CloseComponent();
        builder.CloseElement();
    }

    public void Dispose() => timer?.Dispose();
}
