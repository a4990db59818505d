/*
 * Drives the daily production operations report pages end to end through bUnit against the shared
 * gateway fixture. Each test seeds reports, recipients or users straight into the gateway's
 * in-memory store, renders the App at a route, and clicks through cards, dialogs and grids. It
 * then reads the stored entities back by Id to check status, completions and recipients. Reports
 * come from the Report helper, which fills every writable property still null with a value of its
 * type, so approval finds no field missing unless a test clears one. Generated files and uploaded
 * templates are checked over the gateway's HTTP client, mails through MailsAsync, and downloads
 * through the recorded JS interop calls.
 */
using System.Net.Http.Json;
using Bunit;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyProductionOperationsReports;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using ReportODataService.Brinotro.Service.Report.Domain.Reports;
using UserODataService.Brinotro.Service.User.Domain.Users;

namespace FensaNor.CentralizedDatabaseSystem.Tests;

[Collection(nameof(GatewayCollection))]
public class DailyProductionOperationReportTests(GatewayFixture gateway) : ProgramContext(gateway)
{
    /// <summary>
    /// Key of the gateway store's service that holds reports and recipient lists.
    /// </summary>
    private const string Service = "CentralizedDatabaseSystem";

    [Fact]
    public void MonthListsItsReports_OneIsApprovedAndAnotherRejected()
    {
        // Two reports in one month and a third in the month before, so the month filter must drop
        // one card.
        var approved = Report(new DateTime(2026, 3, 10));
        var rejected = Report(new DateTime(2026, 3, 11));
        // Report has already added this object, and the store keeps the same reference, so the
        // remark set now is what the page reads.
        rejected.Remark = "Flaring figure to be checked";
        Report(new DateTime(2026, 2, 10));
        var app = Open("/Operation/DailyProductionOperationReport");

        // WaitForAssertion retries the lookup until the picker has rendered its month buttons.
        app.WaitForAssertion(() => app.FindAll(".month-year-picker button").Single(x => x.TextContent == "Mar").Click(), TimeSpan.FromSeconds(10));
        // The later day is listed first, so card 0 is the one to reject and card 1 the one to
        // approve.
        app.WaitForAssertion(() => Assert.Equal([$"Report Date: {rejected.Date:d}", $"Report Date: {approved.Date:d}"],
            app.FindAll(".card span.font-semibold").Select(x => x.TextContent)), TimeSpan.FromSeconds(10));

        // Approving card 1 is done before card 0 is rejected; the later index assumes the order
        // shown just above.
        Confirm(app, card => card.QuerySelectorAll("button").First(x => x.TextContent.Contains("Approve")), 1);
        // Stored re-reads by Id, because an update can replace the object in the store, leaving
        // the local reference stale.
        app.WaitForAssertion(() => Assert.Equal(DailyProductionOperationsReportStatus.Approved, Stored(approved).Status), TimeSpan.FromSeconds(10));
        Confirm(app, card => card.QuerySelectorAll("button").First(x => x.TextContent.Contains("Reject")), 0);
        app.WaitForAssertion(() => Assert.Equal(DailyProductionOperationsReportStatus.Rejected, Stored(rejected).Status), TimeSpan.FromSeconds(10));

        // Rejecting keeps the remark that was already on the report.
        Assert.Equal("Flaring figure to be checked", Stored(rejected).Remark);
        // User was cleared by Report, so the approval itself wrote the signed-in user's address
        // here.
        Assert.Equal("standin.user@example.com", Stored(approved).User);
        // The completion's file name starts with the report date as two-digit year, month and day.
        Assert.Equal("260310_SK10 Daily Production Operations Report.pdf", Stored(approved).LastReportCompletion.FileName);
    }

