/*
 * Acts as the add, edit and view dialog for one DailyLogistic, by rendering the shared DailyDialog
 * with three fields in its ChildContent. The fields are a logistic name autocomplete, a remark
 * text area and a date picker. MenuAction decides the mode: in view mode every input is disabled
 * and the list of logistics used for suggestions is never loaded. Each input writes straight into
 * the Item instance it is given, so edits change the caller's object as they are made rather than
 * a copy.
 */
namespace FensaNor.CentralizedDatabaseSystem.Shared.Logistic;

using System.Linq.Expressions;
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Logistics;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.DependencyInjection;
using Radzen;
using Radzen.Blazor;

public class LogisticDialog : ComponentBase, IDailyDialog<DailyLogistic>
{
    /// <summary>
    /// Holds suggestions for the name autocomplete; it stays null in view mode and until
    /// OnInitializedAsync finishes loading.
    /// </summary>
    private IEnumerable<Logistic> datas;

    [Inject]
    private IServiceProvider ServiceProvider { get; set; }

    [Parameter]
    public DailyLogistic Item { get; set; }

    [Parameter]
    public int MenuAction { get; set; }

    [Parameter]
    public IEnumerable<ViewODataService.Brinotro.Service.View.Domain.Templates.CustomColumn> CustomColumns { get; set; }
    /// <summary>
    /// True only when MenuAction equals the integer value of Commons.MenuAction.View; every other
    /// value is treated as editable.
    /// </summary>
    private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

    /// <summary>
    /// Skips the query in view mode, because the autocomplete is disabled there and needs no
    /// suggestions.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        if (!isViewing)
        {
            // A fresh DI scope is created here and disposed when the method ends. The query is
            // fully materialized by ToCollectionAsync before that, so the service is not used
            // after disposal.
            using var scope = ServiceProvider.CreateScope();
            datas = await scope.ServiceProvider.GetRequiredService<IUnitGenericService<Logistic, ICentralizedDatabaseSystemUnitOfWork>>().Get().ToCollectionAsync();
        }
    }

    /// <summary>
    /// Item must be non-null, since its properties are read directly while building the tree.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DailyDialog<DailyLogistic>>(0);
        builder.AddComponentParameter(1, "Item", Item);
        builder.AddComponentParameter(2, "CustomColumns", CustomColumns);
        builder.AddComponentParameter(3, "MenuAction", MenuAction);
        builder.AddComponentParameter(4, "IsViewing", isViewing);
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(6, "div");
            content.AddAttribute(7, "class", "row py-2");
            content.OpenElement(8, "div");
            content.AddAttribute(9, "class", "col-4 align-items-center d-flex");
            content.OpenComponent<RadzenLabel>(10);
            content.AddComponentParameter(11, "class", "dialogTextSize");
            content.AddComponentParameter(12, "Text", "Logistic Name");
            content.CloseComponent();
            content.CloseElement();
            content.OpenElement(14, "div");
            content.AddAttribute(15, "class", "col-8");
            content.OpenComponent<RadzenAutoComplete>(16);
            content.AddComponentParameter(17, "Name", "LogisticName");
            content.AddComponentParameter(18, "class", "w-100");
            // Until the load completes, Data is null and the autocomplete has no suggestions; the
            // re-render after initialization supplies them.
            content.AddComponentParameter(19, "Data", datas);
            content.AddComponentParameter(20, "Disabled", isViewing);
            content.AddComponentParameter(21, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
            content.AddComponentParameter(22, "Placeholder", "Enter logistics name...");
            // Suggestions show each Logistic's Name, while Value and ValueChanged hold only the
            // typed string in Item.LogisticName.
            content.AddComponentParameter(23, "TextProperty", "Name");
            content.AddComponentParameter(24, "Value", Item.LogisticName);
            content.AddComponentParameter(25, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Item.LogisticName = value));
            // ValueExpression tells Blazor forms which field this input edits, so validation
            // messages can be tied to Item.LogisticName.
            content.AddComponentParameter(26, "ValueExpression", (Expression<Func<string>>)(() => Item.LogisticName));
            content.CloseComponent();
            content.OpenComponent<RadzenRequiredValidator>(28);
            // Links to the autocomplete by its Name "LogisticName"; the two strings must match for
            // the check to run. Popup false shows the message inline under the field.
            content.AddComponentParameter(29, "Component", "LogisticName");
            content.AddComponentParameter(30, "Text", "Logistic name is required");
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
            content.AddComponentParameter(39, "Text", "Remarks");
            content.CloseComponent();
            content.CloseElement();
            content.OpenElement(41, "div");
            content.AddAttribute(42, "class", "col-8");
            content.OpenComponent<RadzenTextArea>(43);
            content.AddComponentParameter(44, "Name", "Remark");
            content.AddComponentParameter(45, "class", "w-100");
            content.AddComponentParameter(46, "Placeholder", "Enter remark...");
            content.AddComponentParameter(47, "Disabled", isViewing);
            content.AddComponentParameter(48, "Value", Item.Remark);
            content.AddComponentParameter(49, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Item.Remark = value));
            content.AddComponentParameter(50, "ValueExpression", (Expression<Func<string>>)(() => Item.Remark));
            content.CloseComponent();
            content.OpenComponent<RadzenRequiredValidator>(52);
            // Matches the text area's Name "Remark", so a remark is required just like the name.
            content.AddComponentParameter(53, "Component", "Remark");
            content.AddComponentParameter(54, "Text", "Remark is required");
            content.AddComponentParameter(55, "Popup", false);
            content.CloseComponent();
            content.CloseElement();
            content.CloseElement();

            content.OpenElement(57, "div");
            content.AddAttribute(58, "class", "row py-2");
            content.OpenElement(59, "div");
            content.AddAttribute(60, "class", "col-4 align-items-center d-flex");
            content.OpenComponent<RadzenLabel>(61);
            content.AddComponentParameter(62, "class", "dialogTextSize");
            content.AddComponentParameter(63, "Text", "Date");
            content.CloseComponent();
            content.CloseElement();
            content.OpenElement(65, "div");
            content.AddAttribute(66, "class", "col-8");
            content.OpenComponent<RadzenDatePicker<DateTime>>(67);
            content.AddComponentParameter(68, "class", "w-100");
            content.AddComponentParameter(69, "DateFormat", "d");
            content.AddComponentParameter(70, "ShowTime", false);
            // The date can only be chosen for a new item (Id of 0 or less) outside view mode. For
            // example, an item with Id 5 opened for editing keeps its date locked.
            content.AddComponentParameter(71, "Disabled", Item.Id > 0 || isViewing);
            // The picker is bound to DateUI rather than Date, with no time part (ShowTime false)
            // and the short date format.
            content.AddComponentParameter(72, "Value", (object)Item.DateUI);
            content.AddComponentParameter(73, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => Item.DateUI = value));
            content.AddComponentParameter(74, "ValueExpression", (Expression<Func<DateTime>>)(() => Item.DateUI));
            content.CloseComponent();
            content.CloseElement();
            content.CloseElement();
        }));
        builder.CloseComponent();
    }
}
