/*
 * Builds the labelled rows of the code-written dialogs and of the view designer as render-tree
 * helpers. Text, Number, Check and Choice all go through Input, which places one Radzen input
 * inside Row. Row wraps the label and the input in their own region, so the sequence numbers
 * inside restart at zero and the caller's sequence only orders rows among themselves. Edits reach
 * the caller through the set delegate it passes, and Buttons ends a dialog with Save and Cancel.
 */
using System.Linq.Expressions;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Radzen;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Views;

/// <summary>
/// The labelled input rows of the dialogs written in code, the view designer's and the daily
/// records' ("row py-2", label in col-4, input in col-8, as the razor dialogs lay them out). Each
/// row is its own region, so callers may number them freely.
/// </summary>
internal static class DialogFields
{
    public static void Text(RenderTreeBuilder builder, int sequence, string label, string value, Action<string> set, bool disabled)
        => Input<RadzenTextBox, string>(builder, sequence, label, value, set, disabled);

    public static void Number<T>(RenderTreeBuilder builder, int sequence, string label, T value, Action<T> set, bool disabled)
        => Input<RadzenNumeric<T>, T>(builder, sequence, label, value, set, disabled);

    public static void Check(RenderTreeBuilder builder, int sequence, string label, bool value, Action<bool> set, bool disabled)
        => Input<RadzenCheckBox<bool>, bool>(builder, sequence, label, value, set, disabled);

    /// <summary>
    /// Data may be any sequence, such as enum values or a list of objects. AllowClear lets the user
    /// empty the choice. TextProperty names the member shown for each item; when it is null, the
    /// item itself is shown.
    /// </summary>
    public static void Choice<T>(RenderTreeBuilder builder, int sequence, string label, T value, Action<T> set, System.Collections.IEnumerable data, bool disabled, string textProperty = null)
        => Input<RadzenDropDown<T>, T>(builder, sequence, label, value, set, disabled, input =>
        {
            // Numbered from 20 so these follow the sequences 10 to 15 that Input has already used
            // on the same component.
            input.AddComponentParameter(20, "Data", data);
            input.AddComponentParameter(21, "AllowClear", true);
            input.AddComponentParameter(22, "TextProperty", textProperty);
        });

    /// <summary>
    /// Save and Cancel, as the dialogs end.
    /// </summary>
    public static void Buttons(RenderTreeBuilder builder, int sequence, object receiver, Action save, Action cancel, bool viewing)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row justify-content-center py-4");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col-md-12 d-flex align-items-end justify-content-center");
        builder.OpenComponent<RadzenButton>(4);
        builder.AddComponentParameter(5, "Icon", "save");
        builder.AddComponentParameter(6, "Text", "Save");
        builder.AddComponentParameter(7, "Disabled", viewing);
        builder.AddComponentParameter(8, "Click", EventCallback.Factory.Create<MouseEventArgs>(receiver, save));
        builder.CloseComponent();
        builder.OpenComponent<RadzenButton>(9);
        builder.AddComponentParameter(10, "ButtonStyle", ButtonStyle.Secondary);
        builder.AddComponentParameter(11, "Icon", "cancel");
        builder.AddComponentParameter(12, "Style", "display: inline-block; margin-left: 10px;");
        builder.AddComponentParameter(13, "Text", "Cancel");
        builder.AddComponentParameter(14, "Click", EventCallback.Factory.Create<MouseEventArgs>(receiver, cancel));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// A labelled row around any input.
    /// </summary>
    public static void Row(RenderTreeBuilder builder, int sequence, string label, RenderFragment input)
    {
        // The label sits in a col-4 cell centred vertically, and the input fills the col-8 cell.
        // Because input is any fragment, callers can place inputs that Input does not build.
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
    /// The day of a daily record; a saved record (Id above 0) keeps its day.
    /// </summary>
    public static void Day(RenderTreeBuilder builder, int sequence, object receiver, IDaily item, long id, bool viewing)
        => Row(builder, sequence, "Date", input =>
        {
            input.OpenComponent<RadzenDatePicker<DateTime>>(0);
            input.AddComponentParameter(1, "class", "w-100");
            input.AddComponentParameter(2, "DateFormat", "d");
            input.AddComponentParameter(3, "Disabled", id > 0 || viewing);
            input.AddComponentParameter(4, "Value", item.DateUI);
            input.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<DateTime>(receiver, value => item.DateUI = value));
            input.AddComponentParameter(6, "ValueExpression", (Expression<Func<DateTime>>)(() => item.DateUI));
            input.CloseComponent();
        });

    /// <summary>
    /// more runs after the shared parameters and before the component closes, so it can add
    /// parameters with higher sequences.
    /// </summary>
    private static void Input<TInput, T>(RenderTreeBuilder builder, int sequence, string label, T value, Action<T> set, bool disabled, Action<RenderTreeBuilder> more = null)
        where TInput : IComponent
        => Row(builder, sequence, label, input =>
        {
            input.OpenComponent<TInput>(10);
            input.AddComponentParameter(11, "class", "w-100");
            input.AddComponentParameter(12, "Name", label);
            input.AddComponentParameter(13, "Disabled", disabled);
            input.AddComponentParameter(14, "Value", value);
            // The receiver is a bare object rather than a component, so the callback only calls
            // set and asks no component to render again.
            input.AddComponentParameter(15, "ValueChanged", EventCallback.Factory.Create<T>(new object(), set));
            more?.Invoke(input);
            input.CloseComponent();
        });
}
