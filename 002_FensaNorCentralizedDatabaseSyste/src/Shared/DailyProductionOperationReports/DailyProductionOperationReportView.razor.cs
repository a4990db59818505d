/*
 * Shows one daily production operations report and lets the user approve, reject or download it.
 * On start it builds a date filter from the report, checks the user's permission and subscribes to
 * content-update notifications, so a change saved elsewhere is copied back into the same Data
 * object. Approval is allowed only when CanApprove finds no empty required property and the user
 * confirms. It then bumps the revision, generates a PDF through the report service, saves the
 * report and emails it in the background, while a loading dialog waits on that work. Download
 * fetches the stored PDF by its reference and hands it to JavaScript.
 */
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyProductionOperationsReports;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Uniformances;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.ContentUpdates;
using FensaNor.CentralizedDatabaseSystem.Domain.DailyProductionOperationReports;
using FensaNor.CentralizedDatabaseSystem.Domain.DataSources;
using FensaNor.CentralizedDatabaseSystem.Domain.Notifications;
using INotificationService = FensaNor.CentralizedDatabaseSystem.Domain.Notifications.INotificationService;
using FensaNor.CentralizedDatabaseSystem.Domain.Reports;
using FensaNor.CentralizedDatabaseSystem.Domain.Users;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using FensaNor.CentralizedDatabaseSystem.Shared.Constants;
using FensaNor.CentralizedDatabaseSystem.Shared.Description;
using FensaNor.CentralizedDatabaseSystem.Shared.Loadings;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Microsoft.JSInterop;
using Radzen;
using System.Reflection;

namespace FensaNor.CentralizedDatabaseSystem.Shared.DailyProductionOperationReports
{
	public partial class DailyProductionOperationReportView
	{
		/// <summary>
		/// Only properties of these exact types are checked by CanApprove, so a property of any
		/// other type, such as bool or a nested object, can never block approval. Non-nullable
		/// value types here are never null, so in practice only the string and nullable entries can
		/// flag a missing value.
		/// </summary>
		private static readonly HashSet<Type> RequiredTypes = new HashSet<Type>
		{
			typeof(string),
			typeof(DateTimeOffset),
			typeof(DateTimeOffset?),
			typeof(decimal),
			typeof(decimal?),
			typeof(int),
			typeof(int?),
			typeof(long),
			typeof(long?)
		};

		private bool isEditing = false;

		private bool isLoading = true;

		private bool isUserHavePermission = true;

		private bool isApprovalActive = true;

		private bool isExpandAll = true;

		/// <summary>
		/// One flag per collapsible panel, 20 in all. ExpandAllToggle loops over this array's
		/// length and indexes isPanelExpandedList with the same index, so both arrays must stay the
		/// same length.
		/// </summary>
		private readonly bool[] isPanelActiveList = { true,true,true, true, true, true, true, true,
											true, true, true, true, true, true, true, true,
											true, true, true, true };

		private readonly bool[] isPanelExpandedList = { true,true,true, true, true, true, true, true,
											true, true, true, true, true, true, true, true,
											true, true, true, true };

		[Parameter]
		public DailyProductionOperationsReport Data { get; set; }

		[Inject]
		private DialogService DialogService { get; set; }

		[Inject]
		private IGlobalDataSource GlobalDataSource { get; set; }

		[Inject]
		private IServiceProvider ServiceProvider { get; set; }

		[Inject]
		private BrinotroNotificationService BrinotroNotificationService { get; set; }

		[Inject]
		private NavigationManager NavManager { get; set; }

		[Inject]
		private IUserService UserService { get; set; }

		[Inject]
		private IJSRuntime JSRuntime { get; set; }

		[Inject]
		private IContentUpdateNotificationService ContentUpdateNotificationService { get; set; }

		[Inject]
		private INotificationService NotificationService { get; set; }

		[Inject]
		private IOptions<EmailConfigurations> EmailConfigurations { get; set; }

