/*
 * Edits a nullable TimeSpan as two numeric fields, one for hours and one for minutes, supporting
 * two-way binding through Value and ValueChanged. Each field binds to a private property that is
 * derived from Value on read. On write, that property rebuilds Value from the new part plus the
 * current other part and raises ValueChanged. Hours shows total hours, so days are folded in: 1
 * day 2:30 is shown as 26 and 30. Seconds are dropped on any edit, and a null Value is shown as
 * 00:00.
 */
using System;
using System.Linq.Expressions;
using AntDesign;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.CompilerServices;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Commons;

public class TimeSpanEditor : ComponentBase
{
    /// <summary>
    /// The default is zero, but a parent can still pass null, which the getters treat as 0.
    /// </summary>
    [Parameter]
    public TimeSpan? Value { get; set; } = TimeSpan.Zero;

    [Parameter]
    public bool Disabled { get; set; } = false;

    [Parameter]
    public EventCallback<TimeSpan?> ValueChanged { get; set; }

    private int Hours
    {
        get
        {
            if (Value.HasValue)
                return (int)Value.Value.TotalHours;
            return 0;
        }
        set
        {
            // For example, with Value 2:45:10, setting the hours to 5 gives 5h + 45min = 5:45:00,
            // and the 10 seconds are lost.
            Value = TimeSpan.FromHours(value) + TimeSpan.FromMinutes(Minutes);
            // Raising ValueChanged tells the parent of the new value so that a bound property
            // there updates.
            ValueChanged.InvokeAsync(Value);
        }
    }

    private int Minutes
    {
        get
        {
            if (Value.HasValue)
                return Value.Value.Minutes;
            return 0;
        }
        set
        {
            // The setter itself accepts any number: 90 minutes with 2 hours gives 3:30. The field
            // below restricts the input to 0..59.
            Value = TimeSpan.FromHours(Hours) + TimeSpan.FromMinutes(value);
            ValueChanged.InvokeAsync(Value);
        }
    }
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Space>(0);
        __builder.AddAttribute(1, "ChildContent", (RenderFragment)((__builder2) =>
        {
            __builder2.OpenComponent<SpaceItem>(2);
            __builder2.AddAttribute(3, "ChildContent", (RenderFragment)((__builder3) =>
            {
                __builder3.OpenComponent<RadzenNumeric<int>>(4);
                // Hours has a lower bound of 0 but no upper bound, so durations of 24 hours or
                // more are entered directly as hours.
                __builder3.AddComponentParameter(5, "Min", (decimal?)0m);
                __builder3.AddComponentParameter(6, "Disabled", Disabled);
                __builder3.AddComponentParameter(7, "Format", "00");
                __builder3.AddComponentParameter(8, "Value", Hours);
                __builder3.AddComponentParameter(9, "ValueChanged", EventCallback.Factory.Create<int>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => Hours = __value, Hours)));
                __builder3.AddComponentParameter(10, "ValueExpression", (Expression<Func<int>>)(() => Hours));
                __builder3.CloseComponent();
            }));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(11, "\n    ");
            __builder2.OpenComponent<SpaceItem>(12);
            __builder2.AddAttribute(13, "ChildContent", (RenderFragment)((__builder3) =>
            {
                __builder3.OpenComponent<RadzenNumeric<int>>(14);
                __builder3.AddComponentParameter(15, "Min", (decimal?)0m);
                __builder3.AddComponentParameter(16, "Max", (decimal?)59m);
                __builder3.AddComponentParameter(17, "Disabled", Disabled);
                __builder3.AddComponentParameter(18, "Format", "00");
                __builder3.AddComponentParameter(19, "Value", Minutes);
                __builder3.AddComponentParameter(20, "ValueChanged", EventCallback.Factory.Create<int>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => Minutes = __value, Minutes)));
                __builder3.AddComponentParameter(21, "ValueExpression", (Expression<Func<int>>)(() => Minutes));
                __builder3.CloseComponent();
            }));
            __builder2.CloseComponent();
        }));
        __builder.CloseComponent();
    }
}
