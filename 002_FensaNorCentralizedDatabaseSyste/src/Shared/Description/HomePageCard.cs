/*
 * Renders one home-page card as a responsive grid column holding an AntDesign card. The card's
 * body is a GenericDescription 220 px high with the image and text, and inside it a primary button
 * that raises OnButtonClick. Visibility is worked out again on every render from the current
 * Search parameter, so a parent filters its cards just by passing new search text. A hidden card
 * emits no markup at all, not even its column.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Description;

/// <summary>
/// One card of the legacy home page: a picture and a line of text (GenericDescription) with a
/// button, shown only while every word of Search is found in SearchKeys.
/// </summary>
public class HomePageCard : ComponentBase
{
    [Parameter] public string Search { get; set; }

    [Parameter] public string SearchKeys { get; set; }

    [Parameter] public ImageFile ImageFile { get; set; }

    [Parameter] public string Description { get; set; }

    [Parameter] public string ButtonText { get; set; }

    [Parameter] public EventCallback<MouseEventArgs> OnButtonClick { get; set; }

    /// <summary>
    /// Empty search text shows every card; matching ignores case.
    /// </summary>
    public bool CheckIsVisible(string search)
        => (search ?? string.Empty).Split(' ', StringSplitOptions.RemoveEmptyEntries)
            .All(word => SearchKeys?.Contains(word, StringComparison.OrdinalIgnoreCase) == true);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Splitting on spaces with RemoveEmptyEntries turns a search of only spaces into no words,
        // so All returns true. "pump north" against keys "North Sea pump station" shows the card,
        // while "pump gas" hides it. A null SearchKeys hides the card for any non-empty search.
        if (!CheckIsVisible(Search))
        {
            return;
        }

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "col-12 col-md-6 col-lg-3 py-2");
        builder.OpenComponent<AntDesign.Card>(2);
        builder.AddComponentParameter(3, "Class", "home-card");
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<GenericDescription>(5);
            card.AddComponentParameter(6, "Height", "220px");
            card.AddComponentParameter(7, "ImageFile", ImageFile);
            card.AddComponentParameter(8, "Description", Description);
            card.AddComponentParameter(9, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<AntDesign.Button>(10);
                content.AddComponentParameter(11, "Type", "primary");
                content.AddComponentParameter(12, "OnClick", OnButtonClick);
                content.AddComponentParameter(13, "ChildContent", (RenderFragment)(button => button.AddContent(14, ButtonText)));
                content.CloseComponent();
            }));
            card.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }
}
