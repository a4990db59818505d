/*
 * Renders the add, edit or view form for one DailyLWPWellHeadParameter by building a DailyDialog
 * render tree in code instead of Razor markup. Unless the dialog is only viewing, initialization
 * first loads the LWPWellHead list through a scoped generic service, and that list feeds the name
 * autocomplete. BuildFields lays out fifteen labelled rows through BuildRow, each filled by one of
 * the input helpers. Every helper binds Value, ValueChanged and ValueExpression to a property of
 * Item, so edits write straight into Item, and required validators find their input by the shared
 * Name string.
 */
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using FensaNor.CentralizedDatabaseSystem.Models;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellHeads;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Net.Http;
using Radzen;
using Radzen.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.DependencyInjection;
using System.Net.Http.Json;
using Microsoft.Extensions.Localization;
using BlazorPro.BlazorSize;
using ViewODataService.Brinotro.Service.View.Domain.Templates;
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;



namespace FensaNor.CentralizedDatabaseSystem.Shared.WellHead;

/// <summary>
/// Meets the IDailyDialog contract for DailyLWPWellHeadParameter and supplies only the field rows;
/// DailyDialog receives Item, CustomColumns and MenuAction and wraps the rows.
/// </summary>
public class LWPWellHeadParameterDialog : ComponentBase, IDailyDialog<DailyLWPWellHeadParameter>
{
    [Parameter]
    public DailyLWPWellHeadParameter Item { get; set; }

    [Parameter]
    public int MenuAction { get; set; }

    [Parameter]
    public IEnumerable<CustomColumn> CustomColumns { get; set; }

    [Inject] 
    private IServiceProvider ServiceProvider { get; set; }

    /// <summary>
    /// True only when MenuAction equals the View value; it disables every input and skips loading
    /// the well head list.
    /// </summary>
    private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

    protected override async Task OnInitializedAsync()
    {
        if (!isViewing)
        {
            // The scope is disposed when the method returns, so the resolved service and its unit
            // of work live only for this one load.
            using var serviceScope = ServiceProvider.CreateScope();

            datas = await serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<LWPWellHead, ICentralizedDatabaseSystemUnitOfWork>>().Get()
                        .ToCollectionAsync();
        }
    }
    /// <summary>
    /// Stays null while viewing; in edit mode Blazor renders once before the awaited load
    /// completes, so the autocomplete can first receive null and then the loaded list on the next
    /// render.
    /// </summary>
    IEnumerable<LWPWellHead> datas;

