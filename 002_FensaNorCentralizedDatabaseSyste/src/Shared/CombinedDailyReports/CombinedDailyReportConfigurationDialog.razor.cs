/*
 * Loads the global configuration through the scoped mediator, lets the user edit the combined
 * daily report cutoff value in a Radzen template form, and saves it with an upsert command.
 * OnInitializedAsync fills the shared configuration field, and BuildRenderTree draws nothing until
 * that field is set. The numeric input writes straight into that same object, so SubmitAsync sends
 * whatever the user has typed. Save and cancel paths close the dialog with true or false, showing
 * a notification on each outcome except cancel.
 */
#pragma warning disable 1591

namespace FensaNor.CentralizedDatabaseSystem.Shared.CombinedDailyReports
{
    using System;
    using System.Threading.Tasks;
    using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Configurations;
    using FensaNor.CentralizedDatabaseSystem.Domain.CombinedDailyReports.Commands;
    using FensaNor.CentralizedDatabaseSystem.Domain.CombinedDailyReports.Queries;
    using FensaNor.CentralizedDatabaseSystem.Domain.Mediators;
    using FensaNor.CentralizedDatabaseSystem.Domain.Results;
    using FensaNor.CentralizedDatabaseSystem.Notifications;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Forms;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;
    using Radzen;
    using Radzen.Blazor;
    using Action = System.Action;

    public class CombinedDailyReportConfigurationDialog : ComponentBase
    {
        /// <summary>
        /// Dialog service dependency
        /// </summary>
        [Inject]
        private DialogService DialogService { get; set; } = default!;

        /// <summary>
        /// Mediator dependency
        /// </summary>
        [Inject]
        private IScopedMediator Mediator { get; set; } = default!;

        /// <summary>
        /// Shows error and success notifications for both loading and saving.
        /// </summary>
        [Inject]
        private BrinotroNotificationService BrinotroNotificationService { get; set; } = default!;

        /// <summary>
        /// Assigned in OnInitializedAsync. If the query fails or throws before assignment, it stays
        /// null, and BuildRenderTree renders nothing until it is assigned.
        /// </summary>
        private Configuration configuration = default!;

        /// <summary>
        /// On initialized async
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            try
            {
                // The query carries no parameters; the result's Failure flag decides which path
                // runs.
                GlobalConfigurationsQuery request = new();
                Result<Configuration> result = await Mediator.SendAsync(request);

                // On failure the field is never assigned, so the dialog stays empty apart from the
                // error notification.
                if (result.Failure)
                {
                    BrinotroNotificationService.NotifyError(result.Message, "Error");
                    return;
                }

                // A successful result may still carry no data, so the null-forgiving value is
                // checked right after.
                configuration = result.Data!;

                if (configuration is null)
                {
                    // When no global configuration comes back, a new Global one starts with cutoff
                    // 14, and saving sends this new object.
                    configuration = new()
                    {
                        ConfigurationType = ConfigurationType.Global,
                        Settings = new()
                        {
                            CombinedDailyReportCutoffTime = 14
                        }
                    };
                }
            }
            catch (Exception exception)
            {
                // An exception here leaves the field null as well, so no form is drawn.
                BrinotroNotificationService.NotifyError(exception.Message, "Error");
            }
        }

        protected async Task SubmitAsync()
        {
            try
            {
                // Uses the field rather than the form's callback argument; both are the same
                // object passed as the form's Data.
                GlobalConfigurationUpsertCommand request = new()
                {
                    Configuration = configuration
                };

                Result<Configuration> result = await Mediator.SendAsync(request);

                if (result.Failure)
                {
                    BrinotroNotificationService.NotifyError(result.Message, "Error");
                    // A failed save still closes the dialog, so the caller receives false and the
                    // edited values are not shown again.
                    DialogService.Close(false);
                    return;
                }

                BrinotroNotificationService.NotifySuccess("Completed", "Action completed successfully");
                // True tells the dialog's opener that the save went through.
                DialogService.Close(true);

            }
            catch (Exception exception)
            {
                BrinotroNotificationService.NotifyError(exception.Message, "Error");
                DialogService.Close(false);
            }
        }

