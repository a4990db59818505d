/*
 * Awaits the supplied Task while a dialog is open. It reports any exception through the
 * notification service and closes the dialog whether the task succeeded or failed.
 */
using FensaNor.CentralizedDatabaseSystem.Notifications;
using Microsoft.AspNetCore.Components;
using Radzen;


namespace FensaNor.CentralizedDatabaseSystem.Shared.Loadings;
public partial class LoadingMessage : ComponentBase
{
	[Parameter]
	public string? Message { get; set; }
	[Parameter]
	public Task? Task { get; set; }
	[Inject]
	private DialogService DialogService { get; set; } = default!;
	[Inject]
	private BrinotroNotificationService BrinotroNotificationService { get; set; } = default!;
	protected override async Task OnInitializedAsync()
	{
		try
		{
			// If Task is null, awaiting it throws, and that exception is reported like any other.
			await Task!;
		}
		catch (Exception ex)
		{
			BrinotroNotificationService.NotifyException(ex);
		}
		finally
		{
			DialogService.Close();
		}
	}
}
