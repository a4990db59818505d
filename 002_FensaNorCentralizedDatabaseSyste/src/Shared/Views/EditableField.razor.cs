/*
 * Edits one property of a grid row in place and saves the change through the database service. On
 * first render the Radzen input is focused through JavaScript. When an edit finishes, StopEdit
 * writes the new value into the row's DataDictionary, sends an update for that one property,
 * reports the outcome through notifications and then raises EditEnded. Columns named Zone…UI are
 * handled differently: the value is written into the nested object held under WellProductionZones,
 * at a path read from MapsToNestedPropertyAttribute on the row type, and that whole nested object
 * is sent instead.
 */
using Brinotro.Core.Domain;
using FensaNor.CentralizedDatabaseSystem.Domain;
using FensaNor.CentralizedDatabaseSystem.Domain.Attributes;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.Grids;
using FensaNor.CentralizedDatabaseSystem.Domain.Users;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using FensaNor.CentralizedDatabaseSystem.Shared.Views;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using OneOf.Types;
using Radzen;
using Radzen.Blazor;
using System.Linq.Expressions;
using System.Reflection;
using UserODataService.Brinotro.Service.User.Domain.Roles;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Views
{
    public partial class EditableField : ComponentBase
    {
        /// <summary>
        /// The markup must bind this reference before the first OnAfterRenderAsync, because its
        /// Element is what gets focused.
        /// </summary>
        RadzenComponent radzenComponent;

        /// <summary>
        /// These typed views of Value are casts of the boxed object, so a box of another type
        /// throws InvalidCastException; for example, a boxed int read through Double throws.
        /// </summary>
        private int? Integer { get { return (int?)Value; } set { Value = value; } }
        private double? Double { get { return (double?)Value; } set { Value = value; } }
        private decimal? Decimal { get { return (decimal?)Value; } set { Value = value; } }
        private DateTime? DateTime { get { return (DateTime?)Value; } set { Value = value; } }
        /// <summary>
        /// A null Value reads as an empty string, and a non-string Value reads as null because of
        /// the as cast.
        /// </summary>
        private string Text { get { return (Value ?? string.Empty) as string; } set { Value = value; } }

        [Parameter] public string Property { get; set; }
        [Parameter] public object Value { get; set; }
        [Parameter] public long Id { get; set; }
        [Parameter] public IDictionary<string, object> DataDictionary { get; set; }
        [Parameter] public string TypeName { get; set; }
        [Parameter] public System.Type Type { get; set; }
        [Parameter] public GridColumn GridColumn { get; set; }
        [Parameter] public EventCallback EditEnded { get; set; }

        [Inject] private BrinotroNotificationService BrinotroNotificationService { get; set; }
        [Inject] private ICentralizedDatabaseSystemService CentralizedDatabaseSystemService { get; set; }
        [Inject] private IJSRuntime JSRuntime { get; set; }

        /// <summary>
        /// GetProperty returns null for an unknown name, so an unknown Property makes reading
        /// PropertyType throw.
        /// </summary>
        private System.Type ValueType { get { return Type.GetProperty(Property).PropertyType; } }

        protected override void OnInitialized()
        {
            base.OnInitialized();
        }

        protected async override Task OnAfterRenderAsync(bool firstRender)
        {
            // Focus is set only once, so later re-renders leave it where the user put it.
            if (firstRender)
            {
                await FocusAsync(radzenComponent.Element);
            }
        }

        private async Task StopEdit(object value)
        {
            try
            {
                if (value != this.Value)
                {
                    Value = value;
                    // A non-empty GridColumn.Type takes precedence; when it is null or empty,
                    // TypeName is the OData type sent with the update.
                    string odataTypeName = string.IsNullOrEmpty(GridColumn.Type) ? TypeName : GridColumn.Type;

                    // The local row is updated before the server call, so it keeps the new value
                    // even if the call throws.
                    DataDictionary[Property] = value;
                    var updateDictionary = new Dictionary<string, object> { [Property] = value };


                    // Special case: nested property like ZoneUI
                    if (GridColumn.Property.StartsWith("Zone") && GridColumn.Property.EndsWith("UI"))
                    {
                        string casingPropertyName = "WellProductionZones";
                        // Get and update the Well's nested object
                        var nestedZones = DataDictionary[casingPropertyName];
                        // The UI property's attribute supplies a dotted path inside the nested
                        // zones object, and that path is resolved against it.
                        string mappedPath = GetMappedNestedPath(Type, GridColumn.Property);
                        SetNestedPropertyValue(nestedZones, mappedPath, value);

                        // Replace the outer dictionary with just the nested zones object
                        updateDictionary = new Dictionary<string, object>
                        {
                            [casingPropertyName] = nestedZones
                        };
                    }

                    // The update normally carries a single entry: either the edited property or,
                    // for zone columns, the whole nested object.
                    await CentralizedDatabaseSystemService.UpdatePropertyAsync(Id, odataTypeName, updateDictionary);
                    BrinotroNotificationService.NotifyItemUpdated();
                }

            }
            catch (Exception ex)
            {
                // Any failure, including a missing attribute or path, becomes a notification, and
                // the finally block still ends the edit.
                BrinotroNotificationService.NotifyException(ex);
            }
            finally
            {
                // The edit ends on every path, including when the value is unchanged and nothing
                // is sent.
                await EditEnded.InvokeAsync();
                StateHasChanged();
            }
        }

        /// <summary>
        /// Ends the edit without saving anything.
        /// </summary>
        private async Task LostFocus()
        {
            await EditEnded.InvokeAsync();
            StateHasChanged();
        }

        private async Task FocusAsync(ElementReference elementReference)
        {
            // Depends on a JavaScript function named radzenFocus being available on the page.
            await JSRuntime.InvokeVoidAsync("radzenFocus", elementReference);
        }

        private static string GetMappedNestedPath(Type dataType, string uiProperty)
        {
            var prop = dataType.GetProperty(uiProperty);
            var attr = (prop?.GetCustomAttributes(typeof(MapsToNestedPropertyAttribute), true)
                            .FirstOrDefault() as MapsToNestedPropertyAttribute);

            var path = attr?.NestedPath;
            if (path == null)
                throw new InvalidOperationException($"Missing [MapsToNestedProperty] on {uiProperty}");

            return path;
        }

        /// <summary>
        /// For a path "X.Y", the loop reads X from target, and then Y is set on that result.
        /// </summary>
        private static void SetNestedPropertyValue(object target, string path, object value)
        {
            var props = path.Split('.');
            object current = target;

            for (int i = 0; i < props.Length - 1; i++)
            {
                var prop = current.GetType().GetProperty(props[i]);
                if (prop == null)
                    throw new InvalidOperationException($"Property '{props[i]}' not found on {current.GetType()}");

                // A null intermediate object is not created; it throws, so the update is
                // abandoned.
                current = prop.GetValue(current) ?? throw new InvalidOperationException($"Intermediate property '{props[i]}' is null");
            }

            // Before the final property is set, the value is converted to the property's type, or
            // to the underlying type if the property is nullable; for example, decimal 3.5
            // assigned to an int? property becomes 4 through Convert.ChangeType. A null value is
            // stored as null.
            var finalProp = current.GetType().GetProperty(props.Last());
            if (finalProp == null)
                throw new InvalidOperationException($"Final property '{props.Last()}' not found");

            // If the property is numeric and nullable, handle conversion if needed
            finalProp.SetValue(current, value == null ? null : Convert.ChangeType(value, Nullable.GetUnderlyingType(finalProp.PropertyType) ?? finalProp.PropertyType));
        }
    }
}
