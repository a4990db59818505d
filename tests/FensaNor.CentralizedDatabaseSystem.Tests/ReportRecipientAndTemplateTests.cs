/*
 * Drives the report recipient and template pages through the router against the shared in-process
 * gateway. Each test seeds records in the gateway store, renders the app at a page address and
 * works the page through its buttons and drop-downs. It then checks the stored records, or the
 * workspace file for templates. Drop-down choices are made by invoking the component's
 * ValueChanged callback instead of opening its popup. Most waits retry for up to ten seconds
 * because the pages load and save asynchronously.
 */
using System.Text;
using Bunit;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyHIPFiscalMeteringReports;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyProductionOperationsReports;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Recipients;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Tests;

/// <summary>
/// Shares the gateway fixture with the other classes of this collection, and xUnit runs no two
/// tests of one collection in parallel; the store keeps records from earlier tests.
/// </summary>
[Collection(nameof(GatewayCollection))]
public class ReportRecipientAndTemplateTests(GatewayFixture gateway) : ProgramContext(gateway)
{
    [Fact]
    public async Task RecipientChangedInTheCombinedDailyReportListIsSaved()
    {
        // One combined daily report recipient record holding one address; the edit below must
        // replace that address, not add to it.
        var recipient = new Recipient { RecipientType = RecipientType.CDRReport, RecipientEmails = ["old.recipient@example.com"] };
        Gateway.Store.Add("CentralizedDatabaseSystem", recipient);
        var app = Open("/Operation/CombinedDailyReportRecipientList");

        // Single demands exactly one edit button, that is one listed address; the lookup is
        // retried until the grid has loaded.
        app.WaitForAssertion(() => app.FindAll("button").Single(button => button.TextContent.Trim() == "edit").Click(), TimeSpan.FromSeconds(10));
        app.WaitForAssertion(() => app.FindComponent<RadzenDropDown<string>>(), TimeSpan.FromSeconds(10));
        var dropDown = app.FindComponent<RadzenDropDown<string>>();
        // Sets the choice through the drop-down's ValueChanged callback on the renderer's
        // dispatcher, as picking an item would.
        await dropDown.InvokeAsync(() => dropDown.Instance.ValueChanged.InvokeAsync("standin.user@example.com"));
        // The check button saves the row being edited.
        app.FindAll("button").Single(button => button.TextContent.Trim() == "check").Click();

        // The stored record is re-read on each retry until its list holds only the new address.
        app.WaitForAssertion(() => Assert.Equal(["standin.user@example.com"],
            Gateway.Store.All<Recipient>("CentralizedDatabaseSystem").Single(x => x.Id == recipient.Id).RecipientEmails), TimeSpan.FromSeconds(10));
    }

    [Fact]
    public async Task HIPFiscalReportRecipientsAreChangedAndRemoved()
    {
        // One record holding two addresses, each shown as its own row with edit and delete
        // buttons.
        var recipients = new DailyHIPFiscalMeteringReportNotificationRecipient { RecipientEmails = ["first@example.com", "second@example.com"] };
        Gateway.Store.Add("CentralizedDatabaseSystem", recipients);
        var app = Open("/operation/HIPFiscalReportRecipientList");

        // First edits the row of the first address, so the first entry of the list is the one
        // replaced.
        app.WaitForAssertion(() => app.FindAll("button").First(button => button.TextContent.Trim() == "edit").Click(), TimeSpan.FromSeconds(10));
        var dropDown = app.FindComponent<RadzenDropDown<string>>();
        await dropDown.InvokeAsync(() => dropDown.Instance.ValueChanged.InvokeAsync("standin.user@example.com"));
        app.FindAll("button").Single(button => button.TextContent.Trim() == "check").Click();
        // Replacing keeps the order: the new address takes the first slot and the second one
        // stays.
        app.WaitForAssertion(() => Assert.Equal(["standin.user@example.com", "second@example.com"], Stored().RecipientEmails), TimeSpan.FromSeconds(10));

        // Last deletes the row of the remaining original address, which leaves one entry.
        app.FindAll("button").Last(button => button.TextContent.Trim() == "delete").Click();
        app.WaitForAssertion(() => Assert.Equal(["standin.user@example.com"], Stored().RecipientEmails), TimeSpan.FromSeconds(10));

        // Re-reads the record from the store on every call, so each assertion sees the latest
        // save.
        DailyHIPFiscalMeteringReportNotificationRecipient Stored() =>
            Gateway.Store.All<DailyHIPFiscalMeteringReportNotificationRecipient>("CentralizedDatabaseSystem").Single(x => x.Id == recipients.Id);
    }

