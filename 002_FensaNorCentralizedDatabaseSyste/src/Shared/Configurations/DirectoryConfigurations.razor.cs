/*
 * A Blazor component loads source file directory entries through the mediator and saves them one
 * at a time after the user confirms in a dialog. Loading fills two things: a list sorted by
 * Section for display, and a snapshot of each entry's Folder and BackupFolder keyed by Id.
 * HasChanges compares a live entry against its snapshot. A successful save overwrites that entry's
 * snapshot with the values the command returned. Errors and failed results become error
 * notifications and are not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DataExtractorODataService.Brinotro.Service.DataExtractor.Domain.Directories;
using FensaNor.CentralizedDatabaseSystem.Domain.Directories.Commands;
using FensaNor.CentralizedDatabaseSystem.Domain.Directories.Queries;
using FensaNor.CentralizedDatabaseSystem.Domain.Mediators;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using Microsoft.AspNetCore.Components;
using Radzen;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Configurations;

public partial class DirectoryConfigurations : ComponentBase
{
    private ICollection<SourceFileDirectory> sourceFileDirectories = new List<SourceFileDirectory>();
    /// <summary>
    /// Holds the values as last loaded or saved, which are the baseline for HasChanges.
    /// </summary>
    private IDictionary<long, (string Folder, string BackupFolder)> originalSourceFileDirectories
        = new Dictionary<long, (string Folder, string BackupFolder)>();
    /// <summary>
    /// Set while a load or a confirmed save is running, and cleared on each of their exit paths.
    /// </summary>
    private bool isLoading;

    [Inject]
    private IScopedMediator Mediator { get; set; } = default!;

    [Inject]
    private BrinotroNotificationService BrinotroNotificationService { get; set; } = default!;

    [Inject]
    private DialogService DialogService { get; set; } = default!;

    protected override async Task OnInitializedAsync()
    {
        await LoadSourceFileDirectoriesAsync();
    }

    private async Task LoadSourceFileDirectoriesAsync()
    {
        try
        {
            isLoading = true;

            var result = await Mediator.SendAsync(new SourceFileDirectoryQuery());
            if (result.Success)
            {
                sourceFileDirectories = result.Data
                    .OrderBy(x => x.Section)
                    .ToList();
                // The snapshot is built from result.Data, so its order does not matter. Repeated
                // Ids make ToDictionary throw after the list has already been replaced, and the
                // catch reports the error.
                originalSourceFileDirectories = result.Data
                    .ToDictionary(
                        x => x.Id,
                        x => (x.Folder, x.BackupFolder));
            }
            else
            {
                BrinotroNotificationService.NotifyError(result.Message);
            }
        }
        catch (Exception e)
        {
            BrinotroNotificationService.NotifyError(e.Message);
        }
        finally
        {
            isLoading = false;
        }
    }

    private bool HasChanges(SourceFileDirectory sourceFileDirectory)
    {
        // An entry with no snapshot, such as an unknown Id, counts as unchanged.
        if (!originalSourceFileDirectories.TryGetValue(sourceFileDirectory.Id, out var original))
            return false;

        return !AreEqual(original.Folder, sourceFileDirectory.Folder) ||
            !AreEqual(original.BackupFolder, sourceFileDirectory.BackupFolder);
    }

    private bool AreEqual(string original, string current)
    {
        // Values are trimmed before comparing, and null counts as empty, so null and "" are equal
        // and " data " equals "data". The comparison is ordinal and case-sensitive, so "Data"
        // against "data" is a change.
        return string.Equals(Normalize(original), Normalize(current), StringComparison.Ordinal);
    }

    private string Normalize(string value)
    {
        return value?.Trim() ?? string.Empty;
    }

    private async Task SaveChangesAsync(SourceFileDirectory sourceFileDirectory)
    {
        try
        {
            var updateConfirmation = "You about to change the source file directories. Do you want to proceed?";
            // The dialog result is compared with true, so cancelling or closing without a result
            // skips the save.
            if (await DialogService.OpenAsync<GenericConfirmationDialog>(
                "Save Changes",
                new Dictionary<string, object>
                {
                    { "ConfirmationText", updateConfirmation }
                },
                new DialogOptions
                {
                    Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;",
                    Resizable = true,
                    Draggable = true
                }) == true)
            {
                isLoading = true;
                var result = await Mediator.SendAsync(
                    new UpdateSourceFileDirectoryCommand { SourceFileDirectory = sourceFileDirectory });
                if (!result.Success)
                {
                    // There is no finally block here, so isLoading must be cleared before the
                    // early return.
                    isLoading = false;
                    BrinotroNotificationService.NotifyError(result.Message);
                    return;
                }

                // Reassigning the parameter only changes this local variable, and the item in
                // sourceFileDirectories keeps its edited values. The snapshot takes the values the
                // command returned.
                sourceFileDirectory = result.Data;
                originalSourceFileDirectories[sourceFileDirectory.Id] = (
                    sourceFileDirectory.Folder,
                    sourceFileDirectory.BackupFolder);
                isLoading = false;
                BrinotroNotificationService.NotifySuccess("Changes saved successfully.");
            }
        }
        catch (Exception e)
        {
            // The catch clears isLoading as well, since a throw after it was set would otherwise
            // leave it true.
            isLoading = false;
            BrinotroNotificationService.NotifyError(e.Message);
        }
    }
}
