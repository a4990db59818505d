/*
 * Shows a read-only summary of one averaged daily well test inside a dialog and returns the user's
 * yes-or-no choice to whoever opened it. BuildRenderTree wraps a bordered description list in a
 * Radzen template form bound to the AverageRawWellTest parameter, with one item per field and a
 * localized title for each. Numeric readings go through FormatDecimal, the duration goes through
 * the injected helper, and the date is written as-is. Two buttons close the dialog through the
 * injected DialogService: confirm passes true and cancel passes false. The opener learns the
 * choice from that dialog result, not from the form's submit event.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.CommonHelpers;
using FensaNor.CentralizedDatabaseSystem.Shared.ResourceFiles;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Radzen;
using Radzen.Blazor;
using System.Diagnostics.CodeAnalysis;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellTestValidation;
using Microsoft.AspNetCore.Components.Forms;
using AntDesign;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Wells
{
    /// <summary>
    /// The component builds all of its output in code through BuildRenderTree and keeps no state
    /// beyond the injected services and its single parameter.
    /// </summary>
    public class WellTestValidationConfirmationDialog: ComponentBase
    {
        /// <summary>
        /// The averaged test to display must be set before rendering, because every item's content
        /// lambda dereferences it and a null value would throw when the list renders. The lambdas
        /// read it at render time, so a new parameter value shows up on the next render.
        /// </summary>
        [Parameter]
        public DailyRawWellTest AverageRawWellTest { get; set; }
        
        /// <summary>
        /// [NotNull] on these nullable injected properties tells nullable analysis they hold a
        /// value once injection has run. The framework injects them before the first render, so the
        /// render code uses them without null checks.
        /// </summary>
        [Inject]
        [NotNull]
        private DialogService? DialogService { get; set; }

        [Inject]
        [NotNull]
        private ICommonHelper? CommonHelper { get; set; }

        [Inject]
        [NotNull]
        private IStringLocalizer<Resource>? StringLocalizer { get; set; }

        /// <summary>
        /// Formats a reading with exactly four decimal places in the current culture, so 12.5
        /// becomes "12.5000" and 0.123456 rounds to "0.1235". A null reading stays null, and
        /// AddContent then renders an empty item.
        /// </summary>
        private static string? FormatDecimal(decimal? value)
        {
            return value.HasValue ? value.Value.ToString("F4") : null;
        }

        /// <summary>
        /// Builds the whole dialog in one pass. Each sequence number is a fixed literal that is
        /// unique and increasing through the method, because Blazor's diffing matches frames across
        /// renders by these numbers.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<RadzenTemplateForm<DailyRawWellTest>>(0);
            builder.AddComponentParameter(1, "Data", AverageRawWellTest);
            // The submit handler completes at once without doing anything, so form submission has
            // no effect of its own. The confirm button's OnClick is what closes the dialog with
            // true.
            builder.AddComponentParameter(2, "Submit", EventCallback.Factory.Create<DailyRawWellTest>(this, _ => Task.CompletedTask));
            // The form passes its EditContext to this fragment, which ignores it and reads
            // AverageRawWellTest directly.
            builder.AddAttribute(3, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
            {
                formBuilder.OpenComponent<Descriptions>(4);
                formBuilder.AddComponentParameter(5, "Bordered", true);
                formBuilder.AddAttribute(6, "ChildContent", (RenderFragment)(itemsBuilder =>
                {
                    itemsBuilder.OpenComponent<DescriptionsItem>(7);
                    itemsBuilder.AddComponentParameter(8, "Span", 2);
                    // Each title is a resource key looked up through the localizer, and the cast
                    // takes the localized string's text.
                    itemsBuilder.AddComponentParameter(9, "Title", (string)StringLocalizer["Date"]);
                    // The date bypasses FormatDecimal, so its text is whatever AddContent produces
                    // for its type.
                    itemsBuilder.AddAttribute(10, "ChildContent", (RenderFragment)(content => content.AddContent(11, AverageRawWellTest.Date)));
                    itemsBuilder.CloseComponent();
                    itemsBuilder.AddMarkupContent(12, "\n        ");

                    itemsBuilder.OpenComponent<DescriptionsItem>(13);
                    itemsBuilder.AddComponentParameter(14, "Span", 2);
                    itemsBuilder.AddComponentParameter(15, "Title", (string)StringLocalizer["WellName"]);
                    itemsBuilder.AddAttribute(16, "ChildContent", (RenderFragment)(content => content.AddContent(17, AverageRawWellTest.WellName)));
                    itemsBuilder.CloseComponent();
                    itemsBuilder.AddMarkupContent(18, "\n        ");

                    itemsBuilder.OpenComponent<DescriptionsItem>(19);
                    itemsBuilder.AddComponentParameter(20, "Span", 2);
                    itemsBuilder.AddComponentParameter(21, "Title", (string)StringLocalizer["Duration"]);
                    // The duration is passed to the injected helper, and the helper's return value
                    // becomes the item content.
                    itemsBuilder.AddAttribute(22, "ChildContent", (RenderFragment)(content => content.AddContent(23, CommonHelper.FormatTimeOfString(AverageRawWellTest.Duration))));
                    itemsBuilder.CloseComponent();
                    itemsBuilder.AddMarkupContent(24, "\n        ");

                    itemsBuilder.OpenComponent<DescriptionsItem>(25);
                    itemsBuilder.AddComponentParameter(26, "Span", 2);
                    itemsBuilder.AddComponentParameter(27, "Title", (string)StringLocalizer["Choke"]);
                    // From here to the end of the list, every numeric reading goes through
                    // FormatDecimal. Each one therefore shows four decimal places, or nothing when
                    // it is null.
                    itemsBuilder.AddAttribute(28, "ChildContent", (RenderFragment)(content => content.AddContent(29, FormatDecimal(AverageRawWellTest.Choke))));
                    itemsBuilder.CloseComponent();
                    itemsBuilder.AddMarkupContent(30, "\n        ");

                    itemsBuilder.OpenComponent<DescriptionsItem>(31);
                    itemsBuilder.AddComponentParameter(32, "Span", 2);
                    itemsBuilder.AddComponentParameter(33, "Title", (string)StringLocalizer["WHP"]);
                    itemsBuilder.AddAttribute(34, "ChildContent", (RenderFragment)(content => content.AddContent(35, FormatDecimal(AverageRawWellTest.WHP))));
                    itemsBuilder.CloseComponent();
                    itemsBuilder.AddMarkupContent(36, "\n        ");

                    itemsBuilder.OpenComponent<DescriptionsItem>(37);
                    itemsBuilder.AddComponentParameter(38, "Span", 2);
                    itemsBuilder.AddComponentParameter(39, "Title", (string)StringLocalizer["WHT"]);
                    itemsBuilder.AddAttribute(40, "ChildContent", (RenderFragment)(content => content.AddContent(41, FormatDecimal(AverageRawWellTest.WHT))));
                    itemsBuilder.CloseComponent();
                    itemsBuilder.AddMarkupContent(42, "\n        ");

                    itemsBuilder.OpenComponent<DescriptionsItem>(43);
                    itemsBuilder.AddComponentParameter(44, "Span", 2);
                    itemsBuilder.AddComponentParameter(45, "Title", (string)StringLocalizer["GasTestRate"]);
                    itemsBuilder.AddAttribute(46, "ChildContent", (RenderFragment)(content => content.AddContent(47, FormatDecimal(AverageRawWellTest.GasTestRate))));
                    itemsBuilder.CloseComponent();
                    itemsBuilder.AddMarkupContent(48, "\n        ");

                    itemsBuilder.OpenComponent<DescriptionsItem>(49);
                    itemsBuilder.AddComponentParameter(50, "Span", 2);
                    itemsBuilder.AddComponentParameter(51, "Title", (string)StringLocalizer["CondyTestRate"]);
                    itemsBuilder.AddAttribute(52, "ChildContent", (RenderFragment)(content => content.AddContent(53, FormatDecimal(AverageRawWellTest.CondyTestRate))));
                    itemsBuilder.CloseComponent();
                    itemsBuilder.AddMarkupContent(54, "\n        ");

                    itemsBuilder.OpenComponent<DescriptionsItem>(55);
                    itemsBuilder.AddComponentParameter(56, "Span", 2);
                    itemsBuilder.AddComponentParameter(57, "Title", (string)StringLocalizer["ProduceWater"]);
                    itemsBuilder.AddAttribute(58, "ChildContent", (RenderFragment)(content => content.AddContent(59, FormatDecimal(AverageRawWellTest.ProduceWater))));
                    itemsBuilder.CloseComponent();
                    itemsBuilder.AddMarkupContent(60, "\n        ");

                    itemsBuilder.OpenComponent<DescriptionsItem>(61);
                    itemsBuilder.AddComponentParameter(62, "Span", 2);
                    itemsBuilder.AddComponentParameter(63, "Title", (string)StringLocalizer["WCUT"]);
                    // The WCUT title key maps to the WaterCut property, so the key name and
                    // property name differ here.
                    itemsBuilder.AddAttribute(64, "ChildContent", (RenderFragment)(content => content.AddContent(65, FormatDecimal(AverageRawWellTest.WaterCut))));
                    itemsBuilder.CloseComponent();
                    itemsBuilder.AddMarkupContent(66, "\n        ");

                    itemsBuilder.OpenComponent<DescriptionsItem>(67);
                    itemsBuilder.AddComponentParameter(68, "Span", 2);
                    itemsBuilder.AddComponentParameter(69, "Title", (string)StringLocalizer["CGR"]);
                    itemsBuilder.AddAttribute(70, "ChildContent", (RenderFragment)(content => content.AddContent(71, FormatDecimal(AverageRawWellTest.CGR))));
                    itemsBuilder.CloseComponent();
                    itemsBuilder.AddMarkupContent(72, "\n        ");

                    itemsBuilder.OpenComponent<DescriptionsItem>(73);
                    itemsBuilder.AddComponentParameter(74, "Span", 2);
                    itemsBuilder.AddComponentParameter(75, "Title", (string)StringLocalizer["WGR"]);
                    itemsBuilder.AddAttribute(76, "ChildContent", (RenderFragment)(content => content.AddContent(77, FormatDecimal(AverageRawWellTest.WGR))));
                    itemsBuilder.CloseComponent();
                }));
                formBuilder.CloseComponent();
                formBuilder.AddMarkupContent(78, "\n\n    ");

                // Two nested divs center the buttons horizontally below the description list.
                formBuilder.OpenElement(79, "div");
                formBuilder.AddAttribute(80, "class", "row justify-content-center py-4");
                formBuilder.OpenElement(81, "div");
                formBuilder.AddAttribute(82, "class", "col-md-12 d-flex align-items-end justify-content-center");

                formBuilder.OpenComponent<AntDesign.Button>(83);
                // HtmlType submit also fires the form's submit, whose handler does nothing, so the
                // dialog result comes only from the OnClick below.
                formBuilder.AddComponentParameter(84, "HtmlType", "submit");
                formBuilder.AddComponentParameter(85, "Type", "primary");
                formBuilder.AddComponentParameter(86, "Size", "large");
                // Close(true) ends the dialog and hands true back to the code awaiting it, meaning
                // the average values were confirmed.
                formBuilder.AddComponentParameter(87, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DialogService.Close(true)));
                formBuilder.AddAttribute(88, "ChildContent", (RenderFragment)(buttonBuilder =>
                {
                    buttonBuilder.OpenComponent<AntDesign.Icon>(89);
                    buttonBuilder.AddComponentParameter(90, "Type", "save");
                    buttonBuilder.AddComponentParameter(91, "Theme", "outline");
                    buttonBuilder.AddComponentParameter(92, "Class", "anticon-big");
                    buttonBuilder.CloseComponent();
                    buttonBuilder.AddMarkupContent(93, "\n                    ");
                    // The label is raw markup inserted verbatim, with inline styles for its size
                    // and its spacing from the icon.
                    buttonBuilder.AddMarkupContent(94, "<span style=\"font-size: 18px; margin-left: 10px;\">Confirm Average Values</span>");
                }));
                formBuilder.CloseComponent();
                formBuilder.AddMarkupContent(95, "\n            ");

                formBuilder.OpenComponent<AntDesign.Button>(96);
                formBuilder.AddComponentParameter(97, "Style", "display: inline-block; margin-left: 10px;");
                formBuilder.AddComponentParameter(98, "Size", "large");
                // Close(false) reports cancellation. This button has no submit type, so clicking
                // it only closes the dialog.
                formBuilder.AddComponentParameter(99, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DialogService.Close(false)));
                formBuilder.AddAttribute(100, "ChildContent", (RenderFragment)(buttonBuilder =>
                {
                    buttonBuilder.OpenComponent<AntDesign.Icon>(101);
                    buttonBuilder.AddComponentParameter(102, "Type", "close-circle");
                    buttonBuilder.AddComponentParameter(103, "Theme", "outline");
                    buttonBuilder.AddComponentParameter(104, "Class", "anticon-big");
                    buttonBuilder.CloseComponent();
                    buttonBuilder.AddMarkupContent(105, "\n                    ");
                    buttonBuilder.AddMarkupContent(106, "<span style=\"font-size: 18px; margin-left: 10px;\">Cancel</span>");
                }));
                formBuilder.CloseComponent();

                // These two calls close the inner div and then the outer one. They must mirror the
                // two OpenElement calls above in reverse order, or the render tree becomes
                // unbalanced.
                formBuilder.CloseElement();
                formBuilder.CloseElement();
            }));
            // Closes the form opened at the start of the method; everything built in between
            // belongs to its ChildContent fragment.
            builder.CloseComponent();
        }
    }
}
