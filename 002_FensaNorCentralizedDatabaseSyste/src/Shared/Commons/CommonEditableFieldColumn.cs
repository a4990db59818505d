/*
 * Wraps a Radzen data grid column so that, when Editable is true, each cell is drawn by a
 * CommonEditableField instead of the caller's Template. Most parameters are copied straight onto
 * the inner RadzenDataGridColumn<TItem>. OnInitialized must run first, because it resolves the
 * property types, the compiled getter and the default filter operator that later reads depend on.
 * BuildRenderTree then picks one of two parameter sets by Editable. In the editable set, each
 * row's Id is read through PropertyAccess, keys that row's field and becomes thisId. Edit state
 * lives in editingId, which StartEdit sets and the field's EditEnded callback clears through
 * StopEdit.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Users;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using Radzen.Blazor;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Commons;
/// <summary>
/// TItem is the grid's row type; in editable mode it needs a property named Id, and the path in
/// Property must be readable through PropertyAccess.
/// </summary>
public class CommonEditableFieldColumn<TItem> : ComponentBase
{
    /// <summary>
    /// Filled by the reference capture in BuildRenderTree with the inner column instance, whichever
    /// branch rendered it.
    /// </summary>
    private RadzenDataGridColumn<TItem>? radzenDataGridColumn;

    /// <summary>
    /// Overwritten with the current row's Id each time the editable cell template runs; isEditing
    /// and StartEdit both read it.
    /// </summary>
    private object thisId;
    private string? typeName => typeof(TItem).Name;

    private Type? type => typeof(TItem);

    /// <summary>
    /// True when the edit target equals thisId; after StopEdit sets the target to null this is
    /// false for any non-null row Id.
    /// </summary>
    bool isEditing
    {
        get
        {
            return editingId == thisId;
        }
    }

    /// <summary>
    /// Edit target set by StartEdit; it starts as an empty string and StopEdit resets it to null.
    /// </summary>
    private object editingId = string.Empty;

    [Inject]
    private IUserService UserService { get; set; } = default!;

    [Parameter]
    public int? OrderIndex { get; set; }
    [Parameter]
    public SortOrder? SortOrder { get; set; }
    [Parameter]
    public string Title { get; set; } = null!;
    [Parameter]
    public string ColumnPickerTitle { get; set; } = null!;
    [Parameter]
    public string Property { get; set; } = null!;
    [Parameter]
    public string SortProperty { get; set; } = null!;
    [Parameter]
    public string GroupProperty { get; set; } = null!;
    [Parameter]
    public string FilterProperty { get; set; } = null!;
    [Parameter]
    public FilterOperator FilterOperator { get; set; }
    [Parameter]
    public object FilterValue { get; set; } = null!;
    [Parameter]
    public string FilterPlaceholder { get; set; } = null!;
    [Parameter]
    public object SecondFilterValue { get; set; } = null!;
    [Parameter]
    public string Width { get; set; } = null!;
    [Parameter]
    public string MinWidth { get; set; } = null!;
    [Parameter]
    public string FormatString { get; set; } = null!;
    [Parameter]
    public bool Visible { get; set; } = true;
    [Parameter]
    public bool Filterable { get; set; } = true;
    [Parameter]
    public bool Sortable { get; set; } = true;
    [Parameter]
    public bool Resizable { get; set; } = true;
    [Parameter]
    public bool Reorderable { get; set; } = true;
    [Parameter]
    public bool Groupable { get; set; } = true;
    [Parameter]
    public bool Pickable { get; set; } = true;
    /// <summary>
    /// Chooses the branch in BuildRenderTree and is also the first gate in StartEdit.
    /// </summary>
    [Parameter]
    public bool Editable { get; set; } = true;
    [Parameter]
    public string Style { get; set; } = string.Empty;
    [Parameter]
    public string CssClass { get; set; } = null!;
    [Parameter]
    public string HeaderCssClass { get; set; } = null!;
    [Parameter]
    public string FooterCssClass { get; set; } = null!;
    [Parameter]
    public string GroupFooterCssClass { get; set; } = null!;
    [Parameter]
    public bool Frozen { get; set; }
    [Parameter]
    public TextAlign TextAlign { get; set; }

    /// <summary>
    /// Passed to the inner column only when Editable is false; the editable branch supplies its own
    /// cell template instead.
    /// </summary>
    [Parameter]
    public RenderFragment<TItem>? Template { get; set; }

    [Parameter]
    public RenderFragment<TItem>? EditTemplate { get; set; }

    [Parameter]
    public RenderFragment? HeaderTemplate { get; set; }

    [Parameter]
    public RenderFragment? FooterTemplate { get; set; }

    [Parameter]
    public RenderFragment<global::Radzen.Group> GroupFooterTemplate { get; set; } = null!;

    [Parameter]
    public RenderFragment<RadzenDataGridColumn<TItem>>? FilterTemplate { get; set; }

    [Parameter]
    public RenderFragment<RadzenDataGridColumn<TItem>>? FilterValueTemplate { get; set; }

    [Parameter]
    public RenderFragment<RadzenDataGridColumn<TItem>>? SecondFilterValueTemplate { get; set; }

    [Parameter]
    public LogicalFilterOperator LogicalFilterOperator { get; set; } = LogicalFilterOperator.And;

    /// <summary>
    /// When set, this becomes FilterPropertyType and no compiled getter is built, so GetValueString
    /// falls back to path lookups.
    /// </summary>
    [Parameter]
    public Type? Type { get; set; }

    /// <summary>
    /// Permission name checked by StartEdit; null or empty skips the check, so Editable alone
    /// decides.
    /// </summary>
    [Parameter]
    public string EditablePermission { get; set; } = null!;

    /// <summary>
    /// Both are resolved once in OnInitialized and are not recomputed if parameters change later.
    /// </summary>
    internal Type? PropertyType => _propertyType;
    public Type? FilterPropertyType => _filterPropertyType;
    Type? _propertyType;
    Type? _filterPropertyType;

    private void StopEdit()
    {
        editingId = null!;
        StateHasChanged();
    }

    /// <summary>
    /// Editing starts only if Editable is true and, when a permission is named, the user service
    /// confirms it; a false result leaves editingId unchanged.
    /// </summary>
    private async Task StartEdit()
    {
        var isEditable = Editable;
        if (isEditable)
        {
            // The permission sent for the check asks for both read and write access under the
            // given name.
            if (!string.IsNullOrEmpty(EditablePermission))
                isEditable = await UserService.CheckHasPermissionAsync(
                    null,
                    new global::UserODataService.Brinotro.Service.User.Domain.Roles.Permission
                    {
                        Name = EditablePermission,
                        HasReadPermissoin = true,
                        HasWritePermission = true
                    });
        }

        if (isEditable)
            editingId = thisId;
    }

    /// <summary>
    /// Builds a row's display text in three steps: value lookup, enum-to-description mapping, then
    /// culture-aware formatting.
    /// </summary>
    private object GetValueString(TItem item)
    {
        // The compiled getter is used only for a single-segment Property such as Name; a dotted
        // path such as Customer.Name goes through PropertyAccess.GetValue, and an empty Property
        // yields an empty string.
        var value = propertyValueGetter != null && !string.IsNullOrEmpty(Property) && !Property.Contains('.') ? propertyValueGetter(item) : (!string.IsNullOrEmpty(Property) ? PropertyAccess.GetValue(item, Property) : "");
        // The test uses FilterPropertyType, not the value's runtime type, so Type or the filter
        // path decides whether enum descriptions replace raw values.
        if (PropertyAccess.IsEnum(FilterPropertyType) || PropertyAccess.IsNullableEnum(FilterPropertyType))
        {
            if (value != null)
            {
                if (value is Enum enumVal)
                {
                    value = enumVal.GetDisplayDescription();
                }
            }
        }

        // With a FormatString, the value is passed as argument {0}; for example "{0:N2}" with
        // 1234.5 under an en-US culture gives "1,234.50", and a format that refers to {1} throws a
        // FormatException.
        return string.IsNullOrEmpty(FormatString) ? Convert.ToString(value, System.Globalization.CultureInfo.CurrentCulture) : string.Format(System.Globalization.CultureInfo.CurrentCulture, FormatString, value);
    }

    private object GetValue(TItem item)
    {
        return PropertyAccess.GetValue(item, Property);
    }

    /// <summary>
    /// Reads a property literally named Id; the result becomes both the field's key suffix and its
    /// Id parameter.
    /// </summary>
    private object GetId(TItem item)
    {
        return PropertyAccess.GetValue(item, "Id");
    }

    /// <summary>
    /// Built in OnInitialized only when a property type was inferred and no Type parameter was
    /// given.
    /// </summary>
    private Func<TItem, object>? propertyValueGetter;

    /// <summary>
    /// For example, a Property named Status of an enum type, with no FilterProperty or Type, gives
    /// an enum PropertyType and FilterPropertyType plus a compiled getter for Status.
    /// </summary>
    protected override void OnInitialized()
    {
        var fp = GetFilterProperty();

        if (!string.IsNullOrEmpty(fp))
        {
            _propertyType = PropertyAccess.GetPropertyType(typeof(TItem), fp);
        }

        // An explicit Type parameter keeps the inferred type out of FilterPropertyType, though
        // PropertyType still holds it.
        if (!string.IsNullOrEmpty(fp) && Type == null)
        {
            _filterPropertyType = _propertyType;
        }

        // Reaching the first branch means either Type was given or no type could be inferred, and
        // FilterPropertyType may then still be null.
        if (_filterPropertyType == null)
        {
            _filterPropertyType = Type;
        }
        else
        {
            // The getter reads Property, even when FilterProperty named a different path for the
            // type lookup.
            propertyValueGetter = PropertyAccess.Getter<TItem, object>(Property, null);
        }

        // String columns always filter with Contains, overriding any FilterOperator the caller
        // passed.
        if (_filterPropertyType == typeof(string))
        {
            this.FilterOperator = FilterOperator.Contains;
        }

        // Runs once per component instance, so the minimum sizes are appended a single time even
        // across re-renders.
        Style += "min-width: 50px; min-height: 20px;";
    }

    /// <summary>
    /// FilterProperty takes precedence when it is non-empty; otherwise the displayed Property
    /// doubles as the filter path.
    /// </summary>
    string GetFilterProperty()
    {
        if (!string.IsNullOrEmpty(FilterProperty))
        {
            return FilterProperty;
        }

        return Property;
    }

    /// <summary>
    /// Sequence numbers are fixed literals, unique across both branches, so the renderer diffs each
    /// branch as its own structure; new parameters need fresh, unused numbers.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Read-only path: the caller's Template and EditTemplate pass through unchanged.
        if (!Editable)
        {
            builder.OpenComponent<RadzenDataGridColumn<TItem>>(0);
            builder.AddComponentParameter(1, "FooterCssClass", FooterCssClass);
            builder.AddComponentParameter(2, "EditTemplate", EditTemplate);
            builder.AddComponentParameter(3, "Filterable", Filterable);
            builder.AddComponentParameter(4, "FilterProperty", FilterProperty);
            builder.AddComponentParameter(5, "FilterTemplate", FilterTemplate);
            builder.AddComponentParameter(6, "FilterValue", FilterValue);
            builder.AddComponentParameter(7, "Visible", Visible);
            builder.AddComponentParameter(8, "Title", Title);
            builder.AddComponentParameter(9, "FormatString", FormatString);
            builder.AddComponentParameter(10, "Groupable", Groupable);
            builder.AddComponentParameter(11, "Frozen", Frozen);
            builder.AddComponentParameter(12, "HeaderCssClass", HeaderCssClass);
            builder.AddComponentParameter(13, "HeaderTemplate", HeaderTemplate);
            builder.AddComponentParameter(14, "MinWidth", MinWidth);
            builder.AddComponentParameter(15, "FooterTemplate", FooterTemplate);
            builder.AddComponentParameter(16, "Pickable", Pickable);
            builder.AddComponentParameter(17, "Property", Property);
            builder.AddComponentParameter(18, "GroupProperty", GroupProperty);
            builder.AddComponentParameter(19, "Sortable", Sortable);
            builder.AddComponentParameter(20, "SortOrder", SortOrder);
            builder.AddComponentParameter(21, "SortProperty", SortProperty);
            builder.AddComponentParameter(22, "Template", Template);
            builder.AddComponentParameter(23, "Resizable", Resizable);
            builder.AddComponentParameter(24, "Reorderable", Reorderable);
            builder.AddComponentParameter(25, "Type", Type);
            builder.AddComponentParameter(26, "OrderIndex", OrderIndex);
            builder.AddComponentParameter(27, "TextAlign", TextAlign);
            builder.AddComponentParameter(28, "Width", Width);
            builder.AddComponentParameter(29, "CssClass", CssClass);
            builder.AddComponentParameter(30, "FilterOperator", FilterOperator);
            builder.AddComponentReferenceCapture(31, value => radzenDataGridColumn = (RadzenDataGridColumn<TItem>)value);
            builder.CloseComponent();
            return;
        }

        // Editable path: the same parameters as the read-only path except Template, which is
        // replaced below.
        builder.OpenComponent<RadzenDataGridColumn<TItem>>(32);
        builder.AddComponentParameter(33, "FooterCssClass", FooterCssClass);
        builder.AddComponentParameter(34, "EditTemplate", EditTemplate);
        builder.AddComponentParameter(35, "Filterable", Filterable);
        builder.AddComponentParameter(36, "FilterProperty", FilterProperty);
        builder.AddComponentParameter(37, "FilterTemplate", FilterTemplate);
        builder.AddComponentParameter(38, "FilterValue", FilterValue);
        builder.AddComponentParameter(39, "Visible", Visible);
        builder.AddComponentParameter(40, "Title", Title);
        builder.AddComponentParameter(41, "FormatString", FormatString);
        builder.AddComponentParameter(42, "Groupable", Groupable);
        builder.AddComponentParameter(43, "Frozen", Frozen);
        builder.AddComponentParameter(44, "HeaderCssClass", HeaderCssClass);
        builder.AddComponentParameter(45, "HeaderTemplate", HeaderTemplate);
        builder.AddComponentParameter(46, "MinWidth", MinWidth);
        builder.AddComponentParameter(47, "FooterTemplate", FooterTemplate);
        builder.AddComponentParameter(48, "Pickable", Pickable);
        builder.AddComponentParameter(49, "Property", Property);
        builder.AddComponentParameter(50, "GroupProperty", GroupProperty);
        builder.AddComponentParameter(51, "Sortable", Sortable);
        builder.AddComponentParameter(52, "SortOrder", SortOrder);
        builder.AddComponentParameter(53, "SortProperty", SortProperty);
        builder.AddComponentParameter(54, "Resizable", Resizable);
        builder.AddComponentParameter(55, "Reorderable", Reorderable);
        builder.AddComponentParameter(56, "Type", Type);
        builder.AddComponentParameter(57, "OrderIndex", OrderIndex);
        builder.AddComponentParameter(58, "TextAlign", TextAlign);
        builder.AddComponentParameter(59, "Width", Width);
        builder.AddComponentParameter(60, "CssClass", CssClass);
        builder.AddComponentParameter(61, "FilterOperator", FilterOperator);
        // The cell template is supplied here, so each row renders exactly one CommonEditableField.
        builder.AddAttribute(62, "Template", (RenderFragment<TItem>)(context => fieldBuilder =>
        {
            thisId = GetId(context);
            // The key joins the property name and Id, for example Name and 42 give Name42, so each
            // field instance stays paired with its row across re-renders.
            var key = $"{Property}{thisId}";
            fieldBuilder.OpenComponent<CommonEditableField>(63);
            fieldBuilder.AddComponentParameter(64, "Value", GetValue(context));
            fieldBuilder.AddComponentParameter(65, "Property", Property);
            fieldBuilder.AddComponentParameter(66, "Item", context);
            fieldBuilder.AddComponentParameter(67, "TypeName", typeName);
            fieldBuilder.AddComponentParameter(68, "Type", type);
            // GetId is read again here, so this Id equals the thisId just set for the same row.
            fieldBuilder.AddComponentParameter(69, "Id", GetId(context));
            // When the field raises EditEnded, StopEdit clears the edit target and re-renders this
            // component.
            fieldBuilder.AddComponentParameter(70, "EditEnded", EventCallback.Factory.Create(this, StopEdit));
            fieldBuilder.SetKey(key);
            fieldBuilder.CloseComponent();
        }));
        // The reference capture keeps radzenDataGridColumn pointing at the inner column in this
        // branch too.
        builder.AddComponentReferenceCapture(71, value => radzenDataGridColumn = (RadzenDataGridColumn<TItem>)value);
        builder.CloseComponent();
    }
}