    [Fact]
    public void OpenedDayReportIsFilledInAndApprovedInItsView()
    {
        // With one required field empty, the first approval must be refused.
        var report = Report(new DateTime(2026, 4, 10));
        report.NextLiftingDateRange = null;
        var app = Open("/Operation/DailyProductionOperationReport/2026-04-10");
        // The route's date opens the day's report in a dialog, whose title gives the date spelled
        // out.
        app.WaitForAssertion(() => Assert.Contains("10 April 2026", app.Find(".rz-dialog .cdr-title").TextContent), TimeSpan.FromSeconds(10));

        ClickApprove(app);
        app.WaitForAssertion(() => Assert.Contains("Please complete all the required fields.", app.Markup));
        // The value cell beside the field's label opens its editor when its first child is
        // clicked.
        app.WaitForAssertion(() => app.FindAll("td").First(x => x.TextContent == "Next Lifting Date Range").NextElementSibling!.FirstElementChild!.Click());
        app.WaitForAssertion(() => app.Find(".rz-dialog input.rz-textbox").Change("17-20 Apr 2026"));
        // The edit is saved on change, before any approval.
        app.WaitForAssertion(() => Assert.Equal("17-20 Apr 2026", Stored(report).NextLiftingDateRange), TimeSpan.FromSeconds(10));

        // With the field filled in, approval now asks for confirmation.
        ClickApprove(app);
        app.WaitForAssertion(() => app.FindAll(".rz-dialog button").Single(x => x.TextContent.Contains("Yes")).Click(), TimeSpan.FromSeconds(10));
        app.WaitForAssertion(() => Assert.Equal(DailyProductionOperationsReportStatus.Approved, Stored(report).Status), TimeSpan.FromSeconds(10));
        // CompletedBy holds the user's display name, while User held the address.
        Assert.Equal("Stand-in User", Stored(report).LastReportCompletion.CompletedBy);

        // Opened again, the approved report shows the green Approved badge, is not approved twice
        // and exports its file.
        var navigation = Services.GetRequiredService<NavigationManager>();
        // Leaving the page and coming back makes it load the approved report afresh from the
        // store.
        navigation.NavigateTo("/");
        navigation.NavigateTo("/Operation/DailyProductionOperationReport/2026-04-10");
        app.WaitForAssertion(() => Assert.Contains("10 April 2026", app.Find(".rz-dialog .cdr-title").TextContent), TimeSpan.FromSeconds(10));
        Assert.Equal("Approved", app.Find(".rz-dialog .cdr-title .badge-success").TextContent);
        // A second approval is refused with a message, and no completion is added.
        ClickApprove(app);
        app.WaitForAssertion(() => Assert.Contains("The report has already approved.", app.Markup));
        Assert.Single(Stored(report).ReportCompletions);
        // The menu opens on hover; AntDesign places it through JS, which here answers a position.
        // A menu set visible shows at its trigger's next render, so the trigger renders again.
        JSInterop.Setup<AntDesign.Core.JsInterop.Modules.Components.OverlayPosition>(_ => true).SetResult(new());
        // The dropdown component is opened from code, since hovering cannot be simulated here.
        var menu = app.WaitForComponent<AntDesign.DropdownButton>(TimeSpan.FromSeconds(10));
        menu.InvokeAsync(() => menu.Instance.SetVisible(true));
        menu.Render();
        // Export downloads the report file; this test makes no other download, so Single holds.
        app.WaitForAssertion(() => app.FindAll(".ant-dropdown-menu-item").Single(x => x.TextContent.Contains("Export")).Click(), TimeSpan.FromSeconds(10));
        app.WaitForAssertion(() => Assert.Equal("260410_SK10 Daily Production Operations Report.pdf", JSInterop.Invocations["downloadFileFromStream"].Single().Arguments[0]), TimeSpan.FromSeconds(10));
    }

    [Fact]
    public void DayReportApprovedInItsViewIsMailedToEachRecipient()
    {
        // The new user has a default Id, which the store replaces with a new one.
        Gateway.Store.Add("User", new User { Name = "Dora Recipient", Email = "dora.recipient@example.com", Status = UserStatus.Active });
        // StoredRecipients returns the stored object itself, so adding addresses to it changes the
        // list the gateway serves.
        var recipients = StoredRecipients();
        recipients.RecipientEmails.Add("standin.user@example.com");
        recipients.RecipientEmails.Add("dora.recipient@example.com");
        var report = Report(new DateTime(2026, 6, 15));
        var app = Open("/Operation/DailyProductionOperationReport/2026-06-15");
        app.WaitForAssertion(() => Assert.Contains("15 June 2026", app.Find(".rz-dialog .cdr-title").TextContent), TimeSpan.FromSeconds(10));

        try
        {
            // Approving in the day's view sends the report mail to every recipient.
            ClickApprove(app);
            app.WaitForAssertion(() => app.FindAll(".rz-dialog button").Single(x => x.TextContent.Contains("Yes")).Click(), TimeSpan.FromSeconds(10));
            app.WaitForAssertion(() => Assert.Equal(DailyProductionOperationsReportStatus.Approved, Stored(report).Status), TimeSpan.FromSeconds(10));
            // Mails are matched by the report's file prefix in their parameters and sorted, so the
            // order they were sent in does not matter.
            app.WaitForAssertion(() => Assert.Equal(["dora.recipient@example.com", "standin.user@example.com"],
                Gateway.MailsAsync().Result
                    .Where(x => x.GetProperty("requestParameterKeyValuePair").GetString()?.Contains("260615_SK10") == true)
                    .Select(x => x.GetProperty("receipient").GetString()).Order()), TimeSpan.FromSeconds(10));
        }
        finally
        {
            // The other tests of this gateway mail the stand-in user only.
            recipients.RecipientEmails.Remove("dora.recipient@example.com");
        }
    }

