using System.ComponentModel;
using System.Reflection;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Description;

/// <summary>
/// A picture from wwwroot/img (the file named by the ImageFile member's Description) above a line
/// of text, with optional content below, for empty, loading and error views.
/// </summary>
public class GenericDescription : ComponentBase
{
    [Parameter] public string Height { get; set; } = "auto";

    [Parameter] public ImageFile ImageFile { get; set; }

    [Parameter] public string Description { get; set; }

    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        var fileName = typeof(ImageFile).GetField(ImageFile.ToString())?.GetCustomAttribute<DescriptionAttribute>()?.Description;
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "generic-description flex flex-col items-center justify-center gap-3");
        builder.AddAttribute(2, "style", $"height: {Height}");
        builder.OpenElement(3, "img");
        builder.AddAttribute(4, "src", $"img/{fileName}");
        builder.AddAttribute(5, "alt", ImageFile.ToString());
        builder.CloseElement();
        builder.OpenElement(6, "span");
        builder.AddContent(7, Description);
        builder.CloseElement();
        builder.AddContent(8, ChildContent);
        builder.CloseElement();
    }
}
