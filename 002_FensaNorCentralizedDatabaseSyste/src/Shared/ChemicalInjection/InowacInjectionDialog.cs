/*
 * Builds the Inowac injection form by handing DailyDialog the record, the mode and the custom
 * columns, plus a child fragment of fields. The fields come from
 * InowacInjectionDataGrid.ColumnDefinitions, so the dialog and the grid list the same readings in
 * the same order. Each pair of property name and title becomes one numeric input, bound by
 * reflection to that property of Item.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.ChemicalInjections;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using FensaNor.CentralizedDatabaseSystem.Shared.Views;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen.Blazor;
using ViewODataService.Brinotro.Service.View.Domain.Templates;

namespace FensaNor.CentralizedDatabaseSystem.Shared.ChemicalInjection;

/// <summary>
/// Add, edit and view form for one day's Inowac injection, rendered inside the shared DailyDialog:
/// one numeric field per reading the grid shows (InowacInjectionDataGrid.ColumnDefinitions), then
/// the date.
/// </summary>
public class InowacInjectionDialog : ComponentBase, IDailyDialog<DailyInowacInjection>
{
    [Parameter] public DailyInowacInjection Item { get; set; }

    [Parameter] public int MenuAction { get; set; }

    [Parameter] public IEnumerable<CustomColumn> CustomColumns { get; set; }

    /// <summary>
    /// This is true only when the dialog was opened for View. In that case every input is disabled,
    /// and DailyDialog hides Save and Cancel.
    /// </summary>
    private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DailyDialog<DailyInowacInjection>>(0);
        builder.AddComponentParameter(1, "Item", Item);
        builder.AddComponentParameter(2, "CustomColumns", CustomColumns);
        builder.AddComponentParameter(3, "MenuAction", MenuAction);
        builder.AddComponentParameter(4, "IsViewing", isViewing);
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(content =>
        {
            foreach (var (index, (property, title)) in InowacInjectionDataGrid.ColumnDefinitions.Index())
            {
                // The property is looked up per definition on each render. Both the displayed
                // value and the write-back go through this PropertyInfo, so the named property has
                // to exist on DailyInowacInjection and be read as a decimal?.
                var reading = typeof(DailyInowacInjection).GetProperty(property);
                DialogFields.Row(content, index, title, fields =>
                {
                    fields.OpenComponent<RadzenNumeric<decimal?>>(0);
                    fields.AddComponentParameter(1, "Name", property);
                    fields.AddComponentParameter(2, "class", "w-100");
                    fields.AddComponentParameter(3, "Disabled", isViewing);
                    fields.AddComponentParameter(4, "Value", (decimal?)reading.GetValue(Item));
                    // Edits are written straight into Item as the user types, so the row object
                    // changes before Save is pressed. DailyDataGrid reads the stored data again
                    // after the dialog closes.
                    fields.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, value => reading.SetValue(Item, value)));
                    fields.CloseComponent();
                });
            }

            // The date field follows the readings. It gets 100 where each reading row gets its
            // index, along with the record, its Id and the view flag.
            DialogFields.Day(content, 100, this, Item, Item.Id, isViewing);
        }));
        builder.CloseComponent();
    }
}