        /// <summary>
        /// Closes with false without sending any command; the second button is wired to it.
        /// </summary>
        private void Cancel()
        {
            DialogService.Close(false);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Guard for the load paths that leave the field unassigned.
            if (configuration is null)
            {
                return;
            }

            // Sequence numbers are fixed literals so Blazor's diff can match frames between
            // renders; they must not be computed or reused within one builder.
            builder.OpenComponent<RadzenTemplateForm<Configuration>>(0);
            builder.AddAttribute(1, "Data", configuration);
            builder.AddAttribute(2, "Submit", EventCallback.Factory.Create<Configuration>(this, SubmitAsync));
            builder.AddAttribute(3, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
            {
                formBuilder.OpenElement(4, "div");
                formBuilder.AddAttribute(5, "class", "row justify-content-center py-4");

                formBuilder.OpenElement(6, "div");
                formBuilder.AddAttribute(7, "class", "col");

                formBuilder.OpenElement(8, "div");
                formBuilder.AddAttribute(9, "class", "row py-2");

                formBuilder.OpenElement(10, "div");
                formBuilder.AddAttribute(11, "class", "col-4 align-items-center d-flex");
                formBuilder.OpenComponent<RadzenLabel>(12);
                formBuilder.AddAttribute(13, "class", "dialogTextSize");
                formBuilder.AddAttribute(14, "Text", "Offset In Hours");
                formBuilder.CloseComponent();
                formBuilder.CloseElement();

                formBuilder.OpenElement(15, "div");
                formBuilder.AddAttribute(16, "class", "col-8");
                // Nullable int: clearing the box sets the cutoff to null, typing 9 sets it to 9.
                formBuilder.OpenComponent<RadzenNumeric<int?>>(17);
                formBuilder.AddAttribute(18, "Name", "OffsetHours");
                formBuilder.AddAttribute(19, "class", "w-100");
                formBuilder.AddAttribute(20, "Placeholder", "Enter Offset Hours...");
                formBuilder.AddAttribute(21, "Value", configuration.Settings.CombinedDailyReportCutoffTime);
                formBuilder.AddAttribute(22, "ValueChanged", EventCallback.Factory.Create<int?>(this, value => configuration.Settings.CombinedDailyReportCutoffTime = value));
                // ValueExpression identifies the bound property to the form's EditContext for
                // field-level validation.
                formBuilder.AddAttribute(23, "ValueExpression", (System.Linq.Expressions.Expression<Func<int?>>)(() => configuration.Settings.CombinedDailyReportCutoffTime));
                formBuilder.CloseComponent();
                formBuilder.CloseElement();

                // Closes the "row py-2" and "col" divs; the outer row from sequence 4 stays open
                // so the button bar sits inside it.
                formBuilder.CloseElement();
                formBuilder.CloseElement();

                formBuilder.OpenElement(24, "div");
                formBuilder.AddAttribute(25, "class", "col-md-12 d-flex align-items-end justify-content-center mt-4");

                formBuilder.OpenComponent<AntDesign.Button>(26);
                // Submit type makes this button submit the enclosing form, which raises the Submit
                // callback and so SubmitAsync.
                formBuilder.AddAttribute(27, "HtmlType", "submit");
                formBuilder.AddAttribute(28, "Type", "primary");
                formBuilder.AddAttribute(29, "Size", "large");
                formBuilder.AddAttribute(30, "ChildContent", (RenderFragment)(buttonBuilder =>
                {
                    buttonBuilder.OpenComponent<AntDesign.Icon>(31);
                    buttonBuilder.AddAttribute(32, "Type", "save");
                    buttonBuilder.AddAttribute(33, "Theme", "outline");
                    buttonBuilder.AddAttribute(34, "Class", "anticon-big");
                    buttonBuilder.CloseComponent();
                    // Raw markup is inserted as is, not escaped.
                    buttonBuilder.AddMarkupContent(35, "<span style=\"font-size: 18px; margin-left: 10px;\">Save</span>");
                }));
                formBuilder.CloseComponent();

                formBuilder.OpenComponent<AntDesign.Button>(36);
                formBuilder.AddAttribute(37, "Style", "display: inline-block; margin-left: 10px;");
                formBuilder.AddAttribute(38, "Size", "large");
                // Action resolves to System.Action through the using alias; wrapping Cancel
                // selects the parameterless callback overload so the mouse event arguments are
                // ignored.
                formBuilder.AddAttribute(39, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action(Cancel)));
                formBuilder.AddAttribute(40, "ChildContent", (RenderFragment)(buttonBuilder =>
                {
                    buttonBuilder.OpenComponent<AntDesign.Icon>(41);
                    buttonBuilder.AddAttribute(42, "Type", "close-circle");
                    buttonBuilder.AddAttribute(43, "Theme", "outline");
                    buttonBuilder.AddAttribute(44, "Class", "anticon-big");
                    buttonBuilder.CloseComponent();
                    buttonBuilder.AddMarkupContent(45, "<span style=\"font-size: 18px; margin-left: 10px;\">Cancel</span>");
                }));
                formBuilder.CloseComponent();

                formBuilder.CloseElement();
                // Closes the outer row div opened at sequence 4.
                formBuilder.CloseElement();
            }));
            // Closes the template form opened at sequence 0.
            builder.CloseComponent();
        }
    }
}
