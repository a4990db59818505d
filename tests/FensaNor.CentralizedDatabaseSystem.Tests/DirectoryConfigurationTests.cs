/*
 * Checks the source-file directory settings page against the gateway's DataExtractor store. One
 * test seeds a directory, edits its folder in the page, saves and confirms, then checks the store.
 * It then renders a second App to see that the page reads the new value back. The other test sends
 * an update command with no directory through the mediator and expects it to be refused.
 */
using Bunit;
using DataExtractorODataService.Brinotro.Service.DataExtractor.Domain.Directories;
using FensaNor.CentralizedDatabaseSystem.Domain.Directories.Commands;
using FensaNor.CentralizedDatabaseSystem.Domain.Mediators;
using Microsoft.AspNetCore.Components;

namespace FensaNor.CentralizedDatabaseSystem.Tests;

[Collection(nameof(GatewayCollection))]
public class DirectoryConfigurationTests(GatewayFixture gateway) : ProgramContext(gateway)
{
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    [Fact]
    public void ChangedSourceFileDirectoryIsKeptAfterReload()
    {
        // The GUID makes the section unique on the shared store.
        var directory = new SourceFileDirectory { Section = "Well test " + Guid.NewGuid(), Folder = "/data/old", BackupFolder = "/backup/old" };
        Gateway.Store.Add("DataExtractor", directory);
        Services.GetRequiredService<NavigationManager>().NavigateTo("/more/directoryconfigurations");
        var app = Render<App>();

        // WaitForAssertion retries the whole action until the input exists, since the page loads
        // its rows asynchronously.
        app.WaitForAssertion(() => app.Find("input[value='/data/old']").Change("/data/new"), Wait);
        app.WaitForAssertion(() => app.FindAll("button").Single(button => button.TextContent.Contains("Save changes")).Click(), Wait);
        app.WaitForAssertion(() => app.FindAll("button").Single(button => button.TextContent.Contains("Yes")).Click(), Wait);

        app.WaitForAssertion(() => Assert.Equal("/data/new",
            Gateway.Store.All<SourceFileDirectory>("DataExtractor").Single(x => x.Id == directory.Id).Folder), Wait);
        // A fresh App render loads from the store again, so the value shown must come from the
        // saved data rather than from the edited page.
        var reloaded = Render<App>();
        reloaded.WaitForAssertion(() => Assert.NotNull(reloaded.Find("input[value='/data/new']")), Wait);
    }

    [Fact]
    public async Task UpdateWithoutDirectoryIsRefused()
    {
        var result = await Services.GetRequiredService<IScopedMediator>().SendAsync(new UpdateSourceFileDirectoryCommand());

        Assert.False(result.Success);
    }
}
