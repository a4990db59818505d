/*
 * Renders one bordered table row that shows the year and title beside content supplied by the
 * caller, and highlights the content cell when editing is allowed. The render tree is built by
 * hand, and GetStyle supplies the background colour for the second cell's inline style.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace FensaNor.CentralizedDatabaseSystem.Shared.AvailabilityAndReliabilityReport
{
    public class AvailabilityAndReliabilityGlobalItemView : ComponentBase
    {
        [Parameter] public RenderFragment ChildContent { get; set; }
        [Parameter] public bool IsEditable { get; set; }
        [Parameter] public int? Year { get; set; }
        [Parameter] public string Title { get; set; }

        /// <summary>
        /// The returned declaration has no trailing semicolon, so the caller can append "
        /// !important" directly, giving for example "width:15%;background-color: #FFFF99
        /// !important".
        /// </summary>
        private string GetStyle()
        {
            if (!IsEditable)
            {
                return $"background-color: #FFFFFF";
            }
            return $"background-color: #FFFF99";
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers stay constant and rise in source order so the renderer can match
            // frames between renders; reusing or reordering them would break incremental updates.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "p-2");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "ant-descriptions ant-descriptions-bordered ant-descriptions-small");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "ant-descriptions-view");
            builder.AddAttribute(6, "style", "width: 50%");

            builder.OpenElement(7, "table");
            builder.AddAttribute(8, "class", "table-bordered");
            builder.OpenElement(9, "thead");
            builder.OpenElement(10, "tr");

            // Header cell: year followed by the title.
            builder.OpenElement(11, "th");
            builder.AddAttribute(12, "style", "width:15%;");
            builder.AddAttribute(13, "class", "text-center");
            // The year and title share one header cell, separated by a single space.
            builder.AddContent(14, Year);
            builder.AddContent(15, " ");
            builder.AddContent(16, Title);
            builder.CloseElement();

            builder.AddMarkupContent(17, "\n                        ");

            // Value cell: highlighted when editable.
            builder.OpenElement(18, "th");
            builder.AddAttribute(19, "style", "width:15%;" + GetStyle() + " !important");
            builder.AddAttribute(20, "class", "text-center");
            builder.AddContent(21, ChildContent);
            builder.CloseElement();

            // The closes run in the reverse order of the opens, so each element nests correctly.
            builder.CloseElement(); // tr
            builder.CloseElement(); // thead
            builder.CloseElement(); // table
            builder.CloseElement(); // ant-descriptions-view
            builder.CloseElement(); // ant-descriptions
            builder.CloseElement(); // p-2
        }
    }
}
