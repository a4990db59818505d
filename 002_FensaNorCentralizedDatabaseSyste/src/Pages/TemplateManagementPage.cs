/*
 * Route component behind Administration.Read that titles the tab and renders the shared
 * TemplateManagement component, which carries all of the page's behaviour.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace FensaNor.CentralizedDatabaseSystem.Pages;

/// <summary>
/// The top menu's "more/templatemanagement" link: the custom columns of each table.
/// </summary>
[Authorize(Policy = "Administration.Read")]
[Route("/more/templatemanagement")]
public class TemplateManagementPage : ComponentBase
{
    /// <summary>
    /// It uses the same layout as the other administration pages: a PageTitle, shown via
    /// HeadOutlet, followed by the editor with no parameters.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Template Management")));
        builder.CloseComponent();
        builder.OpenComponent<Shared.TemplateManagement.TemplateManagement>(3);
        builder.CloseComponent();
    }
}
