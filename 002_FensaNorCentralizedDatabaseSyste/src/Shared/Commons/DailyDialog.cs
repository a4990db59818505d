/*
 * Wraps the fields a concrete dialog supplies in a Radzen template form over Item, and adds an
 * ExtraColumnEditor for the custom columns. The user's choice goes back to whoever opened the
 * dialog through DialogService.Close. Close carries only true or false, and the caller reads the
 * edited Item itself. DailyDataGrid saves only after true.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Radzen;
using Radzen.Blazor;
using ViewODataService.Brinotro.Service.View.Domain.Templates;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Commons;

/// <summary>
/// The frame of every daily record dialog: a form over Item holding the dialog's own fields
/// (ChildContent), the fields of the table's custom columns, and Save and Cancel. Save runs the
/// form's validators, puts the custom column values into Item's Extras and closes the dialog with
/// true; Cancel closes it with false; in view mode the buttons are hidden.
/// </summary>
public class DailyDialog<TItem> : ComponentBase
{
    [Inject] DialogService DialogService { get; set; }

    [Parameter] public TItem Item { get; set; }

    [Parameter] public IEnumerable<CustomColumn> CustomColumns { get; set; }

    [Parameter] public int MenuAction { get; set; }

    [Parameter] public bool IsViewing { get; set; }

    [Parameter] public RenderFragment ChildContent { get; set; }

    /// <summary>
    /// Captured when the form renders. Submit reads it, and the Save button exists only after that
    /// render.
    /// </summary>
    private ExtraColumnEditor extraColumnEditor;

    /// <summary>
    /// The form's Submit fires only when the form is valid. The extras are copied into the record
    /// before the dialog closes, so the caller saves them together with it. An Item that does not
    /// implement IExtras closes without extras.
    /// </summary>
    private void Submit()
    {
        if (Item is IExtras extras)
        {
            extras.Extras = extraColumnEditor.GetExtras();
        }

        DialogService.Close(true);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<RadzenTemplateForm<TItem>>(0);
        builder.AddComponentParameter(1, "Data", Item);
        builder.AddComponentParameter(2, "Submit", EventCallback.Factory.Create<TItem>(this, Submit));
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment<EditContext>)(context => form =>
        {
            form.OpenElement(4, "div");
            form.AddAttribute(5, "class", "row");
            form.OpenElement(6, "div");
            form.AddAttribute(7, "class", "col");
            form.AddContent(8, ChildContent);
            form.OpenComponent<ExtraColumnEditor>(25);
            form.AddComponentParameter(26, "IsViewing", IsViewing);
            form.AddComponentParameter(27, "CustomColumns", CustomColumns);
            // A record that does not implement IExtras gives the editor a null dictionary.
            form.AddComponentParameter(28, "ExtraDictionary", (Item as IExtras)?.ExtraDictionary);
            form.AddComponentReferenceCapture(29, value => extraColumnEditor = (ExtraColumnEditor)value);
            form.CloseComponent();

            form.OpenElement(9, "div");
            form.AddAttribute(10, "class", "row justify-content-center py-4");
            // In view mode the whole button row is hidden, and Save is also disabled.
            form.AddAttribute(11, "hidden", IsViewing);
            form.OpenElement(12, "div");
            form.AddAttribute(13, "class", "col-md-12 d-flex align-items-end justify-content-center");
            form.OpenComponent<RadzenButton>(14);
            form.AddComponentParameter(15, "ButtonType", Radzen.ButtonType.Submit);
            form.AddComponentParameter(16, "Icon", "save");
            form.AddComponentParameter(17, "Text", "Save");
            form.AddComponentParameter(18, "Disabled", IsViewing);
            form.CloseComponent();
            form.OpenComponent<RadzenButton>(19);
            form.AddComponentParameter(20, "ButtonStyle", ButtonStyle.Light);
            form.AddComponentParameter(21, "Icon", "cancel");
            form.AddComponentParameter(22, "Style", "display: inline-block; margin-left: 10px;");
            form.AddComponentParameter(23, "Text", "Cancel");
            // Cancel closes with false. DailyDataGrid then skips the save and reloads, which
            // replaces rows that were edited in place.
            form.AddComponentParameter(24, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, () => DialogService.Close(false)));
            form.CloseComponent();
            form.CloseElement();
            form.CloseElement();

            form.CloseElement();
            form.CloseElement();
        }));
        builder.CloseComponent();
    }
}
