using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;
using CentralizedDatabaseSystemODataService.Brinotro.Core.Domain.AuditTrails;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.AuditTrails;

/// <summary>
/// The history of one row (its table and key), newest change first, as the backend recorded it.
/// </summary>
public class AuditTrailTable : ComponentBase
{
    [Parameter]
    public object Id { get; set; }

    [Parameter]
    public string TableName { get; set; }

    [Inject]
    private IUnitGenericService<AuditTrail, ICentralizedDatabaseSystemUnitOfWork> AuditTrailService { get; set; }

    [Inject]
    private BrinotroNotificationService BrinotroNotificationService { get; set; }

    private ICollection<AuditTrail> auditTrails = [];

    protected override async Task OnInitializedAsync()
    {
        try
        {
            var primaryKey = Id?.ToString();
            auditTrails = await AuditTrailService.Get()
                .Where(x => x.TableName == TableName && x.PrimaryKey == primaryKey)
                .OrderByDescending(x => x.DateTime)
                .ToCollectionAsync();
        }
        catch (Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<RadzenDataGrid<AuditTrail>>(0);
        builder.AddComponentParameter(1, "Data", auditTrails);
        builder.AddComponentParameter(2, "AllowColumnResize", true);
        builder.AddAttribute(3, "Columns", (RenderFragment)(columns =>
        {
            AddColumn(columns, 4, nameof(AuditTrail.DateTime), "Date", "{0:yyyy-MM-dd HH:mm}");
            AddColumn(columns, 5, nameof(AuditTrail.UserName), "User", null);
            AddColumn(columns, 6, nameof(AuditTrail.Action), "Action", null);
            AddColumn(columns, 7, nameof(AuditTrail.OldValues), "Old Values", null);
            AddColumn(columns, 8, nameof(AuditTrail.NewValues), "New Values", null);
        }));
        builder.CloseComponent();
    }

    private static void AddColumn(RenderTreeBuilder columns, int sequence, string property, string title, string formatString)
    {
        columns.OpenRegion(sequence);
        columns.OpenComponent<RadzenDataGridColumn<AuditTrail>>(0);
        columns.AddComponentParameter(1, "Property", property);
        columns.AddComponentParameter(2, "Title", title);
        columns.AddComponentParameter(3, "FormatString", formatString);
        columns.CloseComponent();
        columns.CloseRegion();
    }
}
