/*
 * Renders a Blazor form for creating, editing or viewing one daily produced water treatment system
 * record, built by hand with a RenderTreeBuilder instead of Razor markup. When the dialog is not
 * in view mode, initialization opens a fresh DI scope, resolves a generic unit-of-work service and
 * loads ProducedWaterTreatmentSystem records to supply the name autocomplete. BuildRenderTree
 * nests the form rows as ChildContent of a generic DailyDialog and passes it Item, CustomColumns,
 * MenuAction and the derived view flag. Each row binds a Radzen control two-way to one property of
 * Item through Value, ValueChanged and ValueExpression, so every edit writes directly into the
 * Item object the caller supplied.
 */
using System.Linq.Expressions;
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;
using AntDesign;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.ProducedWaterTreatmentSystems;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Models;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.DependencyInjection;
using Radzen;
using Radzen.Blazor;
using ViewODataService.Brinotro.Service.View.Domain.Templates;

namespace FensaNor.CentralizedDatabaseSystem.Shared.ProducedWaterTreatmentSystemManagement;

/// <summary>
/// A Blazor component that supplies the field layout for DailyProducedWaterTreatmentSystem and
/// leaves the dialog shell to DailyDialog.
/// </summary>
public class ProducedWaterTreatmentSystemDialog : ComponentBase, IDailyDialog<DailyProducedWaterTreatmentSystem>
{ 
    /// <summary>
    /// Suggestion source for the name autocomplete. It is filled once in OnInitializedAsync and
    /// stays null when the dialog opens in view mode, because the load is skipped then.
    /// </summary>
    private IEnumerable<ProducedWaterTreatmentSystem> datas;
    /// <summary>
    /// The record being shown or edited. The ValueChanged callbacks assign straight into this
    /// instance, so the caller sees edits as soon as they happen.
    /// </summary>
    [Parameter] public DailyProducedWaterTreatmentSystem Item { set; get; }
    /// <summary>
    /// Kept as an int and compared against the Commons.MenuAction enum by casting, so any value
    /// other than View counts as an editable mode.
    /// </summary>
    [Parameter] public int MenuAction { set; get; }
    [Parameter] public IEnumerable<CustomColumn> CustomColumns { set; get; }
    /// <summary>
    /// Recomputed on each read. For example, if MenuAction equals (int)Commons.MenuAction.View,
    /// this returns true: the suggestion load is skipped and every input renders disabled.
    /// </summary>
    private bool isViewing { get => MenuAction == (int)Commons.MenuAction.View; }

    /// <summary>
    /// The provider is injected rather than the data service, so each load can create and dispose
    /// its own scope.
    /// </summary>
    [Inject] private IServiceProvider ServiceProvider { set; get; }

    protected override async Task OnInitializedAsync() {
        // In view mode all inputs are disabled, so no suggestions are needed and the database call
        // is skipped.
        if (!isViewing)
        {
            // With `using var`, the scope is disposed when the method returns. That happens after
            // the awaited query completes, so the service and the scoped objects it uses stay
            // alive through the load.
            using var serviceScope = ServiceProvider.CreateScope();
            var _dailyProducedWaterTreatmentSystemService = serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<ProducedWaterTreatmentSystem, ICentralizedDatabaseSystemUnitOfWork>>();

            // Get() is called with no filter and the result is materialized, so all returned
            // records become suggestions. Awaiting it here makes the data available before the
            // scope is released.
            datas = await _dailyProducedWaterTreatmentSystemService.Get().ToCollectionAsync();
        }
    }

