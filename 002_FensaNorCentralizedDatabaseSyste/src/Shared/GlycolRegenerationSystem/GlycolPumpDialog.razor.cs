/*
 * Renders the add, edit and view form for one daily glycol pump record inside the shared
 * DailyDialog wrapper. During initialization, unless the dialog is in view mode, it opens a new DI
 * scope and loads all GlycolPump rows from the generic unit-of-work service into datas, which
 * feeds the pump name autocomplete. BuildRenderTree passes Item, CustomColumns, MenuAction and the
 * view flag on to DailyDialog. It also supplies four labelled rows as child content: pump name,
 * status, remarks and date. Each input's ValueChanged callback writes straight to a property of
 * Item, so the edits land on the object the caller passed in.
 */
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;
using System.Linq.Expressions;

using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.GlycolRegenerationSystems;

using Microsoft.Extensions.DependencyInjection;

using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Models;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using ViewODataService.Brinotro.Service.View.Domain.Templates;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.GlycolRegenerationSystem;
public class GlycolPumpDialog : ComponentBase, IDailyDialog<DailyGlycolPump>
{
    /// <summary>
    /// Stays null when the dialog opens in view mode, because the load in OnInitializedAsync is
    /// skipped then; the autocomplete that reads it is disabled in that case.
    /// </summary>
    private IEnumerable<GlycolPump> datas;

    [Parameter]
    public DailyGlycolPump Item { get; set; }

    [Parameter]
    public int MenuAction { get; set; }

    [Parameter]
    public IEnumerable<CustomColumn> CustomColumns { get; set; }

    /// <summary>
    /// Compares the integer MenuAction parameter with the View member of the Commons MenuAction
    /// enum; the IsViewing parameter passed to DailyDialog and the Disabled flag on every input
    /// come from this value.
    /// </summary>
    private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

    [Inject]
    private IServiceProvider ServiceProvider { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // Skips the query in view mode, where the disabled autocomplete could not offer
        // suggestions anyway, so viewing a record makes no database call here.
        if (!isViewing)
        {
            using IServiceScope serviceScope = ServiceProvider.CreateScope();
            // The collection is awaited inside the scope, and the using declaration disposes the
            // scope only when the method returns. Code that moves the service call out of this
            // method must keep the results materialized before the scope and its unit of work go
            // away.
            datas = await serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<GlycolPump, ICentralizedDatabaseSystemUnitOfWork>>().Get().ToCollectionAsync();
        }
    }

    /// <summary>
    /// The render tree is written by hand. Sequence numbers are fixed literals so Blazor's diffing
    /// can match frames across renders. When a row is added or moved, the numbers must stay unique
    /// and in order inside this method.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DailyDialog<DailyGlycolPump>>(0);
        builder.AddComponentParameter(1, "Item", Item);
        builder.AddComponentParameter(2, "CustomColumns", CustomColumns);
        builder.AddComponentParameter(3, "MenuAction", MenuAction);
        builder.AddComponentParameter(4, "IsViewing", isViewing);
        // DailyDialog renders this fragment as its content. Each of the four rows repeats one
        // layout: a "row py-2" div holding a col-4 label cell and a col-8 input cell.
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(6, "div");
            content.AddAttribute(7, "class", "row py-2");
            content.OpenElement(8, "div");
            content.AddAttribute(9, "class", "col-4 align-items-center d-flex");
            content.OpenComponent<RadzenLabel>(10);
            content.AddComponentParameter(11, "class", "dialogTextSize");
            content.AddComponentParameter(12, "Text", "Glycol Pump Name");
            content.CloseComponent();
            content.CloseElement();
            content.AddMarkupContent(13, "\n                ");
            content.OpenElement(14, "div");
            content.AddAttribute(15, "class", "col-8");
            content.OpenComponent<RadzenAutoComplete>(16);
            content.AddComponentParameter(17, "Name", "GlycolPumpName");
            content.AddComponentParameter(18, "class", "w-100");
            // The suggestions show each pump's Name, through TextProperty. The bound value is a
            // plain string in Item.GlycolPumpName, so the stored value is the name text rather
            // than a GlycolPump object.
            content.AddComponentParameter(19, "Data", (System.Collections.IEnumerable)datas);
            content.AddComponentParameter(20, "Disabled", isViewing);
            content.AddComponentParameter(21, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
            content.AddComponentParameter(22, "Placeholder", "Enter glycol pump name...");
            content.AddComponentParameter(23, "TextProperty", "Name");
            content.AddComponentParameter(24, "Value", Item.GlycolPumpName);
            content.AddComponentParameter(25, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Item.GlycolPumpName = value));
            // Value, ValueChanged and ValueExpression together make up the two-way binding.
            // ValueExpression tells the form which model field the input edits, which the
            // validator below relies on.
            content.AddComponentParameter(26, "ValueExpression", (Expression<Func<string>>)(() => Item.GlycolPumpName));
            content.CloseComponent();
            content.AddMarkupContent(27, "\n                    ");
            content.OpenComponent<RadzenRequiredValidator>(28);
            // The validator finds its input by name, so this string must match the autocomplete's
            // Name "GlycolPumpName"; with Popup false the message is shown inline under the field.
            content.AddComponentParameter(29, "Component", "GlycolPumpName");
            content.AddComponentParameter(30, "Text", "Glycol pump name is required");
            content.AddComponentParameter(31, "Popup", false);
            content.CloseComponent();
            content.CloseElement();
            content.CloseElement();
            content.AddMarkupContent(32, "\n            ");