		private List<UniformanceResult> uniformanceNotInToleranceResults { get; set; }
		private List<UniformanceResult> uniformanceErrorResults { get; set; }

		private FensaNor.CentralizedDatabaseSystem.Models.CommonFilter CommonFilter { get; set; }

		private void SetIsEditing(bool value)
		{
			isEditing = value;

			StateHasChanged();
		}

		protected override async Task OnInitializedAsync()
		{
			// Data must already be set by the parent, since its Date seeds the filter and a null
			// Data would throw here.
			CommonFilter = new Models.CommonFilter(NavManager)
			{
				Date = Data.Date.UtcDateTime
			};

			isLoading = false;

			isUserHavePermission = await UserService.CheckHasPermissionAsync(null, new UserODataService.Brinotro.Service.User.Domain.Roles.Permission { Name = "DailyProductionOperationReport", HasReadPermissoin = true, HasWritePermission = true});

			// Subscribes by the entity type name, so any content update for this type triggers a
			// reload of the matching report.
			await ContentUpdateNotificationService.SubscribeAsync(nameof(DailyProductionOperationsReport), ResetDailyProductionOperationReportAsync);

			await base.OnInitializedAsync();
		}

		/// <summary>
		/// Reloads the stored report whose Date equals the shown one and copies its values onto the
		/// existing Data instance. The parent holds the same object, so it sees the new values too.
		/// If no row matches, Data is left as it was.
		/// </summary>
		private async Task ResetDailyProductionOperationReportAsync(object obj)
		{
			using IServiceScope serviceScope = ServiceProvider.CreateScope();

			var result = await GetGenericService(serviceScope).Get()
				.Where(x => x.Date == this.Data.Date)
				.FirstOrDefaultAsync();

			if(result is not null)
			{
				this.Data.ReportCompletions = result.ReportCompletions;
				this.Data.LastReportCompletion = result.LastReportCompletion;
				this.Data.User = result.User;
				this.Data.UserPosition = result.UserPosition;
				this.Data.UserDepartment = result.UserDepartment;
				this.Data.Revision = result.Revision;
				// xmin and Revision are copied along with the content, so a later UpdateAsync
				// sends the values that are now stored.
				this.Data.xmin = result.xmin;
				this.Data.LastUpdatedDateTime = result.LastUpdatedDateTime;
				this.Data.Status = result.Status;
				this.Data.Remark = result.Remark;
				this.Data.LossTimeInjuryFree = result.LossTimeInjuryFree;
				this.Data.NearMissCount = result.NearMissCount;
				this.Data.LOPC = result.LOPC;
				this.Data.HIP_FuelGasConsumption = result.HIP_FuelGasConsumption;
				this.Data.LMT_FuelGasConsumption = result.LMT_FuelGasConsumption;
				this.Data.HIP_ProducedWater = result.HIP_ProducedWater;
				this.Data.LMT_ProducedWater = result.LMT_ProducedWater;
				this.Data.LMT_Flaring = result.LMT_Flaring;
				this.Data.HIP_Venting = result.HIP_Venting;
				this.Data.Crude_LMT_DailyActual = result.Crude_LMT_DailyActual;
				this.Data.Crude_LMT_MTDActual = result.Crude_LMT_MTDActual;
				this.Data.Crude_LMT_YTDActual = result.Crude_LMT_YTDActual;
				this.Data.Gas_HIP_DailyExport = result.Gas_HIP_DailyExport;
				this.Data.Gas_LMT_DailyExport = result.Gas_LMT_DailyExport;
				this.Data.Gas_HIP_MoistureContent = result.Gas_HIP_MoistureContent;
				this.Data.Gas_LMT_MoistureContent = result.Gas_LMT_MoistureContent;
				this.Data.Gas_HIP_WellGasProduction = result.Gas_HIP_WellGasProduction;
				this.Data.Gas_LMT_WellGasProduction = result.Gas_LMT_WellGasProduction;
				this.Data.Gas_HIP_MTDExport = result.Gas_HIP_MTDExport;
				this.Data.Gas_LMT_MTDExport = result.Gas_LMT_MTDExport;
				this.Data.Gas_HIP_YTDExport = result.Gas_HIP_YTDExport;
				this.Data.Gas_LMT_YTDExport = result.Gas_LMT_YTDExport;
				this.Data.Condensate_HIP_DailyActual = result.Condensate_HIP_DailyActual;
				this.Data.Condensate_HIP_MTDActual = result.Condensate_HIP_MTDActual;
				this.Data.Condensate_HIP_YTDActual = result.Condensate_HIP_YTDActual;
				this.Data.HIP_Operation = result.HIP_Operation;
				this.Data.LMT_Operation = result.LMT_Operation;
				this.Data.HIP_Catering = result.HIP_Catering;
				this.Data.LMT_Catering = result.LMT_Catering;
				this.Data.HIP_ContractorVisitor = result.HIP_ContractorVisitor;
				this.Data.LMT_ContractorVisitor = result.LMT_ContractorVisitor;
				this.Data.HIP_Total = result.HIP_Total;
				this.Data.LMT_Total = result.LMT_Total;
				this.Data.HIP_UpTime = result.HIP_UpTime;
				this.Data.LMT_UpTime = result.LMT_UpTime;
				this.Data.HIP_LastConductedESDTest = result.HIP_LastConductedESDTest;
				this.Data.LMT_LastConductedESDTest = result.LMT_LastConductedESDTest;
				this.Data.HIP_NextPlanESDTest = result.HIP_NextPlanESDTest;
				this.Data.LMT_NextPlanESDTest = result.LMT_NextPlanESDTest;
				this.Data.HIP_LastConductedPiggingOnExportPipeline = result.HIP_LastConductedPiggingOnExportPipeline;
				this.Data.HIP_NextPlanPiggingOnExportPipeline = result.HIP_NextPlanPiggingOnExportPipeline;
				this.Data.LastLiftingDate = result.LastLiftingDate;
				this.Data.NextLiftingDateRange = result.NextLiftingDateRange;
				this.Data.Volume = result.Volume;
				this.Data.TargetLiftingVolume = result.TargetLiftingVolume;
				this.Data.KeyActivityHighLight = result.KeyActivityHighLight;
				this.Data.StartDate = result.StartDate;
				this.Data.EndDate = result.EndDate;

				StateHasChanged();
			}
		}