    /// <summary>
    /// The sequence numbers passed to the builder run 0 through 177 in source order. Blazor uses
    /// them to match render frames between renders, so each call site keeps a fixed number, and new
    /// rows need numbers that do not collide with existing ones.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // DailyDialog is the shell around the form rows. The fields built here only reach the page
        // through its ChildContent parameter.
        builder.OpenComponent<DailyDialog<DailyProducedWaterTreatmentSystem>>(0);
        builder.AddComponentParameter(1, "Item", Item);
        builder.AddComponentParameter(2, "CustomColumns", CustomColumns);
        builder.AddComponentParameter(3, "MenuAction", MenuAction);
        // The wrapper receives the derived view flag as well as MenuAction, so it need not repeat
        // the enum comparison.
        builder.AddComponentParameter(4, "IsViewing", isViewing);
        // The fragment gets its own builder, `content`, but its sequence numbers continue the
        // outer numbering instead of restarting.
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
        {
            // Name
            content.OpenElement(6, "div");
            // Each field row uses the same grid: the label column takes 4 and the input column 8
            // of Bootstrap's 12 columns.
            content.AddAttribute(7, "class", "row py-2");
            content.OpenElement(8, "div");
            content.AddAttribute(9, "class", "col-4 align-items-center d-flex");
            content.OpenComponent<RadzenLabel>(10);
            content.AddComponentParameter(11, "class", "dialogTextSize");
            content.AddComponentParameter(12, "Text", "Name");
            content.CloseComponent();
            content.CloseElement();
            content.OpenElement(13, "div");
            content.AddAttribute(14, "class", "col-8");
            // The autocomplete accepts free text. Records in datas are only suggestions, matched
            // on their Name property without regard to case, so the saved name does not have to
            // match an existing record.
            content.OpenComponent<RadzenAutoComplete>(15);
            // This Name must equal the Component value of the required validator below, or the
            // validator cannot find the input.
            content.AddComponentParameter(16, "Name", "ProducedWaterTreatmentSystemName");
            content.AddComponentParameter(17, "class", "w-100");
            // The parameter takes a non-generic IEnumerable, hence the cast. In view mode a null
            // collection is passed here.
            content.AddComponentParameter(18, "Data", (System.Collections.IEnumerable)datas);
            content.AddComponentParameter(19, "Disabled", isViewing);
            content.AddComponentParameter(20, "FilterCaseSensitivity", Radzen.FilterCaseSensitivity.CaseInsensitive);
            content.AddComponentParameter(21, "Placeholder", "Enter name...");
            content.AddComponentParameter(22, "TextProperty", "Name");
            content.AddComponentParameter(23, "Value", Item.ProducedWaterTreatmentSystemName);
            // The ValueChanged callback writes the new text into Item. ValueExpression identifies
            // the same property, so form validation can associate messages with this field.
            content.AddComponentParameter(24, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Item.ProducedWaterTreatmentSystemName = value));
            content.AddComponentParameter(25, "ValueExpression", (Expression<Func<string>>)(() => Item.ProducedWaterTreatmentSystemName));
            content.CloseComponent();
            // Only Name, Status and Analyser Status get required validators. Popup false shows the
            // message inline under the input rather than as a floating tooltip.
            content.OpenComponent<RadzenRequiredValidator>(26);
            content.AddComponentParameter(27, "Component", "ProducedWaterTreatmentSystemName");
            content.AddComponentParameter(28, "Text", "Name is required");
            content.AddComponentParameter(29, "Popup", false);
            content.CloseComponent();
            content.CloseElement();
            content.CloseElement();