    [Fact]
    public async Task ApprovedReportFileIsDownloadedAndMailedToTheRecipients()
    {
        var recipients = StoredRecipients();
        // This test's only recipient is the signed-in user, so every mail for its file goes to
        // that address.
        recipients.RecipientEmails.Add("standin.user@example.com");
        var report = Report(new DateTime(2026, 5, 12));
        var app = Open("/Operation/DailyProductionOperationReport");
        app.WaitForAssertion(() => app.FindAll(".month-year-picker button").Single(x => x.TextContent == "May").Click(), TimeSpan.FromSeconds(10));
        // Only the seeded report falls in May, so its card is index 0.
        app.WaitForAssertion(() => Assert.Single(app.FindAll(".card")), TimeSpan.FromSeconds(10));
        Confirm(app, card => card.QuerySelectorAll("button").First(x => x.TextContent.Contains("Approve")), 0);
        // The completion appears once approval has generated the report file.
        app.WaitForAssertion(() => Assert.NotNull(Stored(report).LastReportCompletion), TimeSpan.FromSeconds(10));
        var fileName = "260512_SK10 Daily Production Operations Report.pdf";

        // Download uses the card's completion file, so this is the one download recorded.
        app.WaitForAssertion(() => app.FindAll(".action-button").Single(x => x.TextContent == "Download").Click());
        app.WaitForAssertion(() => Assert.Equal(fileName, JSInterop.Invocations["downloadFileFromStream"].Single().Arguments[0]), TimeSpan.FromSeconds(10));
        // Email resends the approved file from the card after a confirmation.
        Confirm(app, card => card.QuerySelectorAll(".action-button").Single(x => x.TextContent == "Email"), 0);

        using var http = Gateway.SignedInClient();
        // The completion points at the file the report API stored in the workspace.
        var id = Stored(report).LastReportCompletion.ReportReferenceId;
        // The report endpoint records a receipt under the same id as the file it wrote.
        Assert.Contains(Gateway.Store.All<ReportReceipt>("Report"), x => x.Id == id);
        // The file begins with the report name, the action and the template file name posted with
        // the generate call.
        Assert.StartsWith("DailyProductionOperationsReport Generate\ntemplate: DPORTemplate.xlsx", await http.GetStringAsync($"workspace/api/WorkspaceFile/{id}"));
        app.WaitForAssertion(() =>
        {
            var mails = Gateway.MailsAsync().Result
                .Where(x => x.GetProperty("requestParameterKeyValuePair").GetString()?.Contains(fileName) == true).ToList();
            // One sent on approval, one sent from the card.
            Assert.Equal(2, mails.Count);
            Assert.All(mails, x => Assert.Equal("standin.user@example.com", x.GetProperty("receipient").GetString()));
        }, TimeSpan.FromSeconds(10));
    }

