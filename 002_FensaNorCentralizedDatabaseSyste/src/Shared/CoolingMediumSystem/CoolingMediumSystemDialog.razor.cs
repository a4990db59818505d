/*
 * Builds a Blazor daily-record dialog for a cooling medium system by hand with RenderTreeBuilder
 * instead of Razor markup. BuildRenderTree hands Item, CustomColumns and MenuAction to the generic
 * DailyDialog and supplies RenderFields as its child content. RenderFields lays out four labelled
 * rows (name, status, remark, date) through AddRow, filling each with Radzen inputs bound to
 * Item's properties. The inputs write straight back into Item, and view mode, derived from
 * MenuAction, disables every input.
 */
using System.Linq.Expressions;
using FensaNor.CentralizedDatabaseSystem.Models;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CoolingMediumSystems;
using ViewODataService.Brinotro.Service.View.Domain.Templates;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using OneOf;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.CoolingMediumSystem;

public class CoolingMediumSystemDialog : ComponentBase, IDailyDialog<DailyCoolingMediumSystem>
{
    [Parameter] public DailyCoolingMediumSystem Item { get; set; }
    [Parameter] public int MenuAction { get; set; }
    [Parameter] public IEnumerable<CustomColumn> CustomColumns { get; set; }
    
    /// <summary>
    /// True only for the View menu action; every input in the dialog reads this to set its Disabled
    /// parameter.
    /// </summary>
    private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DailyDialog<DailyCoolingMediumSystem>>(0);
        builder.AddComponentParameter(1, "Item", Item);
        builder.AddComponentParameter(2, "CustomColumns", CustomColumns);
        builder.AddComponentParameter(3, "MenuAction", MenuAction);
        builder.AddComponentParameter(4, "IsViewing", isViewing);
        // The fields reach DailyDialog as its ChildContent, so DailyDialog decides where in its
        // layout they appear.
        builder.AddAttribute(5, "ChildContent", (RenderFragment)RenderFields);
        builder.CloseComponent();
    }

    private void RenderFields(RenderTreeBuilder builder)
    {
        // Each row passes a distinct sequence to AddRow, which opens a region for it, so the
        // fields' inner sequence numbers can restart at 0 without clashing.
        AddRow(builder, 0, "Name", input =>
        {
            AddTextArea(input, "CoolingMediumSystemName", "Enter name...", Item.CoolingMediumSystemName,
                value => Item.CoolingMediumSystemName = value, () => Item.CoolingMediumSystemName);
            // The validator starts at sequence 10 and uses 10 to 13, past the 0 to 7 taken by the
            // input. Its component name must match the input's Name parameter for it to find that
            // input.
            AddRequiredValidator(input, 10, "CoolingMediumSystemName", "Name is required");
        });

        AddRow(builder, 1, "Status", input =>
        {
            input.OpenComponent<RadzenDropDown<string>>(0);
            input.AddComponentParameter(1, "Name", "Status");
            input.AddComponentParameter(2, "Placeholder", "Status");
            input.AddComponentParameter(3, "Disabled", isViewing);
            input.AddComponentParameter(4, "Data", StatusFilter.Statuses);
            input.AddComponentParameter(5, "Value", Item.Status);
            input.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Item.Status = value));
            // The ValueExpression names the bound property, letting validation tie its messages to
            // Item.Status.
            input.AddComponentParameter(7, "ValueExpression", (Expression<Func<string>>)(() => Item.Status));
            input.CloseComponent();
            AddRequiredValidator(input, 10, "Status", "Status is required");
        });

        AddRow(builder, 2, "Remarks", input =>
        {
            AddTextArea(input, "Remark", "Enter remark...", Item.Remark,
                value => Item.Remark = value, () => Item.Remark);
            AddRequiredValidator(input, 10, "Remark", "Remark is required");
        });

        AddRow(builder, 3, "Date", input =>
        {
            input.OpenComponent<RadzenDatePicker<DateTime>>(0);
            input.AddComponentParameter(1, "class", "w-100");
            input.AddComponentParameter(2, "DateFormat", "d");
            input.AddComponentParameter(3, "ShowTime", false);
            // The date is locked once Item has a positive Id, so only a new record (Id 0 or less)
            // in a non-view mode can choose its date.
            input.AddComponentParameter(4, "Disabled", Item.Id > 0L || isViewing);
            input.AddComponentParameter(5, "Value", (object)Item.DateUI);
            input.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => Item.DateUI = value));
            input.AddComponentParameter(7, "ValueExpression", (Expression<Func<DateTime>>)(() => Item.DateUI));
            input.CloseComponent();
        });
    }

    /// <summary>
    /// Puts the label in a 4-wide column and the supplied input fragment in an 8-wide column of one
    /// Bootstrap row.
    /// </summary>
    private static void AddRow(RenderTreeBuilder builder, int sequence, string label, RenderFragment input)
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
    /// Not static because it reads isViewing and uses this component as the receiver of the
    /// ValueChanged callback.
    /// </summary>
    private void AddTextArea(RenderTreeBuilder builder, string name, string placeholder, string value, Action<string> setValue, Expression<Func<string>> valueExpression)
    {
        builder.OpenComponent<RadzenTextArea>(0);
        builder.AddComponentParameter(1, "Name", name);
        builder.AddComponentParameter(2, "class", "w-100");
        builder.AddComponentParameter(3, "Placeholder", placeholder);
        builder.AddComponentParameter(4, "Disabled", isViewing);
        builder.AddComponentParameter(5, "Value", value);
        // Creating the callback with this as receiver makes this component re-render after the
        // setter runs.
        builder.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
        builder.AddComponentParameter(7, "ValueExpression", valueExpression);
        builder.CloseComponent();
    }

    /// <summary>
    /// The caller's sequence and the next three numbers are all used, so the caller must leave that
    /// range free within its fragment.
    /// </summary>
    private static void AddRequiredValidator(RenderTreeBuilder builder, int sequence, string component, string text)
    {
        builder.OpenComponent<RadzenRequiredValidator>(sequence);
        builder.AddComponentParameter(sequence + 1, "Component", component);
        builder.AddComponentParameter(sequence + 2, "Text", text);
        // With Popup false the message renders inline below the input instead of in a popup.
        builder.AddComponentParameter(sequence + 3, "Popup", false);
        builder.CloseComponent();
    }
}
