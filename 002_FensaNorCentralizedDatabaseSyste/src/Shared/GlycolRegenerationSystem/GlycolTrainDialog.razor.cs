/*
 * Renders an add/edit/view dialog for one daily glycol train record, building the render tree in
 * code instead of markup. Outside view mode, initialization loads the GlycolTrain list through a
 * scoped service, and the two auto-complete fields offer those names as suggestions.
 * BuildRenderTree wraps a DailyDialog around nine labelled rows, each laid out by BuildRow around
 * an input fragment from AutoComplete, Numeric or DatePicker. Every input writes straight back
 * into Item through its ValueChanged callback, and view mode disables every input.
 */
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;
using System.Linq.Expressions;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.GlycolRegenerationSystems;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.DependencyInjection;
using Radzen;
using Radzen.Blazor;
using ViewODataService.Brinotro.Service.View.Domain.Templates;

namespace FensaNor.CentralizedDatabaseSystem.Shared.GlycolRegenerationSystem;

public class GlycolTrainDialog : ComponentBase, IDailyDialog<DailyGlycolTrain>
{
    /// <summary>
    /// Stays null in view mode because OnInitializedAsync skips the load, so the inputs then
    /// receive null as Data.
    /// </summary>
    IEnumerable<GlycolTrain>? datas;

    [Parameter]
    public required DailyGlycolTrain Item { get; set; }

    [Parameter]
    public int MenuAction {  get; set; }

    [Parameter]
    public IEnumerable<CustomColumn> CustomColumns { get; set; } = default!;

    [Inject]
    IServiceProvider ServiceProvider { get; set; } = default!;

    /// <summary>
    /// Any MenuAction value other than the View member counts as editable.
    /// </summary>
    bool isViewing => MenuAction == (int)Commons.MenuAction.View;

