/*
 * Renders the sidebar: a top bar with a brand link and a toggle button, then a column of NavLinks
 * to the home, file management and OIM summary routes. All collapse behaviour depends on the
 * cascaded AppState. The toggle button flips its CollapseNavMenu flag, and each render reads that
 * flag to pick the brand label's class and to pass it to every link icon as HideText. Because the
 * flag lives in the shared AppState rather than in this component, other components holding the
 * same instance read the same value.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;

namespace FensaNor.CentralizedDatabaseSystem.Shared;

public class NavMenu: ComponentBase {
    private const string CssScope = "b-7cryktcgg1";

    /// <summary>
    /// Supplied by an ancestor CascadingValue; null! assumes one is always present, and a render
    /// without it would throw as soon as the flag is read.
    /// </summary>
    [CascadingParameter] private AppState AppState          { get; set; } = null!;

    /// <summary>
    /// Recomputed on every render, so true gives the hide class and false gives the show class.
    /// </summary>
    private string NavItemLabelCssClass => AppState.CollapseNavMenu ? "sideBarItemLabelHide" : "sideBarItemLabelShow";

    protected override void BuildRenderTree(RenderTreeBuilder builder) {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "top-row navbar navbar-dark");
        builder.AddAttribute(2, CssScope);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "container-fluid");
        builder.AddAttribute(5, CssScope);

        builder.OpenElement(6, "a");
        builder.AddAttribute(7, "class", "navbar-brand " + NavItemLabelCssClass);
        builder.AddAttribute(8, "href");
        builder.AddAttribute(9, CssScope);
        builder.CloseElement();
        builder.AddMarkupContent(10, "\n        ");

        builder.OpenElement(11, "button");
        builder.AddAttribute(12, "title", "Navigation menu");
        builder.AddAttribute(13, "class", "navbar-toggler");
        // Passing this as the receiver makes Blazor re-render this component after ToggleNavMenu
        // runs, which is how the flipped flag reaches the markup.
        builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleNavMenu));
        builder.AddAttribute(15, CssScope);
        // Raw markup is inserted as-is, so the scope attribute is written into the string by hand
        // to keep the scoped styles applying to the icon span.
        builder.AddMarkupContent(16, "<span class=\"navbar-toggler-icon\" b-7cryktcgg1></span>");
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(17, "\n\n");

        builder.OpenElement(18, "div");
        builder.AddAttribute(19, CssScope);

        builder.OpenElement(20, "nav");
        builder.AddAttribute(21, "class", "flex-column");
        builder.AddAttribute(22, CssScope);

        // Home
        builder.OpenElement(23, "div");
        builder.AddAttribute(24, "class", "nav-item px-3");
        builder.AddAttribute(25, CssScope);
        builder.OpenComponent<NavLink>(26);
        builder.AddComponentParameter(27, "class", "nav-link");
        // An empty href resolves to the app's base address; with NavLinkMatch.All the link is
        // active only when the whole current URL matches, not for every route beneath it.
        builder.AddComponentParameter(28, "href", "");
        builder.AddComponentParameter(29, "Match", NavLinkMatch.All);
        builder.AddAttribute(30, "ChildContent", new RenderFragment(link => {
            link.OpenComponent<AntDesign.Icon>(31);
            link.AddComponentParameter(32, "Class", "icon las la-home");
            link.AddComponentParameter(33, "Content", "Home");
            // Read at render time, so a toggle reaches the icons only on the next render of this
            // component.
            link.AddComponentParameter(34, "HideText", AppState.CollapseNavMenu);
            link.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(35, "\n        ");

        // File management
        builder.OpenElement(36, "div");
        builder.AddAttribute(37, "class", "nav-item px-3");
        builder.AddAttribute(38, CssScope);
        builder.OpenComponent<NavLink>(39);
        builder.AddComponentParameter(40, "class", "nav-link");
        // Match All here keeps the link from being highlighted on sub-paths below filemanagement.
        builder.AddComponentParameter(41, "href", "filemanagement");
        builder.AddComponentParameter(42, "Match", NavLinkMatch.All);
        builder.AddAttribute(43, "ChildContent", new RenderFragment(link => {
            link.OpenComponent<AntDesign.Icon>(44);
            link.AddComponentParameter(45, "Class", "icon las la-file");
            link.AddComponentParameter(46, "Content", "File Management");
            link.AddComponentParameter(47, "HideText", AppState.CollapseNavMenu);
            link.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(48, "\n        ");

        // OIM summary
        builder.OpenElement(49, "div");
        builder.AddAttribute(50, "class", "nav-item px-3");
        builder.AddAttribute(51, CssScope);
        builder.OpenComponent<NavLink>(52);
        builder.AddComponentParameter(53, "class", "nav-link");
        builder.AddComponentParameter(54, "href", "OIMSummary");
        builder.AddComponentParameter(55, "Match", NavLinkMatch.All);
        builder.AddAttribute(56, "ChildContent", new RenderFragment(link => {
            link.OpenComponent<AntDesign.Icon>(57);
            link.AddComponentParameter(58, "Class", "icon las la-clipboard-list");
            link.AddComponentParameter(59, "Content", "OIM Summary");
            link.AddComponentParameter(60, "HideText", AppState.CollapseNavMenu);
            link.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    private void ToggleNavMenu() {
        // Only flips the shared flag; the re-render that applies it comes from the event callback,
        // not from this method.
        AppState.CollapseNavMenu = !AppState.CollapseNavMenu;
    }    
}
