/*
 * Renders the form body of a daily power generation and distribution record, building the render
 * tree by hand and placing the fields inside a shared DailyDialog wrapper. Unless the dialog is in
 * view mode, initialization first loads every PowerGenerator through a scoped generic service so
 * the name field can offer suggestions. BuildRenderTree passes Item, CustomColumns, MenuAction and
 * the view flag to DailyDialog, then supplies four labelled rows as its child content: generator
 * name, status, remark and date. Each input writes its new value straight into Item through its
 * ValueChanged callback, so edits change the caller's object in place, and in view mode every
 * input is disabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.PowerGenerationAndDistributions;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Models;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.DependencyInjection;
using Radzen;
using Radzen.Blazor;
using ViewODataService.Brinotro.Service.View.Domain.Templates;

namespace FensaNor.CentralizedDatabaseSystem.Shared.PowerGenerationAndDistributionManagement;

#pragma warning disable 1591
public class PowerGenerationAndDistributionManagementDialog : ComponentBase, IDailyDialog<DailyPowerGenerationAndDistribution>
{
    /// <summary>
    /// Stays null in view mode because loading is skipped, and it is also null during the first
    /// render, which Blazor performs while OnInitializedAsync is still awaiting.
    /// </summary>
    private IEnumerable<PowerGenerator> datas;

    /// <summary>
    /// Edited in place by the ValueChanged callbacks; it must be non-null, because BuildRenderTree
    /// reads its properties without checks.
    /// </summary>
    [Parameter]
    public DailyPowerGenerationAndDistribution Item { get; set; }

    /// <summary>
    /// Compared as an int against Commons.MenuAction.View; any other value leaves the fields
    /// editable.
    /// </summary>
    [Parameter]
    public int MenuAction { get; set; }

    [Parameter]
    public IEnumerable<CustomColumn> CustomColumns { get; set; }

    [Inject]
    private IServiceProvider ServiceProvider { get; set; }

    private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

    /// <summary>
    /// Runs once per component instance. Suggestions are needed only when editing, so view mode
    /// skips the database call entirely.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        if (!isViewing)
        {
            // The scope gives the unit-of-work service a lifetime of its own and disposes it once
            // the list has been awaited, so the list must be fully materialized before the using
            // block ends.
            using (var serviceScope = ServiceProvider.CreateScope())
            {
                // Resolved by its unit-of-work specific interface and used through the generic
                // one; GetRequiredService throws if that registration is missing.
                IGenericService<PowerGenerator> service = serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<PowerGenerator, ICentralizedDatabaseSystemUnitOfWork>>();
                // Loads all generators with no filter, and CancellationToken.None means closing
                // the dialog does not stop the query.
                datas = await service.Get().ToCollectionAsync(false, CancellationToken.None);
            }
        }
    }

    /// <summary>
    /// Sequence numbers are fixed literals so Blazor can match frames between renders; gaps such as
    /// 13 or 27 are harmless, but each number must stay tied to its line.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DailyDialog<DailyPowerGenerationAndDistribution>>(0);
        builder.AddComponentParameter(1, "Item", Item);
        builder.AddComponentParameter(2, "CustomColumns", CustomColumns);
        builder.AddComponentParameter(3, "MenuAction", MenuAction);
        builder.AddComponentParameter(4, "IsViewing", isViewing);
        // Evaluated when DailyDialog renders its child content, so it reads Item's current values
        // at that moment.
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(6, "div");
            content.AddAttribute(7, "class", "row py-2");
            content.OpenElement(8, "div");
            content.AddAttribute(9, "class", "col-4 align-items-center d-flex");
            content.OpenComponent<RadzenLabel>(10);
            content.AddComponentParameter(11, "class", "dialogTextSize");
            content.AddComponentParameter(12, "Text", "Power Generator Name");
            content.CloseComponent();
            content.CloseElement();
            content.OpenElement(14, "div");
            content.AddAttribute(15, "class", "col-8");
            // Binds a plain string, so the user may type a name that is not in the suggestion
            // list; TextProperty "Name" picks the displayed property of each PowerGenerator.
            content.OpenComponent<RadzenAutoComplete>(16);
            content.AddComponentParameter(17, "Name", "PowerGeneratorName");
            content.AddComponentParameter(18, "class", "w-100");
            content.AddComponentParameter(19, "Data", (IEnumerable)datas);
            content.AddComponentParameter(20, "Disabled", isViewing);
            content.AddComponentParameter(21, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
            content.AddComponentParameter(22, "Placeholder", "Enter power generator name...");
            content.AddComponentParameter(23, "TextProperty", "Name");
            content.AddComponentParameter(24, "Value", Item.PowerGeneratorName);
            content.AddComponentParameter(25, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { Item.PowerGeneratorName = value; }));
            // Identifies the bound field for form validation; the callback above only updates the
            // value.
            content.AddComponentParameter(26, "ValueExpression", (Expression<Func<string>>)(() => Item.PowerGeneratorName));
            content.CloseComponent();
            // Finds its input by the Component name, which must match the Name
            // "PowerGeneratorName" given to the autocomplete; Popup false shows the message
            // inline.
            content.OpenComponent<RadzenRequiredValidator>(28);
            content.AddComponentParameter(29, "Component", "PowerGeneratorName");
            content.AddComponentParameter(30, "Text", "Power generator name is required");
            content.AddComponentParameter(31, "Popup", false);
            content.CloseComponent();
            content.CloseElement();
            content.CloseElement();

            content.OpenElement(33, "div");
            content.AddAttribute(34, "class", "row py-2");
            content.OpenElement(35, "div");
            content.AddAttribute(36, "class", "col-4 align-items-center d-flex");
            content.OpenComponent<RadzenLabel>(37);
            content.AddComponentParameter(38, "class", "dialogTextSize");
            content.AddComponentParameter(39, "Text", "Status");
            content.CloseComponent();
            content.CloseElement();
            content.OpenElement(41, "div");
            content.AddAttribute(42, "class", "col-8");
            // Offers the same StatusFilter.Statuses list that the filter panel uses, so saved
            // statuses can be filtered on.
            content.OpenComponent<RadzenDropDown<string>>(43);
            content.AddComponentParameter(44, "Name", "Status");
            content.AddComponentParameter(45, "class", "w-100");
            content.AddComponentParameter(46, "Data", (IEnumerable)StatusFilter.Statuses);
            content.AddComponentParameter(47, "Disabled", isViewing);
            content.AddComponentParameter(48, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
            content.AddComponentParameter(49, "Placeholder", "Enter status...");
            content.AddComponentParameter(50, "Value", Item.Status);
            content.AddComponentParameter(51, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { Item.Status = value; }));
            content.AddComponentParameter(52, "ValueExpression", (Expression<Func<string>>)(() => Item.Status));
            content.CloseComponent();
            // Must match the dropdown's Name "Status" to validate it.
            content.OpenComponent<RadzenRequiredValidator>(54);
            content.AddComponentParameter(55, "Component", "Status");
            content.AddComponentParameter(56, "Text", "Status is required");
            content.AddComponentParameter(57, "Popup", false);
            content.CloseComponent();
            content.CloseElement();
            content.CloseElement();

            content.OpenElement(59, "div");
            content.AddAttribute(60, "class", "row py-2");
            content.OpenElement(61, "div");
            content.AddAttribute(62, "class", "col-4 align-items-center d-flex");
            content.OpenComponent<RadzenLabel>(63);
            content.AddComponentParameter(64, "class", "dialogTextSize");
            content.AddComponentParameter(65, "Text", "Remarks");
            content.CloseComponent();
            content.CloseElement();
            content.OpenElement(67, "div");
            content.AddAttribute(68, "class", "col-8");
            // No validator follows, so the remark is optional.
            content.OpenComponent<RadzenTextArea>(69);
            content.AddComponentParameter(70, "Name", "Remark");
            content.AddComponentParameter(71, "class", "w-100");
            content.AddComponentParameter(72, "Placeholder", "Enter remark...");
            content.AddComponentParameter(73, "Disabled", isViewing);
            content.AddComponentParameter(74, "Value", Item.Remark);
            content.AddComponentParameter(75, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { Item.Remark = value; }));
            content.AddComponentParameter(76, "ValueExpression", (Expression<Func<string>>)(() => Item.Remark));
            content.CloseComponent();
            content.CloseElement();
            content.CloseElement();

            content.OpenElement(78, "div");
            content.AddAttribute(79, "class", "row py-2");
            content.OpenElement(80, "div");
            content.AddAttribute(81, "class", "col-4 align-items-center d-flex");
            content.OpenComponent<RadzenLabel>(82);
            content.AddComponentParameter(83, "class", "dialogTextSize");
            content.AddComponentParameter(84, "Text", "Date");
            content.CloseComponent();
            content.CloseElement();
            content.OpenElement(86, "div");
            content.AddAttribute(87, "class", "col-8");
            content.OpenComponent<RadzenDatePicker<DateTime>>(88);
            content.AddComponentParameter(89, "class", "w-100");
            content.AddComponentParameter(90, "DateFormat", "d");
            content.AddComponentParameter(91, "ShowTime", false);
            // The date can be chosen only for a new record. With Id 0 and not viewing it is
            // enabled; with Id 5 it is disabled, so an existing record keeps its date.
            content.AddComponentParameter(92, "Disabled", Item.Id > 0L || isViewing);
            // Boxed to object to pick the general AddComponentParameter overload; the bound type
            // is non-nullable DateTime, unlike the filter panel's DateTime?.
            content.AddComponentParameter(93, "Value", (object)Item.DateUI);
            content.AddComponentParameter(94, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => { Item.DateUI = value; }));
            content.AddComponentParameter(95, "ValueExpression", (Expression<Func<DateTime>>)(() => Item.DateUI));
            content.CloseComponent();
            content.CloseElement();
            content.CloseElement();
        }));
        builder.CloseComponent();
    }
}
