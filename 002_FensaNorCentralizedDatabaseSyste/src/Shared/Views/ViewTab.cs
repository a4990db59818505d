/*
 * Loads the views of the Page parameter through IViewService each time parameters are set and
 * renders them as an AntDesign Tabs control. Each view gets one TabPane that holds a
 * ViewComponent, which receives the view and the ShowColumnFilter flag. A Spin is drawn until the
 * first load finishes. An empty result shows Empty, and so does a failed load, which is also
 * reported through the notification service.
 */
using AntDesign;
using FensaNor.CentralizedDatabaseSystem.Domain.Views;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ViewODataService.Brinotro.Service.View.Domain.Views;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Views;

/// <summary>
/// A dashboard page's views (those whose Page is Page), one tab each in Sequence order, titled by
/// the view's Title (else its Name). With no views it shows the empty sign.
/// </summary>
public class ViewTab : ComponentBase
{
    [Inject] private IViewService ViewService { get; set; } = default!;

    [Inject] private BrinotroNotificationService BrinotroNotificationService { get; set; } = default!;

    [Parameter] public string Page { get; set; } = default!;

    [Parameter] public bool ShowColumnFilter { get; set; } = true;

    private ICollection<View> views;

    /// <summary>
    /// This runs on every parameter change, so a new Page reloads. The views field is not reset
    /// first, so the previous tabs stay visible until the new list arrives.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        try
        {
            views = await ViewService.GetViewsAsync(Page);
        }
        catch (Exception ex)
        {
            // An empty list rather than null makes the render show Empty after an error instead of
            // spinning forever.
            views = [];
            BrinotroNotificationService.NotifyException(ex);
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (views == null)
        {
            builder.OpenComponent<Spin>(0);
            builder.CloseComponent();
            return;
        }

        if (views.Count == 0)
        {
            builder.OpenComponent<Empty>(1);
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<Tabs>(2);
        builder.AddComponentParameter(3, "Class", "px-3");
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(panes =>
        {
            foreach (var view in views)
            {
                panes.OpenComponent<TabPane>(5);
                // Keying each pane by view Id lets the diff match panes to views when the list
                // changes, so a ViewComponent stays with its own view.
                panes.SetKey(view.Id);
                panes.AddComponentParameter(6, "Key", view.Name);
                panes.AddComponentParameter(7, "Tab", view.Title ?? view.Name);
                panes.AddAttribute(8, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<ViewComponent>(9);
                    content.AddComponentParameter(10, "View", view);
                    content.AddComponentParameter(11, "ShowColumnFilter", ShowColumnFilter);
                    content.CloseComponent();
                }));
                panes.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }
}
