/*
 * Shows one grid cell as formatted text and switches it into edit mode on request. Edit state is
 * kept in GridColumn.Editings, keyed by row Id, so the column object holds this state for every
 * row. StartEdit turns editing on only for an editable column whose permission check passes;
 * StopEdit turns it off and raises EditEnded.
 */
using Brinotro.Core.Domain;
using FensaNor.CentralizedDatabaseSystem.Domain;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.Grids;
using FensaNor.CentralizedDatabaseSystem.Domain.Users;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using FensaNor.CentralizedDatabaseSystem.Shared.Views;
using Microsoft.AspNetCore.Components;
using System.Linq.Expressions;
using UserODataService.Brinotro.Service.User.Domain.Roles;


namespace FensaNor.CentralizedDatabaseSystem.Shared.Views
{
    public partial class EditableFieldColumn : ComponentBase
    {

        [Parameter] public string Property { get; set; }
        [Parameter] public IDictionary<string, object> DataDictionary { get; set; }
        [Parameter] public System.Type Type { get; set; }
        [Parameter] public string TypeName { get; set; }
        [Parameter] public GridColumn GridColumn { get; set; }
        [Parameter] public long Id { get; set; }
        [Parameter] public EventCallback EditEnded { get; set; }
        [Inject] private IUserService UserService { get; set; }

        private string GetResultString(object input)
        {
            string result = string.Empty;

            if (!string.IsNullOrEmpty(GridColumn.FormatString))
            {
                // FormatString is a composite format; for example, "{0:N2}" turns 1234.5 into
                // "1,234.50" under an English culture.
                result = string.Format(GridColumn.FormatString, input);
            }
            else
            {
                // Without a format, a null input gives a null result rather than an empty string.
                result = input?.ToString();
            }

            return result;
        }


        private async Task StopEdit()
        {
            // The dictionary indexer adds the key if it is missing, so this never throws for a new
            // Id.
            GridColumn.Editings[Id] = false;
            await EditEnded.InvokeAsync();

            StateHasChanged();
        }

        private async Task StartEdit()
        {
            // A non-editable column short-circuits, so no permission call is made. An empty
            // EditablePermission allows editing without a check; otherwise the user needs that
            // permission with both read and write set.
            GridColumn.Editings[Id] = (GridColumn.Editable && ( string.IsNullOrEmpty(GridColumn.EditablePermission) || await UserService.CheckHasPermissionAsync(null, new Permission
            {
                Name = GridColumn.EditablePermission,
                HasReadPermissoin = true,
                HasWritePermission = true
            })));

            // The cell re-renders only when editing actually turned on.
            if (GridColumn.Editings[Id])
            {
                StateHasChanged();
            }
        }
    }
}
