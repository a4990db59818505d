/*
 * Wraps its child content in one bordered table row, so children that emit td cells, as
 * DateDescriptionItem does, sit side by side in that single row.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Description
{
    public class DescriptionView : ComponentBase
    {
        [Parameter]
        public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "table");
            builder.AddAttribute(1, "class", "table w-full mx-1 border");
            builder.OpenElement(2, "tr");
            builder.AddAttribute(3, "class", "row w-full m-0");
            // ChildContent goes straight inside the tr, so children should produce cells to keep
            // the table markup well formed.
            builder.AddContent(4, ChildContent);
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
