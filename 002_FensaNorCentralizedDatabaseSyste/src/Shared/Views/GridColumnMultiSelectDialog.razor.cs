/*
 * A Blazor dialog that builds candidate grid columns from the public properties of a type, lets
 * the user edit and tick them in a table, and returns the ticked rows when the form is submitted.
 * RefreshTypeProperties rebuilds gridColumns on initialization and whenever the type dropdown
 * changes. It uses Item.ActualType, or the type mapped from the chosen override name, and skips
 * any property named exactly "Date". BuildRenderTree wraps everything in a Radzen template form
 * whose submit closes the dialog with selectedRows. The editId and editColumn fields pick the
 * single text cell that renders as a text box.
 */
using System.Linq.Expressions;
using FensaNor.CentralizedDatabaseSystem.Domain.Grids;
using FensaNor.CentralizedDatabaseSystem.Domain.Views;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Radzen;
using Radzen.Blazor;
using System.Text;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Views;

public class GridColumnMultiSelectDialog : ComponentBase
{
    [Parameter] public Grid Item { get; set; }
    [Parameter] public int MenuAction { get; set; }
    [Parameter] public IEnumerable<string> Types { get; set; }

    /// <summary>
    /// Set by the component reference capture in BuildForm each time the table renders.
    /// </summary>
    private AntDesign.Table<GridColumn> table;
    /// <summary>
    /// Replaced as a whole by RefreshTypeProperties, so edits made to earlier rows are lost when
    /// the type changes.
    /// </summary>
    private ICollection<GridColumn> gridColumns = new List<GridColumn>();
    private IEnumerable<string> properties;
    /// <summary>
    /// When null or empty, columns come from Item.ActualType. Otherwise the name is looked up in
    /// the type mapping and copied into each new column's Type.
    /// </summary>
    private string overrideType;
    /// <summary>
    /// Both this and count are set to the column count, so every row fits on one page while
    /// pagination is hidden. For example, 12 properties give a page size of 12.
    /// </summary>
    private int pageSize;
    private int count;
    /// <summary>
    /// Holds the Property of the row being edited. With editColumn it selects at most one cell to
    /// show as a text box.
    /// </summary>
    private string editId;
    private string editColumn;
    /// <summary>
    /// Filled by the table's SelectedRowsChanged callback and handed to DialogService.Close on
    /// submit. It stays null until the user ticks a row.
    /// </summary>
    private IEnumerable<GridColumn> selectedRows;

    [Inject] private DialogService DialogService { get; set; }

    /// <summary>
    /// When true, the dropdown and Add button are disabled and the button row is hidden.
    /// </summary>
    private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

    protected override Task OnInitializedAsync()
    {
        // Runs before the first render so the table has rows. Item must already be set, because
        // overrideType starts null and Item.ActualType is used.
        RefreshTypeProperties();
        return Task.CompletedTask;
    }

