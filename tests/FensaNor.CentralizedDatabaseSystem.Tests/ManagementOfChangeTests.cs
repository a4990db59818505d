/*
 * Runs management-of-change and operation-instruction records through their pages: each test
 * inserts a record through the unit-generic service, opens its page by Id through the router,
 * clicks through one workflow step or more, then checks the stored record and the mails the
 * gateway has kept. The pages save in the background, so ReadWhenAsync polls the service until a
 * step is reached, and Click retries until its button exists. Between approval stages a test
 * disposes the rendered components and opens the page again, as the next approver would.
 * Designated approvers and SCE elements are set through their own page or dialog and then looked
 * for on a record.
 */
using System.Text.Json;
using Brinotro.Core.Domain.Services;
using Bunit;
using FensaNor.CentralizedDatabaseSystem.Domain.ManagementOfChanges;
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges;
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.OperationInstructions;
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.DefaultApprovers;
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.CloseOuts;
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.SCEElements;
using Brinotro.Core.Domain.Extensions;
using UserODataService.Brinotro.Service.User.Domain.Users;
using Microsoft.AspNetCore.Components;

namespace FensaNor.CentralizedDatabaseSystem.Tests;

/// <summary>Management-of-change records opened by Id, filled, submitted and answered through their pages.</summary>
[Collection(nameof(GatewayCollection))]
public class ManagementOfChangeTests : ProgramContext
{
    /// <summary>
    /// Runs before any test renders, so each TextArea's browser call already has an answer when the
    /// page first shows.
    /// </summary>
    public ManagementOfChangeTests(GatewayFixture gateway) : base(gateway)
    {
        // AntDesign's TextArea measures itself in the browser (an internal answer type): a blank one stands for it.
        var info = typeof(AntDesign.TextArea).GetNestedType("TextAreaInfo", System.Reflection.BindingFlags.NonPublic)!;
        // The answer type is not public, so the generic AnswerBlank is closed over it by
        // reflection and invoked on this instance.
        GetType().GetMethod(nameof(AnswerBlank), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!.MakeGenericMethod(info).Invoke(this, null);
    }

    /// <summary>
    /// The predicate accepts every JS call that returns T; Activator with nonPublic set to true
    /// builds the instance even when its constructor is not public.
    /// </summary>
    private void AnswerBlank<T>() => JSInterop.Setup<T>(_ => true).SetResult((T)Activator.CreateInstance(typeof(T), true)!);

    /// <summary>
    /// CreatedBy on each inserted record; mails to this address carry the outcome of each stage.
    /// </summary>
    private const string Originator = "originator@example.com";

    /// <summary>
    /// Thirty seconds bounds each wait in this class.
    /// </summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(30);

    /// <summary>
    /// Each call renders a new App at the given path; tests that open a page a second time dispose
    /// the earlier components first.
    /// </summary>
    private IRenderedComponent<App> Open(string path)
    {
        Services.GetRequiredService<NavigationManager>().NavigateTo(path);
        return Render<App>();
    }

    /// <summary>
    /// A new Approver on each read, so changes made to one copy never reach later reads; its Email
    /// is where approval requests are expected.
    /// </summary>
    private Approver SignedIn => new() { Email = "standin.user@example.com", Name = "Stand-in User" };

    /// <summary>
    /// Returns the inserted record, whose Id the page path is built from.
    /// </summary>
    private Task<ManagementOfChangeRecord> InsertAsync(ManagementOfChangeRecord record)
        => Services.GetRequiredService<IUnitGenericService<ManagementOfChangeRecord, IManagementOfChangeUnitOfWork>>().InsertAsync(record);

    /// <summary>The stored record once it passes the check (the page saves in the background).</summary>
    private async Task<ManagementOfChangeRecord> ReadWhenAsync(long id, Func<ManagementOfChangeRecord, bool> check)
    {
        // Reads through the same service the page saves through.
        var service = Services.GetRequiredService<IUnitGenericService<ManagementOfChangeRecord, IManagementOfChangeUnitOfWork>>();
        // At most 51 reads, 200 ms apart (about 10 seconds); after the last one the record is
        // returned whether or not the check passes, so the caller's assertions report the failure.
        for (var tries = 0; ; tries++)
        {
            var record = (await service.GetByIdAsync(id))!;
            if (check(record) || tries == 50) return record;
            await Task.Delay(200);
        }
    }

    /// <summary>
    /// Matches the recipient by exact, case-sensitive string equality.
    /// </summary>
    private async Task<JsonElement[]> MailsToAsync(string recipient)
        => (await Gateway.MailsAsync()).Where(mail => mail.GetProperty("receipient").GetString() == recipient).ToArray();

    /// <summary>Clicks the button once it is there (and again if the page re-rendered under it).</summary>
    private static void Click(IRenderedComponent<App> app, string text)
        => app.WaitForAssertion(() => app.FindAll("button").First(button => button.TextContent.Trim().EndsWith(text)).Click(), Wait);

    [Fact]
    public async Task RecordIsFilledSubmittedAndEndorsedByItsApprover()
    {
        // One endorsement approver is set, so submitting has someone to send the request to,
        // unlike the record without approvers further down.
        var record = await InsertAsync(new ManagementOfChangeRecord
        {
            CreatedBy = Originator,
            Endorsement = new Approval { ManagerApprovals = [new ManagerApproval { Approver = SignedIn }] },
        });
        var app = Open($"/operation/managementofchange/{record.Id}");

        // The title is typed only after the field has rendered; Save then stores it before the
        // record is submitted.
        app.WaitForElement("input[name=TitleOfChange]", Wait).Change("Bypass PSV-101");
        Click(app, "Save");
        Click(app, "Submit For Approval");
        // The step is awaited in the store, not on the page.
        await ReadWhenAsync(record.Id, x => x.ManagementOfChangeCurrentStep == ManagementOfChangeCurrentStep.EndorsementApproval);
        // The record is opened anew at its new step, as the endorser would from the mail.
        await DisposeComponentsAsync();
        app = Open($"/operation/managementofchange/{record.Id}");

        // Ticks the approver's row before its approval info is filled.
        app.WaitForElement(".rz-data-row .rz-chkbox-box", Wait).Click();
        Click(app, "Fill Approval Info");
        Click(app, "Approve");
        // Yes confirms the approval.
        Click(app, "Yes");

        // Endorsement approval moves the record on to Authorisation.
        var stored = await ReadWhenAsync(record.Id, x => x.ManagementOfChangeCurrentStep == ManagementOfChangeCurrentStep.Authorisation);
        Assert.Equal(ManagementOfChangeCurrentStep.Authorisation, stored.ManagementOfChangeCurrentStep);
        Assert.Equal("Bypass PSV-101", stored.TitleOfChange);
        // The single endorsement row now carries the Approved status.
        Assert.Equal(ApprovalStatus.Approved, Assert.Single(stored.Endorsement.ManagerApprovals).Approver.ApprovalStatus);
        // Exactly one endorsement request mail reaches the approver.
        Assert.Single(await MailsToAsync(SignedIn.Email), mail => mail.GetProperty("subject").GetString()!.Contains("Endorsement Approval Request"));
        Assert.Contains(await MailsToAsync(Originator), mail => mail.GetProperty("subject").GetString()!.Contains("Approval"));
    }

    [Fact]
    public async Task ApprovedRecordIsRejectedBackToItsInitialStateAndThePreviewShowsWhatWasEntered()
    {
        // The record starts at CloseOut, already Approved, with one approved authority.
        var record = await InsertAsync(new ManagementOfChangeRecord
        {
            TitleOfChange = "Temporary bypass of PSV-102",
            CreatedBy = Originator,
            ManagementOfChangeCurrentStep = ManagementOfChangeCurrentStep.CloseOut,
            ManagementOfChangeStatus = ManagementOfChangeStatus.Approved,
            AuthorisationAndApproval = new Approval { ManagerApprovals = [new ManagerApproval { Approver = new Approver { Email = "authority@example.com", Name = "Authority", ApprovalStatus = ApprovalStatus.Approved } }] },
        });
        var app = Open($"/operation/managementofchange/{record.Id}");

        Click(app, "Reject Approved Record");
        app.WaitForElement(".rz-dialog textarea", Wait).Change("Approved in error");
        // The warning button in the dialog submits the reason; the AntDesign confirmation's
        // primary button then confirms it.
        app.Find(".rz-dialog button.rz-warning").Click();
        app.WaitForElement(".ant-modal-confirm-btns button.ant-btn-primary", Wait).Click();

        // Rejecting an approved record takes it back to Endorsement with status InProgress.
        var stored = await ReadWhenAsync(record.Id, x => x.ManagementOfChangeCurrentStep == ManagementOfChangeCurrentStep.Endorsement);
        Assert.Equal((ManagementOfChangeCurrentStep.Endorsement, ManagementOfChangeStatus.InProgress), (stored.ManagementOfChangeCurrentStep, stored.ManagementOfChangeStatus));
        // The authority's row keeps the reason given as its comment, with status Rejected.
        Assert.Contains(stored.AuthorisationAndApproval.ManagerApprovals, row => row.Approver.ApprovalStatus == ApprovalStatus.Rejected && row.Approver.Comment == "Approved in error");
        Assert.Contains(await MailsToAsync(Originator), mail => mail.GetProperty("subject").GetString()!.EndsWith("Rejected"));

        // Preview runs on the same page after the rejection.
        Click(app, "Preview");
        app.WaitForAssertion(() => Assert.Contains("Temporary bypass of PSV-102", app.Find(".rz-dialog").InnerHtml), Wait);
    }

    [Fact]
    public async Task RefusedCloseOutFallsBackToItsRequestAndTheRecordStaysApproved()
    {
        // The record waits for close-out approval, with the signed-in approver as the only row.
        var record = await InsertAsync(new ManagementOfChangeRecord
        {
            CreatedBy = Originator,
            ManagementOfChangeCurrentStep = ManagementOfChangeCurrentStep.CloseOutApproval,
            ManagementOfChangeStatus = ManagementOfChangeStatus.Approved,
            CloseOut = new CloseOut { ManagerApprovals = [new ManagerApproval { Approver = SignedIn }] },
        });
        var app = Open($"/operation/managementofchange/{record.Id}");

        app.WaitForElement(".rz-data-row .rz-chkbox-box", Wait).Click();
        Click(app, "Fill Approval Info");
        var comment = app.WaitForComponent<AntDesign.TextArea>(Wait);
        // The comment is set through the component's ValueChanged rather than by typing into its
        // markup.
        await app.InvokeAsync(() => comment.Instance.ValueChanged.InvokeAsync("Close-out evidence missing"));
        Click(app, "Reject");
        Click(app, "Yes");

        var stored = await ReadWhenAsync(record.Id, x => x.ManagementOfChangeCurrentStep == ManagementOfChangeCurrentStep.CloseOutRequest);
        // A refused close-out moves only the step back; the status stays Approved.
        Assert.Equal((ManagementOfChangeCurrentStep.CloseOutRequest, ManagementOfChangeStatus.Approved), (stored.ManagementOfChangeCurrentStep, stored.ManagementOfChangeStatus));
    }

    [Fact]
    public async Task OperationInstructionIsSubmittedEndorsedAndApproved()
    {
        var service = Services.GetRequiredService<IUnitGenericService<OperationInstructionRecord, IManagementOfChangeUnitOfWork>>();
        var record = await service.InsertAsync(new OperationInstructionRecord
        {
            CreatedBy = Originator,
            Endorsement = new Approval { ManagerApprovals = [new ManagerApproval { Approver = SignedIn }] },
            Approval = new Approval { ManagerApprovals = [new ManagerApproval { Approver = SignedIn }] },
        });
        var app = Open($"/operation/operationinstruction/{record.Id}");

        app.WaitForElement("input[name=Title]", Wait).Change("Start-up of train B");
        Click(app, "Submit For Endorsement");
        // Holds the latest stored record after each round; it is the inserted one until the first
        // read.
        var stored = record;
        // Three rounds: the first only waits for EndorsementPendingForApproval after submission,
        // the next two approve with a remark and wait for ApprovalPendingForApproval and then
        // Completed.
        foreach (var (remark, step) in new (string, OperationInstructionCurrentStep)[] { (null, OperationInstructionCurrentStep.EndorsementPendingForApproval), ("Endorsed", OperationInstructionCurrentStep.ApprovalPendingForApproval), ("Approved", OperationInstructionCurrentStep.Completed) })
        {
            if (remark != null)
            {
                Click(app, "Approve");
                app.WaitForElement(".rz-dialog textarea", Wait).Change(remark);
                // The warning button sends the remark and the approval.
                app.Find(".rz-dialog button.rz-warning").Click();
            }

            // The endorser, then the approver, opens the instruction from the e-mail's link.
            for (var tries = 0; (stored = (await service.GetByIdAsync(record.Id))!).OperationInstructionCurrentStep != step && tries < 100; tries++) await Task.Delay(200);
            // Each round ends on a freshly opened page at the record's new step.
            await DisposeComponentsAsync();
            app = Open($"/operation/operationinstruction/{record.Id}");
        }

        Assert.Equal(("Start-up of train B", OperationInstructionCurrentStep.Completed, OperationInstructionStatus.Approved), (stored.Title, stored.OperationInstructionCurrentStep, stored.OperationInstructionStatus));
        // The same user both endorses and approves, so exactly two mails to that address start
        // with the record number.
        Assert.Equal(2, (await MailsToAsync(SignedIn.Email)).Count(mail => mail.GetProperty("subject").GetString()!.StartsWith($"Operation Instruction {stored.RecordNumber}")));
        Assert.Contains(await MailsToAsync(Originator), mail => mail.GetProperty("subject").GetString() == $"Operation Instruction {stored.RecordNumber} Approved");
    }

    [Fact]
    public async Task StageWithoutApproversIsNotSubmitted()
    {
        // No approvers are set for the endorsement stage.
        var record = await InsertAsync(new ManagementOfChangeRecord { CreatedBy = Originator, ManagementOfChangeCurrentStep = ManagementOfChangeCurrentStep.Endorsement });
        var app = Open($"/operation/managementofchange/{record.Id}");

        Click(app, "Submit For Approval");

        // The page keeps the record back and shows this message.
        app.WaitForAssertion(() => Assert.Contains("Select at least one approver.", app.Markup), Wait);
        // A check that always passes makes ReadWhenAsync a single read.
        Assert.Equal(ManagementOfChangeCurrentStep.Endorsement, (await ReadWhenAsync(record.Id, _ => true)).ManagementOfChangeCurrentStep);
    }

    [Fact]
    public async Task RejectedOperationInstructionReturnsToItsCreation()
    {
        var service = Services.GetRequiredService<IUnitGenericService<OperationInstructionRecord, IManagementOfChangeUnitOfWork>>();
        // The record already waits for endorsement from a Pending approver with the signed-in
        // user's email.
        var record = await service.InsertAsync(new OperationInstructionRecord
        {
            RecordNumber = "OI-REJECT",
            CreatedBy = Originator,
            OperationInstructionCurrentStep = OperationInstructionCurrentStep.EndorsementPendingForApproval,
            Endorsement = new Approval { ManagerApprovals = [new ManagerApproval { Approver = new Approver { Email = SignedIn.Email, ApprovalStatus = ApprovalStatus.Pending } }] },
        });
        var app = Open($"/operation/operationinstruction/{record.Id}");

        Click(app, "Reject");
        app.WaitForElement(".rz-dialog textarea", Wait).Change("Missing isolation steps");
        // The warning button sends the rejection with its reason.
        app.Find(".rz-dialog button.rz-warning").Click();

        // The page shows the rejection before the store is read.
        app.WaitForAssertion(() => Assert.Contains("Status: Rejected", app.Find(".oi-status").TextContent), Wait);
        var stored = (await service.GetByIdAsync(record.Id))!;
        // Rejection returns the record to InitialCreation and keeps the reason as the approver's
        // comment.
        Assert.Equal((OperationInstructionCurrentStep.InitialCreation, "Missing isolation steps"), (stored.OperationInstructionCurrentStep, stored.Endorsement.ManagerApprovals.Single().Approver.Comment));
        // The subject carries the record number set at insert.
        Assert.Contains(await MailsToAsync(Originator), mail => mail.GetProperty("subject").GetString() == "Operation Instruction OI-REJECT Rejected");
    }

    [Fact]
    public async Task DesignatedApproversAreSetAndProposedOnANewRecord()
    {
        // Both users are put into the User service's store so that the page's people searches can
        // find them.
        Gateway.Store.Add("User", new User { Name = "Lena Line", Email = "line.manager@example.com", Position = "Supervisor", Status = UserStatus.Active });
        Gateway.Store.Add("User", new User { Name = "Oscar Authority", Email = "oim.authority@example.com", Position = "Offshore Installation Manager", Status = UserStatus.Active });
        var page = Open("/operation/approvalmanagementpage");
        // The page is ready once it shows its empty selection.
        page.WaitForAssertion(() => Assert.Contains("No user selected yet", page.Markup), Wait);

        page.WaitForElement("input[placeholder='Search people, teams, or emails']", Wait).Change("Lena");
        // Clicks the search result whose text holds the line manager's email; retried until the
        // search has answered.
        page.WaitForAssertion(() => page.FindAll("button").First(button => button.TextContent.Contains("line.manager@example.com")).Click(), Wait);
        // A second search field picks approving authorities.
        page.WaitForElement("input[placeholder='Search by name, role or email']", Wait).Change("Oscar");
        page.WaitForAssertion(() => page.FindAll("button").First(button => button.TextContent.Contains("oim.authority@example.com")).Click(), Wait);
        var defaults = Services.GetRequiredService<IUnitGenericService<DefaultApprover, IManagementOfChangeUnitOfWork>>();
        // The page shows the chosen authority before the store is read.
        page.WaitForAssertion(() => Assert.Contains("Oscar Authority", page.Markup), Wait);
        var stored = (await defaults.Get().FirstOrDefaultAsync())!;
        // The designated record is read again, up to 50 more times 200 ms apart, until the
        // authorities' save has reached the store.
        for (var tries = 0; stored.ApprovingAuthorities.Count == 0 && tries < 50; tries++, await Task.Delay(200)) stored = (await defaults.Get().FirstOrDefaultAsync())!;
        Assert.Equal(["line.manager@example.com"], stored.LineManagers);
        Assert.Equal(["oim.authority@example.com"], stored.ApprovingAuthorities);

        // A new record at Authorisation, where the page proposes the designated authorities.
        var record = await InsertAsync(new ManagementOfChangeRecord { CreatedBy = Originator, ManagementOfChangeCurrentStep = ManagementOfChangeCurrentStep.Authorisation });
        var app = Open($"/operation/managementofchange/{record.Id}");

        // Single fails unless exactly one fieldset is titled Authorisation Approvers.
        app.WaitForAssertion(() => Assert.Contains("Oscar Authority", app.FindAll("fieldset").Single(set => set.TextContent.Contains("Authorisation Approvers")).TextContent), Wait);
    }

    [Fact]
    public async Task SCEElementIsAddedAndEditedInItsDialogAndPickedOnARecord()
    {
        var elements = Services.GetRequiredService<IUnitGenericService<SCEElementRecord, IManagementOfChangeUnitOfWork>>();
        var group = await Services.GetRequiredService<IUnitGenericService<SCEElementGroupRecord, IManagementOfChangeUnitOfWork>>().InsertAsync(new SCEElementGroupRecord { Name = "Pressure relief" });
        // One element is used in both rounds: the first submit fills it and it is inserted, the
        // second edits the same object and it is updated by its Id.
        var element = new SCEElementRecord();
        foreach (var name in new[] { "Relief valves", "Relief valves and rupture discs" })
        {
            // The dialog is rendered directly, with a group list holding only the one group.
            var dialog = Render<Shared.SCEElement.SCEElementDialog>(p => p.Add(x => x.Item, element).Add(x => x.GroupItem, new[] { group }));
            dialog.Find("input[name=SCECode]").Change("PSV-7");
            dialog.Find("input[name=SCEName]").Change(name);
            dialog.Find("textarea[name=SCEDescription]").Change("Protects against overpressure");
            // With one group there is exactly one dropdown item to pick.
            dialog.FindAll("li.rz-dropdown-item").Single().Click();
            dialog.Find("form").Submit();
            // An Id of 0 means the element has not been stored yet.
            element = element.Id == 0 ? await elements.InsertAsync(element) : await elements.UpdateAsync(element, element.Id);
        }

        // A single PSV-7 element shows that the second round updated rather than inserted.
        var stored = Assert.Single(await elements.Get().Where(x => x.SCECode == "PSV-7").ToCollectionAsync());
        Assert.Equal(("Relief valves and rupture discs", (long?)group.Id), (stored.SCEName, stored.SCEGroupId));

        var record = await InsertAsync(new ManagementOfChangeRecord { CreatedBy = Originator });
        var app = Open($"/operation/managementofchange/{record.Id}");
        // Picks the SCE item whose trimmed text is the code; retried until the list has loaded.
        app.WaitForAssertion(() => app.FindAll("li.rz-dropdown-item").First(item => item.TextContent.Trim() == "PSV-7").Click(), Wait);
        Click(app, "Save");
        // Waits until the saved tag number reaches the store.
        Assert.Equal("PSV-7", (await ReadWhenAsync(record.Id, x => x.Identification.SCETagNumber != null)).Identification.SCETagNumber);
    }

    [Fact]
    public async Task RecordOpensWithAnEmptyDesignatedLineManagerList()
    {
        // The authority the designated record will name, added so the page can show the user.
        Gateway.Store.Add("User", new User { Name = "Erin Authority", Email = "erin.authority@example.com", Position = "Offshore Installation Manager", Status = UserStatus.Active });
        // The designated approver record (the first one) is given an empty line manager list for this test only.
        var defaults = Gateway.Store.List("ManagementOfChange", typeof(DefaultApprover));
        // The first stored designated approver, or a new one when the store holds none; it is put
        // back in finally.
        var kept = defaults.Snapshot().FirstOrDefault() as DefaultApprover ?? new DefaultApprover();
        defaults.Add(kept);
        // Replaced by an approver that names one authority and sets no line managers.
        defaults.Replace(kept.Id, new DefaultApprover { ApprovingAuthorities = ["erin.authority@example.com"] });
        try
        {
            var record = await InsertAsync(new ManagementOfChangeRecord { CreatedBy = Originator, ManagementOfChangeCurrentStep = ManagementOfChangeCurrentStep.Authorisation });
            var app = Open($"/operation/managementofchange/{record.Id}");

            // The authority is still proposed, and the form still renders its title field.
            app.WaitForAssertion(() => Assert.Contains("Erin Authority", app.FindAll("fieldset").Single(set => set.TextContent.Contains("Authorisation Approvers")).TextContent), Wait);
            Assert.NotNull(app.Find("input[name=TitleOfChange]"));
        }
        finally
        {
            // Restores the original designated approver for the other tests that share the
            // gateway.
            defaults.Replace(kept.Id, kept);
        }
    }

    [Fact]
    public void UnknownIdShowsTheNotFoundResult()
    {
        // No test here inserts a record with this Id.
        var app = Open("/operation/managementofchange/987654");

        // The not-found text is looked for inside the main element.
        app.WaitForAssertion(() => Assert.Contains("Sorry, the record you visited does not exist.", app.Find("main").TextContent), Wait);
    }
}
