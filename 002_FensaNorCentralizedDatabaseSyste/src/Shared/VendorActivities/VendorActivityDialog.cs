/*
 * Supplies the form fields of a dialog for one DailyVendorActivity entry and wraps them in the
 * shared DailyDialog component, which gets the item, custom columns and menu action. On
 * initialization, unless the menu action is View, it opens a DI scope, resolves the generic vendor
 * service and loads every vendor so the vendor-name autocomplete can suggest names. The fields are
 * vendor name, title, remark, plan for tomorrow and date. Each text field writes straight into
 * Item on change and has a required validator. Every input is disabled in view mode, and the date
 * also stays fixed once the item has a positive Id.
 */
using System.Linq.Expressions;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.DependencyInjection;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Vendors;
using ViewODataService.Brinotro.Service.View.Domain.Templates;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using Brinotro.Core.Domain.Services;
using Brinotro.Core.Domain.Extensions;
using Radzen;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.VendorActivities
{
    public class VendorActivityDialog : ComponentBase, IDailyDialog<DailyVendorActivity>
    {
        #region Parameters
        /// <summary>
        /// The activity being shown or edited; each input assigns its value back onto this same
        /// object.
        /// </summary>
        [Parameter]
        public DailyVendorActivity Item { get; set; }

        /// <summary>
        /// Compared with Commons.MenuAction.View to decide view mode, and also forwarded to
        /// DailyDialog unchanged.
        /// </summary>
        [Parameter]
        public int MenuAction { get; set; } = 0;

        /// <summary>
        /// Passed through to DailyDialog as is; this class does not read it.
        /// </summary>
        [Parameter]
        public IEnumerable<CustomColumn> CustomColumns { get; set; }
        #endregion

        #region Injects
        [Inject]
        private IServiceProvider ServiceProvider { get; set; }
        #endregion

        #region Non Parameters
        /// <summary>
        /// Vendors offered by the autocomplete. It stays null in view mode, and also until the load
        /// in OnInitializedAsync finishes.
        /// </summary>
        private IEnumerable<Vendor> datas;

        /// <summary>
        /// True only when MenuAction equals MenuAction.View cast to int. It is recomputed on each
        /// read, so a later MenuAction change takes effect on the next render.
        /// </summary>
        private bool isViewing
        {
            get
            {
                return MenuAction == (int)Commons.MenuAction.View;
            }
        }
        #endregion

        #region Methods
        protected override async Task OnInitializedAsync()
        {
            // In view mode every input is disabled, so the vendor list is never loaded and no
            // service is resolved.
            if (!isViewing)
            {
                // The service is resolved from a scope created here; `using var` disposes that
                // scope, and the scoped service with it, when the method returns.
                using var scope = ServiceProvider.CreateScope();

                var service = scope.ServiceProvider.GetRequiredService<IUnitGenericService<Vendor, ICentralizedDatabaseSystemUnitOfWork>>();

                // Loads all vendors with no filter into one collection. Blazor renders once while
                // this await is pending, with datas still null, and again once the task completes,
                // so suggestions appear on the second render.
                datas = await service.Get().ToCollectionAsync();
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // DailyDialog supplies the surrounding dialog, and this component supplies only the
            // field rows through ChildContent.
            builder.OpenComponent<DailyDialog<DailyVendorActivity>>(0);
            builder.AddComponentParameter(1, "Item", Item);
            builder.AddComponentParameter(2, "CustomColumns", CustomColumns);
            builder.AddComponentParameter(3, "MenuAction", MenuAction);
            // The computed view flag goes alongside the raw MenuAction, so the wrapper does not
            // need to work it out again.
            builder.AddComponentParameter(4, "IsViewing", isViewing);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
            {
                // Vendor name
                content.OpenElement(6, "div");
                content.AddAttribute(7, "class", "row py-2");
                content.OpenElement(8, "div");
                content.AddAttribute(9, "class", "col-4 align-items-center d-flex");
                content.OpenComponent<RadzenLabel>(10);
                content.AddComponentParameter(11, "class", "dialogTextSize");
                content.AddComponentParameter(12, "Text", "Vendor Name");
                content.CloseComponent();
                content.CloseElement();
                content.OpenElement(14, "div");
                content.AddAttribute(15, "class", "col-8");
                // The autocomplete works on a plain string: typing is free text, and the vendor
                // list only offers suggestions.
                content.OpenComponent<RadzenAutoComplete>(16);
                content.AddComponentParameter(17, "Name", "VendorName");
                content.AddComponentParameter(18, "class", "w-100");
                // May be null during the first render or in view mode, as described at the datas
                // field.
                content.AddComponentParameter(19, "Data", datas);
                content.AddComponentParameter(20, "Disabled", isViewing);
                // Matching of typed text against vendor names ignores case.
                content.AddComponentParameter(21, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
                content.AddComponentParameter(22, "Placeholder", "Enter vendor name ...");
                // The autocomplete shows and matches each vendor's Name property; the chosen name,
                // not the Vendor object, is written to Item.VendorName.
                content.AddComponentParameter(23, "TextProperty", "Name");
                content.AddComponentParameter(24, "Value", Item.VendorName);
                content.AddComponentParameter(25, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Item.VendorName = value));
                content.AddComponentParameter(26, "ValueExpression", (Expression<Func<string>>)(() => Item.VendorName));
                content.CloseComponent();
                content.OpenComponent<RadzenRequiredValidator>(28);
                // Links this validator to the autocomplete named "VendorName"; renaming one side
                // without the other detaches the check.
                content.AddComponentParameter(29, "Component", "VendorName");
                content.AddComponentParameter(30, "Text", "Vendor name is required");
                content.AddComponentParameter(31, "Popup", false);
                content.CloseComponent();
                content.CloseElement();
                content.CloseElement();

                // Title
                content.OpenElement(33, "div");
                content.AddAttribute(34, "class", "row py-2");
                content.OpenElement(35, "div");
                content.AddAttribute(36, "class", "col-4 align-items-center d-flex");
                content.OpenComponent<RadzenLabel>(37);
                content.AddComponentParameter(38, "class", "dialogTextSize");
                content.AddComponentParameter(39, "Text", "Title");
                content.CloseComponent();
                content.CloseElement();
                content.OpenElement(41, "div");
                content.AddAttribute(42, "class", "col-8");
                content.OpenComponent<RadzenTextArea>(43);
                content.AddComponentParameter(44, "Name", "Title");
                content.AddComponentParameter(45, "class", "w-100");
                content.AddComponentParameter(46, "Disabled", isViewing);
                content.AddComponentParameter(47, "Placeholder", "Enter title ...");
                content.AddComponentParameter(48, "Value", Item.Title);
                content.AddComponentParameter(49, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Item.Title = value));
                content.AddComponentParameter(50, "ValueExpression", (Expression<Func<string>>)(() => Item.Title));
                content.CloseComponent();
                content.OpenComponent<RadzenRequiredValidator>(52);
                // Matched against the text area named "Title".
                content.AddComponentParameter(53, "Component", "Title");
                content.AddComponentParameter(54, "Text", "Title is required");
                content.AddComponentParameter(55, "Popup", false);
                content.CloseComponent();
                content.CloseElement();
                content.CloseElement();

                // Remarks
                content.OpenElement(57, "div");
                content.AddAttribute(58, "class", "row py-2");
                content.OpenElement(59, "div");
                content.AddAttribute(60, "class", "col-4 align-items-center d-flex");
                content.OpenComponent<RadzenLabel>(61);
                content.AddComponentParameter(62, "class", "dialogTextSize");
                content.AddComponentParameter(63, "Text", "Remarks");
                content.CloseComponent();
                content.CloseElement();
                content.OpenElement(65, "div");
                content.AddAttribute(66, "class", "col-8");
                content.OpenComponent<RadzenTextArea>(67);
                content.AddComponentParameter(68, "Name", "Remark");
                content.AddComponentParameter(69, "class", "w-100");
                content.AddComponentParameter(70, "Placeholder", "Enter remark...");
                content.AddComponentParameter(71, "Disabled", isViewing);
                // Remark and plan text areas both open at 6 rows by 100 columns.
                content.AddComponentParameter(72, "Rows", 6);
                content.AddComponentParameter(73, "Cols", 100);
                content.AddComponentParameter(74, "Value", Item.Remark);
                content.AddComponentParameter(75, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Item.Remark = value));
                content.AddComponentParameter(76, "ValueExpression", (Expression<Func<string>>)(() => Item.Remark));
                content.CloseComponent();
                content.OpenComponent<RadzenRequiredValidator>(78);
                // Matched against the text area named "Remark", the singular name, not the
                // "Remarks" label.
                content.AddComponentParameter(79, "Component", "Remark");
                content.AddComponentParameter(80, "Text", "Remark is required");
                content.AddComponentParameter(81, "Popup", false);
                content.CloseComponent();
                content.CloseElement();
                content.CloseElement();

                // Plan for tomorrow
                content.OpenElement(83, "div");
                content.AddAttribute(84, "class", "row py-2");
                content.OpenElement(85, "div");
                content.AddAttribute(86, "class", "col-4 align-items-center d-flex");
                content.OpenComponent<RadzenLabel>(87);
                content.AddComponentParameter(88, "class", "dialogTextSize");
                content.AddComponentParameter(89, "Text", "Plan For Tomorrow");
                content.CloseComponent();
                content.CloseElement();
                content.OpenElement(91, "div");
                content.AddAttribute(92, "class", "col-8");
                content.OpenComponent<RadzenTextArea>(93);
                content.AddComponentParameter(94, "Name", "PlanForTomorrow");
                content.AddComponentParameter(95, "class", "w-100");
                content.AddComponentParameter(96, "Placeholder", "Enter plan for tomorrow...");
                content.AddComponentParameter(97, "Disabled", isViewing);
                content.AddComponentParameter(98, "Rows", 6);
                content.AddComponentParameter(99, "Cols", 100);
                content.AddComponentParameter(100, "Value", Item.PlanForTomorrow);
                content.AddComponentParameter(101, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Item.PlanForTomorrow = value));
                content.AddComponentParameter(102, "ValueExpression", (Expression<Func<string>>)(() => Item.PlanForTomorrow));
                content.CloseComponent();
                content.OpenComponent<RadzenRequiredValidator>(104);
                // Matched against the text area named "PlanForTomorrow".
                content.AddComponentParameter(105, "Component", "PlanForTomorrow");
                content.AddComponentParameter(106, "Text", "Plan for tomorrow is required");
                content.AddComponentParameter(107, "Popup", false);
                content.CloseComponent();
                content.CloseElement();
                content.CloseElement();

                // Date
                content.OpenElement(109, "div");
                content.AddAttribute(110, "class", "row py-2");
                content.OpenElement(111, "div");
                content.AddAttribute(112, "class", "col-4 align-items-center d-flex");
                content.OpenComponent<RadzenLabel>(113);
                content.AddComponentParameter(114, "class", "dialogTextSize");
                content.AddComponentParameter(115, "Text", "Date");
                content.CloseComponent();
                content.CloseElement();
                content.OpenElement(117, "div");
                content.AddAttribute(118, "class", "col-8");
                content.OpenComponent<RadzenDatePicker<DateTime>>(119);
                content.AddComponentParameter(120, "class", "w-100");
                // "d" is the .NET short-date format, and with ShowTime false only the date part is
                // picked.
                content.AddComponentParameter(121, "DateFormat", "d");
                content.AddComponentParameter(122, "ShowTime", false);
                // The date can be chosen only for an item not yet saved. Id 0 in edit mode leaves
                // the picker enabled, while Id 5 disables it; view mode disables it for any Id.
                content.AddComponentParameter(123, "Disabled", Item.Id > 0L || isViewing);
                // Passed boxed as object because the picker's Value parameter is of type object.
                content.AddComponentParameter(124, "Value", (object)Item.DateUI);
                content.AddComponentParameter(125, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => Item.DateUI = value));
                // This row has no required validator, unlike the four text rows above.
                content.AddComponentParameter(126, "ValueExpression", (Expression<Func<DateTime>>)(() => Item.DateUI));
                content.CloseComponent();
                content.CloseElement();
                content.CloseElement();
            }));
            builder.CloseComponent();
        }
        #endregion
    }
}
