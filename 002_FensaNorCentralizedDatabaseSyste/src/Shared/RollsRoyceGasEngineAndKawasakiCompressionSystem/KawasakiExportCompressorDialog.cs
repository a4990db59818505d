/*
 * Builds the add, edit and view form by reflection. For each MeasurementColumns entry it finds the
 * property of that name and binds a nullable decimal numeric editor that reads from and writes to
 * Item. It then adds a remark text area and the date row through DialogFields. All of these go as
 * ChildContent into DailyDialog, which also receives the item, custom columns, action and viewing
 * flag. Edits change Item in place.
 */
using System.Linq.Expressions;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.RollsRoyceGasEngineAndKawasakiCompressionSystems;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using FensaNor.CentralizedDatabaseSystem.Shared.Views;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen.Blazor;
using ViewODataService.Brinotro.Service.View.Domain.Templates;

namespace FensaNor.CentralizedDatabaseSystem.Shared.RollsRoyceGasEngineAndKawasakiCompressionSystem;

/// <summary>
/// Add, edit and view form for one day's Kawasaki export compressor readings, rendered inside the
/// shared DailyDialog: one numeric field per reading the grid shows
/// (KawasakiExportCompressorDataGridPart2.MeasurementColumns), the remark, then the date.
/// </summary>
public class KawasakiExportCompressorDialog : ComponentBase, IDailyDialog<DailyKawasakiExportCompressor>
{
    [Parameter] public DailyKawasakiExportCompressor Item { get; set; }

    [Parameter] public int MenuAction { get; set; }

    [Parameter] public IEnumerable<CustomColumn> CustomColumns { get; set; }

    /// <summary>
    /// In View mode every editor below is rendered disabled.
    /// </summary>
    private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DailyDialog<DailyKawasakiExportCompressor>>(0);
        builder.AddComponentParameter(1, "Item", Item);
        builder.AddComponentParameter(2, "CustomColumns", CustomColumns);
        builder.AddComponentParameter(3, "MenuAction", MenuAction);
        builder.AddComponentParameter(4, "IsViewing", isViewing);
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(content =>
        {
            // Index() pairs each column with its position. That position becomes the row's
            // sequence number, so the measurement rows take 0, 1, 2 and so on.
            foreach (var (index, (property, _, header)) in KawasakiExportCompressorDataGridPart2.MeasurementColumns.Index())
            {
                // Every property name in MeasurementColumns must name a public property of
                // DailyKawasakiExportCompressor. Otherwise this returns null and the GetValue call
                // below throws.
                var reading = typeof(DailyKawasakiExportCompressor).GetProperty(property);
                // Headers may carry line-break tags for the grid. All three spellings become
                // spaces here, so "A<br/>B" is shown as "A B".
                DialogFields.Row(content, index, header.Replace("<br/>", " ").Replace("<br />", " ").Replace("<br>", " "), fields =>
                {
                    fields.OpenComponent<RadzenNumeric<decimal?>>(0);
                    fields.AddComponentParameter(1, "Name", property);
                    fields.AddComponentParameter(2, "class", "w-100");
                    fields.AddComponentParameter(3, "Disabled", isViewing);
                    // The cast requires each reading property to hold a decimal or a nullable
                    // decimal.
                    fields.AddComponentParameter(4, "Value", (decimal?)reading.GetValue(Item));
                    // The setter writes the new value straight into Item through reflection. No
                    // ValueExpression is given, unlike the remark field.
                    fields.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, value => reading.SetValue(Item, value)));
                    fields.CloseComponent();
                });
            }

            // The remark row uses sequence 99 and the date row 100, so the measurement indices
            // must stay below 99 to keep every sequence number distinct.
            DialogFields.Row(content, 99, "Remark", fields =>
            {
                fields.OpenComponent<RadzenTextArea>(0);
                fields.AddComponentParameter(1, "Name", "Remark");
                fields.AddComponentParameter(2, "class", "w-100");
                fields.AddComponentParameter(3, "Disabled", isViewing);
                fields.AddComponentParameter(4, "Value", Item.Remark);
                fields.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Item.Remark = value));
                // Names Item.Remark as the bound field, which Blazor's form and validation
                // machinery uses to identify the input.
                fields.AddComponentParameter(6, "ValueExpression", (Expression<Func<string>>)(() => Item.Remark));
                fields.CloseComponent();
            });

            DialogFields.Day(content, 100, this, Item, Item.Id, isViewing);
        }));
        builder.CloseComponent();
    }
}