		private void ExpandAllToggle()
		{
			// Flipping isExpandAll also sets isApprovalActive and every panel's active flag to the
			// same value. OnActiveChange also marks every panel expanded, even when the panels are
			// being collapsed.
			isLoading = true;
			isExpandAll = !isExpandAll;
			isApprovalActive = isExpandAll;

			for (int i = 0; i < isPanelActiveList.Length; i++)
			{
				OnActiveChange(i, isExpandAll);
			}
			isLoading = false;
		}
		/// <summary>
		/// Resolves the service from the caller's scope, so it is only usable while that scope is
		/// alive.
		/// </summary>
		private IGenericService<DailyProductionOperationsReport> GetGenericService(IServiceScope serviceScope)
		{
			return serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<DailyProductionOperationsReport, ICentralizedDatabaseSystemUnitOfWork>>();
		}

		private IGenericService<DailyProductionOperationsReportRecipient> GetRecipientGenericService(IServiceScope serviceScope)
		{
			return serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<DailyProductionOperationsReportRecipient, ICentralizedDatabaseSystemUnitOfWork>>();
		}

		private async Task<bool> ShowDialogAsync(bool isApprove = true)
		{
			var message = isApprove ? "Are you sure to approve this report?" : "Are you sure to reject this report?";

			var result = await DialogService.OpenAsync<GenericConfirmationDialog>("Approval", 
			new Dictionary<string, object?>()
			{
				["ConfirmationText"] = message
			},
			new DialogOptions()
            {
				Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;",
				Resizable = true,
				Draggable = true
			});

			// Comparing to true treats a dialog closed without an answer (null result) the same as
			// a refusal.
			return result == true;
		}