            content.OpenElement(33, "div");
            content.AddAttribute(34, "class", "row py-2");
            content.OpenElement(35, "div");
            content.AddAttribute(36, "class", "col-4 align-items-center d-flex");
            content.OpenComponent<RadzenLabel>(37);
            content.AddComponentParameter(38, "class", "dialogTextSize");
            content.AddComponentParameter(39, "Text", "Status");
            content.CloseComponent();
            content.CloseElement();
            content.AddMarkupContent(40, "\n                ");
            content.OpenElement(41, "div");
            content.AddAttribute(42, "class", "col-8");
            content.OpenComponent<RadzenDropDown<string>>(43);
            content.AddComponentParameter(44, "Name", "Status");
            content.AddComponentParameter(45, "class", "w-100");
            // Status options come from the shared StatusFilter.Statuses list, so the dropdown
            // offers only those strings. The required validator below rejects leaving it
            // unselected.
            content.AddComponentParameter(46, "Data", (System.Collections.IEnumerable)StatusFilter.Statuses);
            content.AddComponentParameter(47, "Disabled", isViewing);
            content.AddComponentParameter(48, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
            content.AddComponentParameter(49, "Placeholder", "Enter status...");
            content.AddComponentParameter(50, "Value", Item.Status);
            content.AddComponentParameter(51, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Item.Status = value));
            content.AddComponentParameter(52, "ValueExpression", (Expression<Func<string>>)(() => Item.Status));
            content.CloseComponent();
            content.AddMarkupContent(53, "\n                    ");
            content.OpenComponent<RadzenRequiredValidator>(54);
            content.AddComponentParameter(55, "Component", "Status");
            content.AddComponentParameter(56, "Text", "Status is required");
            content.AddComponentParameter(57, "Popup", false);
            content.CloseComponent();
            content.CloseElement();
            content.CloseElement();
            content.AddMarkupContent(58, "\n            ");

            content.OpenElement(59, "div");
            content.AddAttribute(60, "class", "row py-2");
            content.OpenElement(61, "div");
            content.AddAttribute(62, "class", "col-4 align-items-center d-flex");
            content.OpenComponent<RadzenLabel>(63);
            content.AddComponentParameter(64, "class", "dialogTextSize");
            content.AddComponentParameter(65, "Text", "Remarks");
            content.CloseComponent();
            content.CloseElement();
            content.AddMarkupContent(66, "\n                ");
            content.OpenElement(67, "div");
            content.AddAttribute(68, "class", "col-8");
            // Remarks has no validator, so an empty or null remark passes the form's validation.
            content.OpenComponent<RadzenTextArea>(69);
            content.AddComponentParameter(70, "Name", "Remark");
            content.AddComponentParameter(71, "class", "w-100");
            content.AddComponentParameter(72, "Placeholder", "Enter remark...");
            content.AddComponentParameter(73, "Disabled", isViewing);
            content.AddComponentParameter(74, "Value", Item.Remark);
            content.AddComponentParameter(75, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Item.Remark = value));
            content.AddComponentParameter(76, "ValueExpression", (Expression<Func<string>>)(() => Item.Remark));
            content.CloseComponent();
            content.CloseElement();
            content.CloseElement();
            content.AddMarkupContent(77, "\n            ");

            content.OpenElement(78, "div");
            content.AddAttribute(79, "class", "row py-2");
            content.OpenElement(80, "div");
            content.AddAttribute(81, "class", "col-4 align-items-center d-flex");
            content.OpenComponent<RadzenLabel>(82);
            content.AddComponentParameter(83, "class", "dialogTextSize");
            content.AddComponentParameter(84, "Text", "Date");
            content.CloseComponent();
            content.CloseElement();
            content.AddMarkupContent(85, "\n                ");
            content.OpenElement(86, "div");
            content.AddAttribute(87, "class", "col-8");
            content.OpenComponent<RadzenDatePicker<DateTime>>(88);
            content.AddComponentParameter(89, "class", "w-100");
            content.AddComponentParameter(90, "DateFormat", "d");
            content.AddComponentParameter(91, "ShowTime", false);
            // The date can be changed only for a new record outside view mode. For example, Id 0
            // in edit mode leaves the picker enabled, while Id 12 disables it even when MenuAction
            // is not View, so the date of a saved record cannot be moved here.
            content.AddComponentParameter(92, "Disabled", Item.Id > 0L || isViewing);
            content.AddComponentParameter(93, "Value", (object)Item.DateUI);
            // The picker binds to DateUI rather than a raw date field, and each change is written
            // back into Item right away.
            content.AddComponentParameter(94, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => Item.DateUI = value));
            content.AddComponentParameter(95, "ValueExpression", (Expression<Func<DateTime>>)(() => Item.DateUI));
            content.CloseComponent();
            content.CloseElement();
            content.CloseElement();
        }));
        // Closes the DailyDialog opened at sequence 0. Its child content and parameters must all
        // be added before this call.
        builder.CloseComponent();
    }
}
