/*
 * Loads the current user's fault detection configuration through the mediator when the dialog
 * opens and saves it back with an upsert command. The same configuration object is loaded, edited
 * and then sent on submit. Errors from the mediator or from exceptions are shown as error
 * notifications. The dialog closes with true only after a successful save, and with false on
 * failure or cancel.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.FaultDetections.Commands;
using FensaNor.CentralizedDatabaseSystem.Domain.FaultDetections.Queries;
using FensaNor.CentralizedDatabaseSystem.Domain.Mediators;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using FensaNor.CentralizedDatabaseSystem.Shared.ResourceFiles;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

using Radzen;

using System;
using System.Threading.Tasks;

using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.FaultDetections;

namespace FensaNor.CentralizedDatabaseSystem.Shared.FaultDetections
{
    public partial class FaultDetectionConfigurationDialog
    {
        [Inject]
        private DialogService DialogService { get; set; }

        [Inject]
        private IStringLocalizer<Resource> StringLocalizer { get; set; }

        [Inject]
        private IScopedMediator Mediator { get; set; }

        [Inject]
        private BrinotroNotificationService BrinotroNotificationService { get; set; }

        /// <summary>
        /// Starts with an empty setting object so the first render, which can happen while the
        /// query is still being awaited, has objects to read.
        /// </summary>
        private FaultDetectionUserConfiguration configuration = new() { FaultDetectionSetting = new() };

        protected override async Task OnInitializedAsync() 
        {
            try
            {
                var query = new FaultDetectionUserConfigurationQuery();

                var rs = await Mediator.SendAsync(query);

                // On failure the default empty configuration stays in place, so the dialog still
                // opens with blank values.
                if (rs.Failure)
                {
                    BrinotroNotificationService.NotifyError(rs.Message, "Error");
                    return;
                }

                configuration = rs.Data;

                // A successful query may return no data, so a fresh configuration with a non-null
                // setting is created.
                if (configuration is null)
                {
                    configuration = new FaultDetectionUserConfiguration
                    {
                        FaultDetectionSetting = new FaultDetectionSetting()
                    };
                }
            }
            catch (Exception ex)
            {
                BrinotroNotificationService.NotifyError(ex.Message, "Error");
            }            
        }        

        protected async Task SubmitAsync()
        {
            try
            {
                // Sends the same instance the dialog edited, so any changes the user made are what
                // get upserted.
                var command = new FaultDetectionUserConfigurationUpsertCommand
                {
                    Configuration = configuration
                };

                var rs = await Mediator.SendAsync(command);

                if (rs.Failure)
                {
                    BrinotroNotificationService.NotifyError(rs.Message, "Error");
                    // Closing with false tells the caller nothing was saved.
                    DialogService.Close(false);
                    return;
                }

                BrinotroNotificationService.NotifySuccess("Completed", "Action completed successfully");
                DialogService.Close(true);
            }
            catch (Exception ex)
            {
                BrinotroNotificationService.NotifyError(ex.Message, "Error");
                DialogService.Close(false);
            }
        }

        /// <summary>
        /// Gives the caller the same false result as a failed save.
        /// </summary>
        private void Cancel()
        {
            DialogService.Close(false);
        }        
    }
}