		private Task ApproveWithLoadingAsync(DailyProductionOperationsReport dpor)
        {
			// The approval is started before the loading dialog opens, and the dialog gets the
			// running task. ApproveAsync ends with DialogService.Close, which closes this loading
			// dialog once the work is done.
			var approveAsyncTask = ApproveAsync(dpor);
			return DialogService.OpenAsync<LoadingMessage>("", new() { { "Message", "Generating report. Please wait..." },{ "Task", approveAsyncTask} },
				Constant.LoadingDialogOptions);
		}

		private async Task ApproveAsync(DailyProductionOperationsReport dpor)
		{
			using IServiceScope scope = ServiceProvider.CreateScope();
			var genericService = GetGenericService(scope);

            dpor.Status = DailyProductionOperationsReportStatus.Approved;
            // The revision only increases when a completion already exists. A first approval keeps
            // the current Revision, and a later re-approval after a rejection raises it by one.
            if (dpor.LastReportCompletion is not null)
            {
                dpor.Revision++;
            }
            dpor.User = GlobalDataSource.User.Email;
            dpor.UserDepartment = GlobalDataSource.User.Department;
            dpor.UserPosition = GlobalDataSource.User.Position;

            // Revision 0 leaves the suffix out. For example, Revision 2 gives a name of six date
            // digits (yyMMdd from DateUI) followed by "_SK10 Daily Production Operations Report
            // Rev 2.pdf".
            var revisionText = dpor.Revision == 0 ? string.Empty : " Rev " + dpor.Revision;
            var fileName = $"{dpor.DateUI:yyMMdd}_SK10 Daily Production Operations Report{revisionText}.pdf";

            dpor.LastReportCompletion = new ReportCompletion
            {
                CompletedDateTime = DateTime.UtcNow,
                CompletedBy = GlobalDataSource.User.Name,
                FileName = fileName
            };
            // The new completion becomes LastReportCompletion and is also appended to the history,
            // so both refer to one object. The report reference is set on it after generation.
            dpor.ReportCompletions.Add(dpor.LastReportCompletion);

            using IServiceScope serviceScope = ServiceProvider.CreateScope();
			var generateReportService = serviceScope.ServiceProvider.GetRequiredService<IReportService>();
			
            // The PDF is generated before the save, and the returned reference is stored on the
            // completion so DownloadAsync can fetch the file later.
            var result = await generateReportService.GenerateDailyProductionOperationsReportAsync(fileName, dpor);

            dpor.LastReportCompletion.ReportReferenceId = result;
			await genericService.UpdateAsync(dpor, dpor.Id);
			BrinotroNotificationService.NotifySuccess("Report approved.");

			// Send email
			_ = Task.Run(async () =>
			{
				using IServiceScope emailScope = ServiceProvider.CreateScope();

				var dprService = emailScope.ServiceProvider.GetRequiredService<IDailyProductionOperationReportService>();
				await dprService.SendDPOREmailAsync(dpor);
			});

			DialogService.Close();
		}

		/// <summary>
		/// Handles the approve button. An already approved report is only reported back to the
		/// user. Otherwise the required fields are checked before the confirmation dialog, and
		/// exceptions from any step are shown as notifications.
		/// </summary>
		private async Task ApproveAsync()
		{
			try
			{
				// A report that is already approved is not approved again from this button.
				if (Data.Status == DailyProductionOperationsReportStatus.Approved)
				{
					BrinotroNotificationService.NotifyInfo("The report has already approved.");
				}
				else if (CanApprove())
				{
					if (await ShowDialogAsync())
						await ApproveWithLoadingAsync(Data);
				}
				else
				{
					BrinotroNotificationService.NotifyWarning("Please complete all the required fields.");
				}
			}
			catch (Exception ex)
			{
				BrinotroNotificationService.NotifyException(ex);
			}

		}

