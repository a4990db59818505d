/*
 * Renders a dropdown month picker as a Blazor component built directly in BuildRenderTree: a
 * trigger label showing the chosen month, a year header with previous and next buttons, a grid of
 * twelve month buttons and an optional Clear button. Every pick goes through
 * OnMonthFilterChangedAsync, which sets Value to the first of the month and fills DateRange with
 * that month's first and last day. It then raises ValueChanged, DateRangeChanged and OnChanged in
 * that order. yearSelected and monthSelected hold the year and month shown in the picker between
 * renders, and clearing resets only Value and DateRange.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Filters;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Threading.Tasks;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Commons;

public class MonthSelector : ComponentBase
{
    private const string CalendarIcon = "<svg xmlns=\"http://www.w3.org/2000/svg\" class=\"h-4 w-4 text-base-content\" fill=\"none\" viewBox=\"0 0 24 24\" stroke=\"currentColor\"><path stroke-linecap=\"round\" stroke-linejoin=\"round\" stroke-width=\"2\" d=\"M8 7V3m8 4V3m-9 8h10M5 21h14a2 2 0 002-2V7a2 2 0 00-2-2H5a2 2 0 00-2 2v12a2 2 0 002 2z\"></path></svg>";
    private const string PreviousIcon = "<svg xmlns=\"http://www.w3.org/2000/svg\" class=\"h-4 w-4 text-base-content\" fill=\"none\" viewBox=\"0 0 24 24\" stroke=\"currentColor\"><path stroke-linecap=\"round\" stroke-linejoin=\"round\" stroke-width=\"2\" d=\"M15 19l-7-7 7-7\"></path></svg>";
    private const string NextIcon = "<svg xmlns=\"http://www.w3.org/2000/svg\" class=\"h-4 w-4 text-base-content\" fill=\"none\" viewBox=\"0 0 24 24\" stroke=\"currentColor\"><path stroke-linecap=\"round\" stroke-linejoin=\"round\" stroke-width=\"2\" d=\"M9 5l7 7-7 7\"></path></svg>";

    private static readonly string[] MonthNames =
    {
        "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec"
    };

    [Parameter] public DateTime? Value { get; set; }
    [Parameter] public DateRange DateRange { get; set; } = new();
    [Parameter] public EventCallback<DateTime?> ValueChanged { get; set; }
    [Parameter] public EventCallback<DateRange> DateRangeChanged { get; set; }
    [Parameter] public EventCallback<DateTime?> OnChanged { get; set; }
    [Parameter] public bool Disabled { get; set; }
    [Parameter] public bool AllowClear { get; set; } = true;
    [Parameter] public string Position { get; set; } = "end";

    /// <summary>
    /// These start at the current year and month rather than at Value's, so a Value passed in with
    /// AllowClear true leaves the header on the current year until a month is picked.
    /// </summary>
    private int? yearSelected = DateTime.Now.Year;
    private int? monthSelected = DateTime.Now.Month;

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        // A picker that cannot be cleared selects a month at once when it starts without a Value
        // or range start: the month of whichever is given, else the current month, so it always
        // opens with a month chosen.
        if (!AllowClear)
            if (Value is null || DateRange.Start is null)
            {
                var initial = Value ?? DateRange.Start ?? DateTime.Now.ToLocalTime();
                await OnMonthFilterChangedAsync(initial.Year, initial.Month);
            }
    }

    /// <summary>
    /// Sets the picker state and the bound values from one year and month. End is the month's last
    /// day: for 2024 and 2, Start is 1 Feb 2024, AddMonths(1) gives 1 Mar and AddDays(-1) gives 29
    /// Feb 2024. Start and End are written into the existing DateRange object rather than a new
    /// one, so any holder of that object sees the new dates.
    /// </summary>
    private void UpdateValues(int year, int month)
    {
        yearSelected = year;
        monthSelected = month;
        Value = new DateTime(year, month, 1);
            DateRange.Start = new DateTime(year, month, 1);
            DateRange.End = DateRange.Start.Value.AddMonths(1).AddDays(-1);
        
    }

    /// <summary>
    /// UpdateValues must run first so all three callbacks carry the new month; the two Changed
    /// callbacks serve two-way binding, and a callback the parent did not set does nothing when
    /// invoked.
    /// </summary>
    private async Task OnMonthFilterChangedAsync(int year, int month)
    {
        UpdateValues(year, month);
        await ValueChanged.InvokeAsync(Value);
        await DateRangeChanged.InvokeAsync(DateRange);
        await OnChanged.InvokeAsync(Value);
    }

    private async Task OnMonthChangedAsync(int month)
    {
        monthSelected = month;
        await OnMonthFilterChangedAsync(yearSelected.Value, monthSelected.Value);
    }

    /// <summary>
    /// Stepping the year commits a selection at once: with March 2024 chosen, the previous-year
    /// button selects March 2023 and sets the range to 1 to 31 March 2023.
    /// </summary>
    private async Task OnYearChangedAsync(int offset)
    {
        yearSelected = yearSelected + offset;
        await OnMonthFilterChangedAsync(yearSelected.Value, monthSelected.Value);
    }

    /// <summary>
    /// yearSelected and monthSelected keep their last values, so the header still shows the last
    /// year and a later year step reselects that month.
    /// </summary>
    private async Task OnMonthFilterClearedAsync()
    {
        Value = null;
        DateRange.Start = null;
        DateRange.End = null;

        await ValueChanged.InvokeAsync(Value);
        await DateRangeChanged.InvokeAsync(DateRange);
        await OnChanged.InvokeAsync(Value);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // Position becomes a class suffix, so the default "end" gives "dropdown-end".
        builder.AddAttribute(1, "class", "flex dropdown dropdown-" + Position);

        builder.OpenElement(2, "label");
        builder.AddAttribute(3, "tabindex", "-1");
        // Disabled is expressed only through classes on the trigger label that turn off its
        // pointer events and dim it.
        builder.AddAttribute(4, "class", "btn btn-outline bg-base-100 btn-sm border-base-300 " + (Disabled ? "pointer-events-none opacity-50" : string.Empty));
        builder.AddMarkupContent(5, CalendarIcon);
        if (Value.HasValue)
        {
            builder.OpenElement(6, "span");
            builder.AddAttribute(7, "id", "selected-date");
            builder.AddAttribute(8, "class", "max-w-[100px] truncate font-semibold text-base-content text-sm md:max-w-none");
            // Shows, for example, "Mar 2024" for 15 Mar 2024, with the month name taken from the
            // current culture.
            builder.AddContent(9, Value.Value.ToString("MMM yyyy"));
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.AddMarkupContent(10, "\n\n    ");

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "tabindex", "0");
        builder.AddAttribute(13, "class", "dropdown-content z-[1] w-64 rounded-box bg-base-100 p-2 shadow");
        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "month-year-picker");

        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "mb-1 flex items-center justify-between");
        builder.OpenElement(18, "button");
        builder.AddAttribute(19, "id", "prev-year");
        builder.AddAttribute(20, "class", "btn btn-ghost btn-sm");
        builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (MouseEventArgs args) => OnYearChangedAsync(-1)));
        builder.AddMarkupContent(22, PreviousIcon);
        builder.CloseElement();
        builder.AddMarkupContent(23, "\n                ");
        builder.OpenElement(24, "span");
        builder.AddAttribute(25, "id", "current-year");
        builder.AddAttribute(26, "class", "font-semibold text-base-content");
        builder.AddContent(27, (object)yearSelected);
        builder.CloseElement();
        builder.AddMarkupContent(28, "\n                ");
        builder.OpenElement(29, "button");
        builder.AddAttribute(30, "id", "next-year");
        builder.AddAttribute(31, "class", "btn btn-ghost btn-sm");
        builder.AddAttribute(32, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (MouseEventArgs args) => OnYearChangedAsync(1)));
        builder.AddMarkupContent(33, NextIcon);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(34, "\n            ");

        builder.OpenElement(35, "div");
        builder.AddAttribute(36, "class", "grid grid-cols-3 gap-1");
        for (var month = 1; month <= 12; month++)
        {
            // The copy gives each click handler its own month; capturing the loop variable itself
            // would give every button the value 13 once the loop ends.
            var current = month;
            builder.OpenElement(37, "button");
            // The highlight compares only Value's month, so with Value in March 2024 the Mar
            // button stays highlighted while another year is shown in the header.
            builder.AddAttribute(38, "class", "btn text-base-content " + (Value?.Month == current ? "bg-gradient-to-r from-gray-200 to-gray-300" : "btn-ghost") + " btn-sm");
            builder.AddAttribute(39, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(() => OnMonthChangedAsync(current))));
            builder.AddContent(40, MonthNames[current - 1]);
            builder.CloseElement();
            builder.AddMarkupContent(41, "\n                ");
        }
        builder.OpenElement(97, "button");
        builder.AddAttribute(98, "class", "btn bg-gradient-to-r from-yellow-400 to-yellow-300 btn-sm btn-wide col-span-3");
        builder.AddAttribute(99, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(OnMonthFilterClearedAsync)));
        // Blazor omits a boolean attribute whose value is false, so the Clear button shows only
        // when AllowClear is true.
        builder.AddAttribute(100, "hidden", !AllowClear);
        builder.AddContent(101, "Clear");
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
