using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Radzen;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared;

/// <summary>
/// Asks a yes/no question inside a Radzen dialog: Yes closes it with true, No with false.
/// </summary>
public class GenericConfirmationDialog : ComponentBase
{
    [Parameter]
    public string ConfirmationText { get; set; } = "Are you sure?";

    [Inject] DialogService DialogService { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col-md-12 align-items-center justify-content-center d-flex");
        builder.OpenComponent<RadzenLabel>(4);
        builder.AddComponentParameter(5, "class", "dialogTextSize title");
        builder.AddComponentParameter(6, "Text", ConfirmationText);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "row justify-content-center py-4");
        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "col-md-12 d-flex align-items-end justify-content-center");
        builder.OpenComponent<RadzenButton>(11);
        builder.AddComponentParameter(12, "ButtonStyle", ButtonStyle.Warning);
        builder.AddComponentParameter(13, "Icon", "warning_amber");
        builder.AddComponentParameter(14, "Text", "Yes");
        builder.AddComponentParameter(15, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, () => DialogService.Close(true)));
        builder.CloseComponent();
        builder.OpenComponent<RadzenButton>(16);
        builder.AddComponentParameter(17, "ButtonStyle", ButtonStyle.Light);
        builder.AddComponentParameter(18, "Icon", "cancel");
        builder.AddComponentParameter(19, "Style", "display: inline-block; margin-left: 10px;");
        builder.AddComponentParameter(20, "Text", "No");
        builder.AddComponentParameter(21, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, () => DialogService.Close(false)));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }
}
