/*
 * Approves combined daily reports and e-mails them: first through the routed operations page, then
 * by sending the approve command straight to the mediator. FullReport builds a pending report
 * whose Daily sections are filled by reflection, and each test puts one into the gateway store
 * before acting. Results are read back from that store and from the gateway's mails.
 */
using System.Collections;
using Bunit;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CombinedDailyReports;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Configurations;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Recipients;
using Microsoft.AspNetCore.Components;

namespace FensaNor.CentralizedDatabaseSystem.Tests;

[Collection(nameof(GatewayCollection))]
public class CombinedDailyReportTests(GatewayFixture gateway) : ProgramContext(gateway)
{
    [Fact]
    public async Task ReportIsApprovedThenEMailedToTheRecipients()
    {
        // The first of this month, listed at once: the configuration lists reports up to now.
        var report = FullReport(new DateTimeOffset(DateTime.Today.AddDays(1 - DateTime.Today.Day)));
        Gateway.Store.Add("CentralizedDatabaseSystem", report);
        // A global configuration with a cutoff time of 0.
        Gateway.Store.Add("CentralizedDatabaseSystem", new Configuration { ConfigurationType = ConfigurationType.Global, Settings = new Settings { CombinedDailyReportCutoffTime = 0 } });
        // The one recipient for CDR reports; the mail check below looks for this address.
        Gateway.Store.Add("CentralizedDatabaseSystem", new Recipient { RecipientType = RecipientType.CDRReport, RecipientEmails = ["standin.user@example.com"] });
        Services.GetRequiredService<NavigationManager>().NavigateTo("/operation/combineddailyreport");
        var app = Render<App>();

        SelectAllAndClick(app, "#approveBtn");
        app.WaitForAssertion(() => Assert.Contains("Approve successfully.", app.Markup), TimeSpan.FromSeconds(10));
        // The store is read directly rather than through the page.
        var stored = Gateway.Store.All<CombinedDailyReport>("CentralizedDatabaseSystem").Single(x => x.Id == report.Id);
        Assert.Equal(CombinedDailyReportStatus.Approved, stored.Status);
        var approval = Assert.Single(stored.Approvals);
        Assert.Equal(0, approval.Revision);
        Assert.NotEqual(Guid.Empty, stored.LastApproval.ReportReferenceId);
        // DieselNotes does not start with Daily, so FullReport leaves it unset; the single NTR
        // note is expected after the approval.
        Assert.Equal("NTR", stored.DieselNotes.Single().Note);

        SelectAllAndClick(app, "#emailBtn");
        app.WaitForAssertion(() => Assert.Contains("Email sent successfully.", app.Markup), TimeSpan.FromSeconds(10));
        // Mail fields are read by these JSON names, with receipient as spelled.
        Assert.Contains(await Gateway.MailsAsync(), mail => mail.GetProperty("receipient").GetString() == "standin.user@example.com"
            && mail.GetProperty("subject").GetString()!.StartsWith("Combined Daily Report") && mail.GetProperty("attachment").GetString() != null);
    }

    [Fact]
    public async Task ReportWithAnUnfilledSectionIsNotApproved()
    {
        var report = FullReport(new DateTimeOffset(2020, 1, 2, 0, 0, 0, TimeSpan.Zero));
        // Emptying this one list leaves the report without logistics.
        report.DailyLogistics.Clear();
        Gateway.Store.Add("CentralizedDatabaseSystem", report);

        // The command carries only the report's Id and Date, not its sections.
        var result = await Services.GetRequiredService<Domain.Mediators.IScopedMediator>()
            .SendAsync(new Domain.CombinedDailyReports.Commands.CombinedDailyReportApproveCommand { CombinedDailyReport = new CombinedDailyReport { Id = report.Id, Date = report.Date } });

        Assert.True(result.Failure);
        // A failed approval leaves the stored status Pending.
        Assert.Equal(CombinedDailyReportStatus.Pending, Gateway.Store.All<CombinedDailyReport>("CentralizedDatabaseSystem").Single(x => x.Id == report.Id).Status);
    }

    private static void SelectAllAndClick(IRenderedComponent<App> app, string button)
    {
        // The rows come over HTTP, so their checkboxes are awaited. The header checkbox then
        // selects every row before the button acts on them.
        app.WaitForAssertion(() => Assert.NotEmpty(app.FindAll("tbody tr .rz-chkbox")), TimeSpan.FromSeconds(10));
        app.Find("thead .rz-chkbox-box").Click();
        app.Find(button).Click();
    }

    /// <summary>A pending report as the backend makes it: every section there, each with one filled record.</summary>
    private static CombinedDailyReport FullReport(DateTimeOffset date)
    {
        var report = new CombinedDailyReport { Date = date, Status = CombinedDailyReportStatus.Pending, LastUpdatedDateTime = date };
        // Only public properties whose names start with Daily are treated as sections.
        foreach (var property in typeof(CombinedDailyReport).GetProperties().Where(p => p.Name.StartsWith("Daily")))
        {
            // A collection property yields its first generic argument as the record type.
            var type = property.PropertyType.IsGenericType ? property.PropertyType.GetGenericArguments()[0] : property.PropertyType;
            var section = Activator.CreateInstance(type)!;
            // Only writable properties still null after construction are filled.
            foreach (var field in type.GetProperties().Where(p => p.CanWrite && p.GetValue(section) is null))
            {
                // Strings become Filled and nullable value types their underlying type's default
                // (an int? becomes 0); other reference types stay null.
                field.SetValue(section, field.PropertyType == typeof(string) ? "Filled" : Nullable.GetUnderlyingType(field.PropertyType) is { } value ? Activator.CreateInstance(value) : null);
            }
            // Records with a Date property get the report's date; the rest are left alone.
            type.GetProperty("Date")?.SetValue(section, date);
            if (property.PropertyType.IsGenericType)
            {
                // The property's own collection type is created and given the one record.
                var collection = (IList)Activator.CreateInstance(property.PropertyType)!;
                collection.Add(section);
                section = collection;
            }
            property.SetValue(report, section);
        }
        return report;
    }
}