    [Fact]
    public async Task RecipientIsAddedEditedAndRemoved()
    {
        var app = Open("/Operation/DailyProductionOperationReportRecipientList");
        IEnumerable<string> Stored() => Gateway.Store.All<DailyProductionOperationsReportRecipient>(Service).First().RecipientEmails;

        // The grid's rows (or its empty row) are there once the stored addresses are read.
        app.WaitForAssertion(() => Assert.NotEmpty(app.FindAll("tbody tr")), TimeSpan.FromSeconds(10));
        // Add Recipient opens an editable row with an address drop-down.
        app.FindAll("button").Single(x => x.TextContent.Contains("Add Recipient")).Click();
        // The address drop-down counts every user, not only the page it asked for, so it scrolls on to the rest.
        Gateway.Store.Add("User", new User { Name = "Page Two", Email = "page.two@example.com", Status = UserStatus.Active });
        var addresses = app.WaitForComponent<Radzen.Blazor.RadzenDropDown<string>>(TimeSpan.FromSeconds(10));
        // Asking for one row at a time while two or more users exist shows that Count reports all
        // users, not only the page loaded.
        await app.InvokeAsync(() => addresses.Instance.LoadData.InvokeAsync(new Radzen.LoadDataArgs { Skip = 0, Top = 1 }));
        Assert.True(addresses.Instance.Count > 1);
        // Save picks the address in the new row and presses its check button.
        await Save(app, "new.recipient@example.com");
        app.WaitForAssertion(() => Assert.Contains("new.recipient@example.com", Stored()), TimeSpan.FromSeconds(10));

        app.WaitForAssertion(() => RowButton(app, "new.recipient@example.com", "edit").Click());
        // Editing replaces the address rather than adding a second one.
        await Save(app, "changed.recipient@example.com");
        app.WaitForAssertion(() => Assert.Contains("changed.recipient@example.com", Stored()), TimeSpan.FromSeconds(10));
        Assert.DoesNotContain("new.recipient@example.com", Stored());

        // The delete button is found by its icon text in the row holding the address.
        app.WaitForAssertion(() => RowButton(app, "changed.recipient@example.com", "delete").Click());
        app.WaitForAssertion(() => Assert.DoesNotContain("changed.recipient@example.com", Stored()), TimeSpan.FromSeconds(10));
    }

    [Fact]
    public async Task TemplateIsUploadedListedAndDownloaded()
    {
        var app = Open("/Operation/DailyProductionOperationReportReportTemplate");

        var input = app.WaitForComponent<InputFile>(TimeSpan.FromSeconds(10));
        // The upload waits for the confirmation, so it is not awaited before OK is clicked.
        var upload = app.InvokeAsync(() => input.Instance.OnChange.InvokeAsync(new InputFileChangeEventArgs([new TextFile("my template.xlsx", "DPOR template")])));
        // The confirmation is an AntDesign modal; the upload goes on only after OK.
        app.WaitForAssertion(() => app.FindAll(".ant-modal button").Single(x => x.TextContent.Contains("OK")).Click(), TimeSpan.FromSeconds(10));
        await upload;
        app.WaitForAssertion(() => Assert.Contains("Template uploaded.", app.Markup), TimeSpan.FromSeconds(10));

        using var http = Gateway.SignedInClient();
        // The upload was named differently, yet the workspace holds it under the fixed template
        // name in the Templates workspace.
        var id = await http.GetFromJsonAsync<Guid>("workspace/api/WorkspaceFile/Id?workspaceName=Templates&fileName=DPORTemplate.xlsx");
        Assert.Equal("DPOR template", await http.GetStringAsync($"workspace/api/WorkspaceFile/{id}"));
        // The page's download button fetches that same stored template.
        app.Find("#downloadBtn").Click();
        app.WaitForAssertion(() => Assert.Equal("DPORTemplate.xlsx", JSInterop.Invocations["downloadFileFromStream"].Single().Arguments[0]), TimeSpan.FromSeconds(10));
    }

    [Fact]
    public async Task OnlyAnApprovedReportIsMailed_ARevisionOnlyByHand()
    {
        var service = Services.GetRequiredService<Domain.DailyProductionOperationReports.IDailyProductionOperationReportService>();

        // A report that is only completed cannot be mailed and throws, even with true as the
        // second argument.
        await Assert.ThrowsAsync<InvalidOperationException>(() => service.SendDPOREmailAsync(new DailyProductionOperationsReport { Status = DailyProductionOperationsReportStatus.Completed }, true));
        // No file is read for a revision sent automatically, so none is needed here.
        Assert.False(await service.SendDPOREmailAsync(new DailyProductionOperationsReport { Status = DailyProductionOperationsReportStatus.Approved, Revision = 1 }));
    }

    /// <summary>Picks the address in the row being edited and saves the row.</summary>
    private static async Task Save(IRenderedComponent<App> app, string email)
    {
        // Only one address drop-down is rendered while a row is being edited.
        var dropDown = app.WaitForComponent<Radzen.Blazor.RadzenDropDown<string>>(TimeSpan.FromSeconds(10));
        // The value is set through ValueChanged on the renderer's dispatcher, as the component
        // would set it itself.
        await app.InvokeAsync(() => dropDown.Instance.ValueChanged.InvokeAsync(email));
        // The save button shows the check icon as its text.
        app.WaitForAssertion(() => app.FindAll("button").Single(x => x.TextContent.Trim() == "check").Click());
    }

