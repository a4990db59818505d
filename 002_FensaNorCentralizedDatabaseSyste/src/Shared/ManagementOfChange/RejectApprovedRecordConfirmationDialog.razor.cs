/*
 * A Blazor dialog that asks the user to confirm rejecting an approved record, requires a remark,
 * and, when IsExtension is set, offers a choice of how to revert. BuildRenderTree lays out the
 * prompt, a remarks text area bound to RejectRemark, an optional radio group bound to Option, and
 * Yes/No buttons. Yes closes the dialog through DialogService with a (true, remark, option) tuple,
 * and No closes it with a plain false. The caller therefore gets one of two result shapes.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Radzen;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.ManagementOfChange;

public class RejectApprovedRecordConfirmationDialog : ComponentBase
{
    [Inject]
    private DialogService DialogService { get; set; }

    [Inject]
    private global::FensaNor.CentralizedDatabaseSystem.Notifications.BrinotroNotificationService BrinotroNotificationService { get; set; }

    /// <summary>
    /// Shown as the heading label at the top of the dialog.
    /// </summary>
    [Parameter]
    public string ConfirmationText { get; set; } = "Are you sure?";

    /// <summary>
    /// Only decides whether the radio group is rendered. When false, Option stays 0 and is still
    /// returned on confirm.
    /// </summary>
    [Parameter]
    public bool IsExtension { get; set; }

    /// <summary>
    /// Filled only through the text area's ValueChanged callback, so it stays null until the user
    /// types.
    /// </summary>
    private string RejectRemark { get; set; }


    /// <summary>
    /// 0 means "Revert to initial state" and 1 means "Revert to extension", matching the radio
    /// values in BuildRenderTree.
    /// </summary>
    private int Option { get; set; }

    private void ConfirmClicked()
    {
        // A null, empty or whitespace-only remark leaves the dialog open after the warning, so the
        // user can correct it without losing the chosen option.
        if (string.IsNullOrWhiteSpace(RejectRemark))
        {
            BrinotroNotificationService.NotifyWarning("Remark is required.");
            return;
        }

        // For example, typing "Wrong data" and picking "Revert to extension" closes with (true,
        // "Wrong data", 1). The tuple is a different type from the cancel result, so the caller
        // must check the type before unpacking.
        DialogService.Close((true, RejectRemark, Option));
    }

    private void CancelClicked()
    {
        // Closes with a bare bool rather than a tuple, so any caller that casts straight to the
        // tuple type fails on cancel.
        DialogService.Close(false);
    }

    /// <summary>
    /// Sequence numbers are fixed literals so the renderer can match nodes across renders when
    /// diffing. The IsExtension block uses its own numbers (29–47), so showing or hiding it does
    /// not shift the numbers of the buttons after it.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Confirmation Dialog")));
        builder.CloseComponent();

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "row");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "col");

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "row");
        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "col-md-12 align-items-center justify-content-center d-flex");
        builder.OpenComponent<RadzenLabel>(11);
        builder.AddComponentParameter(12, "class", "dialogTextSize title");
        builder.AddComponentParameter(13, "Text", ConfirmationText);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(14, "<br>");

        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "row justify-content-center");
        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "col-md-12");
        builder.OpenComponent<RadzenLabel>(19);
        builder.AddComponentParameter(20, "class", "dialogTextSize");
        builder.AddComponentParameter(21, "Text", "Remarks");
        builder.CloseComponent();
        builder.OpenComponent<RadzenTextArea>(22);
        builder.AddComponentParameter(23, "Style", "width: 100%; height: 80px; margin-top: 8px;");
        builder.AddComponentParameter(24, "Placeholder", "Enter remarks here...");
        // Value, ValueChanged and ValueExpression together form two-way binding. ValueExpression
        // identifies the bound field for any enclosing edit context.
        builder.AddComponentParameter(25, "Value", RejectRemark);
        builder.AddComponentParameter(26, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { RejectRemark = value; }));
        builder.AddComponentParameter(27, "ValueExpression", (Expression<Func<string>>)(() => RejectRemark));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(28, "<br>");

        if (IsExtension)
        {
            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "row justify-content-center");
            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "col-md-12");
            // Typed as int so the selected radio value maps directly onto Option without
            // conversion.
            builder.OpenComponent<AntDesign.RadioGroup<int>>(33);
            builder.AddComponentParameter(34, "Name", "RejectOption");
            builder.AddComponentParameter(35, "Value", Option);
            builder.AddComponentParameter(36, "ValueChanged", EventCallback.Factory.Create<int>(this, value => { Option = value; }));
            builder.AddComponentParameter(37, "ValueExpression", (Expression<Func<int>>)(() => Option));
            builder.AddAttribute(38, "ChildContent", (RenderFragment)(radios =>
            {
                radios.OpenComponent<AntDesign.Radio<int>>(39);
                radios.AddComponentParameter(40, "Value", 0);
                radios.AddAttribute(41, "ChildContent", (RenderFragment)(label => label.AddContent(42, "Revert to initial state")));
                radios.CloseComponent();
                radios.OpenComponent<AntDesign.Radio<int>>(43);
                radios.AddComponentParameter(44, "Value", 1);
                radios.AddAttribute(45, "ChildContent", (RenderFragment)(label => label.AddContent(46, "Revert to extension")));
                radios.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(47, "<br>");
        }

        builder.OpenElement(48, "div");
        builder.AddAttribute(49, "class", "row justify-content-center");
        builder.OpenElement(50, "div");
        builder.AddAttribute(51, "class", "col-md-12 d-flex align-items-end justify-content-center");
        builder.AddAttribute(52, "style", "margin-top: 16px;");
        builder.OpenComponent<RadzenButton>(53);
        builder.AddComponentParameter(54, "ButtonStyle", ButtonStyle.Warning);
        builder.AddComponentParameter(55, "Icon", "warning_amber");
        builder.AddComponentParameter(56, "Text", "Yes");
        // Creating the callback with this as receiver makes the component re-render after the
        // handler runs.
        builder.AddComponentParameter(57, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, ConfirmClicked));
        builder.CloseComponent();
        builder.OpenComponent<RadzenButton>(58);
        builder.AddComponentParameter(59, "ButtonStyle", ButtonStyle.Light);
        builder.AddComponentParameter(60, "Icon", "cancel");
        builder.AddComponentParameter(61, "Style", "display: inline-block; margin-left: 10px;");
        builder.AddComponentParameter(62, "Text", "No");
        builder.AddComponentParameter(63, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, CancelClicked));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        // Closes the outer col and row divs opened at the start of the layout.
        builder.CloseElement();
        builder.CloseElement();
    }
}