    [Theory]
    [InlineData("/Operation/DailyProductionOperationReportRecipientList", typeof(DailyProductionOperationsReportRecipient))]
    [InlineData("/Operation/CombinedDailyReportRecipientList", typeof(Recipient))]
    [InlineData("/operation/HIPFiscalReportRecipientList", typeof(DailyHIPFiscalMeteringReportNotificationRecipient))]
    public async Task RecipientEditedThenAnotherAddedAreBothKeptAsEntered(string page, Type recipientType)
    {
        var app = Open(page);
        // Waits until the table shows at least one row before anything is added.
        app.WaitForAssertion(() => Assert.NotEmpty(app.FindAll("tbody tr")), TimeSpan.FromSeconds(10));
        await AddRecipient(app, "entered.first@example.com");
        // Edits the row just added, found by its address, and not any row stored earlier.
        app.WaitForAssertion(() => app.FindAll("tr").Single(x => x.TextContent.Contains("entered.first@example.com"))
            .QuerySelectorAll("button").First(x => x.TextContent.Trim() == "edit").Click(), TimeSpan.FromSeconds(10));
        await PickAndSave(app, "edited.first@example.com");
        // A second add after the edit; both must be kept, the edited address before the added one.
        await AddRecipient(app, "added.second@example.com");

        var stored = Gateway.Store.List("CentralizedDatabaseSystem", recipientType);
        // RecipientEmails is read by reflection because the record type differs per case; any
        // stored record whose last two addresses are the edited and the added one, in that order,
        // passes, so addresses already in a record do not matter.
        app.WaitForAssertion(() => Assert.Contains(stored.Snapshot(), x => ((IEnumerable<string>)recipientType.GetProperty("RecipientEmails")!.GetValue(x)!)
            .TakeLast(2).SequenceEqual(["edited.first@example.com", "added.second@example.com"])), TimeSpan.FromSeconds(10));
        // The other tests of these lists store their own record, which the page reads only when it is the first.
        foreach (var x in stored.Snapshot())
        {
            // Removes each record of this type by its Id, also read by reflection.
            stored.Remove(recipientType.GetProperty("Id")!.GetValue(x)!);
        }
    }

    private static async Task AddRecipient(IRenderedComponent<App> app, string email)
    {
        // Only an enabled Add Recipient button matches, so the click waits until the page allows a
        // new row.
        app.WaitForAssertion(() => app.FindAll("button:not([disabled])").Single(x => x.TextContent.Contains("Add Recipient")).Click(), TimeSpan.FromSeconds(10));
        await PickAndSave(app, email);
    }

    private static async Task PickAndSave(IRenderedComponent<App> app, string email)
    {
        // Waits for the drop-down of the row opened for editing.
        var dropDown = app.WaitForComponent<RadzenDropDown<string>>(TimeSpan.FromSeconds(10));
        await app.InvokeAsync(() => dropDown.Instance.ValueChanged.InvokeAsync(email));
        // Retried because Single throws until exactly one check button is shown.
        app.WaitForAssertion(() => app.FindAll("button").Single(x => x.TextContent.Trim() == "check").Click(), TimeSpan.FromSeconds(10));
    }

    [Theory]
    [InlineData("/Operation/CombinedDailyReportReportTemplate", "CombinedDailyReportTemplate.xlsx")]
    [InlineData("/Operation/AcceptedWellTestSummaryTemplate", "AcceptedWellTestSummaryTemplate.xlsx")]
    public async Task UploadedTemplateIsDownloadedBack(string page, string fileName)
    {
        var app = Open(page);
        // Waits for the file input to render.
        app.WaitForAssertion(() => app.FindComponent<InputFile>());

        // The upload waits for the confirmation, which is answered below.
        var uploaded = Task.Run(() => app.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromText($"template of {page}", "picked.xlsx")));
        // Answers the confirmation with its OK button while the upload task is still waiting on
        // it.
        app.WaitForAssertion(() => app.FindAll(".ant-btn-primary").Single(button => button.TextContent.Contains("OK")).Click(), TimeSpan.FromSeconds(10));
        // Awaited only after the confirmation, which the upload needs in order to finish.
        await uploaded;
        app.WaitForAssertion(() => Assert.Contains("Template uploaded.", app.Markup), TimeSpan.FromSeconds(10));

        app.Find("#downloadBtn").Click();
        // The download passes the template's fixed file name, not the picked file's name, as the
        // first argument of the downloadFileFromStream call.
        app.WaitForAssertion(() => Assert.Equal(fileName, JSInterop.VerifyInvoke("downloadFileFromStream").Arguments[0]), TimeSpan.FromSeconds(10));
        // Reads the stored template back from the workspace's Templates folder by that name and
        // compares its text with what was uploaded.
        var workspace = Services.GetRequiredService<Domain.Workspaces.IWorkspaceService>();
        using var file = await workspace.DownloadAsync(await workspace.GetIdAsync("Templates", fileName));
        Assert.Equal($"template of {page}", await new StreamReader(file.Stream, Encoding.UTF8).ReadToEndAsync());
    }

    private IRenderedComponent<App> Open(string page)
    {
        // Set before rendering so the router shows this page first.
        Services.GetRequiredService<NavigationManager>().NavigateTo(page);
        return Render<App>();
    }
}