    private static AngleSharp.Dom.IElement RowButton(IRenderedComponent<App> app, string email, string icon)
        => app.FindAll("tr").Single(x => x.TextContent.Contains(email)).QuerySelectorAll("button").Single(x => x.TextContent.Trim() == icon);

    /// <summary>
    /// Approve is taken from the day dialog's action bar, not from a card.
    /// </summary>
    private static void ClickApprove(IRenderedComponent<App> app)
        => app.WaitForAssertion(() => app.FindAll(".cdr-action-buttons button").First(x => x.TextContent.Contains("Approve")).Click());

    /// <summary>
    /// Navigating before rendering makes the router start at the requested page.
    /// </summary>
    private IRenderedComponent<App> Open(string page)
    {
        Services.GetRequiredService<NavigationManager>().NavigateTo(page);
        return Render<App>();
    }

    /// <summary>Clicks the button of the card at <paramref name="index"/>, then Yes in the confirmation.</summary>
    private static void Confirm(IRenderedComponent<App> app, Func<AngleSharp.Dom.IElement, AngleSharp.Dom.IElement> button, int index)
    {
        // The card list may re-render, so the card is looked up again on each retry.
        app.WaitForAssertion(() => button(app.FindAll(".card")[index]).Click());
        app.WaitForAssertion(() => app.FindAll(".rz-dialog button").Single(x => x.TextContent.Contains("Yes")).Click(), TimeSpan.FromSeconds(10));
    }

    /// <summary>The recipient list the gateway holds, stored first when there is none.</summary>
    private DailyProductionOperationsReportRecipient StoredRecipients()
    {
        // Returns the first stored recipient list, so every test in this class shares one list.
        var recipients = Gateway.Store.All<DailyProductionOperationsReportRecipient>(Service).FirstOrDefault();
        if (recipients == null)
        {
            // The new list is added to the store and returned as the same object, so later changes
            // by callers reach the store.
            Gateway.Store.Add(Service, recipients = new DailyProductionOperationsReportRecipient());
        }
        return recipients;
    }

    /// <summary>
    /// Single fails if the report was removed or stored twice under one Id.
    /// </summary>
    private DailyProductionOperationsReport Stored(DailyProductionOperationsReport report)
        => Gateway.Store.All<DailyProductionOperationsReport>(Service).Single(x => x.Id == report.Id);

    /// <summary>A pending report as the backend makes it, every figure filled in, stored in the gateway.</summary>
    private DailyProductionOperationsReport Report(DateTime date)
    {
        // EndDate is the day after, so the report spans one day.
        var report = new DailyProductionOperationsReport { Date = date, StartDate = date, EndDate = date.AddDays(1), LastUpdatedDateTime = date };
        // Only writable properties still null are filled; the dates set above keep their values.
        foreach (var property in typeof(DailyProductionOperationsReport).GetProperties().Where(p => p.CanWrite && p.GetValue(report) == null))
        {
            // Nullable decimals become 1.5, nullable ints 2, strings "Normal" and DateTimeOffsets
            // the report date; any other type stays null.
            object value = property.PropertyType switch
            {
                var type when type == typeof(string) => "Normal",
                var type when type == typeof(decimal?) => 1.5m,
                var type when type == typeof(int?) => 2,
                var type when type == typeof(DateTimeOffset?) => (DateTimeOffset)date,
                _ => null,
            };
            if (value != null)
            {
                property.SetValue(report, value);
            }
        }
        // These five are cleared because the page or user action writes them, and the tests check
        // what they become.
        report.Remark = report.Extras = report.User = report.UserDepartment = report.UserPosition = null;
        // The report's default Id is replaced by the store, and the object is kept as is, so later
        // lookups by report.Id work.
        Gateway.Store.Add(Service, report);
        return report;
    }

    /// <summary>
    /// Gives the InputFile handler a file that reads the given text as UTF-8 bytes.
    /// </summary>
    private sealed class TextFile(string name, string text) : IBrowserFile
    {
        public string Name => name;
        public DateTimeOffset LastModified => DateTimeOffset.Now;
        /// <summary>
        /// Size counts characters, which matches the byte count for the plain text these tests
        /// upload.
        /// </summary>
        public long Size => text.Length;
        public string ContentType => "application/octet-stream";
        public Stream OpenReadStream(long maxAllowedSize = 512000, CancellationToken cancellationToken = default) => new MemoryStream(System.Text.Encoding.UTF8.GetBytes(text));
    }
}