		/// <summary>
		/// Handles rejection after confirmation. The status goes back to Pending and the user is
		/// recorded, but the position and department fields are left as they were. Close runs
		/// whether or not the user confirmed.
		/// </summary>
		private async Task RejectAsync()
		{
			try
			{
				if (await ShowDialogAsync(false)) 
				{
					using IServiceScope scope = ServiceProvider.CreateScope();
					var genericService = GetGenericService(scope);

					Data.Status = DailyProductionOperationsReportStatus.Pending;
					Data.User = GlobalDataSource.User.Email;
					await genericService.UpdateAsync(Data, Data.Id);
					
					BrinotroNotificationService.NotifySuccess("Report rejected.");
				}

				DialogService.Close();
			}
			catch (Exception ex)
			{
				BrinotroNotificationService.NotifyException(ex);
			}

		}

		/// <summary>
		/// Sets the panel's active state and always marks the panel expanded, whichever value is
		/// passed.
		/// </summary>
		private void OnActiveChange(int i, bool active)
		{
			isPanelActiveList[i] = active;
			isPanelExpandedList[i] = true;
		}

		/// <summary>
		/// Returns true only when no public property of a required type is null or a
		/// whitespace-only string. Id, xmin, User, UserPosition and UserDepartment must match by
		/// exact name. Any property whose name merely contains Remark or Extras is skipped. For
		/// example, KeyActivityHighLight set to "  " makes this return false.
		/// </summary>
		private bool CanApprove()
		{
			if (Data is null)
				return false;

			// Reflection reads Data's runtime type, so properties added to the report class are
			// checked automatically when their type is in RequiredTypes.
			return Data.GetType().GetProperties()
				.Where(x => x.GetValue(Data) is null || (x.GetValue(Data) is string s && string.IsNullOrWhiteSpace(s)))
				.Where(x => !x.Name.Contains(nameof(Data.Remark)))
				.Where(x => !x.Name.Contains(nameof(Data.Extras)))
				.Where(x => !x.Name.Equals(nameof(Data.Id)))
				.Where(x => !x.Name.Equals(nameof(Data.xmin)))
				.Where(x => !x.Name.Equals(nameof(Data.User)))
				.Where(x => !x.Name.Equals(nameof(Data.UserPosition)))
				.Where(x => !x.Name.Equals(nameof(Data.UserDepartment)))
				.Where(x => RequiredTypes.Contains(x.PropertyType))
				.Any() == false;
		}

		private async Task DownloadAsync()
		{
			try
			{
				isLoading = true;
				// Throwing here sends the not-approved case through the same catch and
				// notification as other failures.
				if (Data.Status != DailyProductionOperationsReportStatus.Approved)
				{
					throw new InvalidOperationException("Report not yet complete.");
				}

				using IServiceScope serviceScope = ServiceProvider.CreateScope();
				var reportService = serviceScope.ServiceProvider.GetRequiredService<IReportService>();
				// LastReportCompletion is assumed to exist once the status is Approved, since
				// ApproveAsync sets it before saving.
				var stream = await reportService.DownloadReportAsync(Data.LastReportCompletion.ReportReferenceId, 1);

				if (stream is not null)
				{
					// The stream reference is handed to the JavaScript function named
					// downloadFileFromStream along with the stored file name. A null stream
					// downloads nothing and shows no message.
					using var streamRef = new DotNetStreamReference(stream);
					await JSRuntime.InvokeVoidAsync("downloadFileFromStream", Data.LastReportCompletion.FileName,
						streamRef);
				}
			}
			catch (Exception e)
			{
				BrinotroNotificationService.NotifyException(e);
			}

			// Runs after both success and a caught failure, so the loading flag is always cleared.
			isLoading = false;
		}
	}
}
