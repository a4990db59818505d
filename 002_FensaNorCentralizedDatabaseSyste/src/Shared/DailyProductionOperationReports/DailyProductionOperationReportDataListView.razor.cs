/*
 * A Blazor component that renders a toolbar (reload button, month selector, status dropdown) above
 * a child report list and drives that list's filtering. Each reload copies the selected status,
 * the search text and the date range into the child's Filter object, then asks the child to
 * reload. BuildRenderTree captures the child reference, so the reload paths depend on a first
 * render having completed. The dropdown state lives in statusSelected, and GetStatusFilter turns
 * its "All" choice into a null status.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Filters;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;


namespace FensaNor.CentralizedDatabaseSystem.Shared.DailyProductionOperationReports
{
    public class DailyProductionOperationReportDataListView : ComponentBase
    {
        /// <summary>
        /// Marks the dropdown's "no status restriction" choice. GetStatusFilter maps it to null, so
        /// the child filter gets no status value.
        /// </summary>
        private const string All = "All";

        /// <summary>
        /// Shared with MonthSelector through DateRange and DateRangeChanged. That callback replaces
        /// this field, and the next reload copies the field into the child filter.
        /// </summary>
        private DateRange dateRange = new DateRange();

        /// <summary>
        /// Filled by the component reference capture in BuildRenderTree. It stays null until the
        /// first render, so the reload methods dereference it only after that point.
        /// </summary>
        private DailyProductionOperationReportDataList dailyProductionOperationReportDataList;

        private string search;

        /// <summary>
        /// Handed unchanged to the child list as its ReportDate parameter.
        /// </summary>
        [Parameter]
        public DateTimeOffset? ReportDate { get; set; }

      
        /// <summary>
        /// Shown as the dropdown label and compared against each menu item to pick the highlighted
        /// entry. It starts at "All", so initially there is no status filter.
        /// </summary>
        private string statusSelected = "All";
        protected override void OnInitialized()
        {
            base.OnInitialized();
        }

        /// <summary>
        /// Passing null makes GetStatusFilter fall back to statusSelected. The reload button and
        /// the month selector both use this overload, so they keep the current status.
        /// </summary>
        private async Task ReloadAsync()
        {
            await ReloadAsync(null);
            
        }

        /// <summary>
        /// The three filter fields are assigned before the child's ReloadAsync so that the child
        /// reloads with the new values. StateHasChanged then re-renders this toolbar.
        /// </summary>
        private async Task ReloadAsync(string status)
        {
            dailyProductionOperationReportDataList.Filter.Status = GetStatusFilter(status);
            dailyProductionOperationReportDataList.Filter.Search = search;
            dailyProductionOperationReportDataList.Filter.DateRange = dateRange;
            await dailyProductionOperationReportDataList.ReloadAsync(null);
            StateHasChanged();
        }

        /// <summary>
        /// Examples: null with statusSelected "Pending" returns "Pending"; "All" returns null;
        /// "Rejected" returns "Rejected". Any other string passes through unchanged.
        /// </summary>
        private string? GetStatusFilter(string status = null)
        {
            if (status == null)
            {
                status = statusSelected;
            }

            if (status != All)
            {
                return status;
            }

            return null;
        }

        /// <summary>
        /// The selection is stored before reloading, so the label and highlight show the new status
        /// on the following render.
        /// </summary>
        private Task OnMenuItemSelectAsync(string status)
        {
            statusSelected = status;
            return ReloadAsync(status);
        }

        /// <summary>
        /// The render tree is built by hand, so each sequence number must stay a fixed constant per
        /// call site for Blazor's diffing. Every OpenElement or OpenComponent needs a matching
        /// Close in the same nesting order.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "section");
            builder.AddAttribute(1, "class", "flex-1 flex flex-col h-[calc(100vh-var(--top-header-height))] overflow-hidden bg-base-300");

            builder.OpenElement(2, "header");
            builder.AddAttribute(3, "class", "bg-base-100 min-h-[var(--content-header-height)] h-[var(--content-header-height)] leading-[var(--content-header-height)]  border-b-1 border-base-300 rounded-b-lg");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "h-full px-1 md:px-4");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "h-full flex flex-wrap items-center gap-x-1 justify-end md:justify-between");
            builder.AddMarkupContent(8, "<span class=\"hidden md:block mr-auto text-base font-semibold text-base-content\">Daily Production Operation Report</span>");

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "flex flex-wrap items-center gap-x-0");

            builder.OpenElement(11, "button");
            builder.AddAttribute(12, "class", "btn btn-ghost btn-sm");
            // The lambda ignores the MouseEventArgs and calls the parameterless overload, which
            // keeps the current status.
            builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ReloadAsync()));
            builder.AddMarkupContent(14, "<svg xmlns=\"http://www.w3.org/2000/svg\" class=\"h-5 w-5 text-base-content\" fill=\"none\" viewBox=\"0 0 24 24\" stroke=\"currentColor\"><path stroke-linecap=\"round\" stroke-linejoin=\"round\" stroke-width=\"2\" d=\"M4 4v5h.582m15.356 2A8.001 8.001 0 004.582 9m0 0H9m11 11v-5h-.581m0 0a8.003 8.003 0 01-15.357-2m15.357 2H15\"></path></svg>");
            builder.AddMarkupContent(15, "<span class=\"hidden text-base-content lg:block\">Reload</span>");
            builder.CloseElement();

            builder.OpenComponent<MonthSelector>(16);
            // The reload reads the dateRange field. It sees the new range only if MonthSelector
            // raises DateRangeChanged before OnChanged.
            builder.AddComponentParameter(17, "OnChanged", EventCallback.Factory.Create<DateTime?>(this, () => ReloadAsync()));
            builder.AddComponentParameter(18, "DateRange", dateRange);
            // Only the field is assigned here, with no reload. The reload comes from OnChanged.
            builder.AddComponentParameter(19, "DateRangeChanged", EventCallback.Factory.Create<DateRange>(this, value => { dateRange = value; }));
            builder.CloseComponent();

            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "flex dropdown dropdown-end");
            builder.OpenElement(22, "label");
            builder.AddAttribute(23, "tabindex", "0");
            builder.AddAttribute(24, "class", "btn btn-outline btn-sm border-base-300");
            builder.AddMarkupContent(25, "<svg xmlns=\"http://www.w3.org/2000/svg\" class=\"h-4 w-4 text-base-content\" fill=\"none\" viewBox=\"0 0 24 24\" stroke=\"currentColor\"><path stroke-linecap=\"round\" stroke-linejoin=\"round\" stroke-width=\"2\" d=\"M3 4a1 1 0 011-1h16a1 1 0 011 1v2.586a1 1 0 01-.293.707l-6.414 6.414a1 1 0 00-.293.707V17l-4 4v-6.586a1 1 0 00-.293-.707L3.293 7.293A1 1 0 013 6.586V4z\"></path></svg>");
            builder.OpenElement(26, "span");
            builder.AddAttribute(27, "class", "max-w-[80px] truncate text-base-content text-sm md:max-w-none");
            builder.AddContent(28, statusSelected);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(29, "ul");
            builder.AddAttribute(30, "tabindex", "0");
            builder.AddAttribute(31, "class", "dropdown-content menu z-[1] w-52 rounded-box bg-base-100 p-2 shadow text-base-content font-normal text-sm");

            builder.OpenElement(32, "li");
            // Each menu item gets the highlight class when its literal equals statusSelected.
            // Selection and highlighting therefore depend on these literals matching the strings
            // passed to OnMenuItemSelectAsync.
            builder.AddAttribute(33, "class", statusSelected == All ? "bg-base-300" : string.Empty);
            builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnMenuItemSelectAsync(All)));
            builder.AddMarkupContent(35, "<a>All</a>");
            builder.CloseElement();

            builder.OpenElement(36, "li");
            builder.AddAttribute(37, "class", statusSelected == "Approved" ? "bg-base-300" : string.Empty);
            builder.AddAttribute(38, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnMenuItemSelectAsync("Approved")));
            builder.AddMarkupContent(39, "<a>Approved</a>");
            builder.CloseElement();

            builder.OpenElement(40, "li");
            builder.AddAttribute(41, "class", statusSelected == "Pending" ? "bg-base-300" : string.Empty);
            builder.AddAttribute(42, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnMenuItemSelectAsync("Pending")));
            builder.AddMarkupContent(43, "<a>Pending</a>");
            builder.CloseElement();

            builder.OpenElement(44, "li");
            builder.AddAttribute(45, "class", statusSelected == "Rejected" ? "bg-base-300" : string.Empty);
            builder.AddAttribute(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnMenuItemSelectAsync("Rejected")));
            builder.AddMarkupContent(47, "<a>Rejected</a>");
            builder.CloseElement();

            // These six closes end, in order, the ul, the dropdown div, the control group div, the
            // flex row div, the padding div and the header.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(48, "main");
            builder.AddAttribute(49, "class", "flex-1 overflow-x-hidden overflow-y-auto");
            builder.OpenComponent<DailyProductionOperationReportDataList>(50);
            builder.AddComponentParameter(51, "ReportDate", ReportDate);
            // Captures the child instance into the field that the reload methods use.
            builder.AddComponentReferenceCapture(52, value => dailyProductionOperationReportDataList = (DailyProductionOperationReportDataList)value);
            builder.CloseComponent();
            builder.CloseElement();

            // Closes the outer section opened at the start of the tree.
            builder.CloseElement();
        }
    }
}
