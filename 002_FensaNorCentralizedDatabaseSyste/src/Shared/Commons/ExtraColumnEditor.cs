/*
 * Renders a label and a typed input for each custom column of a record, editing a private copy of
 * the record's extra values. GetExtras returns that copy as JSON. The extra column service builds
 * the copy from CustomColumns and ExtraDictionary, and it also maps each column's Type to an input
 * kind. Each input writes back into the copy under the column's PropertyName. Inputs are disabled
 * while IsViewing is set.
 */
using System.Text.Json;
using FensaNor.CentralizedDatabaseSystem.Domain.TemplateManagements;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen.Blazor;
using ViewODataService.Brinotro.Service.View.Domain.Templates;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Commons;

/// <summary>
/// One input row per custom column of a daily record's table, editing the record's extra values
/// (ExtraDictionary); GetExtras gives them back as the JSON for the record's Extras.
/// </summary>
public class ExtraColumnEditor : ComponentBase
{
    [Inject] private IExtraColumnService ExtraColumnService { get; set; }

    [Parameter] public bool IsViewing { get; set; }

    [Parameter] public IEnumerable<CustomColumn> CustomColumns { get; set; }

    [Parameter] public IDictionary<string, object> ExtraDictionary { get; set; }

    private IDictionary<string, object> values;

    /// <summary>
    /// Built only on the first parameter set. Later parameter updates keep the edited values
    /// instead of reloading them from ExtraDictionary.
    /// </summary>
    protected override void OnParametersSet() => values ??= ExtraColumnService.GetExtraObject(CustomColumns, ExtraDictionary);

    /// <summary>
    /// Serialises every value, edited or not. Edits reach no other object until this is called.
    /// </summary>
    public string GetExtras() => JsonSerializer.Serialize(values);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // No columns, or a null CustomColumns, renders nothing.
        foreach (var customColumn in CustomColumns ?? [])
        {
            builder.OpenRegion(0);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row py-2");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-4 align-items-center d-flex");
            builder.OpenComponent<RadzenLabel>(4);
            builder.AddComponentParameter(5, "class", "dialogTextSize");
            builder.AddComponentParameter(6, "Text", customColumn.Title);
            builder.CloseComponent();
            builder.CloseElement();
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col-8");
            // Types the chain below does not match fall through to a text box.
            var type = ExtraColumnService.GetType(customColumn.Type);
            if (type == typeof(bool?))
            {
                // Each input kind has its own region sequence, from 9 to 13, so a column that
                // changes kind is rebuilt instead of being patched into the wrong component.
                AddInput<RadzenCheckBox<bool?>, bool?>(builder, 9, customColumn);
            }
            else if (type == typeof(long?))
            {
                AddInput<RadzenNumeric<long?>, long?>(builder, 10, customColumn);
            }
            else if (type == typeof(decimal?))
            {
                AddInput<RadzenNumeric<decimal?>, decimal?>(builder, 11, customColumn);
            }
            else if (type == typeof(DateTime?))
            {
                AddInput<RadzenDatePicker<DateTime?>, DateTime?>(builder, 12, customColumn);
            }
            else
            {
                AddInput<RadzenTextBox, string>(builder, 13, customColumn);
            }

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }
    }

    private void AddInput<TInput, TValue>(RenderTreeBuilder builder, int sequence, CustomColumn customColumn)
        where TInput : IComponent
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<TInput>(0);
        builder.AddComponentParameter(1, "Name", customColumn.PropertyName);
        builder.AddComponentParameter(2, "Disabled", IsViewing);
        // Needs an entry for the column's PropertyName holding null or a TValue; a missing key or
        // a value of another type makes the indexer or the cast throw.
        builder.AddComponentParameter(3, "Value", (TValue)values[customColumn.PropertyName]);
        builder.AddComponentParameter(4, "ValueChanged", EventCallback.Factory.Create<TValue>(this, value => values[customColumn.PropertyName] = value));
        // Only the check box keeps its natural width.
        if (typeof(TInput) != typeof(RadzenCheckBox<bool?>))
        {
            builder.AddComponentParameter(5, "class", "w-100");
        }

        // Keyed on the raw Type text: only "datetime" columns get a time part, and other date
        // columns pick a date alone.
        if (customColumn.Type == "datetime")
        {
            builder.AddComponentParameter(6, "ShowTime", true);
        }

        builder.CloseComponent();
        builder.CloseRegion();
    }
}
