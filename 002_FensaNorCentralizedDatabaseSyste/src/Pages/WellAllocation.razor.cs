/*
 * Defines a well allocation page guarded by the WellAllocation.Read policy that shows two tabs,
 * each hosting a ViewTab for a named page. The selected tab comes from the activeKey route
 * segment. Clicking a tab navigates to a new URL, and the LocationChanged handler then pushes
 * activeKey into the captured Tabs component. The handler is subscribed in OnInitializedAsync and
 * removed in Dispose, which also disposes the tabs.
 */
using AntDesign;
using FensaNor.CentralizedDatabaseSystem.Shared.Views;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;

namespace FensaNor.CentralizedDatabaseSystem.Pages
{
    [Authorize(Policy = "WellAllocation.Read")]
    [Route("/wellallocationold/{activeKey}")]
    public class WellAllocation : ComponentBase, IDisposable
    {
        /// <summary>
        /// Filled by the reference capture at sequence 23 after the first render; the location
        /// handler and Dispose both dereference it.
        /// </summary>
        private Tabs tabs = default!;
        private bool isDisposed;

        [Parameter]
        public string? activeKey { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; } = default!;

        protected override async Task OnInitializedAsync()
        {
            // Subscribing to a service event ties this page to NavigationManager until Dispose
            // removes the handler.
            NavigationManager.LocationChanged += NavigationManager_LocationChanged;
        }

        private void NavigationManager_LocationChanged(object? sender, LocationChangedEventArgs e)
        {
            // Copies the route parameter onto the tabs so that URL navigation, including back and
            // forward, changes the visible pane.
            tabs.ActiveKey = activeKey;
        }

        private void OnActiveKeyChanged(string activeKey)
        {
            // The relative path resolves against the base URI; forceLoad false keeps the
            // navigation inside the app, and replace false adds a history entry. For example,
            // clicking the PE Report tab navigates to wellallocation/pereport.
            NavigationManager.NavigateTo($"wellallocation/{activeKey}", forceLoad: false, replace: false);
        }

        void IDisposable.Dispose()
        {
            // The flag makes a second Dispose call a no-op instead of unsubscribing and disposing
            // the tabs twice.
            if (!isDisposed)
            {
                // Unsubscribing stops the navigation manager from calling into a disposed page and
                // from keeping it reachable.
                NavigationManager.LocationChanged -= NavigationManager_LocationChanged;
                tabs.Dispose();

                isDisposed = true;
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Well Allocation")));
            builder.CloseComponent();

            builder.OpenComponent<Tabs>(3);
            builder.AddComponentParameter(4, "Class", "px-4");
            // Both the active and default keys come from the route, so /wellallocationold/pereport
            // opens on the PE Report pane.
            builder.AddComponentParameter(5, "ActiveKey", activeKey);
            builder.AddComponentParameter(6, "DefaultActiveKey", activeKey);
            builder.AddComponentParameter(7, "OnTabClick", EventCallback.Factory.Create<string>(this, OnActiveKeyChanged));
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(panes =>
            {
                panes.OpenComponent<TabPane>(9);
                // Pane keys must match the activeKey route segment for a URL to select them.
                panes.AddComponentParameter(10, "Key", "dashboard");
                panes.AddAttribute(11, "TabTemplate", (RenderFragment)(tab => tab.AddMarkupContent(12, "<span>Dashboard</span>")));
                panes.AddAttribute(13, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<ViewTab>(14);
                    content.AddComponentParameter(15, "Page", "WellAllocation");
                    content.CloseComponent();
                }));
                panes.CloseComponent();

                panes.OpenComponent<TabPane>(16);
                panes.AddComponentParameter(17, "Key", "pereport");
                panes.AddAttribute(18, "TabTemplate", (RenderFragment)(tab => tab.AddMarkupContent(19, "<span>PE Report</span>")));
                panes.AddAttribute(20, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<ViewTab>(21);
                    content.AddComponentParameter(22, "Page", "PEReport");
                    content.CloseComponent();
                }));
                panes.CloseComponent();
            }));
            builder.AddComponentReferenceCapture(23, component => tabs = (Tabs)component);
            builder.CloseComponent();
        }
    }
}
