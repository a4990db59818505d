/*
 * Shows a modal prompt that asks the user to confirm an action and to enter a remark before doing
 * so. The text area writes each edit into ApprovalRemark through a ValueChanged callback. The Yes
 * and No buttons go to ConfirmClicked and CancelClicked. Both handlers end the dialog through the
 * injected DialogService. The opener gets a tuple of true and the remark on confirm, or the plain
 * value false on cancel, so it must handle both result shapes.
 */
namespace FensaNor.CentralizedDatabaseSystem.Shared
{
    using global::Microsoft.AspNetCore.Components;
    using global::Microsoft.AspNetCore.Components.Rendering;
    using global::Microsoft.AspNetCore.Components.Web;
    using FensaNor.CentralizedDatabaseSystem.Notifications;
    using Radzen;
    using System.Linq.Dynamic.Core;
    using System.Linq.Expressions;
    using System;
    using Brinotro.Core.Domain.Extensions;
    using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
    using Microsoft.Extensions.DependencyInjection;
    using Brinotro.Core.Domain.Services;
    using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
    using Models;
    using Radzen.Blazor;

    /// <summary>
    /// Besides opening as a dialog, the route lets the component render as a standalone page inside
    /// MainLayout, where ConfirmationText keeps its default.
    /// </summary>
    [Route("/GenericApprovalConfirmationDialog")]
    [Layout(typeof(MainLayout))]
    public class GenericApprovalConfirmationDialog : ComponentBase
    {
        /// <summary>
        /// Shown as the heading label; the opener can pass it as a dialog parameter, otherwise the
        /// default question appears.
        /// </summary>
        [Parameter]
        public string ConfirmationText { get; set; } = "Are you sure?";
        [Inject] DialogService DialogService { get; set; }
        [Inject] BrinotroNotificationService BrinotroNotificationService { get; set; }
        /// <summary>
        /// Holds the remark typed so far; it starts null, so a text area the user never touched
        /// counts as empty when Yes is clicked.
        /// </summary>
        private string ApprovalRemark { get; set; }

        /// <summary>
        /// Checks the remark first and only then closes the dialog, with a (bool, string) tuple as
        /// its result.
        /// </summary>
        private void ConfirmClicked()
        {
            // Null, empty and whitespace-only remarks such as "   " are all rejected here; the
            // dialog stays open so the user can type a remark and click Yes again.
            if (string.IsNullOrWhiteSpace(ApprovalRemark))
            {
                BrinotroNotificationService.NotifyWarning("Remark is required.");
                return;
            }

            // Return both Confirmed and Remark back to parent
            DialogService.Close((true, ApprovalRemark));
        }

        /// <summary>
        /// Closes with a bare false rather than a tuple, so no remark is returned on this path.
        /// </summary>
        private void CancelClicked()
        {
            DialogService.Close(false);
        }

        /// <summary>
        /// Builds the layout by hand in Bootstrap rows and columns: the page title, the
        /// confirmation label, the remarks area and the two buttons. Blazor's diffing needs each
        /// sequence number to stay fixed for its call site.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(2, "Confirmation Dialog")));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\n\n");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "row");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "col");

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "row");
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "col-md-12 align-items-center justify-content-center d-flex");
            builder.OpenComponent<RadzenLabel>(12);
            builder.AddComponentParameter(13, "class", "dialogTextSize title");
            builder.AddComponentParameter(14, "Text", ConfirmationText);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(15, "\n        <br>\n        \n        ");

            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "row justify-content-center");
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "col-md-12");
            builder.OpenComponent<RadzenLabel>(20);
            builder.AddComponentParameter(21, "class", "dialogTextSize");
            builder.AddComponentParameter(22, "Text", "Remarks");
            builder.CloseComponent();
            builder.AddMarkupContent(23, "\n                ");
            builder.OpenComponent<RadzenTextArea>(24);
            builder.AddComponentParameter(25, "Style", "width: 100%; height: 80px; margin-top: 8px;");
            builder.AddComponentParameter(26, "Placeholder", "Enter remarks here...");
            builder.AddComponentParameter(27, "Value", ApprovalRemark);
            // Two-way binding: each change from the text area is stored back in ApprovalRemark,
            // which is passed in again as Value on the next render.
            builder.AddComponentParameter(28, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ApprovalRemark = value));
            // ValueExpression tells the Radzen input which property it is bound to, the same thing
            // an @bind directive would supply.
            builder.AddComponentParameter(29, "ValueExpression", (Expression<Func<string>>)(() => ApprovalRemark));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(30, "\n        <br>\n        ");

            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "row justify-content-center");
            builder.OpenElement(33, "div");
            builder.AddAttribute(34, "class", "col-md-12 d-flex align-items-end justify-content-center");
            builder.AddAttribute(35, "style", "margin-top: 16px;");
            builder.OpenComponent<RadzenButton>(36);
            builder.AddComponentParameter(37, "ButtonStyle", ButtonStyle.Warning);
            builder.AddComponentParameter(38, "Icon", "warning_amber");
            builder.AddComponentParameter(39, "Text", "Yes");
            // Yes runs the remark check before anything closes; No, below, closes at once without
            // needing a remark.
            builder.AddComponentParameter(40, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, ConfirmClicked));
            builder.CloseComponent();
            builder.AddMarkupContent(41, "\n                ");
            builder.OpenComponent<RadzenButton>(42);
            builder.AddComponentParameter(43, "ButtonStyle", ButtonStyle.Light);
            builder.AddComponentParameter(44, "Icon", "cancel");
            builder.AddComponentParameter(45, "Style", "display: inline-block; margin-left: 10px;");
            builder.AddComponentParameter(46, "Text", "No");
            builder.AddComponentParameter(47, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, CancelClicked));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

    }

}
