/*
 * Builds the app shell by hand: a full-height column with a header holding TopMenu and a scrolling
 * main area where the routed page renders inside an ErrorBoundary and a cascaded ScreenInfo.
 * Resize events from the injected listener update that shared ScreenInfo and trigger a re-render.
 * Exceptions caught by the boundary go to the notification service instead of showing error
 * markup.
 */
using BlazorPro.BlazorSize;

using FensaNor.CentralizedDatabaseSystem.Models;
using FensaNor.CentralizedDatabaseSystem.Notifications;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared;

public class MainLayout: LayoutComponentBase {
    /// <summary>
    /// Added as a valueless attribute on each element so the layout's scoped stylesheet selectors
    /// match it.
    /// </summary>
    private const string CssScope = "b-g5l1w738zr";

    //  Parameters
    [Inject] private IResizeListener listener { get; set; }
    
    [Inject] private BrinotroNotificationService BrinotroNotificationService { get; set; } = default!;
    
    /// <summary>
    /// One instance for the component's lifetime; WindowResized mutates it in place and it is
    /// cascaded to every page.
    /// </summary>
    private ScreenInfo       screenInfo   = new ();
    private ErrorBoundary? errorBoundary;

    //  Rendering
    protected override void BuildRenderTree(RenderTreeBuilder builder) {
        builder.OpenComponent<RadzenComponents>(0);
        builder.CloseComponent();
        builder.AddMarkupContent(1, "\n");

        builder.OpenElement(2, "section");
        builder.AddAttribute(3, "class", "h-screen flex flex-col");
        builder.AddAttribute(4, CssScope);

        builder.OpenElement(5, "header");
        builder.AddAttribute(6, "class", "bg-base-100 h-[5rem] leading-[5rem] border-b-1 border-base-300");
        builder.AddAttribute(7, CssScope);
        builder.OpenComponent<TopMenu>(8);
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(9, "\n    ");

        builder.OpenElement(10, "main");
        builder.AddAttribute(11, "class", "flex-1 flex flex-col overflow-y-auto overflow-x-hidden bg-base-200");
        builder.AddAttribute(12, CssScope);

        builder.OpenComponent<ErrorBoundary>(13);
        builder.AddAttribute(14, "ChildContent", new RenderFragment(content => {
            content.OpenComponent<CascadingValue<ScreenInfo>>(15);
            content.AddAttribute(16, "Value", screenInfo);
            content.AddAttribute(17, "ChildContent", new RenderFragment(body => {
                body.AddContent(18, Body);
            }));
            content.CloseComponent();
        }));
        // The error content renders nothing and only reports the exception, so the main area stays
        // empty until the boundary recovers.
        builder.AddAttribute(19, "ErrorContent", new RenderFragment<Exception>(ex => _ => {
            ShowNotification(ex);
        }));
        builder.AddComponentReferenceCapture(20, component => {
            errorBoundary = component as ErrorBoundary;
        });
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(21, "\n");

        builder.OpenComponent<UpdateAvailableDetector>(22);
        builder.CloseComponent();
    }

    //  Methods
    protected override void OnParametersSet() {
        // Parameters are set again when the routed Body changes, so recovering here lets a new
        // page render after the previous one failed; on the first call the reference is still
        // null.
        errorBoundary?.Recover();
    }

    protected override void OnAfterRender(bool firstRender) {
        if(firstRender) {
            // Subscribing only on the first render attaches the handler once; doing it on every
            // render would stack duplicate handlers.
            listener.OnResized += WindowResized;
        }    
    }

    private void WindowResized(object? a, BrowserWindowSize window) {
        screenInfo.Width  = window.Width;
        screenInfo.Height = window.Height;
            
        screenInfo.Variant = ScreenVariant.Xxxs;

        // Enum values come back sorted by value, so the last member below the width wins; for
        // example, with members valued 0, 640 and 768, a width of 700 ends on the 640 member.
        foreach(var screensize in Enum.GetValues<ScreenVariant>().Cast<ScreenVariant>()) {
            if(window.Width > (int)screensize) {
                screenInfo.Variant = screensize;
            }
        }

        // Compares the underlying numbers, so every variant valued below Md counts as mobile.
        screenInfo.IsMobile = screenInfo.Variant < ScreenVariant.Md;
            
        StateHasChanged();
    }
    
    private void ShowNotification(Exception ex) {
        BrinotroNotificationService.NotifyException(ex);
    }
}
