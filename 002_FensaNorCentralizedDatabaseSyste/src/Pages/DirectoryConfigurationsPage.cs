/*
 * Route component behind the Administration.Read policy that sets the browser title and then
 * renders the shared DirectoryConfigurations component with no parameters.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace FensaNor.CentralizedDatabaseSystem.Pages;

/// <summary>
/// The top menu's "more/directoryconfigurations" link: the data extractor's source file directories.
/// </summary>
[Authorize(Policy = "Administration.Read")]
[Route("/more/directoryconfigurations")]
public class DirectoryConfigurationsPage : ComponentBase
{
    /// <summary>
    /// The title text reaches the document head through the HeadOutlet that Program adds at
    /// head::after. The page holds no state of its own.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Directory Configurations")));
        builder.CloseComponent();
        builder.OpenComponent<Shared.Configurations.DirectoryConfigurations>(3);
        builder.CloseComponent();
    }
}