            // Status
            content.OpenElement(30, "div");
            content.AddAttribute(31, "class", "row py-2");
            content.OpenElement(32, "div");
            content.AddAttribute(33, "class", "col-4 align-items-center d-flex");
            content.OpenComponent<RadzenLabel>(34);
            content.AddComponentParameter(35, "class", "dialogTextSize");
            content.AddComponentParameter(36, "Text", "Status");
            content.CloseComponent();
            content.CloseElement();
            content.OpenElement(37, "div");
            content.AddAttribute(38, "class", "col-8");
            // The options come from the shared StatusFilter.Statuses list, so the dropdown can
            // only produce values from that list.
            content.OpenComponent<RadzenDropDown<string>>(39);
            content.AddComponentParameter(40, "Name", "Status");
            content.AddComponentParameter(41, "class", "w-100");
            // The Analyser Status row below reuses this same list, so both dropdowns always offer
            // identical choices.
            content.AddComponentParameter(42, "Data", (System.Collections.IEnumerable)StatusFilter.Statuses);
            content.AddComponentParameter(43, "Disabled", isViewing);
            content.AddComponentParameter(44, "FilterCaseSensitivity", Radzen.FilterCaseSensitivity.CaseInsensitive);
            content.AddComponentParameter(45, "Placeholder", "Enter status...");
            content.AddComponentParameter(46, "Value", Item.Status);
            content.AddComponentParameter(47, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Item.Status = value));
            content.AddComponentParameter(48, "ValueExpression", (Expression<Func<string>>)(() => Item.Status));
            content.CloseComponent();
            content.OpenComponent<RadzenRequiredValidator>(49);
            content.AddComponentParameter(50, "Component", "Status");
            content.AddComponentParameter(51, "Text", "Status is required");
            content.AddComponentParameter(52, "Popup", false);
            content.CloseComponent();
            content.CloseElement();
            content.CloseElement();

            // Analyser status
            content.OpenElement(53, "div");
            content.AddAttribute(54, "class", "row py-2");
            content.OpenElement(55, "div");
            content.AddAttribute(56, "class", "col-4 align-items-center d-flex");
            content.OpenComponent<RadzenLabel>(57);
            content.AddComponentParameter(58, "class", "dialogTextSize");
            content.AddComponentParameter(59, "Text", "Analyser Status");
            content.CloseComponent();
            content.CloseElement();
            content.OpenElement(60, "div");
            content.AddAttribute(61, "class", "col-8");
            content.OpenComponent<RadzenDropDown<string>>(62);
            content.AddComponentParameter(63, "Name", "AnalyserStatus");
            content.AddComponentParameter(64, "class", "w-100");
            // The same StatusFilter.Statuses source as the Status row.
            content.AddComponentParameter(65, "Data", (System.Collections.IEnumerable)StatusFilter.Statuses);
            content.AddComponentParameter(66, "Disabled", isViewing);
            content.AddComponentParameter(67, "FilterCaseSensitivity", Radzen.FilterCaseSensitivity.CaseInsensitive);
            content.AddComponentParameter(68, "Placeholder", "Enter analyser status...");
            content.AddComponentParameter(69, "Value", Item.AnalyserStatus);
            content.AddComponentParameter(70, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Item.AnalyserStatus = value));
            content.AddComponentParameter(71, "ValueExpression", (Expression<Func<string>>)(() => Item.AnalyserStatus));
            content.CloseComponent();
            content.OpenComponent<RadzenRequiredValidator>(72);
            content.AddComponentParameter(73, "Component", "AnalyserStatus");
            content.AddComponentParameter(74, "Text", "Analyser Status is required");
            content.AddComponentParameter(75, "Popup", false);
            content.CloseComponent();
            content.CloseElement();
            content.CloseElement();

            // Iron
            content.OpenElement(76, "div");
            content.AddAttribute(77, "class", "row py-2");
            content.OpenElement(78, "div");
            content.AddAttribute(79, "class", "col-4 align-items-center d-flex");
            content.OpenComponent<RadzenLabel>(80);
            content.AddComponentParameter(81, "class", "dialogTextSize");
            content.AddComponentParameter(82, "Text", "Iron (ppm)");
            content.CloseComponent();
            content.CloseElement();
            content.OpenElement(83, "div");
            content.AddAttribute(84, "class", "col-8");
            // A nullable decimal lets the user clear the box, which stores null. No Min or Max is
            // set, so this component enforces no range on Iron.
            content.OpenComponent<RadzenNumeric<decimal?>>(85);
            content.AddComponentParameter(86, "Name", "Iron");
            content.AddComponentParameter(87, "class", "w-100");
            content.AddComponentParameter(88, "Placeholder", "Enter iron...");
            content.AddComponentParameter(89, "Disabled", isViewing);
            content.AddComponentParameter(90, "Value", Item.Iron);
            content.AddComponentParameter(91, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, value => Item.Iron = value));
            content.AddComponentParameter(92, "ValueExpression", (Expression<Func<decimal?>>)(() => Item.Iron));
            content.CloseComponent();
            content.CloseElement();
            content.CloseElement();

            // pH
            content.OpenElement(93, "div");
            content.AddAttribute(94, "class", "row py-2");
            content.OpenElement(95, "div");
            content.AddAttribute(96, "class", "col-4 align-items-center d-flex");
            content.OpenComponent<RadzenLabel>(97);
            content.AddComponentParameter(98, "class", "dialogTextSize");
            content.AddComponentParameter(99, "Text", "pH");
            content.CloseComponent();
            content.CloseElement();
            content.OpenElement(100, "div");
            content.AddAttribute(101, "class", "col-8");
            content.OpenComponent<RadzenNumeric<decimal?>>(102);
            // The input is named "PH". No validator refers to it, so pH stays optional like Iron.
            content.AddComponentParameter(103, "Name", "PH");
            content.AddComponentParameter(104, "class", "w-100");
            content.AddComponentParameter(105, "Placeholder", "Enter pH...");
            content.AddComponentParameter(106, "Disabled", isViewing);
            content.AddComponentParameter(107, "Value", Item.PH);
            content.AddComponentParameter(108, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, value => Item.PH = value));
            content.AddComponentParameter(109, "ValueExpression", (Expression<Func<decimal?>>)(() => Item.PH));
            content.CloseComponent();
            content.CloseElement();
            content.CloseElement();

            // Equipment remark
            content.OpenElement(110, "div");
            content.AddAttribute(111, "class", "row py-2");
            content.OpenElement(112, "div");
            content.AddAttribute(113, "class", "col-4 align-items-center d-flex");
            content.OpenComponent<RadzenLabel>(114);
            content.AddComponentParameter(115, "class", "dialogTextSize");
            content.AddComponentParameter(116, "Text", "Equipment Remark");
            content.CloseComponent();
            content.CloseElement();
            content.OpenElement(117, "div");
            content.AddAttribute(118, "class", "col-8");
            // The free-text remark has no length limit or validator here, so any string, including
            // an empty one, is written to Item.
            content.OpenComponent<RadzenTextArea>(119);
            content.AddComponentParameter(120, "Name", "EquipmentRemark");
            content.AddComponentParameter(121, "class", "w-100");
            content.AddComponentParameter(122, "Placeholder", "Enter remarks...");
            content.AddComponentParameter(123, "Disabled", isViewing);
            content.AddComponentParameter(124, "Value", Item.EquipmentRemark);
            content.AddComponentParameter(125, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Item.EquipmentRemark = value));
            content.AddComponentParameter(126, "ValueExpression", (Expression<Func<string>>)(() => Item.EquipmentRemark));
            content.CloseComponent();
            content.CloseElement();
            content.CloseElement();

            // Last skimming
            content.OpenElement(127, "div");
            content.AddAttribute(128, "class", "row py-2");
            content.OpenElement(129, "div");
            content.AddAttribute(130, "class", "col-4 align-items-center d-flex");
            content.OpenComponent<RadzenLabel>(131);
            content.AddComponentParameter(132, "class", "dialogTextSize");
            content.AddComponentParameter(133, "Text", "Last Skimming");
            content.CloseComponent();
            content.CloseElement();
            content.OpenElement(134, "div");
            content.AddAttribute(135, "class", "col-8");
            // A nullable DateTime picker, so the last skimming date can stay empty. It binds to
            // LastSkimmingDateUI rather than a raw stored date property.
            content.OpenComponent<RadzenDatePicker<DateTime?>>(136);
            content.AddComponentParameter(137, "class", "w-100");
            // The format "d" is the current culture's short date pattern. With ShowTime false,
            // only the date part can be picked.
            content.AddComponentParameter(138, "DateFormat", "d");
            content.AddComponentParameter(139, "ShowTime", false);
            content.AddComponentParameter(140, "Disabled", isViewing);
            content.AddComponentParameter(141, "Value", (object)Item.LastSkimmingDateUI);
            content.AddComponentParameter(142, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => Item.LastSkimmingDateUI = value));
            content.AddComponentParameter(143, "ValueExpression", (Expression<Func<DateTime?>>)(() => Item.LastSkimmingDateUI));
            content.CloseComponent();
            content.CloseElement();
            content.CloseElement();

            // Date
            content.OpenElement(144, "div");
            content.AddAttribute(145, "class", "row py-2");
            content.OpenElement(146, "div");
            content.AddAttribute(147, "class", "col-4 align-items-center d-flex");
            content.OpenComponent<RadzenLabel>(148);
            content.AddComponentParameter(149, "class", "dialogTextSize");
            content.AddComponentParameter(150, "Text", "Date");
            content.CloseComponent();
            content.CloseElement();
            content.OpenElement(151, "div");
            content.AddAttribute(152, "class", "col-8");
            // Unlike the last skimming picker, this one is non-nullable, so DateUI always holds a
            // value even when the user has not chosen one.
            content.OpenComponent<RadzenDatePicker<DateTime>>(153);
            content.AddComponentParameter(154, "class", "w-100");
            content.AddComponentParameter(155, "DateFormat", "d");
            content.AddComponentParameter(156, "ShowTime", false);
            // The date can only be set on new records. For example, with Id 0 and not viewing, the
            // picker is enabled. With Id 12, it is locked even in edit mode, so a saved record's
            // date cannot be moved.
            content.AddComponentParameter(157, "Disabled", Item.Id > 0 || isViewing);
            content.AddComponentParameter(158, "Value", (object)Item.DateUI);
            content.AddComponentParameter(159, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => Item.DateUI = value));
            content.AddComponentParameter(160, "ValueExpression", (Expression<Func<DateTime>>)(() => Item.DateUI));
            content.CloseComponent();
            content.CloseElement();
            content.CloseElement();

            // Last skimming remark
            content.OpenElement(161, "div");
            content.AddAttribute(162, "class", "row py-2");
            content.OpenElement(163, "div");
            content.AddAttribute(164, "class", "col-4 align-items-center d-flex");
            content.OpenComponent<RadzenLabel>(165);
            content.AddComponentParameter(166, "class", "dialogTextSize");
            content.AddComponentParameter(167, "Text", "Last Skimming Remark");
            content.CloseComponent();
            content.CloseElement();
            content.OpenElement(168, "div");
            content.AddAttribute(169, "class", "col-8");
            content.OpenComponent<RadzenTextArea>(170);
            content.AddComponentParameter(171, "Name", "LastSkimmingRemark");
            content.AddComponentParameter(172, "class", "w-100");
            content.AddComponentParameter(173, "Placeholder", "Enter remarks...");
            content.AddComponentParameter(174, "Disabled", isViewing);
            content.AddComponentParameter(175, "Value", Item.LastSkimmingRemark);
            // Like the other text fields, edits go straight into Item.LastSkimmingRemark through
            // the callback, with no validation.
            content.AddComponentParameter(176, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Item.LastSkimmingRemark = value));
            content.AddComponentParameter(177, "ValueExpression", (Expression<Func<string>>)(() => Item.LastSkimmingRemark));
            content.CloseComponent();
            content.CloseElement();
            content.CloseElement();
        }));
        // Closes the DailyDialog opened at sequence 0. Every element and component opened inside
        // the fragment is already closed within the lambda, so the builder's open and close calls
        // stay balanced.
        builder.CloseComponent();
    }
}