    /// <summary>
    /// ChildContent is the BuildFields method group cast to RenderFragment, so the rows are
    /// rendered inside DailyDialog's content area with the current Item.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DailyDialog<DailyLWPWellHeadParameter>>(0);
        builder.AddAttribute(1, "Item", Item);
        builder.AddAttribute(2, "CustomColumns", CustomColumns);
        builder.AddAttribute(3, "MenuAction", MenuAction);
        builder.AddAttribute(4, "IsViewing", isViewing);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)BuildFields);
        builder.CloseComponent();
    }

    /// <summary>
    /// Each row gets its own region number, so every helper can restart its sequence numbers at 0
    /// without clashing with the other rows.
    /// </summary>
    private void BuildFields(RenderTreeBuilder builder)
    {
        BuildRow(builder, 0, "LWP Well Head Name", BuildWellHeadNameInput);
        BuildRow(builder, 1, "Status", b =>
        {
            // The dropdown and its validator share one fragment, so the required message appears
            // in the same column as the input.
            BuildDropDown(b, "Status", StatusFilter.Statuses, Item.Status, value => Item.Status = value, () => Item.Status);
            BuildRequiredValidator(b, "Status", "Status is required");
        });
        BuildRow(builder, 2, "THP bar", b => BuildNumeric(b, "THP", "Enter THP ...", Item.THP, value => Item.THP = value, () => Item.THP));
        BuildRow(builder, 3, "THT °c", b => BuildNumeric(b, "THT", "Enter THT ...", Item.THT, value => Item.THT = value, () => Item.THT));
        BuildRow(builder, 4, "Choke %", b => BuildNumeric(b, "ChokePercentage", "Enter choke % ...", Item.ChokePercentage, value => Item.ChokePercentage = value, () => Item.ChokePercentage));
        BuildRow(builder, 5, "Choke Mode", b =>
        {
            BuildDropDown(b, "ChokeMode", ModeFilter.Modes, Item.ChokeMode, value => Item.ChokeMode = value, () => Item.ChokeMode);
            BuildRequiredValidator(b, "ChokeMode", "Mode is required");
        });
        BuildRow(builder, 6, "PCP bar", b => BuildNumeric(b, "PCP", "Enter PCP ...", Item.PCP, value => Item.PCP = value, () => Item.PCP));
        BuildRow(builder, 7, "ICP psi", b =>
        {
            // ICP is bound as a string in a text area rather than a numeric input, and unlike the
            // numeric fields it is required.
            BuildTextArea(b, "ICP", "Enter ICP...", Item.ICP, value => Item.ICP = value, () => Item.ICP);
            BuildRequiredValidator(b, "ICP", "ICP is required");
        });
        BuildRow(builder, 8, "SCP bar", b => BuildNumeric(b, "SCP", "Enter SCP ...", Item.SCP, value => Item.SCP = value, () => Item.SCP));
        BuildRow(builder, 9, "CCP bar", b => BuildNumeric(b, "CCP", "Enter CCP ...", Item.CCP, value => Item.CCP = value, () => Item.CCP));
        BuildRow(builder, 10, "Uptime hr:mm", b =>
        {
            // Up time is free text; this form checks only that a value is present and does not
            // check the hr:mm shape.
            BuildTextArea(b, "UpTime", "Enter up time...", Item.UpTime, value => Item.UpTime = value, () => Item.UpTime);
            BuildRequiredValidator(b, "UpTime", "Up time is required");
        });
        BuildRow(builder, 11, "CI ltr/day", b => BuildNumeric(b, "CI", "Enter CI ...", Item.CI, value => Item.CI = value, () => Item.CI));
        BuildRow(builder, 12, "TCP psi", b => BuildNumeric(b, "TCP", "Enter TCP ...", Item.TCP, value => Item.TCP = value, () => Item.TCP));
        BuildRow(builder, 13, "Remarks", b => BuildTextArea(b, "Remark", "Enter remark...", Item.Remark, value => Item.Remark = value, () => Item.Remark));
        BuildRow(builder, 14, "Date", BuildDateInput);
    }

    /// <summary>
    /// The label takes col-4 and the input fragment col-8 of a Bootstrap-style row; OpenRegion
    /// gives the row a separate space of sequence numbers.
    /// </summary>
    private static void BuildRow(RenderTreeBuilder builder, int region, string label, RenderFragment input)
    {
        builder.OpenRegion(region);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row py-2");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col-4 align-items-center d-flex");
        builder.OpenComponent<RadzenLabel>(4);
        builder.AddAttribute(5, "class", "dialogTextSize");
        builder.AddAttribute(6, "Text", label);
        builder.CloseComponent();
        builder.CloseElement();
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "col-8");
        builder.AddContent(9, input);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    private void BuildWellHeadNameInput(RenderTreeBuilder builder)
    {
        builder.OpenComponent<RadzenAutoComplete>(0);
        builder.AddAttribute(1, "Name", "LWPWellHeadName");
        builder.AddAttribute(2, "class", "w-100");
        // Cast to IEnumerable to match the Data parameter type of RadzenAutoComplete.
        builder.AddAttribute(3, "Data", (IEnumerable)datas);
        builder.AddAttribute(4, "Disabled", isViewing);
        builder.AddAttribute(5, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
        builder.AddAttribute(6, "Placeholder", "Enter LWP well head name...");
        // Suggestions are shown and filtered, ignoring case, by each LWPWellHead's Name property.
        builder.AddAttribute(7, "TextProperty", "Name");
        builder.AddAttribute(8, "Value", Item.LWPWellHeadName);
        // Only the string is stored on Item; no well head Id is written here.
        builder.AddAttribute(9, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Item.LWPWellHeadName = value));
        builder.AddAttribute(10, "ValueExpression", (Expression<Func<string>>)(() => Item.LWPWellHeadName));
        builder.CloseComponent();
        BuildRequiredValidator(builder, "LWPWellHeadName", "Well head name is required");
    }

    private void BuildDateInput(RenderTreeBuilder builder)
    {
        builder.OpenComponent<RadzenDatePicker<DateTime>>(0);
        builder.AddAttribute(1, "class", "w-100");
        builder.AddAttribute(2, "DateFormat", "d");
        builder.AddAttribute(3, "ShowTime", false);
        // The date can be set only for records whose Id is 0 or less; for example Id 0 in edit
        // mode leaves it enabled, while Id 7 disables it even in edit mode.
        builder.AddAttribute(4, "Disabled", Item.Id > 0L || isViewing);
        // Boxing to object picks the general AddAttribute overload for the DateTime value.
        builder.AddAttribute(5, "Value", (object)Item.DateUI);
        // Writes the picked date straight into Item.DateUI; with ShowTime false the picker offers
        // no time of day.
        builder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => Item.DateUI = value));
        builder.AddAttribute(7, "ValueExpression", (Expression<Func<DateTime>>)(() => Item.DateUI));
        builder.CloseComponent();
    }

    /// <summary>
    /// The value is passed in both as the current value and as an expression, so the caller
    /// supplies matching getter, setter and expression for the same property.
    /// </summary>
    private void BuildDropDown(RenderTreeBuilder builder, string name, IEnumerable data, string value, Action<string> setValue, Expression<Func<string>> valueExpression)
    {
        builder.OpenComponent<RadzenDropDown<string>>(0);
        builder.AddAttribute(1, "Name", name);
        builder.AddAttribute(2, "id", name);
        builder.AddAttribute(3, "Disabled", isViewing);
        builder.AddAttribute(4, "Data", data);
        builder.AddAttribute(5, "Value", value);
        // EventCallback.Factory with this as receiver makes the component re-render after each
        // selection.
        builder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
        builder.AddAttribute(7, "ValueExpression", valueExpression);
        builder.CloseComponent();
    }

    /// <summary>
    /// The nullable decimal lets an empty box stay null; numeric fields get no validator here, so
    /// they may be left blank.
    /// </summary>
    private void BuildNumeric(RenderTreeBuilder builder, string name, string placeholder, decimal? value, Action<decimal?> setValue, Expression<Func<decimal?>> valueExpression)
    {
        builder.OpenComponent<RadzenNumeric<decimal?>>(0);
        builder.AddAttribute(1, "Name", name);
        builder.AddAttribute(2, "class", "w-100");
        builder.AddAttribute(3, "Disabled", isViewing);
        builder.AddAttribute(4, "Placeholder", placeholder);
        // The id equals Name, matching the id the dropdown helper sets from its name.
        builder.AddAttribute(5, "id", name);
        builder.AddAttribute(6, "Value", value);
        builder.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, setValue));
        builder.AddAttribute(8, "ValueExpression", valueExpression);
        builder.CloseComponent();
    }

    /// <summary>
    /// Text areas are used for ICP, UpTime and Remark; only Remark gets no validator.
    /// </summary>
    private void BuildTextArea(RenderTreeBuilder builder, string name, string placeholder, string value, Action<string> setValue, Expression<Func<string>> valueExpression)
    {
        builder.OpenComponent<RadzenTextArea>(0);
        builder.AddAttribute(1, "Name", name);
        builder.AddAttribute(2, "class", "w-100");
        builder.AddAttribute(3, "Placeholder", placeholder);
        builder.AddAttribute(4, "Disabled", isViewing);
        builder.AddAttribute(5, "Value", value);
        builder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
        builder.AddAttribute(7, "ValueExpression", valueExpression);
        builder.CloseComponent();
    }

    /// <summary>
    /// Sequence numbers start at 20 so the validator never shares a number with the input before it
    /// in the same fragment, where those inputs use 0 to 10; Popup false shows the message inline
    /// below the field.
    /// </summary>
    private static void BuildRequiredValidator(RenderTreeBuilder builder, string component, string text)
    {
        builder.OpenComponent<RadzenRequiredValidator>(20);
        builder.AddAttribute(21, "Component", component);
        builder.AddAttribute(22, "Text", text);
        builder.AddAttribute(23, "Popup", false);
        builder.CloseComponent();
    }
}