    protected override async Task OnInitializedAsync()
    {
        if (!isViewing)
        {
            // The using disposes the scope when the method ends, which is after the awaited load
            // has finished.
            using var scope = ServiceProvider.CreateScope();
            datas = await scope.ServiceProvider.GetRequiredService<IUnitGenericService<GlycolTrain, ICentralizedDatabaseSystemUnitOfWork>>().Get().ToCollectionAsync();
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals so Blazor's diff pairs the same frames on each
        // render.
        builder.OpenComponent<DailyDialog<DailyGlycolTrain>>(0);
        builder.AddComponentParameter(1, "Item", Item);
        builder.AddComponentParameter(2, "CustomColumns", CustomColumns);
        builder.AddComponentParameter(3, "MenuAction", MenuAction);
        builder.AddComponentParameter(4, "IsViewing", isViewing);
        // The rows use sequence numbers 6 to 14, and each row opens its own region in BuildRow, so
        // the numbers inside a row can restart at 0.
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
        {
            // Each field gets its current value, a setter and an expression; the expression tells
            // Radzen and form validation which Item property the input is bound to.
            BuildRow(content, 6, "Glycol Train Name",
                AutoComplete("GlycolTrainName", "Enter glycol train name...", "Glycol train name is required",
                    Item.GlycolTrainName, value => Item.GlycolTrainName = value, () => Item.GlycolTrainName));
            BuildRow(content, 7, "Previous Day Level",
                Numeric("PreviousDayLevel", "Enter previous day level ...",
                    Item.PreviousDayLevel, value => Item.PreviousDayLevel = value, () => Item.PreviousDayLevel));
            BuildRow(content, 8, "Today Report Level",
                Numeric("TodayReportLevel", "Enter today report level ...",
                    Item.TodayReportLevel, value => Item.TodayReportLevel = value, () => Item.TodayReportLevel));
            BuildRow(content, 9, "Level Drop",
                Numeric("LevelDrop", "Enter level drop ...",
                    Item.LevelDrop, value => Item.LevelDrop = value, () => Item.LevelDrop));
            BuildRow(content, 10, "Indicator",
                Numeric("Indicator", "Enter indicator ...",
                    Item.Indicator, value => Item.Indicator = value, () => Item.Indicator));
            BuildRow(content, 11, "Indicator Guide",
                AutoComplete("IndicatorGuide", "Enter indicator guide...", "Indicator guide is required",
                    Item.IndicatorGuide, value => Item.IndicatorGuide = value, () => Item.IndicatorGuide));
            BuildRow(content, 12, "Flow Rate",
                Numeric("FlowRate", "Enter flow rate ...",
                    Item.FlowRate, value => Item.FlowRate = value, () => Item.FlowRate));
            BuildRow(content, 13, "PH",
                Numeric("PH", "Enter PH ...",
                    Item.PH, value => Item.PH = value, () => Item.PH));
            BuildRow(content, 14, "Date", DatePicker());
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// The region gives the row its own sequence space, so the literals 0 to 9 below never clash
    /// with the caller's 6 to 14. The label takes a col-4 cell and the input a col-8 cell.
    /// </summary>
    static void BuildRow(RenderTreeBuilder builder, int sequence, string label, RenderFragment input)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row py-2");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col-4 align-items-center d-flex");
        builder.OpenComponent<RadzenLabel>(4);
        builder.AddComponentParameter(5, "class", "dialogTextSize");
        builder.AddComponentParameter(6, "Text", label);
        builder.CloseComponent();
        builder.CloseElement();
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "col-8");
        builder.AddContent(9, input);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Suggestions come from datas, matched on the Name property without regard to case. The
    /// validator finds its input by the same name string, so each name must be unique within the
    /// form.
    /// </summary>
    RenderFragment AutoComplete(string name, string placeholder, string requiredText, string value, Action<string> setValue, Expression<Func<string>> valueExpression) => builder =>
    {
        builder.OpenComponent<RadzenAutoComplete>(0);
        builder.AddComponentParameter(1, "Name", name);
        builder.AddComponentParameter(2, "class", "w-100");
        builder.AddComponentParameter(3, "Data", datas);
        builder.AddComponentParameter(4, "Disabled", isViewing);
        builder.AddComponentParameter(5, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
        builder.AddComponentParameter(6, "Placeholder", placeholder);
        builder.AddComponentParameter(7, "TextProperty", "Name");
        builder.AddComponentParameter(8, "Value", value);
        // Creating the callback with this as receiver makes the dialog re-render after the setter
        // runs.
        builder.AddComponentParameter(9, "ValueChanged", EventCallback.Factory.Create(this, setValue));
        builder.AddComponentParameter(10, "ValueExpression", valueExpression);
        builder.CloseComponent();
        builder.OpenComponent<RadzenRequiredValidator>(11);
        builder.AddComponentParameter(12, "Component", name);
        builder.AddComponentParameter(13, "Text", requiredText);
        // With Popup false the required message appears inline under the field instead of as a
        // popup.
        builder.AddComponentParameter(14, "Popup", false);
        builder.CloseComponent();
    };

    /// <summary>
    /// Binds a nullable decimal, so the Item property can hold no value, and no validator is added,
    /// so numeric fields are never required.
    /// </summary>
    RenderFragment Numeric(string name, string placeholder, decimal? value, Action<decimal?> setValue, Expression<Func<decimal?>> valueExpression) => builder =>
    {
        builder.OpenComponent<RadzenNumeric<decimal?>>(0);
        builder.AddComponentParameter(1, "Name", name);
        builder.AddComponentParameter(2, "class", "w-100");
        builder.AddComponentParameter(3, "Data", datas);
        builder.AddComponentParameter(4, "Disabled", isViewing);
        builder.AddComponentParameter(5, "Placeholder", placeholder);
        builder.AddComponentParameter(6, "TextProperty", name);
        builder.AddComponentParameter(7, "Value", value);
        builder.AddComponentParameter(8, "ValueChanged", EventCallback.Factory.Create(this, setValue));
        builder.AddComponentParameter(9, "ValueExpression", valueExpression);
        builder.CloseComponent();
    };

    RenderFragment DatePicker() => builder =>
    {
        // Date only: the "d" format is the short-date pattern of the current culture, and time
        // selection is hidden.
        builder.OpenComponent<RadzenDatePicker<DateTime>>(0);
        builder.AddComponentParameter(1, "class", "w-100");
        builder.AddComponentParameter(2, "DateFormat", "d");
        builder.AddComponentParameter(3, "ShowTime", false);
        // Locks the date once the item has a positive Id. For example, Id 0 in edit mode leaves
        // the picker enabled, while Id 42 disables it even when editing.
        builder.AddComponentParameter(4, "Disabled", Item.Id > 0L || isViewing);
        builder.AddComponentParameter(5, "Value", (object)Item.DateUI);
        builder.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => Item.DateUI = value));
        // The explicit cast is needed because a bare lambda has no type to convert to the object
        // parameter.
        builder.AddComponentParameter(7, "ValueExpression", (Expression<Func<DateTime>>)(() => Item.DateUI));
        builder.CloseComponent();
    };
}