    protected Task SubmitAsync(Grid arg)
    {
        // The form model argument is ignored; the dialog's result is the selection, not the Grid.
        DialogService.Close(selectedRows);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Called from a cell click; on the next render the matching cell's ChildContent sees these
    /// values and shows a text box.
    /// </summary>
    private void StartEdit(string id, string property)
    {
        editId = id;
        editColumn = property;
    }

    private void StopEdit()
    {
        editId = null;
        editColumn = null;
    }

    private void Cancel()
    {
        // Closes the dialog without passing a result.
        DialogService.Close();
    }

    private void RefreshTypeProperties()
    {
        // If the mapped name cannot be resolved, Type.GetType yields null and the following
        // GetProperties call throws.
        var type = string.IsNullOrEmpty(overrideType) ? Item.ActualType : Type.GetType(ViewHelper.GetTypeMapping()[overrideType]);

        // GetProperties with no binding flags returns public properties only. Only the exact name
        // "Date" is dropped, so "StartDate" stays.
        properties = type.GetProperties().Where(p => p.Name != "Date").Select(prop => prop.Name).ToList();

        // Each property becomes one column. For example, "CreatedDate" gives Title "Created Date"
        // and FormatString "{0:d}" (short date), while "Name" gives an empty format string.
        gridColumns = properties.Select(prop => new GridColumn()
        {
            Property = prop,
            Title = GetTitle(prop),
            FormatString = prop.Contains("Date") ? "{0:d}" : string.Empty,
            ConditionalStylings = new List<ConditionalStyling>(),
            Type = overrideType,
        }).ToList();

        pageSize = gridColumns.Count;
        count = gridColumns.Count;
    }

    /// <summary>
    /// Inserts a space before an uppercase letter that follows a non-uppercase character. Starting
    /// lastCharUpper at true stops a space before the first letter. Runs of capitals stay joined:
    /// "OrderId" becomes "Order Id", "VATNumber" stays "VATNumber", and "Item2Name" becomes "Item2
    /// Name" because a digit counts as non-uppercase.
    /// </summary>
    private string GetTitle(string input)
    {
        var builder = new StringBuilder();
        bool lastCharUpper = true;

        foreach (char c in input)
        {
            if (char.IsUpper(c) && !lastCharUpper)
            {
                builder.Append(' ');
            }

            lastCharUpper = char.IsUpper(c);
            builder.Append(c);
        }

        return builder.ToString().Trim();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The form is bound to Item. Its ChildContent ignores the EditContext and just renders
        // BuildForm.
        builder.OpenComponent<RadzenTemplateForm<Grid>>(0);
        builder.AddComponentParameter(1, "Data", Item);
        builder.AddComponentParameter(2, "Submit", EventCallback.Factory.Create<Grid>(this, async (Grid args) => { await SubmitAsync(args); }));
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment<EditContext>)(context => BuildForm));
        builder.CloseComponent();
    }

    private void BuildForm(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals so the renderer can match frames between renders.
        // They must stay unique and in order within this method.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col");

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "row py-2");
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "col-4 align-items-center d-flex");
        builder.OpenComponent<RadzenLabel>(8);
        builder.AddComponentParameter(9, "class", "dialogTextSize");
        builder.AddComponentParameter(10, "Text", "Override Type");
        builder.CloseComponent();
        builder.CloseElement();
        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "col-8");
        builder.OpenComponent<RadzenDropDown<string>>(13);
        builder.AddComponentParameter(14, "Name", "Type");
        builder.AddComponentParameter(15, "class", "w-100");
        builder.AddComponentParameter(16, "Placeholder", "Select type...");
        builder.AddComponentParameter(17, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
        builder.AddComponentParameter(18, "Data", Types);
        // With clearing disabled, the dropdown cannot return to an empty value, so once a type is
        // picked, Item.ActualType is no longer used.
        builder.AddComponentParameter(19, "AllowClear", false);
        builder.AddComponentParameter(20, "Disabled", isViewing);
        // The rebuild reads overrideType, so it depends on ValueChanged below having stored the
        // new selection.
        builder.AddComponentParameter(21, "Change", EventCallback.Factory.Create<object>(this, RefreshTypeProperties));
        builder.AddComponentParameter(22, "Value", overrideType);
        builder.AddComponentParameter(23, "ValueChanged", EventCallback.Factory.Create<string>(this, value => overrideType = value));
        builder.AddComponentParameter(24, "ValueExpression", (Expression<Func<string>>)(() => overrideType));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "row py-2");
        builder.OpenComponent<AntDesign.Table<GridColumn>>(27);
        // Because RefreshTypeProperties assigns a new list, the table receives a different data
        // source after each type change.
        builder.AddComponentParameter(28, "DataSource", (IEnumerable<GridColumn>)gridColumns);
        builder.AddComponentParameter(29, "RowClassName", new Func<AntDesign.TableModels.RowData<GridColumn>, string>(_ => "editable-row"));
        builder.AddComponentParameter(30, "HidePagination", true);
        builder.AddComponentParameter(31, "PageSize", pageSize);
        builder.AddComponentParameter(32, "PageSizeChanged", EventCallback.Factory.Create<int>(this, value => pageSize = value));
        builder.AddComponentParameter(33, "Total", count);
        builder.AddComponentParameter(34, "TotalChanged", EventCallback.Factory.Create<int>(this, value => count = value));
        // Two-way binding: the table reports ticked rows back into selectedRows, which Submit then
        // returns.
        builder.AddComponentParameter(35, "SelectedRows", selectedRows);
        builder.AddComponentParameter(36, "SelectedRowsChanged", EventCallback.Factory.Create<IEnumerable<GridColumn>>(this, value => selectedRows = value));
        // Row template invoked once per GridColumn to declare that row's selection box and
        // columns.
        builder.AddComponentParameter(37, "ChildContent", (RenderFragment<GridColumn>)(item => columnsBuilder => BuildColumns(columnsBuilder, item)));
        builder.AddComponentReferenceCapture(38, value => table = (AntDesign.Table<GridColumn>)value);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(39, "div");
        builder.AddAttribute(40, "class", "row justify-content-center py-4");
        // Blazor omits a boolean attribute when it is false, so the row is hidden only while
        // viewing.
        builder.AddAttribute(41, "hidden", isViewing);
        builder.OpenElement(42, "div");
        builder.AddAttribute(43, "class", "col-md-12 d-flex align-items-end justify-content-center");
        builder.OpenComponent<RadzenButton>(44);
        // Submitting the form triggers the Submit callback in BuildRenderTree, which closes the
        // dialog with the selection.
        builder.AddComponentParameter(45, "ButtonType", Radzen.ButtonType.Submit);
        builder.AddComponentParameter(46, "Icon", "save");
        builder.AddComponentParameter(47, "Text", "Add");
        builder.AddComponentParameter(48, "Disabled", isViewing);
        builder.CloseComponent();
        builder.OpenComponent<RadzenButton>(49);
        builder.AddComponentParameter(50, "ButtonStyle", Radzen.ButtonStyle.Light);
        builder.AddComponentParameter(51, "Icon", "cancel");
        builder.AddComponentParameter(52, "Style", "display: inline-block; margin-left: 10px;");
        builder.AddComponentParameter(53, "Text", "Cancel");
        builder.AddComponentParameter(54, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// The selection box is keyed on Property, so the property name identifies each row. The
    /// numbers 7 to 12 passed to the helpers open separate regions, so each helper can restart its
    /// own numbering at 0 without clashing.
    /// </summary>
    private void BuildColumns(RenderTreeBuilder builder, GridColumn item)
    {
        builder.OpenComponent<AntDesign.Selection>(0);
        builder.AddComponentParameter(1, "Key", item.Property);
        builder.CloseComponent();

        builder.OpenComponent<AntDesign.Column<string>>(2);
        builder.AddComponentParameter(3, "Title", "Property");
        builder.AddComponentParameter(4, "Field", item.Property);
        builder.AddComponentParameter(5, "FieldChanged", EventCallback.Factory.Create<string>(this, value => item.Property = value));
        builder.AddComponentParameter(6, "FieldExpression", (Expression<Func<string>>)(() => item.Property));
        builder.CloseComponent();

        BuildEditableTextColumn(builder, 7, item, "Title", nameof(GridColumn.Title), "Enter title...",
            item.Title, value => item.Title = value, () => item.Title);
        BuildEditableTextColumn(builder, 8, item, "Format String", nameof(GridColumn.FormatString), "Enter format string...",
            item.FormatString, value => item.FormatString = value, () => item.FormatString);
        BuildSwitchColumn(builder, 9, "Sortable", item.Sortable, value => item.Sortable = value, () => item.Sortable);
        BuildSwitchColumn(builder, 10, "Filterable", item.Filterable, value => item.Filterable = value, () => item.Filterable);
        BuildSwitchColumn(builder, 11, "Frozen", item.Frozen, value => item.Frozen = value, () => item.Frozen);
        BuildEditableTextColumn(builder, 12, item, "Width", nameof(GridColumn.Width), "Enter width...",
            item.Width, value => item.Width = value, () => item.Width);
    }

    /// <summary>
    /// Renders a text column whose cell is a RadzenTextBox only when editId equals item.Property
    /// and editColumn equals columnName. Otherwise the cell is a clickable div that calls StartEdit
    /// for this cell. The value is captured at render time, so the shown text updates only after
    /// setValue runs and the component re-renders.
    /// </summary>
    private void BuildEditableTextColumn(RenderTreeBuilder builder, int sequence, GridColumn item, string title, string columnName,
        string placeholder, string value, Action<string> setValue, Expression<Func<string>> valueExpression)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<AntDesign.Column<string>>(0);
        builder.AddComponentParameter(1, "Title", title);
        builder.AddComponentParameter(2, "Field", value);
        builder.AddComponentParameter(3, "FieldChanged", EventCallback.Factory.Create<string>(this, setValue));
        builder.AddComponentParameter(4, "FieldExpression", valueExpression);
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(cellBuilder =>
        {
            // Matches on both row and column, so clicking Title on one row never opens Width on
            // that row or Title on another.
            if (editId == item.Property && editColumn == columnName)
            {
                cellBuilder.OpenComponent<RadzenTextBox>(0);
                cellBuilder.AddComponentParameter(1, "Name", title);
                cellBuilder.AddComponentParameter(2, "Placeholder", placeholder);
                cellBuilder.AddComponentParameter(3, "Value", value);
                cellBuilder.AddComponentParameter(4, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
                cellBuilder.AddComponentParameter(5, "ValueExpression", valueExpression);
                cellBuilder.CloseComponent();
            }
            else
            {
                cellBuilder.OpenElement(6, "div");
                cellBuilder.AddAttribute(7, "class", "editable-cell-value-wrap");
                cellBuilder.AddAttribute(8, "style", "padding-right:24px");
                cellBuilder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => StartEdit(item.Property, columnName)));
                cellBuilder.AddContent(10, value);
                cellBuilder.CloseElement();
            }
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Renders a boolean column whose cell is always a RadzenSwitch. It has no separate edit mode,
    /// and toggling writes straight back through setValue.
    /// </summary>
    private void BuildSwitchColumn(RenderTreeBuilder builder, int sequence, string title, bool value,
        Action<bool> setValue, Expression<Func<bool>> valueExpression)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<AntDesign.Column<bool>>(0);
        builder.AddComponentParameter(1, "Title", title);
        builder.AddComponentParameter(2, "Field", value);
        builder.AddComponentParameter(3, "FieldChanged", EventCallback.Factory.Create<bool>(this, setValue));
        builder.AddComponentParameter(4, "FieldExpression", valueExpression);
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(cellBuilder =>
        {
            cellBuilder.OpenComponent<RadzenSwitch>(0);
            cellBuilder.AddComponentParameter(1, "Value", value);
            cellBuilder.AddComponentParameter(2, "ValueChanged", EventCallback.Factory.Create<bool>(this, setValue));
            cellBuilder.AddComponentParameter(3, "ValueExpression", valueExpression);
            cellBuilder.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }
}
