/*
 * Supplies static presentation helpers for Blazor views: a CSS colour for an uptime string, a
 * status badge for a combined daily report, and a file-type icon picked by extension. The two
 * RenderFragment helpers return delegates rather than markup, so nothing is rendered until a
 * component invokes the fragment with its own RenderTreeBuilder. Within each method, every branch
 * uses its own fixed sequence numbers, which Blazor uses to match tree nodes between renders. The
 * helpers share no state and can be called in any order.
 */
using System;
using System.IO;
using AntDesign;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CombinedDailyReports;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Commons
{
    public class CommonHelperUI : ComponentBase
    {
        /// <summary>
        /// Compares the trimmed text exactly, so " 24:00 " gets the success colour, while "24:0" or
        /// "12:30" fall through to the yellow hex value; callers must pass a non-null string
        /// because Trim is called on it first.
        /// </summary>
        public static String GetUptimeFontColor(String uptime)
        {
            uptime = uptime.Trim();

            if (uptime == "24:00")
            {
                // The two boundary values return CSS custom properties, so their actual colours
                // come from the stylesheet, while every other value gets a literal hex colour.
                return "var(--color-success)";
            }

            if (uptime == "00:00")
            {
                return "var(--color-slate-400)";
            }

            return "#FFE15D";
        }

        /// <summary>
        /// Approved, Rejected and Pending each get a right-placed AntDesign Tooltip whose Title is
        /// the remark, wrapping a div badge whose text is the enum member name; any other status
        /// gets a bare div with no tooltip, so the remark is not shown.
        /// </summary>
        public static RenderFragment GetCombinedDailyReportStatusBadge(CombinedDailyReportStatus status, String? remark = null)
        {
            if (status == CombinedDailyReportStatus.Approved)
            {
                return builder =>
                {
                    builder.OpenComponent<Tooltip>(0);
                    builder.AddComponentParameter(1, "Placement", Placement.Right);
                    builder.AddComponentParameter(2, "Title", remark);
                    // The badge div is handed to the Tooltip as its ChildContent RenderFragment so
                    // it renders inside the tooltip; the inner builder continues the numbering at
                    // 4 to 6.
                    builder.AddAttribute(3, "ChildContent", (RenderFragment)(childBuilder =>
                    {
                        childBuilder.OpenElement(4, "div");
                        childBuilder.AddAttribute(5, "class", "badge badge-success");
                        childBuilder.AddContent(6, status.ToString());
                        childBuilder.CloseElement();
                    }));
                    builder.CloseComponent();
                };
            }
            else if (status == CombinedDailyReportStatus.Rejected)
            {
                return builder =>
                {
                    builder.OpenComponent<Tooltip>(7);
                    builder.AddComponentParameter(8, "Placement", Placement.Right);
                    builder.AddComponentParameter(9, "Title", remark);
                    builder.AddAttribute(10, "ChildContent", (RenderFragment)(childBuilder =>
                    {
                        childBuilder.OpenElement(11, "div");
                        // Same layout as the Approved branch, differing only in the badge-warning
                        // class and its sequence numbers 7 to 13.
                        childBuilder.AddAttribute(12, "class", "badge badge-warning");
                        childBuilder.AddContent(13, status.ToString());
                        childBuilder.CloseElement();
                    }));
                    builder.CloseComponent();
                };
            }
            else if (status == CombinedDailyReportStatus.Pending)
            {
                return builder =>
                {
                    builder.OpenComponent<Tooltip>(14);
                    builder.AddComponentParameter(15, "Placement", Placement.Right);
                    builder.AddComponentParameter(16, "Title", remark);
                    builder.AddAttribute(17, "ChildContent", (RenderFragment)(childBuilder =>
                    {
                        childBuilder.OpenElement(18, "div");
                        // Pending shares the badge-info class with the fallback below, so the two
                        // look the same apart from the tooltip.
                        childBuilder.AddAttribute(19, "class", "badge badge-info");
                        childBuilder.AddContent(20, status.ToString());
                        childBuilder.CloseElement();
                    }));
                    builder.CloseComponent();
                };
            }

            // Reached for every status not matched above; numbers 21 to 23 keep these nodes
            // distinct from the tooltip branches.
            return builder =>
            {
                builder.OpenElement(21, "div");
                builder.AddAttribute(22, "class", "badge badge-info");
                builder.AddContent(23, status.ToString());
                builder.CloseElement();
            };
        }

        public static RenderFragment GetFileIcon(String fileName)
        {
            // Path.GetExtension returns the extension with its leading dot, lowercased here, so
            // "Report.DOCX" becomes ".docx"; a name with no extension yields an empty string and
            // ends at the generic icon at the bottom.
            var fileExtension = Path.GetExtension(fileName).ToLower();

            if (fileExtension == ".docx" || fileExtension == ".doc")
            {
                // Recognised office, archive and image extensions each get fixed inline SVG markup
                // added as a single markup frame with its own sequence number.
                return builder => builder.AddMarkupContent(24, "<div class=\"w-10 h-10 text-neutral-500\"><svg xmlns=\"http://www.w3.org/2000/svg\" class=\"h-full w-full\" fill=\"none\" viewBox=\"0 0 24 24\" stroke=\"currentColor\"><path stroke-linecap=\"round\" stroke-linejoin=\"round\" stroke-width=\"2\" d=\"M9 12h6m-6 4h6m2 5H7a2 2 0 01-2-2V5a2 2 0 012-2h5.586a1 1 0 01.707.293l5.414 5.414a1 1 0 01.293.707V19a2 2 0 01-2 2z\"></path></svg></div>");
            }
            else if (fileExtension == ".xlsx" || fileExtension == ".xls")
            {
                return builder => builder.AddMarkupContent(25, "<div class=\"w-10 h-10 text-neutral-500\"><svg xmlns=\"http://www.w3.org/2000/svg\" class=\"h-full w-full\" fill=\"none\" viewBox=\"0 0 24 24\" stroke=\"currentColor\"><path stroke-linecap=\"round\" stroke-linejoin=\"round\" stroke-width=\"2\" d=\"M9 17v-2m3 2v-4m3 4v-6m2 10H7a2 2 0 01-2-2V5a2 2 0 012-2h5.586a1 1 0 01.707.293l5.414 5.414a1 1 0 01.293.707V19a2 2 0 01-2 2z\"></path></svg></div>");
            }
            else if (fileExtension == ".zip")
            {
                return builder => builder.AddMarkupContent(26, "<div class=\"w-10 h-10 text-neutral-500\"><svg xmlns=\"http://www.w3.org/2000/svg\" class=\"h-full w-full\" fill=\"none\" viewBox=\"0 0 24 24\" stroke=\"currentColor\"><path stroke-linecap=\"round\" stroke-linejoin=\"round\" stroke-width=\"2\" d=\"M5 8h14M5 8a2 2 0 110-4h14a2 2 0 110 4M5 8v10a2 2 0 002 2h10a2 2 0 002-2V8m-9 4h4\"></path></svg></div>");
            }
            else if (fileExtension == ".jpg" || fileExtension == ".jpeg" || fileExtension == ".png" || fileExtension == ".gif")
            {
                return builder => builder.AddMarkupContent(27, "<div class=\"w-10 h-10 text-neutral-500\"><svg xmlns=\"http://www.w3.org/2000/svg\" class=\"h-full w-full\" fill=\"none\" viewBox=\"0 0 24 24\" stroke=\"currentColor\"><path stroke-linecap=\"round\" stroke-linejoin=\"round\" stroke-width=\"2\" d=\"M4 16l4.586-4.586a2 2 0 012.828 0L16 16m-2-2l1.586-1.586a2 2 0 012.828 0L20 14m-6-6h.01M6 20h12a2 2 0 002-2V6a2 2 0 00-2-2H6a2 2 0 00-2 2v12a2 2 0 002 2z\"></path></svg></div>");
            }
            else if (fileExtension.Length == 4)
            {
                // The order of checks matters: ".doc", ".xls", ".zip", ".jpg", ".png" and ".gif"
                // are also four characters long but are caught earlier, so only other
                // dot-plus-three-character extensions reach this branch and get a labelled icon.
                return builder =>
                {
                    builder.OpenElement(28, "div");
                    builder.AddAttribute(29, "class", "w-10 h-10 text-neutral-500");
                    builder.OpenElement(30, "svg");
                    builder.AddAttribute(31, "xmlns", "http://www.w3.org/2000/svg");
                    builder.AddAttribute(32, "class", "h-full w-full");
                    builder.AddAttribute(33, "fill", "none");
                    builder.AddAttribute(34, "viewBox", "0 0 24 24");
                    builder.AddAttribute(35, "stroke", "currentColor");
                    // The document outline is written as raw markup inside the svg element opened
                    // above, before the text element that overlays the extension label.
                    builder.AddMarkupContent(36, "<path stroke-linecap=\"round\" stroke-linejoin=\"round\" stroke-width=\"2\" d=\"M7 21h10a2 2 0 002-2V9.414a1 1 0 00-.293-.707l-5.414-5.414A1 1 0 0012.586 3H7a2 2 0 00-2 2v14a2 2 0 002 2z\"></path>\n                            ");
                    builder.OpenElement(37, "text");
                    builder.AddAttribute(38, "x", "6.5");
                    builder.AddAttribute(39, "y", "18");
                    builder.AddAttribute(40, "font-size", "6");
                    builder.AddAttribute(41, "stroke", "none");
                    builder.AddAttribute(42, "font-family", "Courier New, monospace");
                    builder.AddAttribute(43, "font-weight", "bold");
                    builder.AddAttribute(44, "fill", "currentColor");
                    // Taking the last three characters drops the dot, so ".pdf" becomes "PDF"; the
                    // length check guarantees this is Substring(1) and always yields three
                    // characters.
                    builder.AddContent(45, fileExtension.ToUpper().Substring(fileExtension.Length - 3));
                    // Closes the text, svg and outer div in reverse order of opening; leaving one
                    // open would leave the render tree unbalanced.
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                };
            }

            // Fallback for names with no extension or an extension of any other length, such as
            // ".pptx" or ".md"; it shows the same outline as the labelled branch but without text.
            return builder => builder.AddMarkupContent(46, "<div class=\"w-10 h-10 text-neutral-500\"><svg xmlns=\"http://www.w3.org/2000/svg\" class=\"h-full w-full\" fill=\"none\" viewBox=\"0 0 24 24\" stroke=\"currentColor\"><path stroke-linecap=\"round\" stroke-linejoin=\"round\" stroke-width=\"2\" d=\"M7 21h10a2 2 0 002-2V9.414a1 1 0 00-.293-.707l-5.414-5.414A1 1 0 0012.586 3H7a2 2 0 00-2 2v14a2 2 0 002 2z\"></path></svg></div>");
        }
    }
}
