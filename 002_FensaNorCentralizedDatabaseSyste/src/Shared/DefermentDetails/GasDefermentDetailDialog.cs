using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Deferments;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Newtonsoft.Json;
using Radzen;

namespace FensaNor.CentralizedDatabaseSystem.Shared.DefermentDetails;

/// <summary>
/// The gas deferment form: a gas deferment carries the same fields as an oil one, so this shows the
/// oil deferment dialog over a copy and writes the copy back to Item when the dialog is saved.
/// </summary>
public class GasDefermentDetailDialog : ComponentBase, IDisposable
{
    [Parameter] public GasDefermentDetail Item { get; set; }

    [Parameter] public int MenuAction { get; set; }

    [Inject] private DialogService DialogService { get; set; }

    private OilDefermentDetail copy;

    protected override void OnInitialized()
    {
        copy = JsonConvert.DeserializeObject<OilDefermentDetail>(JsonConvert.SerializeObject(Item));
        // The oil dialog closes with true on Save; OnClose runs before the caller gets the result.
        DialogService.OnClose += OnClose;
    }

    private void OnClose(dynamic result)
    {
        if (result is true)
        {
            JsonConvert.PopulateObject(JsonConvert.SerializeObject(copy), Item);
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<OilDefermentDetailDialog>(0);
        builder.AddComponentParameter(1, "Item", copy);
        builder.AddComponentParameter(2, "MenuAction", MenuAction);
        builder.CloseComponent();
    }

    public void Dispose() => DialogService.OnClose -= OnClose;
}
