/*
 * Builds the shared report layout: a year menu on the left, then a heading, an Excel export button
 * and a two-column table listing each property of the report object. The caller owns all state.
 * Year clicks and the export button run the caller's delegates bound to the receiver component,
 * which re-renders after each one.
 */
using AntDesign;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace FensaNor.CentralizedDatabaseSystem.Shared.DefermentDetails;

/// <summary>
/// The markup the template report views share: the menu of report years, the export button and the
/// table "tableId" that the ExportToExcel script reads, one row per figure of the chosen report.
/// </summary>
public static class TemplateReportTable
{
    public static void Render(RenderTreeBuilder builder, ComponentBase receiver, string title, List<int> years, object report,
        Func<MenuItem, Task> onYearSelected, Func<Task> onExport)
    {
        builder.OpenElement(0, "section");
        builder.AddAttribute(1, "class", "flex flex-row h-full");
        builder.OpenComponent<Menu>(2);
        builder.AddComponentParameter(3, "Mode", MenuMode.Inline);
        // Binding to receiver lets the owning view re-render once its year handler finishes.
        builder.AddComponentParameter(4, "OnMenuItemClicked", EventCallback.Factory.Create(receiver, onYearSelected));
        builder.AddComponentParameter(5, "Style", "width: 12rem; flex: none");
        builder.AddComponentParameter(6, "ChildContent", (RenderFragment)(menu =>
        {
            // Distinct is needed because SetKey rejects duplicate keys among siblings. Null years,
            // as before loading, give an empty menu.
            foreach (var year in (years ?? []).Distinct())
            {
                menu.OpenComponent<MenuItem>(0);
                menu.SetKey(year);
                // The key is the year as text, and TemplateReportView parses it back with
                // Convert.ToInt16.
                menu.AddComponentParameter(1, "Key", year.ToString());
                menu.AddComponentParameter(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, year)));
                menu.CloseComponent();
            }
        }));
        builder.CloseComponent();
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "flex-1 p-2");
        builder.OpenElement(8, "h3");
        builder.AddContent(9, title);
        builder.CloseElement();
        builder.OpenElement(10, "button");
        builder.AddAttribute(11, "class", "export-to-excel");
        builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(receiver, onExport));
        builder.AddContent(13, "Export to Excel");
        builder.CloseElement();
        builder.OpenElement(14, "table");
        // The export script is given this id to find the table.
        builder.AddAttribute(15, "id", "tableId");
        // Each public property except Id becomes a row, with the name in the header cell and the
        // value beside it. A null report gives an empty table.
        foreach (var property in report?.GetType().GetProperties().Where(x => x.Name != "Id") ?? [])
        {
            builder.OpenElement(16, "tr");
            builder.OpenElement(17, "th");
            builder.AddContent(18, property.Name);
            builder.CloseElement();
            builder.OpenElement(19, "td");
            builder.AddContent(20, property.GetValue(report));
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
